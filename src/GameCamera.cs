/*
 * Drives the main game camera through one shared state value: coroutines and court event handlers
 * choose a state, and LateUpdate moves the transform each frame to match it, easing toward a
 * target pose that the PosAndRot helpers compute. The title, new-game and end-game sequences hold
 * the state at Action while CameraUtilities pans and zooms, and polling loops watch for input so
 * the player can cut them short. Field of view comes from FOVForMode, which depends on game mode
 * and the first-person and alt-view flags. The following-player pose reads the Main and Main Alt
 * views, and those are cached by NewGame.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class GameCamera : SingletonScript<GameCamera> {
    /// <summary>
    /// When true, normal shots and new games track the main player's "shoulder view" transform
    /// instead of the court views, and FOVForMode returns firstPersonFOV.
    /// </summary>
    public bool firstPersonView = false;
    public GameObject blurCamera = null;
    public Collider inputBlocker = null;
    public CameraAcceleratedTilt acceleratedTilt = null;

    /// <summary>
    /// Read in the FollowingBall and FollowingPlayerWhileDunking states; a null ball during a dunk
    /// sends the camera back to FollowingPlayer.
    /// </summary>
    private Ball followingBall = null;
    public Ball FollowingBall {
        get { return followingBall; }
        set { followingBall = value; }
    }

    private Player followingPlayer = null;
    public Player FollowingPlayer {
        get { return followingPlayer; }
        set { followingPlayer = value; }
    }
    private Transform followTransform = null;
    public Transform FollowTransform {
        get { return followTransform; }
        set { followTransform = value; }
    }

    /// <summary>
    /// Static flag that is true while NewGameHelper waits for the opening pan to reach Idle. It is
    /// separate from CameraUtilities.panning, which the skip loops clear.
    /// </summary>
    public static bool panning = false;

    /// <summary>
    /// States with no branch in LateUpdate (Idle, Action, ZoomOnPlayer, PlayerCloseUp, FreeThrow)
    /// leave the transform to whatever else moves it, such as a CameraUtilities pan.
    /// </summary>
    public enum State {
        Idle,
        Action,
        FollowingPlayer,
        FollowingPlayerWhileDunking,
        FollowingBall,
        ZoomOnPlayer,
        PlayerCloseUp,
        FollowTransform,
        FreeThrow,
        ReplayCamera,
        CenterCourt,
    }

    /// <summary>
    /// Action means a scripted pan owns the camera; the helper coroutines poll this value to learn
    /// when a pan ended or was skipped.
    /// </summary>
    private State state = State.Idle;
    private Camera mainCamera;
    private CameraShake shake;
    private CameraSway sway;
    public CameraSway CameraSway { get { return sway; } }

    private Transform mainViewTransform;
    private Transform mainViewAltTransform;

    public bool panningForNewGame = false;

    /// <summary>
    /// Persists between frames because FollowingPlayerPosAndRot eases it a little toward its target
    /// on each call instead of setting it outright.
    /// </summary>
    private float xOffset = 0.0f;

    /// <summary>
    /// Degrees. On iPad, Awake scales six of these by 1.125, so mainFOV 28 becomes 31.5;
    /// aroundTheWorldFOV and firstPersonFOV are not scaled.
    /// </summary>
    public float mainFOV = 28.0f;
    public float mainAltFOV = 35.0f;
    public float titleFOV = 40.0f;
    public float aroundTheWorldFOV = 32.0f;
    public float playerShootingFOV = 18.0f;
    public float ballShootingFOV = 18.0f;
    public float firstPersonFOV = 46.0f;
    public float freeThrowsFOV = 45.0f;

    public bool useAltView = true;
    public float smoothing = 3.0f;

    /// <summary>
    /// Offsets from the dunking player's hips, sampled by dunk animation time 0 to 1. At 0 the
    /// camera sits 8 up and 38 back, at 0.5 it drops to 3.5 below, and at 1 it rises to 5 up, pulls
    /// back to 48 and moves 3 to the left.
    /// </summary>
    private AnimationCurve xDunkCurvePos = new AnimationCurve( new Keyframe( 0.0f, 0.0f ), new Keyframe( 0.5f, 0.0f ), new Keyframe( 1.0f, -3.0f ) );
    private AnimationCurve yDunkCurvePos = new AnimationCurve( new Keyframe( 0.0f, 8.0f ), new Keyframe( 0.5f, -3.5f ), new Keyframe( 1.0f, 5.0f ) );
    private AnimationCurve zDunkCurvePos = new AnimationCurve( new Keyframe( 0.0f, -38.0f ), new Keyframe( 0.5f, -35.0f ), new Keyframe( 1.0f, -48.0f ) );

    /// <summary>
    /// Euler angles for the dunk view; only the pitch changes, tilting down from 0 to 18 degrees
    /// over the second half of the animation.
    /// </summary>
    private AnimationCurve xDunkCurveRot = new AnimationCurve( new Keyframe( 0.0f, 0.0f ), new Keyframe( 0.5f, 0.0f ), new Keyframe( 1.0f, 18.0f ) );
    private AnimationCurve yDunkCurveRot = new AnimationCurve( new Keyframe( 0.0f, 0.0f ), new Keyframe( 0.5f, 0.0f ), new Keyframe( 1.0f, 0.0f ) );
    private AnimationCurve zDunkCurveRot = new AnimationCurve( new Keyframe( 0.0f, 0.0f ), new Keyframe( 1.0f, 0.0f ) );

    /// <summary>
    /// In ReplayCamera this point is smoothed toward a spot 2 units below the ball each frame, so
    /// the view eases instead of snapping.
    /// </summary>
    private Vector3 lookAt = Vector3.zero;

    /// <summary>
    /// The handlers subscribe here and unsubscribe in OnDisable, so the static CourtManager events
    /// stop calling this camera while it is disabled.
    /// </summary>
    void OnEnable() {
        CourtManager.shootEvent += shootEvent;
        CourtManager.scoreEvent += scoreEvent;
        CourtManager.missEvent += missEvent;
        CourtManager.blockEvent += blockEvent;
    }

    void OnDisable() {
        CourtManager.shootEvent -= shootEvent;
        CourtManager.scoreEvent -= scoreEvent;
        CourtManager.missEvent -= missEvent;
        CourtManager.blockEvent -= blockEvent;
    }

    /// <summary>
    /// Reads CameraShake and CameraSway from Camera.main and calls sway.Begin at once, so the main
    /// camera must carry both components.
    /// </summary>
    void Awake() {
        shake = Camera.main.GetComponent<CameraShake>();
        sway = Camera.main.GetComponent<CameraSway>();
        mainCamera = Camera.main;
        sway.Begin();
        blurCamera.SetActive(false);

        if (DeviceManager.i.IsiPad()) {
            titleFOV = titleFOV * 1.125f;
            mainFOV = mainFOV * 1.125f;
            mainAltFOV = mainAltFOV * 1.125f;
            playerShootingFOV = playerShootingFOV * 1.125f;
            ballShootingFOV = ballShootingFOV * 1.125f;
            freeThrowsFOV = freeThrowsFOV * 1.125f;
        }
    }

    /// <summary>
    /// Both coroutines are started by name because the skip helper stops the pan helper with
    /// StopCoroutine(string), and that call only affects coroutines started by name.
    /// </summary>
    public void PanForTitle() {
        StartCoroutine("PanForTitleHelper");
        StartCoroutine("PanForTitleSkipHelper");
    }

    /// <summary>
    /// Waits 4 seconds first. If the skip helper has already left Action, it gives up; otherwise it
    /// waits out the reward screen, pans and zooms over 3 seconds, then returns to Idle.
    /// </summary>
    private IEnumerator PanForTitleHelper() {
        Transform endTransform = Court.current.CameraView("Title View");
        state = State.Action;
        yield return new WaitForSeconds(4f);
        if (state != State.Action) yield break;
        while(SingletonScript<RewardScreen>.i.Visible) yield return null;
        CameraUtilities.ZoomCamera(mainCamera.fieldOfView, titleFOV, 3f);
        CameraUtilities.PanCamera(transform, endTransform, 3f, false, Vector3InterpolationFunction.Hermite);
        yield return new WaitForSeconds(3f);
        state = State.Idle;
    }

    /// <summary>
    /// Polls once per frame while in Action. A press that is not over the reward screen clears
    /// CameraUtilities' pan and zoom flags and leaves Action.
    /// </summary>
    private IEnumerator PanForTitleSkipHelper() {
        Transform endTransform = Court.current.CameraView("Title View");
        
        while(state == State.Action) {
            if (Inputx.InputDown() || Input.anyKeyDown) {
                if (!SingletonScript<RewardScreen>.i.Visible) {
                    CameraUtilities.panning = false;
                    CameraUtilities.zooming = false;
                    state = State.Idle;
                    mainCamera.fieldOfView = titleFOV;
                }
            }
            yield return null;
        }

        // The loop ends either on a skip or when the pan helper sets Idle. Either way the pan
        // helper is stopped and the camera snaps to the Title View pose, so both paths finish in
        // the same place.
        StopCoroutine("PanForTitleHelper");
        transform.position = endTransform.position;
        transform.rotation = endTransform.rotation;
        state = State.Idle;
        smoothing = 4.0f;
        mainCamera.fieldOfView = titleFOV;
    }

    /// <summary>
    /// Tutorial games get neither a pan nor a follow target. useAltView is reset to false for every
    /// game, which also changes what FOVForMode returns.
    /// </summary>
    public void NewGame(bool firstGame) {
        mainViewTransform = Court.current.CameraView("Main");
        mainViewAltTransform = Court.current.CameraView("Main Alt");
        useAltView = false;

        if (!SingletonScript<GameManager>.i.TutorialGame) {
            // Only the first singleplayer game pans in. The other branch sets Idle at once, so
            // NewGameHelper's wait loop exits on its first pass.
            if (firstGame && SingletonScript<GameManager>.i.SingleplayerGame) {
                StartCoroutine(PanForNewGameHelper());
            } else {
                SetFOV(FOVForMode());
                SetState( State.Idle );
            }
            StartCoroutine(NewGameHelper());
        }
        
    }

    /// <summary>
    /// For third person it builds a temporary GameObject posed where FollowingPlayer would place
    /// the camera, so the pan ends where live following begins. Arcade games pin that pose to x =
    /// 0.
    /// </summary>
    private IEnumerator PanForNewGameHelper() {
        state = State.Action;

        float panTargetFOV = FOVForMode();
        float panLength = 3f;

        // The start is the camera's own transform, so the pan begins from wherever the camera is
        // now.
        Transform panStartTransform = transform;
        Transform panTargetTransform;
        GameObject endGO = null;
        if (!firstPersonView) {
            endGO = new GameObject();
            Vector3 endGOPos = endGO.transform.position;
            Quaternion endGORot = endGO.transform.rotation;
            FollowingPlayerPosAndRot(PlayerManager.i.MainPlayer, ref endGOPos,  ref endGORot);
            if (SingletonScript<GameManager>.i.ArcadeGame) endGOPos.x = 0.0f;
            endGO.transform.position = endGOPos;
            endGO.transform.rotation = endGORot;
            panTargetTransform = endGO.transform;
        } else {
            panTargetTransform = Utilityx.FindTransform(PlayerManager.i.MainPlayer.transform, "shoulder view");
            panLength = 0.75f;
        }

        // These overrides win over the 0.75-second first-person length, so an arcade game always
        // pans for 3 seconds.
        if (SingletonScript<GameManager>.i.ArcadeGame) {
            panLength = 3f;
        } else if (SingletonScript<GameManager>.i.TutorialGame) {
            panLength = 5f;
        }
        
        
        CameraUtilities.ZoomCamera(mainCamera.fieldOfView, panTargetFOV, panLength);
        CameraUtilities.PanCamera(panStartTransform, panTargetTransform, panLength, true);

        // Waits 0.05 seconds past the pan length so the pan has finished before its target object
        // is destroyed.
        yield return new WaitForSeconds(panLength + 0.05f);
        if (endGO != null) Destroy(endGO);

        // Returns to Idle only if nothing else took the state during the pan; NewGameHelper waits
        // on this.
        if (state == State.Action) state = State.Idle;
    }

    /// <summary>
    /// Keeps both panning flags raised until the state reaches Idle. Skipping is allowed only in
    /// non-arcade singleplayer games. It then picks a follow target by mode, while arcade games
    /// stay Idle.
    /// </summary>
    private IEnumerator NewGameHelper() {

        panningForNewGame = true;
        panning = true;

        while(state != State.Idle) {
            if (SingletonScript<GameManager>.i.SingleplayerGame && !SingletonScript<GameManager>.i.ArcadeGame) {
                if (Inputx.InputDown() || Input.anyKeyDown) {
                    CameraUtilities.panning = false;
                    CameraUtilities.zooming = false;
                    SetState(State.Idle, true);
                    mainCamera.fieldOfView = FOVForMode();
                }
            }
            yield return null;
        }

        panningForNewGame = false;
        panning = false;

        if (firstPersonView) {
            SetState(State.FollowTransform, false);
            FollowTransform = Utilityx.FindTransform(PlayerManager.i.MainPlayer.transform, "shoulder view");
            // A smoothing of 100 makes the FollowTransform lerp factor reach 1 at normal frame
            // rates (0.0167 × 100 ≈ 1.67, clamped by Lerp), so the camera sits fixed on the
            // shoulder view.
            smoothing = 100f;
        } else {
            if (SingletonScript<GameManager>.i.ArcadeGame) yield break;
            if (SingletonScript<GameManager>.i.AroundTheWorldGame) {
                FollowingPlayer = AroundTheWorldGameManager.i.CurrentActivePlayer();
                SetState(State.FollowingPlayer, true);
            } else if (SingletonScript<GameManager>.i.ShootoutGame) {
                FollowingPlayer = PlayerManager.i.MainPlayer;
                SetState(State.FollowingPlayer, true);
            } else if (SingletonScript<GameManager>.i.HotspotsGame) {
                FollowingPlayer = HotspotsGameManager.i.CurrentActivePlayer();
                SetState(State.FollowingPlayer, true);
            } else {
                FollowingPlayer = PlayerManager.i.MainPlayer;
                SetState(State.FollowingPlayer, true);
            }
        }
    }

    public void EndGame() {
        StartCoroutine(EndGamePanHelper());
    }

    /// <summary>
    /// Pans over 1.5 seconds to the post-game view while zooming to 52 degrees. It waits 1.6
    /// seconds, then switches to following that view and snaps onto it so no drift is left over.
    /// </summary>
    private IEnumerator EndGamePanHelper() {
        Transform endTransform = PostGameScreen.i.endGameViewTransform;
        
        SetState(State.Action, false);

        CameraUtilities.ZoomCamera(mainCamera.fieldOfView, 52f, 1.5f);
        CameraUtilities.PanCamera(transform, endTransform, 1.5f, false, Vector3InterpolationFunction.Hermite);

        yield return new WaitForSeconds(1.6f);

        SetState(State.FollowTransform, false);
        FollowTransform = endTransform;
        transform.position = endTransform.position; transform.rotation = endTransform.rotation;
    }

    /// <summary>
    /// Assigns the state and applies one-time side effects for it. With immediate set, the follow
    /// pose and field of view snap instead of easing in.
    /// </summary>
    public void SetState(State camState, bool immediate = false) {
        state = camState;

        if (state == State.ReplayCamera) {
            // Places the camera at the Replay View and aims it 2 units below the main ball, which
            // seeds lookAt for LateUpdate's replay branch.
            transform.position = Court.current.CameraView("Replay View").transform.position;
            transform.rotation = Court.current.CameraView("Replay View").transform.rotation;
            lookAt = BallManager.i.MainBall.transform.position + Vector3.up * -2.0f;
            transform.LookAt(lookAt);
        }

        if (state == State.FollowingPlayer && immediate) {
            Vector3 pos = transform.position;
            Quaternion rot = transform.rotation;

            if (followingPlayer != null) FollowingPlayerPosAndRot(followingPlayer, ref pos, ref rot);

            transform.position = pos;
            transform.rotation = rot;
        }

        if (state == State.FollowingPlayer || state == State.Idle) {
            // The field of view eases over 0.6 seconds unless immediate is set or it already
            // matches the mode's value.
            if (mainCamera.fieldOfView != FOVForMode() && !immediate) {
                CameraUtilities.ZoomCamera(mainCamera.fieldOfView, FOVForMode(), 0.6f);
            } else {
                mainCamera.fieldOfView = FOVForMode();
            }
        }

        if (state == State.FollowingPlayerWhileDunking) {
            // Seeds lookAt one unit ahead of the current view.
            lookAt = transform.position + transform.rotation * Vector3.forward;
        }

        // Entering FollowingPlayer cancels a pending delayed follow, so a block or new game is not
        // overridden when that coroutine wakes.
        if (state == State.FollowingPlayer) {
            StopCoroutine("FollowPlayerAfterSeconds");
        }
    }

    public State GetState() {
        return state;
    }

    /// <summary>
    /// Runs after the frame's Update calls, so targets have moved before the camera follows them.
    /// With factor 7.5 at 60 fps, each frame closes about 12.5% of the gap to the target.
    /// </summary>
    void LateUpdate() {

        if (state == State.FollowingPlayer) {
            Vector3 pos = transform.position;
            Quaternion rot = transform.rotation;

            if (followingPlayer != null) FollowingPlayerPosAndRot(followingPlayer, ref pos, ref rot);

            transform.position = Vector3.Lerp(transform.position, pos, 7.5f * Time.deltaTime);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, 5.0f * Time.deltaTime);
        } else if (state == State.FollowingPlayerWhileDunking) {

            Vector3 pos = transform.position;
            Quaternion rot = transform.rotation;

            if (followingBall != null) {
                FollowingPlayerWhileDunkingPosAndRot(followingPlayer, followingBall, ref pos, ref rot);
            } else {
                Debug.Log("following ball is null");
                // With no ball to frame, the dunk view falls back to normal player following.
                SetState(State.FollowingPlayer, false);
                return;
            }

            transform.position = Vector3.Lerp(transform.position, pos, 5.0f * Time.deltaTime);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, 2.0f * Time.deltaTime);
        } else if (state == State.FollowingBall) {

            Vector3 pos = transform.position;
            Quaternion rot = transform.rotation;

            if (followingBall != null) FollowingBallPosAndRot(followingBall, ref pos, ref rot);

            transform.position = Vector3.Lerp(transform.position, pos, 1.5f * Time.deltaTime);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, 2.0f * Time.deltaTime);
        } else if (state == State.FollowTransform) {

            if (followTransform == null) {
                Debug.Log("follow transform is null");
                // Sets the field directly rather than calling SetState, so no field-of-view change
                // or coroutine stop happens here.
                state = State.Idle;
                return;
            }

            transform.position = Vector3.Lerp(transform.position, followTransform.position, Time.deltaTime * smoothing);
            // Lerps the forward vector rather than the rotation, so roll is not followed.
            transform.forward = Vector3.Lerp(transform.forward, followTransform.forward, Time.deltaTime * smoothing);
        } else if (state == State.ReplayCamera) {
            GameObject target = GameObject.FindWithTag("Ball");
            lookAt = Vector3.Lerp(lookAt, target.transform.position + Vector3.up * -2.0f, smoothing * Time.deltaTime);
            transform.LookAt(lookAt);
        } else if (state == State.CenterCourt) {
            Vector3 pos = transform.position;
            Quaternion rot = transform.rotation;

            if (followingPlayer != null) FollowingPlayerPosAndRot(followingPlayer, ref pos, ref rot);

            pos = new Vector3(0f, pos.y, pos.z);

            transform.position = Vector3.Lerp(transform.position, pos, 7.5f * Time.deltaTime);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, 5.0f * Time.deltaTime);
        }
    }

    /// <summary>
    /// The camera stays at the player's x plus a smoothed offset, the Main view's height, and z =
    /// -50. Pitch runs from 16 degrees when the player is at z = -25 to 8 at z = 25; a player at z
    /// = 0 gives 12.
    /// </summary>
    private void FollowingPlayerPosAndRot(Player p, ref Vector3 outPos, ref Quaternion outRot) {

        Court court = Court.current;

        // On a null player the state resets to Idle and the ref outputs are left unchanged, so
        // callers keep the current pose.
        if (p == null) {
            Debug.Log("Camera Error: p is null");
            SetState(State.Idle, false);
            return;
        }

        float pos01 = Mathf.InverseLerp(-25.0f, 25.0f, p.transform.position.z);
        float zBackShift = 50.0f;

        float yRotation = 0.0f;

        float xPos = p.transform.position.x;
        float yPos = mainViewTransform.position.y;
        float zPos = -zBackShift;

        Vector3 pos = new Vector3(xPos, yPos, zPos);
        // Maps the player's x across the middle 20% of the court to an offset from -5 to 5. For a
        // court 30 wide the range is -3 to 3, so x = 1.5 gives 0.75 and an offset of 2.5.
        float off = Mathf.Lerp(-5.0f, 5.0f, Mathf.InverseLerp(court.width * -0.1f, court.width * 0.1f, p.transform.position.x));

        // While the player's team is the active one, the offset is fixed at 5.
        if (SingletonScript<CourtManager>.i.ActiveTeam == p.TeamNum) {
            off = 5.0f;
        }

        xOffset = Mathf.Lerp(xOffset, off, 1.0f * Time.deltaTime);

        // Clamps to 78% of the half-width; a court 30 wide allows x from -11.7 to 11.7.
        pos.x = Mathf.Clamp(pos.x + xOffset, (-court.width * 0.5f) * 0.78f, (court.width * 0.5f) * 0.78f);
        Quaternion rot = Quaternion.Euler(Mathf.Lerp(16.0f, 8.0f, pos01), yRotation, 0.0f);

        // The alt view replaces the computed pose with the fixed Main Alt position, turned 18% of
        // the way from its own rotation toward the player.
        if (useAltView) {
            pos = mainViewAltTransform.position;
            rot = mainViewAltTransform.rotation;

            rot = Quaternion.Slerp(mainViewAltTransform.rotation, Quaternion.LookRotation( p.transform.position - pos ), 0.18f );
        }

        outPos = pos;
        outRot = rot;
    }

    private void FollowingPlayerWhileDunkingPosAndRot(Player p, Ball b, ref Vector3 outPos, ref Quaternion outRot) {

        float animationTime = p.DunkAnimationTime();

        float xPos = xDunkCurvePos.Evaluate(animationTime);
        float yPos = yDunkCurvePos.Evaluate(animationTime);
        float zPos = zDunkCurvePos.Evaluate(animationTime);
        
        // Offsets are added along world axes, not the player's facing, so the framing assumes a
        // fixed court direction.
        outPos = p.HipsPosition() + (Vector3.right * xPos) + (Vector3.up * yPos) + (Vector3.forward * zPos);
        
        outRot = Quaternion.Euler(
            xDunkCurveRot.Evaluate( animationTime ),
            yDunkCurveRot.Evaluate( animationTime ),
            zDunkCurveRot.Evaluate( animationTime )
        );
    }

    public void Shake(float amount) {
        shake.Add(amount);
    }

    public void SetFOV(float fov) {
        mainCamera.fieldOfView = fov;
    }

    /// <summary>
    /// Shootout games ignore shots by anyone but the main player. A normal shot follows the ball
    /// only in third person without the alt view; a dunk in third person switches to the dunk view.
    /// </summary>
    private void shootEvent(Player player, Ball ball, ShotType shotType) {
        if (player == null) return;
        if (SingletonScript<GameManager>.i.ShootoutGame && player != PlayerManager.i.MainPlayer) return;
        
        if (shotType == ShotType.Normal) {
            if (PlayerManager.i.MainPlayer == player && firstPersonView) {
                SetFOV(firstPersonFOV);
                FollowTransform = Utilityx.FindTransform(player.transform, "shoulder view");
                SetState(State.FollowTransform);
            } else {
                if (!firstPersonView && !useAltView) {
                    FollowingBall = ball;
                    SetState(State.FollowingBall);
                }
            }
        } else if (shotType == ShotType.Dunk) {
            if (!firstPersonView) {
                FollowingPlayer = player;
                followingBall = player.HoldingBall;
                SetState(State.FollowingPlayerWhileDunking);
            }
        }
    }

    /// <summary>
    /// If a shooting zoom has narrowed the view below 30 degrees, it widens back, then follows the
    /// main player after 0.8 to 0.9 seconds.
    /// </summary>
    private void scoreEvent(Player player, Ball ball, int points, ShotType shotType) {
        if (player == null) return;
        if (SingletonScript<GameManager>.i.ShootoutGame && player != PlayerManager.i.MainPlayer) return;

        if (!firstPersonView && CourtManager.i.GameOn == true) {
            if ( mainCamera.fieldOfView < 30.0f ) {
                CameraUtilities.ZoomCamera(mainCamera.fieldOfView, FOVForMode(), 0.8f);
            }

            // Started by name so that SetState(FollowingPlayer) can cancel it.
            StartCoroutine("FollowPlayerAfterSeconds", 0.8f + UnityEngine.Random.Range(0f, 0.1f));
        }
    }

    private void missEvent(Player player, Ball ball, int points, ShotType shotType) {
        if (player == null) return;
        if (SingletonScript<GameManager>.i.ShootoutGame && player != PlayerManager.i.MainPlayer) return;

        if (!firstPersonView && CourtManager.i.GameOn == true) {
            if (mainCamera.fieldOfView < 30.0f) {
                CameraUtilities.ZoomCamera(mainCamera.fieldOfView, FOVForMode(), 0.8f);
            }
            // A miss returns to the player sooner than a score, after 0.32 to 0.42 seconds.
            StartCoroutine("FollowPlayerAfterSeconds", 0.32f + UnityEngine.Random.Range(0f, 0.1f));
        }
    }

    private void blockEvent(Player player, Ball ball) {
        // Ignored during a dunk so the dunk view is not cut off.
        if (state == State.FollowingPlayerWhileDunking) return;
        followingPlayer = PlayerManager.i.MainPlayer;
        SetState(State.FollowingPlayer);
    }

    private IEnumerator FollowPlayerAfterSeconds(float seconds) {
        // Idle stops LateUpdate from tracking during the wait, so the camera holds still.
        SetState(State.Idle, false);
        yield return new WaitForSeconds(seconds);
        followingPlayer = PlayerManager.i.MainPlayer;
        SetState(State.FollowingPlayer, false);
    }

    /// <summary>
    /// Without a GameManager, such as on the title screen, it returns titleFOV. The arcade and
    /// default branches return the same values, and the three shooting modes share
    /// aroundTheWorldFOV.
    /// </summary>
    public float FOVForMode() {
        if (!SingletonScript<GameManager>.Exists()) return titleFOV;

        if (firstPersonView) {
            return firstPersonFOV;
        }

        if (SingletonScript<GameManager>.i.GameType == GameType.Arcade) {
            if (useAltView) {
                return mainAltFOV;
            } else {
                return mainFOV;
            }
        } else if (SingletonScript<GameManager>.i.HotspotsGame || 
                SingletonScript<GameManager>.i.AroundTheWorldGame ||
                SingletonScript<GameManager>.i.ShootoutGame) {
            return aroundTheWorldFOV;
        } else {
            if (useAltView) {
                return mainAltFOV;
            } else {
                return mainFOV;
            }
        }
    }
}
