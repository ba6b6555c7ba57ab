using UnityEngine;

/// <summary>
/// The boombox prop of the title scene. The title shows it on the menus and hides it when a game
/// starts, and autoLaunch scenes hide it through Exists() and i.
/// </summary>
public class Boombox : SingletonScript<Boombox> {
}
