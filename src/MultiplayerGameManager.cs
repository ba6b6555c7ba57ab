/*
 * Holds the multiplayer flag that other managers read, along with the opponent's chosen character,
 * shoes, teammate and ball, each -1 until set.
 */
using UnityEngine;

public class MultiplayerGameManager : SingletonScript<MultiplayerGameManager>
{
    public bool multiplayerGame = false;
    public int opponentSelectedCharacter = -1;
    public int opponentSelectedShoes = -1;
    public int opponentTeammateSelectedCharacter = -1;
    public int opponentSelectedBall = -1;
}
