/*
 * Declares a UIScreen with no members, so it acts only through UIScreen.
 */
using UnityEngine;

public class DunkArrowsUI : UIScreen {
	
}
