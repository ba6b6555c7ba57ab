/*
 * Stages the versus intro shown before a match and the end-of-match view. ShowHelper places the
 * players on marker transforms and tints the two sides with team colours. It sets the flags, dims
 * the court and pans the camera, then swipes in from black. After five seconds it fades the scene
 * back, walks the players to their start spots and destroys itself. ShowEndGame builds a similar
 * still scene for two players. Hide and the title and new-game events each restore the court
 * colour and destroy the object.
 */
#region Using Directives

using System.Collections;

using UnityEngine;

#endregion

public class VSScreen : UIScreen
{
	#region Singleton

	/// <summary>
	/// Cached instance. OnEnable sets it and OnDisable clears it, so the getter only falls back to
	/// a scene search when no enabled instance is registered.
	/// </summary>
	static VSScreen s_Instance = null;
	public static VSScreen i
	{
		get
		{
			if(s_Instance==null)
			{
				s_Instance = FindObjectOfType(typeof(VSScreen)) as VSScreen;
				if (s_Instance == null)
				{
					Debug.Log("Error: There needs to be exactly one VSScreen in the scene.");
				}
			}
			return s_Instance;
		}
	}

	void OnDisable()
	{
		s_Instance = null;
		TitleManager.titleLaunchedEvent -= titleLaunchedEvent;
		GameManager.newGameEvent -= newGameEvent;
	}

	/// <summary>
	/// The two static events are subscribed here and unsubscribed in OnDisable. Destroying the
	/// object runs OnDisable, so the handlers are removed with it.
	/// </summary>
	void OnEnable()
	{
		s_Instance = this;
		TitleManager.titleLaunchedEvent += titleLaunchedEvent;
		GameManager.newGameEvent += newGameEvent;
	}

	#endregion

	public Transform cameraView;
	public Transform cameraView2;
	
	public Transform straightOnCameraView;

	public Transform background;
	public Transform vsTransform;

	public Transform[] challengePlayerTransforms;
	public Transform[] arcadePlayerTransforms;

	public Transform[] leftBackgrounds;
	public Transform[] rightBackgrounds;

	public GameObject flagContainer;

	public Renderer[] flags;

	public Transform[] flagColliders;

	#region Mono Behaviour Methods

	/// <summary>
	/// At the lowest quality level, the cloth flags are removed entirely. ShowHelper skips the flag
	/// animations in the same case.
	/// </summary>
	void Start()
	{
		if(QualitySettings.GetQualityLevel()==0)
		{
			Destroy(flagContainer);
		}
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Returns the running coroutine so a caller can yield on the whole intro, which ends when the
	/// screen destroys itself.
	/// </summary>
	public Coroutine Show(GameType type, bool firstGame)
	{
		return StartCoroutine(ShowHelper(type, firstGame));
	}

	#endregion

	#region Private Methods

	IEnumerator ShowHelper(GameType type, bool firstGame)
	{
		Show();

		Camera.main.fieldOfView = 38;

		Material courtMat = Court.current.surfaceRenderer.renderer.material;

		if ( type == GameType.Arcade )
		{
			int[] playerIDs = new int[] { SingletonScript<CharacterManager>.i.SelectedCharacterID, SingletonScript<CharacterManager>.i.OtherCharForID(SingletonScript<CharacterManager>.i.SelectedCharacterID), SingletonScript<PlayerManager>.i.OpponentID, SingletonScript<CharacterManager>.i.OtherCharForID(SingletonScript<PlayerManager>.i.OpponentID) };
			// Each of the four players is placed on its matching arcade marker. About one time in
			// three (Random.Range(0,3) returns 0, 1 or 2), a player gets one of two alternative
			// idle animations, chosen at even odds.
			for (int i=0; i<4; ++i )
			{
				var trans = arcadePlayerTransforms[i];
				var standingPlayer = SingletonScript<PlayerManager>.i.Players[i];
				standingPlayer.transform.position = trans.position;
				standingPlayer.transform.rotation = trans.rotation;

				if(UnityEngine.Random.Range(0,3)==0)
				{
					int idleAnimation = Random.Range(0,2)==0 ? 102:103;
					standingPlayer.playerAnimator.SetIdle(idleAnimation);
				}
			}
		}
		else
		{
			// defaultTeams is true offline or on the server. Then Players[0] stands at marker 0
			// and Players[1] at marker 2; on a client the two are swapped.
			bool defaultTeams = !SingletonScript<MultiplayerGameManager>.i.multiplayerGame || SingletonScript<MultiplayerManager>.i.isServer;
			var trans = defaultTeams ? arcadePlayerTransforms[0] : arcadePlayerTransforms[2];
			SingletonScript<PlayerManager>.i.Players[0].transform.position = trans.position;
			SingletonScript<PlayerManager>.i.Players[0].transform.rotation = trans.rotation;

			if(UnityEngine.Random.Range(0,3)==0)
			{
				int idleAnimation = Random.Range(0,2)==0 ? 102:103;
				SingletonScript<PlayerManager>.i.Players[0].playerAnimator.SetIdle(idleAnimation);
			}

			trans = defaultTeams ? arcadePlayerTransforms[2] : arcadePlayerTransforms[0];
			SingletonScript<PlayerManager>.i.Players[1].transform.position = trans.position;
			SingletonScript<PlayerManager>.i.Players[1].transform.rotation = trans.rotation;

			if(UnityEngine.Random.Range(0,3)==0)
			{
				int idleAnimation = Random.Range(0,2)==0 ? 102:103;
				SingletonScript<PlayerManager>.i.Players[1].playerAnimator.SetIdle(idleAnimation);
			}
		}

		var leftFlagTeam = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<CharacterManager>.i.SelectedCharacterID);
		var rightFlagTeam = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<PlayerManager>.i.OpponentID);

