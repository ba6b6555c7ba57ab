/*
 * Shows or hides a waiting-for-opponent indicator by toggling its renderer. It starts hidden from
 * Awake.
 */
#region Using Directives

using UnityEngine;

#endregion
public class WaitingForOpponentUI : SingletonScript<WaitingForOpponentUI>
{
	#region MonoBehaviour Methods

	void Awake()
	{
		Hide();
	}

	#endregion

	#region Public Methods

	public void Show()
	{
		renderer.enabled = true;
	}

	public void Hide()
	{
		renderer.enabled = false;
	}

	#endregion
}
