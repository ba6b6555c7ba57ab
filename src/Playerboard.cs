using UnityEngine;

/// <summary>
/// The store's roster: it shows one page at a time (teams, dunks, coins or balls), with the
/// attribute panel beside the pages that show the customized player. The title opens it on
/// showRosterState and switches pages with ShowRosterUI; the tab buttons switch pages too.
/// </summary>
public class Playerboard : MonoBehaviour {

	#region Singleton

	private static Playerboard s_Instance = null;
	public static Playerboard i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Playerboard)) as Playerboard;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one Playerboard in the scene.");
			}
			return s_Instance;
		}
	}

	void OnDisable() {
		s_Instance = null;
	}

	void OnEnable() {
		s_Instance = this;
	}

	#endregion

	#region Serialized Variables

	/// <summary>
	/// The page Show opens on. The title sets it before the store appears.
	/// </summary>
	public RosterState showRosterState = RosterState.Teams;

	/// <summary>
	/// The store music.
	/// </summary>
	public AudioClip storeClip;

	public TeamsScreen teamsScreen;
	public DunkScreen dunksScreen;
	public CoinScreen coinsScreen;

	/// <summary>
	/// The balls page; may be left empty.
	/// </summary>
	public StoreScreen ballsScreen;

	#endregion

	#region Private Variables

	private RosterState rosterState = RosterState.Teams;
	private bool visible = false;

	#endregion

	#region Properties

	/// <summary>
	/// The page on show.
	/// </summary>
	public RosterState RosterState {
		get { return rosterState; }
	}

	public bool Visible {
		get { return visible; }
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Shows the store on showRosterState.
	/// </summary>
	public void Show() {
		visible = true;
		ShowRosterUI(showRosterState);
	}

	/// <summary>
	/// Hides every page.
	/// </summary>
	public void Hide() {
		visible = false;
		HidePages();
		if (AttributeScreen.i != null) {
			AttributeScreen.i.Hide();
		}
	}

	/// <summary>
	/// Switches to a page. The attribute panel shows with the teams and balls pages, where the
	/// customized player is the subject.
	/// </summary>
	public void ShowRosterUI(RosterState rs) {
		visible = true;
		rosterState = rs;
		showRosterState = rs;
		HidePages();

		StoreScreen page = PageFor(rs);
		if (page != null) {
			page.Show();
		}

		if (AttributeScreen.i != null) {
			if (rs == RosterState.Teams || rs == RosterState.Balls) {
				AttributeScreen.i.Show();
				if (SingletonScript<StoreManager>.i.CustomizePlayer != null) {
					AttributeScreen.i.UpdateStars();
				}
			}
			else {
				AttributeScreen.i.Hide();
			}
		}
	}

	#endregion

	#region Private Methods

	private StoreScreen PageFor(RosterState rs) {
		switch (rs) {
		case RosterState.Teams:
			return teamsScreen;
		case RosterState.Dunks:
			return dunksScreen;
		case RosterState.Coins:
			return coinsScreen;
		case RosterState.Balls:
			return ballsScreen;
		}
		return null;
	}

	private void HidePages() {
		if (teamsScreen != null) teamsScreen.Hide();
		if (dunksScreen != null) dunksScreen.Hide();
		if (coinsScreen != null) coinsScreen.Hide();
		if (ballsScreen != null) ballsScreen.Hide();
	}

	#endregion

	#region Buttons

	private void TeamsPressed(UIButton button) {
		TabPressed(RosterState.Teams);
	}

	private void DunksPressed(UIButton button) {
		TabPressed(RosterState.Dunks);
	}

	private void CoinsPressed(UIButton button) {
		TabPressed(RosterState.Coins);
	}

	private void BallsPressed(UIButton button) {
		TabPressed(RosterState.Balls);
	}

	private void TabPressed(RosterState rs) {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		if (rs != rosterState) {
			ShowRosterUI(rs);
		}
	}

	#endregion
}
