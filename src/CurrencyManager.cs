using UnityEngine;

/// <summary>
/// The player's coins. The balance is kept through PlayerPrefsx under "Coins", so a tampered
/// value reads as 0. The displayed amount counts toward the balance, and can be held still while
/// an end-of-game reward is shown.
/// </summary>
public class CurrencyManager : SingletonScript<CurrencyManager> {

	#region Serialized Variables

	/// <summary>
	/// Product id of the pack that doubles coin rewards. Its purchases are counted by PackManager
	/// under "PurchasedPack_" + the lowercased id; empty means there is no such pack.
	/// </summary>
	public string doubleCoinsPack = string.Empty;

	/// <summary>
	/// How fast the displayed amount closes the gap to the balance, as a share of the gap per
	/// second (it always moves at least one coin a frame).
	/// </summary>
	public float countSpeed = 4f;

	#endregion

	#region Private Variables

	private const string CoinsKey = "Coins";

	private int amount;
	private float visibleAmount;
	private bool shouldUpdateDisplay = true;

	#endregion

	#region Properties

	/// <summary>
	/// The balance.
	/// </summary>
	public int Amount {
		get { return amount; }
	}

	/// <summary>
	/// The amount the coin counter shows.
	/// </summary>
	public int VisibleAmount {
		get { return Mathf.RoundToInt(visibleAmount); }
	}

	/// <summary>
	/// While false the displayed amount stays where it is.
	/// </summary>
	public bool ShouldUpdateDisplay {
		get { return shouldUpdateDisplay; }
		set { shouldUpdateDisplay = value; }
	}

	/// <summary>
	/// True once the double coins pack has been bought.
	/// </summary>
	public bool DoubleCoins {
		get {
			if (string.IsNullOrEmpty(doubleCoinsPack)) {
				return false;
			}
			return PlayerPrefs.GetInt("PurchasedPack_" + doubleCoinsPack.ToLower(), 0) > 0;
		}
	}

	#endregion

	#region MonoBehaviour Methods

	/// <summary>
	/// Reads the balance each time the manager comes on, so a manager in another part of the
	/// scene that changed it in the meantime is not overwritten.
	/// </summary>
	void OnEnable() {
		amount = PlayerPrefsx.GetInt(CoinsKey, 0);
		visibleAmount = amount;
	}

	/// <summary>
	/// Uses unscaled time, so the counter also runs while the game is paused.
	/// </summary>
	void Update() {
		if (!shouldUpdateDisplay || visibleAmount == amount) {
			return;
		}
		float gap = amount - visibleAmount;
		float step = Mathf.Max(1f, Mathf.Abs(gap) * countSpeed * Utilityx.DeltaTime());
		if (step >= Mathf.Abs(gap)) {
			visibleAmount = amount;
		}
		else {
			visibleAmount += Mathf.Sign(gap) * step;
		}
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Adds coins and saves the balance. A negative amount takes coins away, but the balance
	/// never goes below 0.
	/// </summary>
	public void Give(int coins) {
		SetAmount(amount + coins);
	}

	/// <summary>
	/// Takes coins and saves the balance. Callers check Amount first; the balance never goes
	/// below 0.
	/// </summary>
	public void Spend(int coins) {
		SetAmount(amount - coins);
	}

	#endregion

	#region Private Methods

	private void SetAmount(int newAmount) {
		amount = Mathf.Max(0, newAmount);
		PlayerPrefsx.SetInt(CoinsKey, amount);
	}

	#endregion
}
