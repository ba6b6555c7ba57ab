/*
 * Store screen that lays out teams nine per page on a fixed set of child FloatingTeam slots,
 * highlights the team of the selected character and offers unlocking it. Start gathers the slots
 * once, Show resets the page state and draws page 1, and UpdateUI maps each slot to a visible team
 * and finds the slot to mark as selectedTeam. ItemPressed moves that selection, and
 * UpdateButtonsUI shows or hides the unlock panel for it. Buying runs through a two-button dialog
 * whose buttons call BuyCharacterDialogEvent or CloseDialogEvent by method name on this object.
 */
using UnityEngine;
using System.Collections.Generic;
public class TeamsScreen : StoreScreen {
	/// <summary>
	/// Filled in Start from direct children that carry a FloatingTeam, in transform order; that
	/// order decides which team index each slot shows on a page.
	/// </summary>
	private List<FloatingTeam> teamList = new List<FloatingTeam>();
	private FloatingTeam selectedTeam;
	public UIButton switchButton;
	public UIButton infoButton;
	/// <summary>
	/// Page last drawn by UpdateUI, which skips any redraw of the same page.
	/// </summary>
	private int visiblePage;
	
	// Use this for initialization
	void Start () {
		int teamID = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<CharacterManager>.i.SelectedCharacterID).id;
		foreach (Transform child in transform) {
			FloatingTeam team = child.GetComponent<FloatingTeam>();
			if (team) {
				teamList.Add(team);
			}
		}
	}
	
	public override void Show() {
		base.Show();
		// Setting -1 makes sure the UpdateUI(1) call below is not skipped by its same-page check.
		visiblePage = -1;
		// Nine teams per page, rounded up: 10 visible teams give ceil(10/9) = 2 pages, and 0 teams
		// give 0.
		pageCount = (int)Mathf.Ceil(SingletonScript<CharacterManager>.i.VisibleTeams().Count/(float)9);
		UpdateUI(1);
	}
	
	public override void Hide() {
		base.Hide();
		UnlockScreen.i.Hide();
	}
	
	private void ItemPressed(UIButton button) {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		SingletonScript<UIManager>.i.storeSelectTeam.Play();
		selectedTeam = button.GetComponent<FloatingTeam>();
		Team team = SingletonScript<CharacterManager>.i.TeamForID(selectedTeam.teamNum);
		// Shows the team's first player, unless the pressed team holds the selected character, in
		// which case that character is shown.
		int showedCharacterId = team.players[0];
		if (team.id == SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<CharacterManager>.i.SelectedCharacterID).id) {
			showedCharacterId = SingletonScript<CharacterManager>.i.SelectedCharacterID;
		}
		SingletonScript<StoreManager>.i.ViewCharacter(showedCharacterId, true);
		// Dims every slot first so only the pressed one ends up highlighted.
		foreach (FloatingTeam floatingTeam in teamList) {
			SetTeamColor(floatingTeam, false);
		}
		SetTeamColor(selectedTeam, true);
		UpdateButtonsUI();
	}
	
	public void UpdateUI(int currentPage) {
		if (visiblePage == currentPage) {
			return;
		}
		List<Team> teams = SingletonScript<CharacterManager>.i.VisibleTeams();
		int selectedTeamID = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<CharacterManager>.i.SelectedCharacterID).id;
        selectedTeam = null;
        int currentLevel = SingletonScript<LevelingScreen>.i.CurrentLevel;
		Material lockMat = SingletonScript<StoreManager>.i.lockMat;
		Material goldLockMat = SingletonScript<StoreManager>.i.goldLockMat;
		int pageCharactersCount = 9;
		// Page 2 starts at index 9; each slot takes the next index, and slots past teams.Count are
		// hidden and deactivated.
		int firstCharacter = (currentPage-1)*pageCharactersCount;
		foreach (FloatingTeam child in teamList) {
			if (firstCharacter < teams.Count) {
				Team team = teams[firstCharacter];
				int teamID = team.id;
				child.gameObject.SetActive(true);
				child.button.Show();
				child.teamNum = teamID;
				SetTeamColor(child, child.teamNum == selectedTeamID);
				// The plain lock material is used once the player's level reaches the team's
				// level, the gold one before that.
				child.lockTransform.renderer.material = (currentLevel >= team.level) ? lockMat : goldLockMat;
				child.lockTransform.SetVisibility(!SingletonScript<CharacterManager>.i.TeamUnlocked(teamID));
				// selectedTeam stays null when the selected character's team is not on this page.
				if (child.teamNum == selectedTeamID) {
					selectedTeam = child;
				}
			} else {
				child.button.Hide();
				child.gameObject.SetActive(false);
			}
			firstCharacter++;
		}
		UpdateButtonsUI();
		visiblePage = currentPage;
	}
	
	private void SetTeamColor(FloatingTeam team, bool selected) {
		// Inactive slots are left alone, so hidden slots past the end of the list keep their old
		// look.
		if (!team.gameObject.activeSelf) {
			return;
		}
		Team teamInfo = SingletonScript<CharacterManager>.i.TeamForID(team.teamNum);
		UIButton button = team.gameObject.GetComponent<UIButton>();
		if (teamInfo == null) {
			return;
		}
		team.logoTransform.renderer.material.mainTexture = teamInfo.logoTex;
		
		// Selected slots use full white and full saturation; others use half grey and half
		// saturation.
		button.colors[0] = selected ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1);
		button.colors[1] = Color.grey;
		team.logoTransform.renderer.material.SetFloat("_Saturation", selected ? 1 : 0.5f);
		team.logoTransform.SetColor(selected ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1));
	}
	
	private void UpdateButtonsUI() {
		// With no selected slot on the page the unlock panel is left as it is.
		if (selectedTeam == null) {
			return;
		}
		int teamNum = selectedTeam.teamNum;
		if (SingletonScript<CharacterManager>.i.TeamUnlocked(teamNum)) {
			UnlockScreen.i.Hide();
		} else {
			Team team = SingletonScript<CharacterManager>.i.TeamForID(teamNum);
			UnlockScreen.i.Show(team.cost, team.level);
		}
	}
	
	private void BuyPressed(UIButton button) {
		int cost = SingletonScript<CharacterManager>.i.TeamForID(selectedTeam.teamNum).cost;
		// The dialog only opens when the balance covers the cost; the "n0" format adds digit group
		// separators.
		if (cost <= SingletonScript<CurrencyManager>.i.Amount) {
            Dialog dialog = SingletonScript<DialogManager>.i.ShowTwoButtonDialog("Get Team", "Would you like to unlock this team for " + cost.ToString("n0") + " coins?", "Unlock Team", "No Thanks");
			SingletonScript<UIManager>.i.showDialogSliding.Play();
			dialog.SetEvent("Button 1", gameObject, "BuyCharacterDialogEvent");
			dialog.SetEvent("Cancel Button", gameObject, "CloseDialogEvent");		
		} else {
			SingletonScript<StoreManager>.i.ShowNotEnoughGasCapsDialog("characters", cost);
		}
	}
	
	private void BuyCharacterDialogEvent(Dialog dialog) {
		// Cost is read before the unlock, then the slot and team are unlocked, coins spent, the
		// action logged and the team's first player made the selected character.
		int cost = SingletonScript<CharacterManager>.i.TeamForID(selectedTeam.teamNum).cost;
		dialog.Close();
		selectedTeam.Unlock();
		SingletonScript<CharacterManager>.i.UnlockTeam(selectedTeam.teamNum);
		SingletonScript<CurrencyManager>.i.Spend(cost);			
		SingletonScript<SessionMManager>.i.LogAction("unlock_item");
		Dictionary<string, string> inAppPurchaseInfo = new Dictionary<string, string>();
		inAppPurchaseInfo["Object"] = selectedTeam.teamNum.ToString();
        Analytics.TrackEvent("Buy Character", inAppPurchaseInfo);
		UnlockScreen.i.Hide();
		SingletonScript<CharacterManager>.i.SelectedCharacterID = SingletonScript<CharacterManager>.i.TeamForID(selectedTeam.teamNum).players[0];
		SingletonScript<StoreManager>.i.FadeInPlayerColors();
		SingletonScript<UIManager>.i.buyCrumb.Play();
	}
	
	private void CloseDialogEvent(Dialog d) {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		d.Close();
	}
	
	private void SwitchPressed(UIButton button) {
		// Plays the switch effect, then has StoreManager swap the shown characters.
		SingletonScript<UIManager>.i.storeSwitchTeammate.Play();
		SingletonScript<StoreManager>.i.SwitchCharacters();
	}
}
