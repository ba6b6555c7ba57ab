using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The scratch-off reward. Each card hides a reward drawn from CharacterManager.PossibleReward;
/// the first card touched is the one played and the others are disabled. Scratching off most of a
/// card reveals and grants its reward, and the continue button then closes the screen.
/// </summary>
public class RewardScreen : UIScreen {
	#region Serialized Variables
	
	/// <summary>
	/// The cards to scratch.
	/// </summary>
	public ScratchOffItem[] cards;
	
	/// <summary>
	/// One reward template for each ScratchRewardType; a card's reward is a copy of the template
	/// of its type, placed under the card.
	/// </summary>
	public ScratchReward[] rewardTemplates;
	
	/// <summary>
	/// Shown once a reward is won; its message is ContinuePressed. Without one the screen closes
	/// by itself two seconds after the win.
	/// </summary>
	public UIButton continueButton;
	
	public AudioCrumb rewardCrumb = new AudioCrumb();
	
	#endregion
	
	#region Private Variables
	
	private static RewardScreen s_Instance = null;
	private List<ScratchReward> rewards = new List<ScratchReward>();
	private ScratchOffItem finishedCard;
	private bool continuePressed;
	
	#endregion
	
	#region Singleton
	
	/// <summary>
	/// The active RewardScreen, found on first use; logs and gives null when there is none.
	/// </summary>
	public static RewardScreen i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(RewardScreen)) as RewardScreen;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one RewardScreen in the scene.");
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
	
	#region Public Methods
	
	/// <summary>
	/// Deals new rewards under fresh cards and shows the screen. The Coroutine ends when the
	/// player closes it; Visible is true until then.
	/// </summary>
	public new Coroutine Show() {
		// Visible at once, so callers polling Visible wait from this call on.
		visible = true;
		return StartCoroutine(ShowHelper());
	}
	
	/// <summary>
	/// The first touch on a card: every other card is disabled.
	/// </summary>
	public void DisableOthers(ScratchOffItem active) {
		foreach (ScratchOffItem card in cards) {
			if (card != null && card != active) {
				card.Disable();
			}
		}
	}
	
	/// <summary>
	/// A card is scratched off: its reward is uncovered and granted. Only the first call of a
	/// showing counts.
	/// </summary>
	public void Finished(ScratchOffItem item) {
		if (finishedCard != null || !visible) return;
		finishedCard = item;
		
		item.HidePlane();
		item.Disable();
		
		ScratchReward reward = RewardFor(item);
		if (reward != null) {
			reward.Give();
		}
		rewardCrumb.Play();
		
		if (continueButton) {
			continueButton.Show();
		}
	}
	
	/// <summary>
	/// Closes the screen at once, ending a showing early.
	/// </summary>
	public override void Hide() {
		StopAllCoroutines();
		HideScreen();
	}
	
	#endregion
	
	#region Private Methods
	
	IEnumerator ShowHelper() {
		finishedCard = null;
		continuePressed = false;
		ClearRewards();
		
		// Turns on the whole screen and its buttons, cards included (a shown card is fresh).
		base.Show();
		if (continueButton) {
			continueButton.Hide();
		}
		
		bool multiplayer = SingletonScript<GameManager>.Exists() && SingletonScript<GameManager>.i.MultiplayerGame;
		foreach (ScratchOffItem card in cards) {
			if (card == null) continue;
			PossibleReward possible = SingletonScript<CharacterManager>.i.PossibleReward(multiplayer);
			rewards.Add(MakeReward(card, possible));
		}
		
		while (finishedCard == null) {
			yield return null;
		}
		
		if (continueButton) {
			while (!continuePressed) {
				yield return null;
			}
		} else {
			float timer = 0f;
			while (timer < 2f) {
				timer += Utilityx.DeltaTime();
				yield return null;
			}
		}
		
		// Not Hide, which would stop this coroutine before the callers waiting on it resume.
		HideScreen();
	}
	
	void HideScreen() {
		base.Hide();
		ClearRewards();
	}
	
	/// <summary>
	/// A copy of the template for the reward's type under card, keeping the template's local pose.
	/// Without a template, a bare reward is made that can still be given.
	/// </summary>
	ScratchReward MakeReward(ScratchOffItem card, PossibleReward possible) {
		ScratchRewardType type = possible.type;
		
		ScratchReward template = null;
		if (rewardTemplates != null) {
			foreach (ScratchReward t in rewardTemplates) {
				if (t != null && t.type == type) {
					template = t;
					break;
				}
			}
		}
		
		ScratchReward reward;
		if (template != null) {
			GameObject go = (GameObject)Instantiate(template.gameObject);
			go.transform.parent = card.transform;
			go.transform.localPosition = template.transform.localPosition;
			go.transform.localRotation = template.transform.localRotation;
			go.transform.localScale = template.transform.localScale;
			go.SetActive(true);
			Utilityx.SetVisibility(go.transform, true);
			reward = go.GetComponent<ScratchReward>();
			reward.type = type;
			reward.Set(possible.number);
		} else {
			Debug.Log("RewardScreen has no template for " + type + " rewards.");
			GameObject go = new GameObject("Reward");
			go.transform.parent = card.transform;
			reward = go.AddComponent<ScratchReward>();
			reward.type = type;
			reward.number = possible.number;
		}
		return reward;
	}
	
	ScratchReward RewardFor(ScratchOffItem card) {
		foreach (ScratchReward reward in rewards) {
			if (reward != null && reward.transform.parent == card.transform) {
				return reward;
			}
		}
		return null;
	}
	
	void ClearRewards() {
		foreach (ScratchReward reward in rewards) {
			if (reward != null) {
				Destroy(reward.gameObject);
			}
		}
		rewards.Clear();
	}
	
	void ContinuePressed(UIButton button) {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		continuePressed = true;
	}
	
	#endregion
}
