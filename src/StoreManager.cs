using UnityEngine;
using System.Collections;

/// <summary>
/// The customize view of the store: the player model standing in the store, the shoes and ball
/// being previewed, the lock materials of the roster tiles and the "not enough coins" dialog.
/// Locked characters stand desaturated until they are bought.
/// </summary>
public class StoreManager : SingletonScript<StoreManager> {

	#region Serialized Variables

	/// <summary>
	/// Lock icon of an item the player's level allows, which only costs coins.
	/// </summary>
	public Material lockMat;

	/// <summary>
	/// Lock icon of an item whose level is still out of reach.
	/// </summary>
	public Material goldLockMat;

	/// <summary>
	/// Where the store character stands.
	/// </summary>
	public Transform characterTransform;

	/// <summary>
	/// Saturation of a character whose team is still locked.
	/// </summary>
	public float lockedSaturation = 0f;

	/// <summary>
	/// Seconds FadeInPlayerColors takes.
	/// </summary>
	public float fadeInLength = 0.5f;

	#endregion

	#region Private Variables

	private Player customizePlayer;
	private int customizeShoes = -1;
	private Ball customizeBasketball;

	private bool characterVisible = false;

	/// <summary>
	/// The saturation last given to the store character.
	/// </summary>
	private float saturation = 1f;

	#endregion

	#region Properties

	/// <summary>
	/// The player model in the store; null until the store is first shown.
	/// </summary>
	public Player CustomizePlayer {
		get { return customizePlayer; }
	}

	/// <summary>
	/// The id of the shoes on the store character.
	/// </summary>
	public int CustomizeShoes {
		get { return customizeShoes; }
	}

	/// <summary>
	/// The ball being previewed; null means the selected ball.
	/// </summary>
	public Ball CustomizeBasketball {
		get { return customizeBasketball; }
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Puts a character on the store stand in the shoes it wears. With updateAttributes the
	/// attribute panel shows its stars.
	/// </summary>
	public void ViewCharacter(int characterID, bool updateAttributes) {
		CharacterManager characters = SingletonScript<CharacterManager>.i;

		if (customizePlayer == null || customizePlayer.id != characterID) {
			if (customizePlayer != null) {
				Destroy(customizePlayer.gameObject);
			}
			customizePlayer = characters.InstantiatePlayer(characterID);
			customizePlayer.name = customizePlayer.name + " (Store)";
			// Kept under the store, so it goes off with the store's part of the scene.
			customizePlayer.transform.parent = transform;
			if (characterTransform != null) {
				customizePlayer.transform.position = characterTransform.position;
				customizePlayer.transform.rotation = characterTransform.rotation;
			}
			customizePlayer.gameObject.AddComponent<StorePlayer>();
		}
		customizeShoes = characters.ShoesOnCharacter(characterID).id;

		StopCoroutine("FadeInHelper");
		SetSaturation(characters.PlayerUnlocked(characterID) ? 1f : lockedSaturation);
		Utilityx.SetVisibility(customizePlayer.transform, characterVisible);

		if (updateAttributes && AttributeScreen.i != null) {
			AttributeScreen.i.UpdateStars();
		}
	}

	/// <summary>
	/// Puts the teammate of the store character on the stand.
	/// </summary>
	public void SwitchCharacters() {
		if (customizePlayer == null) {
			ViewCharacter(SingletonScript<CharacterManager>.i.SelectedCharacterID, true);
			return;
		}
		int teammate = SingletonScript<CharacterManager>.i.OtherCharForID(customizePlayer.id);
		if (teammate != -1) {
			ViewCharacter(teammate, true);
		}
	}

	/// <summary>
	/// Brings the store character's colours back in, after its team was bought.
	/// </summary>
	public void FadeInPlayerColors() {
		if (customizePlayer == null) {
			return;
		}
		StopCoroutine("FadeInHelper");
		StartCoroutine("FadeInHelper");
	}

	/// <summary>
	/// Shows or hides the store character. Showing it the first time puts the selected character
	/// on the stand.
	/// </summary>
	public void SetCharacterVisibility(bool visible) {
		characterVisible = visible;
		if (customizePlayer == null) {
			if (!visible) {
				return;
			}
			ViewCharacter(SingletonScript<CharacterManager>.i.SelectedCharacterID, true);
		}
		Utilityx.SetVisibility(customizePlayer.transform, visible);
	}

	/// <summary>
	/// Shows or hides the previewed ball, if there is one.
	/// </summary>
	public void SetBasketballVisibility(bool visible) {
		if (customizeBasketball != null) {
			Utilityx.SetVisibility(customizeBasketball.transform, visible);
		}
	}

	/// <summary>
	/// On leaving the store: drops whatever was previewed and not bought, so the store opens
	/// again on the selected character, its shoes and the selected ball.
	/// </summary>
	public void RevertVisibleItems() {
		CharacterManager characters = SingletonScript<CharacterManager>.i;
		if (customizePlayer != null && customizePlayer.id != characters.SelectedCharacterID) {
			ViewCharacter(characters.SelectedCharacterID, false);
		}
		customizeShoes = characters.ShoesOnCharacter(characters.SelectedCharacterID).id;

		if (customizeBasketball != null) {
			Destroy(customizeBasketball.gameObject);
			customizeBasketball = null;
		}
	}

	/// <summary>
	/// Tells the player the item costs more coins than they have, and offers the coins page.
	/// </summary>
	public void ShowNotEnoughGasCapsDialog(string itemKind, int price) {
		int missing = Mathf.Max(0, price - SingletonScript<CurrencyManager>.i.Amount);
		Dialog dialog = SingletonScript<DialogManager>.i.ShowTwoButtonDialog("Not Enough Coins", "You need " + missing.ToString("n0") + " more coins to unlock these " + itemKind + ". Would you like to get more coins?", "Get Coins", "No Thanks");
		SingletonScript<UIManager>.i.showDialogSliding.Play();
		// Handlers are named by string, so these must match the method names below.
		dialog.SetEvent("Button 1", gameObject, "GetCoinsDialogEvent");
		dialog.SetEvent("Cancel Button", gameObject, "CloseDialogEvent");
	}

	#endregion

	#region Private Methods

	private void GetCoinsDialogEvent(Dialog dialog) {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		dialog.Close();
		if (SingletonScript<TitleManager>.Exists()) {
			SingletonScript<TitleManager>.i.ShowStoreScreen(RosterState.Coins);
		}
	}

	private void CloseDialogEvent(Dialog dialog) {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		dialog.Close();
	}

	/// <summary>
	/// Uses unscaled time, like the other menu animations.
	/// </summary>
	private IEnumerator FadeInHelper() {
		float start = saturation;
		float timer = 0f;
		while (timer < fadeInLength) {
			timer += Utilityx.DeltaTime();
			SetSaturation(Mathf.Lerp(start, 1f, timer / fadeInLength));
			yield return null;
		}
		SetSaturation(1f);
	}

	private void SetSaturation(float value) {
		saturation = value;
		if (customizePlayer == null || customizePlayer.mainRenderer == null) {
			return;
		}
		customizePlayer.mainRenderer.material.SetFloat("_Saturation", value);
	}

	#endregion
}
