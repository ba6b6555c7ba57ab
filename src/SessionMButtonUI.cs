/*
 * Button showing the SessionM achievement badge with an unclaimed count. The static i property
 * returns the instance set by OnEnable and cleared by OnDisable, searching the scene when none is
 * cached. Awake starts it hidden with its collider off; Show hides it again unless the SessionM
 * session is Ready, otherwise shows it, enables input and refreshes the badge.
 */
using UnityEngine;

public class SessionMButtonUI : UIButton
{
	public CCText achievemntCountText;
	public Renderer notificationRenderer;
	Vector3 startUpScale;
	
	private static SessionMButtonUI s_Instance = null;

	// This defines a static instance property that attempts to find the manager object in the scene and
	// returns it to the caller.
	public static SessionMButtonUI i
	{
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(SessionMButtonUI)) as SessionMButtonUI;
				if (s_Instance == null)
					Debug.Log ("Error: There needs to be exactly one SessionMButtonUI in the scene.");
			}		

			return s_Instance;
		}
	}

	void OnDisable()
	{
		s_Instance = null;
	}
	
	void OnEnable()
	{
		s_Instance = this;
	}
	
	void Awake ()
	{
		Screenx.SetVisibility(transform, false);
		Utilityx.SetCollider(transform, false);
		
		AcceptsInput = true;
		visible = false;
		notificationRenderer.enabled = false;
		achievemntCountText.renderer.enabled = false;
	}
	
	void Start () 
	{
		// The UI camera is looked up by tag in Start, so input raycasts need Start to have run.
		startUpScale = transform.localScale;
		raycastCamera = GameObject.FindWithTag("UICamera").camera;
	}

	public override void Show()
	{
		if ( SessionM.GetInstance().GetSessionState() != SessionState.Ready )
		{
			Debug.Log("Bailing on SessionM show: " + SessionM.GetInstance().GetSessionState());
			Hide();
			return;
		}

		base.Show();

		SetAcceptsInput(true);
		SetUnclaimedAchievementCount();
	}

	public override void InputDown()
	{
		base.InputDown();
	}
	
	public override void InputUp (bool finished)
	{
		base.InputUp(finished);
	}

	public override void SetAcceptsInput(bool accept)
	{
		base.SetAcceptsInput(accept);
	}

	public void SetUnclaimedAchievementCount ()
	{
		ISessionM sessionM = SessionM.GetInstance();
		int unclaimedAchievementCount = sessionM.GetUnclaimedAchievementCount();

		// The count text is updated while hidden, but the badge renderers only switch on when the
		// button is visible; a count of zero or less always hides them.
		if ( unclaimedAchievementCount > 0 )
		{
			achievemntCountText.Text = unclaimedAchievementCount.ToString();
			if (Visible)
			{
				notificationRenderer.enabled = true;
				achievemntCountText.renderer.enabled = true;
			}
		}
		else
		{
			notificationRenderer.enabled = false;
			achievemntCountText.renderer.enabled = false;
		}
	}
}
