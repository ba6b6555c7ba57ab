/*
 * Shows the store screen with its three coin text renderers turned off afterwards.
 */
using UnityEngine;

public class CoinScreen : StoreScreen {
	
	public CCText coinText1;
	public CCText coinText2;
	public CCText coinText3;

	public override void Show() {
		base.Show();
		// Runs after base.Show so these renderers stay hidden.
		coinText1.renderer.enabled = false;
		coinText2.renderer.enabled = false;
		coinText3.renderer.enabled = false;
	}
}