		// In multiplayer modes a client swaps the flag teams, so the left side shows the server's
		// team on both machines. This matches the marker swap above and the name order below.
		if(type == GameType.HotspotsMP || type == GameType.AroundTheWorldMP || type == GameType.ShootoutMP)
		{
			if(!SingletonScript<MultiplayerManager>.i.isServer)
			{
				leftFlagTeam = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<PlayerManager>.i.OpponentID);
				rightFlagTeam = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<CharacterManager>.i.SelectedCharacterID);
			}
		}

		// Colours multiply per channel. A team colour of (1,0,0,1) gives (0.5,0,0,0.5) for the
		// front background. The second background is multiplied again by (.5,.5,.5,.8), giving
		// (0.25,0,0,0.4).
		Color leftColor = leftFlagTeam.color * new Color(.5f,.5f,.5f,.5f);
		leftBackgrounds[0].renderer.material.SetColor("_TintColor", leftColor );
		leftBackgrounds[1].renderer.material.SetColor("_TintColor", leftColor * new Color(.5f,.5f,.5f,.8f));

		flags[0].material.mainTexture = leftFlagTeam.flagMat.mainTexture;

		Color rightColor = rightFlagTeam.color * new Color(.5f,.5f,.5f,.5f);
		rightBackgrounds[0].renderer.material.SetColor("_TintColor", rightColor );
		rightBackgrounds[1].renderer.material.SetColor("_TintColor", rightColor * new Color(.5f,.5f,.5f,.8f));

		flags[1].material.mainTexture = rightFlagTeam.flagMat.mainTexture;

		Utilityx.SetVisibility(transform, true);
		
		// The court is darkened here, and the fade after the five-second wait returns it to
		// Court.current.SurfaceColor.
		courtMat.color = new Color(0.3f, 0.3f, 0.3f, 1);

		// Locks the camera onto cameraView with very high smoothing. PanCamera then moves it from
		// cameraView toward cameraView2 over 3.5 seconds with Hermite easing.
		SingletonScript<GameCamera>.i.SetState(GameCamera.State.FollowTransform, false);
		SingletonScript<GameCamera>.i.FollowTransform = cameraView;
		SingletonScript<GameCamera>.i.smoothing = 1000;
		SingletonScript<GameCamera>.i.SetState(GameCamera.State.Action, false);
		
		CameraUtilities.PanCamera(cameraView, cameraView2, 3.5f, false, Vector3InterpolationFunction.Hermite) ;

		SingletonScript<Fader>.i.Hide();
		// Nothing below runs until the swipe from black has finished.
		yield return SingletonScript<Swiper>.i.SwipeFromBlack();

		if ( SingletonScript<GameManager>.i.GameType == GameType.Arcade )
		{
		}
		else
		{
			// Outside arcade mode, the VS UI shows names in server order: the server's alias on
			// the left and the client's on the right, whichever machine runs this.
			var screen = Show("VS UI");
			string leftName = SingletonScript<MultiplayerManager>.i.isServer ? SingletonScript<MultiplayerManager>.i.Alias() : SingletonScript<MultiplayerManager>.i.opponentName;
			string rightName = SingletonScript<MultiplayerManager>.i.isServer ? SingletonScript<MultiplayerManager>.i.opponentName : SingletonScript<MultiplayerManager>.i.Alias();
			screen.transform.Find("Left/Name").GetComponent<CCText>().Text = leftName;
			screen.transform.Find("Right/Name").GetComponent<CCText>().Text = rightName;
		}
		
		if(QualitySettings.GetQualityLevel()!=0)
		{
			StartCoroutine(AnimatorFlagHelper(flagColliders[0], 1f));
			StartCoroutine(AnimatorFlagHelper(flagColliders[1], 1f));
			StartCoroutine(AnimatorFlagHelper(flagColliders[2], 1f));
			StartCoroutine(AnimatorFlagHelper(flagColliders[3], 1f));
			StartCoroutine(AnimatorFlagHelper(flagColliders[4], 1f));
			StartCoroutine(AnimatorFlagHelper(flagColliders[5], 1f));
		}
	
		// The versus scene holds for five seconds before fading.
		yield return new WaitForSeconds(5f);

		// Fades the court back to its surface colour over 2 s. The background fades out over 2 s
		// and the VS graphic over 0.8 s.
		FadeColor.FadeTransform(Court.current.surfaceRenderer.transform, 2f, new Color(0.3f, 0.3f, 0.3f, 1), Court.current.SurfaceColor);
		FadeColor.FadeTransform(background, 2f,Color.black, new Color(0,0,0,0));
		FadeColor.FadeTransform(vsTransform, 0.8f, Color.white, new Color(0,0,0,0));

		SingletonScript<GameCamera>.i.FollowingPlayer = SingletonScript<PlayerManager>.i.MainPlayer;
		SingletonScript<GameCamera>.i.NewGame(firstGame);
		
		// In arcade mode, all four players are locked and walk to their centre-court positions at
		// 40–70% of base speed. playerAtPointCallback runs when each one arrives.
		if(type == GameType.Arcade)
		{
			for(int i=0; i<4; ++i)
			{
				var standingPlayer = SingletonScript<PlayerManager>.i.Players[i];
				var basePos = standingPlayer.GetCenterCourtPos();
				standingPlayer.playerAnimator.SetIdle(0);
				standingPlayer.SetControlState(PlayerAgent.MovementType.Locked);
				standingPlayer.SetTarget(null, basePos, playerAtPointCallback);
				standingPlayer.SetMovementSpeed(Random.Range(0.4f,0.7f) * standingPlayer.BaseSpeed);
			}
		}
		else
		{
			bool defaultTeams = !SingletonScript<MultiplayerGameManager>.i.multiplayerGame || SingletonScript<MultiplayerManager>.i.isServer;
	
			// These are the default spots for the two players. Around-the-world and shootout games
			// replace them with numbered course markers, and shootout replaces both. Each mode
			// also picks which player the camera follows.
			var startPos = Court.current.Location("Title Character Transform").position;
			var altPos = Court.current.Location("Free Throw Transform").position + Vector3.right * 13f + Vector3.forward * 33f;

			if(SingletonScript<GameManager>.i.AroundTheWorldGame)
			{
				startPos = Court.current.Location("Around The World").Find("1").transform.position;
				SingletonScript<GameCamera>.i.FollowingPlayer = SingletonScript<AroundTheWorldGameManager>.i.CurrentActivePlayer();
			}
			else if(SingletonScript<GameManager>.i.HotspotsGame)
			{
				SingletonScript<GameCamera>.i.FollowingPlayer = SingletonScript<HotspotsGameManager>.i.CurrentActivePlayer();
			}else if(SingletonScript<GameManager>.i.ShootoutGame)
			{
				startPos = Court.current.Location("Shootout").Find("1").transform.position;
				altPos = Court.current.Location("Shootout").Find("2").transform.position;
				SingletonScript<GameCamera>.i.FollowingPlayer = SingletonScript<PlayerManager>.i.MainPlayer;
			}

			// The server, or an offline game, sends Players[0] to startPos and Players[1] to
			// altPos; a client sends them the other way round. They walk at 70–90% of base speed.
			var basePos = defaultTeams ? startPos : altPos;
			
			SingletonScript<PlayerManager>.i.Players[0].playerAnimator.SetIdle(0);
			SingletonScript<PlayerManager>.i.Players[0].SetControlState(PlayerAgent.MovementType.Locked);
			SingletonScript<PlayerManager>.i.Players[0].SetTarget(null, basePos, playerAtPointCallback2);
			SingletonScript<PlayerManager>.i.Players[0].SetMovementSpeed(Random.Range(0.7f,0.9f) * SingletonScript<PlayerManager>.i.Players[0].BaseSpeed);
		
			basePos = defaultTeams ? altPos : startPos;
			SingletonScript<PlayerManager>.i.Players[1].playerAnimator.SetIdle(0);
			SingletonScript<PlayerManager>.i.Players[1].SetControlState(PlayerAgent.MovementType.Locked);
			SingletonScript<PlayerManager>.i.Players[1].SetTarget(null, basePos, playerAtPointCallback2);
			SingletonScript<PlayerManager>.i.Players[1].SetMovementSpeed(Random.Range(0.7f,0.9f) * SingletonScript<PlayerManager>.i.Players[1].BaseSpeed);
		}

		// Arcade creates the ball and waits 2.5 s. Other modes hide the VS UI and wait 3 s before
		// the screen removes itself.
		if ( SingletonScript<GameManager>.i.GameType == GameType.Arcade )
		{
			var ball = SingletonScript<BallManager>.i.CreateBall(Vector3.up);
			ball.PrepareForArcadeGame();
			yield return new WaitForSeconds(2.5f);
		}
		else
		{
			UIScreen.Hide("VS UI");
			yield return new WaitForSeconds(3f);
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Runs when an arcade player reaches its target. Player numbers 1 and 3 get idle 2 and the
	/// rest get idle 0. It resets the speed multiplier and snaps the player exactly onto its
	/// centre-court position and rotation.
	/// </summary>
	void playerAtPointCallback(Player player)
	{
		if(player.PlayerNum == 1 || player.PlayerNum == 3)
			player.playerAnimator.SetIdle(2);
		else
			player.playerAnimator.SetIdle(0);
	
		player.SetMovementSpeed(1f);
		player.transform.position = player.GetCenterCourtPos();
		player.transform.rotation = player.GetCenterCourtRot();
	}
	
	/// <summary>
	/// Runs when a player in a non-arcade mode arrives. A client turns the player to face 180°
	/// about Y. Every player is then unlocked to Free control and turned toward its target basket.
	/// </summary>
	void playerAtPointCallback2(Player player)
	{
		if(player.PlayerNum == 1 || player.PlayerNum == 3)
			player.playerAnimator.SetIdle(2);
		else
			player.playerAnimator.SetIdle(0);

		if(!SingletonScript<MultiplayerManager>.i.isServer)
		{
			player.transform.rotation = Quaternion.Euler(0,180,0);
		}

		player.SetMovementSpeed(1f);
		player.SetControlState(PlayerAgent.MovementType.Free);
		player.FacePosition(player.TargetBasket.transform.position);
	}

	/// <summary>
	/// Raises a flag collider from one unit below its rest position over about length seconds
	/// (randomised ±10%). It holds the flag, lifts it ten units away and finally puts it back at
	/// rest.
	/// </summary>
	IEnumerator AnimatorFlagHelper(Transform t, float length)
	{	
		float timer = 0;
		
		length *= Random.Range(0.9f, 1.1f);

		Vector3 beginPos = t.localPosition+Vector3.up*-1f;
		Vector3 regularPos = t.localPosition;
		Vector3 endPos = t.localPosition+Vector3.up*10f;

		while (timer < length)
		{			
			t.localPosition = Vector3x.Berp(beginPos, regularPos, timer/length);
			
			// Dividing deltaTime by timeScale counts real time, so a slowed game does not stretch
			// the rise. For example, deltaTime 0.01 at timeScale 0.5 adds 0.02.
			timer += Time.deltaTime / Time.timeScale;
			yield return null;
		}

		yield return new WaitForSeconds(2f);

		// Turns off the box colliders on markers 1–4 shortly before the flags lift away.
		flagColliders[1].GetComponent<BoxCollider>().enabled = false;
		flagColliders[2].GetComponent<BoxCollider>().enabled = false;
		flagColliders[3].GetComponent<BoxCollider>().enabled = false;
		flagColliders[4].GetComponent<BoxCollider>().enabled = false;
		
		yield return new WaitForSeconds(1.7f);

		timer = 0;
		while (timer < length)
		{			
			t.localPosition = Vector3x.Berp(regularPos, endPos, timer/length);
			
			timer += Time.deltaTime / Time.timeScale;
			yield return null;
		}
		

		// Once the lift ends, both flag renderers and their cloth simulation are switched off.
		flags[0].enabled = false;
		flags[0].transform.GetComponent<InteractiveCloth>().enabled = false;
		flags[1].enabled = false;
		flags[1].transform.GetComponent<InteractiveCloth>().enabled = false;

		t.localPosition = regularPos;
	}

	/// <summary>
	/// End-of-match scene. It has no flags and no VS graphic, and the camera stays on
	/// straightOnCameraView. The screen stays up until Hide or one of the events destroys it.
	/// </summary>
	public Coroutine ShowEndGame()
	{
		return StartCoroutine(ShowEndGameHelper());
	}

	IEnumerator ShowEndGameHelper()
	{																	
		Show();

		Camera.main.fieldOfView = 38;
		
		Destroy(flagContainer);

		Material courtMat = Court.current.surfaceRenderer.renderer.material;

		// Places the players with the same server-order rule as the intro.
		bool defaultTeams = !SingletonScript<MultiplayerGameManager>.i.multiplayerGame || SingletonScript<MultiplayerManager>.i.isServer;
		var trans = defaultTeams ? arcadePlayerTransforms[0] : arcadePlayerTransforms[2];
		SingletonScript<PlayerManager>.i.Players[0].transform.position = trans.position;
		SingletonScript<PlayerManager>.i.Players[0].transform.rotation = trans.rotation;

		if(UnityEngine.Random.Range(0,3)==0)
		{
			int idleAnimation = Random.Range(0,2)==0 ? 102:103;
			SingletonScript<PlayerManager>.i.Players[0].playerAnimator.SetIdle(idleAnimation);
		}

		trans = defaultTeams ? arcadePlayerTransforms[2] : arcadePlayerTransforms[0];
		SingletonScript<PlayerManager>.i.Players[1].transform.position = trans.position;
		SingletonScript<PlayerManager>.i.Players[1].transform.rotation = trans.rotation;

		if(UnityEngine.Random.Range(0,3)==0)
		{
			int idleAnimation = Random.Range(0,2)==0 ? 102:103;
			SingletonScript<PlayerManager>.i.Players[1].playerAnimator.SetIdle(idleAnimation);
		}

		// The winner gets idle 300: the local main player on a win, the opponent on a loss. Any
		// other result leaves both idles as set above.
		if ( SingletonScript<MultiplayerManager>.i.winType == WinType.Win)
		{
			SingletonScript<PlayerManager>.i.MainPlayer.playerAnimator.SetIdle(300);
		}
		else if ( SingletonScript<MultiplayerManager>.i.winType == WinType.Lose)
		{
			SingletonScript<MultiplayerManager>.i.opponentPlayer.playerAnimator.SetIdle(300);
		}

		Utilityx.SetVisibility(transform, true);
		
		Utilityx.SetVisibility(vsTransform, false);

		courtMat.color = new Color(0.3f, 0.3f, 0.3f, 1);
		
		SingletonScript<GameCamera>.i.SetState(GameCamera.State.FollowTransform, false);		
		SingletonScript<GameCamera>.i.FollowTransform = straightOnCameraView;
		SingletonScript<GameCamera>.i.smoothing = 1000;
		

		SingletonScript<Fader>.i.Hide();
		yield return SingletonScript<Swiper>.i.SwipeFromBlack();
	}

	/// <summary>
	/// Restores the court's surface colour when a court exists, then destroys the screen. The
	/// title-launched and new-game handlers below do the same.
	/// </summary>
	public void Hide()
	{
		if(Court.current)
			Court.current.surfaceRenderer.renderer.material.color = Court.current.SurfaceColor;				

		Destroy(gameObject);
	}

	void titleLaunchedEvent()
	{
		if(Court.current)
			Court.current.surfaceRenderer.renderer.material.color = Court.current.SurfaceColor;			

		Destroy(gameObject);
	}

	void newGameEvent(GameType gt)
	{
		if(Court.current)
			Court.current.surfaceRenderer.renderer.material.color = Court.current.SurfaceColor;			

		Destroy(gameObject);
	}

	#endregion
}
