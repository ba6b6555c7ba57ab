/*
 * Keeps a logical State in step with a layered Animator: base layer 0, layer 1 (named for shooting
 * in the fade calls), arms layer 2, and blink layer 4. Awake caches state-name hashes, including
 * one per dunk listed by CharacterManager. SetState records the logical state and raises the
 * matching animator bools and layer weights. Step, called from outside each frame except during
 * replay playback, clears each bool once its state is reached, eases the look-at weight, and drops
 * finished one-shot states back to Idle. OnAnimatorIK pins the hands to the basket during dunks.
 */
using UnityEngine;
using System.Collections;

public class PlayerAnimator : MonoBehaviour
{
    public enum State
    {
        Idle, JumpBalling, Dunking, AlleyOoping, Blocking, Stealing, Passing, Catching, Grabbing,
        Shooting, Landing, BlockLanding, Hanging, Taunting, Stunned
    }
    public State state;
    public Animator animator;
    /// <summary>
    /// This is the rate used to ease the look-at weight. At 3.0 and 60 fps, the weight moves 5% of
    /// the remaining gap each Step.
    /// </summary>
    public float lookSmoother = 3.0f;

    Player player;
    private float speed = 1f;
    private float lookWeight;
    /// <summary>
    /// This is reset by SetState and grown by Step. Step's return-to-Idle needs it above 0.01 s, so
    /// a state just set is not undone in the same frame.
    /// </summary>
    private float timeInCurrentState = 0.0f;

    // various states in the animator

    int idle = 0;
    int idleHash;
    int moveBlendHash;
    int shootHash;
    int passHash;
    int catchHash;
    int grabHash;
    int blockHash;
    int blockSlapHash;
    int stealHash;
    int landHash;
    int blockLandHash;
    int stunnedHash;
    int jumpBallHash;
    int hangHash1;
    int hangHash2;
    int blinkHash;
    int[] dunkHashes;
    int dunkBlendTree;
    int face = 0;
    bool taunting = false;

    public float Speed
    {
        get
        {
            return speed;
        }
        set
        {
            speed = value;
        }
    }
    public int Idle
    {
        get
        {
            return idle;
        }
    }
    public int Face
    {
        get
        {
            return face;
        }
    }
    public bool Taunting
    {
        get
        {
            return taunting;
        }
    }

    void Awake()
    {
        idleHash = Animator.StringToHash("Base Layer.Idle");
        moveBlendHash = Animator.StringToHash("Base Layer.Move Blend Tree");
        shootHash = Animator.StringToHash("Base Layer.Shoot");
        blockHash = Animator.StringToHash("Base Layer.Block");
        stealHash = Animator.StringToHash("Base Layer.Steal");
        blinkHash = Animator.StringToHash("Blink.Blinking");
        landHash = Animator.StringToHash("Base Layer.Landing");
        blockLandHash = Animator.StringToHash("Base Layer.Block Landing");
        stunnedHash = Animator.StringToHash("Base Layer.Stunned");
        jumpBallHash = Animator.StringToHash("Base Layer.Jump Ball");
        passHash = Animator.StringToHash("Arms Layer.Pass");
        blockSlapHash = Animator.StringToHash("Arms Layer.Block Slap");
        catchHash = Animator.StringToHash("Arms Layer.Catch");
        grabHash = Animator.StringToHash("Arms Layer.Grab");
        // A dunk hash is built from each dunk's name under the Dunks layer, so every name must
        // match an animator state for IsDunkName to see it.
        dunkHashes = new int[SingletonScript<CharacterManager>.i.dunks.Length];
        for (int i=0; i<SingletonScript<CharacterManager>.i.dunks.Length; ++i)
        {
            dunkHashes[i] = Animator.StringToHash("Dunks." + SingletonScript<CharacterManager>.i.dunks[i].name);
        }
        hangHash1 = Animator.StringToHash("Dunks.Dunk Hang");
        hangHash2 = Animator.StringToHash("Dunks.Dunk Hang 0");
        dunkBlendTree = Animator.StringToHash("Dunks.Dunk Blend Tree");
        animator.SetFloat("Speed", 0);
    }

    // Use this for initialization
    void Start()
    {
        player = Utilityx.GetComponentUpwardsFrom<Player>(gameObject);
        // Layer 0 keeps its own weight; all higher layers start fully on.
        for (int i = 1; i < animator.layerCount; ++i)
        {
            animator.SetLayerWeight(i, 1f);
        }
    }

    public void Step()
    {
        if (SingletonScript<ReplayManager>.i.PlayingBack)
        {
            return;
        }

        animator.speed = speed;
        // lookWeight was computed on the previous Step, so the look-at weight applied here trails
        // that easing by one call.
        animator.SetLookAtWeight(lookWeight);

        // reset speed paramater if we're in multiplayer and didn't move the player at all
        if (!SingletonScript<MultiplayerGameManager>.i.multiplayerGame || player.ManageNetworkPlayer())
        {
            animator.SetFloat("Speed", 0f);
            animator.SetFloat("Direction", 0f);   
        }

        // Layer 3 is not read here.
        AnimatorStateInfo baseLayerState = animator.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo shootStateInfo = animator.GetCurrentAnimatorStateInfo(1);
        AnimatorStateInfo armStateInfo = animator.GetCurrentAnimatorStateInfo(2);
        AnimatorStateInfo blinkStateInfo = animator.GetCurrentAnimatorStateInfo(4);

        // Automatically turn off Taunt after animation has played
        if (armStateInfo.nameHash == Animator.StringToHash("Score Taunts.1") ||
            armStateInfo.nameHash == Animator.StringToHash("Score Taunts.2") ||
            armStateInfo.nameHash == Animator.StringToHash("Score Taunts.3"))
        {
            animator.SetInteger("Taunt", 0);
        }

        // Each flag is cleared once its state has been entered, so it acts as a one-shot request.
        // Playing the state again needs a fresh SetBool(true).
        if (baseLayerState.nameHash == shootHash || IsDunkName(baseLayerState))
        {
            animator.SetBool("Is Shooting", false);
        }
        if (baseLayerState.nameHash == stealHash)
        {
            animator.SetBool("Is Stealing", false);
        }
        if (baseLayerState.nameHash == blockHash)
        {
            animator.SetBool("Is Blocking", false);
        }
        if (armStateInfo.nameHash == blockSlapHash)
        {
            animator.SetBool("Is Blocking Slap", false);
        }
        if (baseLayerState.nameHash == jumpBallHash)
        {
            animator.SetBool("Is Jump Balling", false);
        }
        if (armStateInfo.nameHash == passHash)
        {
            animator.SetBool("Is Passing", false);
        }
        if (armStateInfo.nameHash == catchHash)
        {
            animator.SetBool("Is Catching", false);
        }
        if (armStateInfo.nameHash == grabHash)
        {
            animator.SetBool("Is Grabbing", false);
        }
        if (blinkStateInfo.nameHash == blinkHash)
        {
            animator.SetBool("Is Blinking", false);
        }
        if (baseLayerState.nameHash == stunnedHash)
        {
            animator.SetBool("Is Stunned", false);
        }

        // Automatically set taunting to false once it's over
        if (taunting &&
            armStateInfo.nameHash != Animator.StringToHash("Score Taunts.1") &&
            armStateInfo.nameHash != Animator.StringToHash("Score Taunts.2") &&
            armStateInfo.nameHash != Animator.StringToHash("Score Taunts.3"))
        {
            taunting = false;
        }

        // set focus for animation
        if (state == State.Shooting || state == State.Landing)
        {
            if (state == State.Landing && player.HoldingBall)
            {
                animator.SetLookAtPosition(player.HoldingBall.transform.position);
            }
            else
            {
                animator.SetLookAtPosition(player.TargetBasket.RimEdgePosition());
            }
            lookWeight = Mathf.Lerp(lookWeight, 1f, Time.deltaTime * lookSmoother);
        }
        else
        {
            lookWeight = Mathf.Lerp(lookWeight, 0f, Time.deltaTime * lookSmoother);
        }

        // return from special (non-looping) states if they are done playing
        if (baseLayerState.nameHash == idleHash || baseLayerState.nameHash == moveBlendHash)
        {
            if (state != State.Idle && !animator.IsInTransition(0) && timeInCurrentState > 0.01f)
            {
                if (state == State.Stealing && baseLayerState.nameHash != stealHash)
                {
                    SetState(State.Idle);
                }
                if (state == State.Hanging && baseLayerState.nameHash != hangHash1 && baseLayerState.nameHash != hangHash2)
                {
                    SetState(State.Idle);
                }
                if (state == State.Landing && baseLayerState.nameHash != landHash)
                {
                    SetState(State.Idle);
                }
                if (state == State.BlockLanding && baseLayerState.nameHash != blockLandHash)
                {
                    SetState(State.Idle);
                }
                if (state == State.Catching && armStateInfo.nameHash != catchHash)
                {
                    SetState(State.Idle);
                }
                if (state == State.Grabbing && armStateInfo.nameHash != grabHash)
                {
                    SetState(State.Idle);
                }
                if (state == State.Stunned && baseLayerState.nameHash != stunnedHash)
                {
                    SetState(State.Idle);
                }
                if (state == State.Passing && armStateInfo.nameHash != passHash)
                {
                    SetState(State.Idle);
                }
            }
        }

        // Automatically zero the idle state after it's finished.
        if (animator.GetNextAnimatorStateInfo(0).nameHash == idleHash && idle != 0 && idle != 2 && idle != 3 && idle != 1)
        {
            SetIdle(0);
        }

        timeInCurrentState += Time.deltaTime;
    }

    void OnAnimatorIK()
    {
        // All four IK weights follow the animator's RHWeight parameter, so both hands blend toward
        // the basket's hand targets together.
        if (state == State.Dunking || state == State.Hanging || state == State.Landing)
        {
            Transform leftHand = player.TargetBasket.LeftHandTarget();
            Transform rightHand = player.TargetBasket.RightHandTarget();
            animator.SetIKPositionWeight(AvatarIKGoal.RightHand, animator.GetFloat("RHWeight"));
            animator.SetIKRotationWeight(AvatarIKGoal.RightHand, animator.GetFloat("RHWeight"));
            animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, animator.GetFloat("RHWeight"));
            animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, animator.GetFloat("RHWeight"));
            animator.SetIKPosition(AvatarIKGoal.RightHand, rightHand.position);
            animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHand.position);
        }
    }

    /// <summary>
    /// Any listed dunk state, or the shared dunk blend tree, counts as a dunk.
    /// </summary>
    bool IsDunkName(AnimatorStateInfo stateInfo)
    {
        foreach (int hash in dunkHashes)
        {
            if (stateInfo.nameHash == hash)
            {
                return true;
            }
        }
        if (stateInfo.nameHash == dunkBlendTree)
        {
            return true;
        }
        return false;
    }

    public void SetState(State st)
    {
        // While Blocking, every request except BlockLanding is logged and dropped. Since Step
        // never returns Blocking to Idle, BlockLanding is the only way out of it.
        if (state == State.Blocking && st != State.BlockLanding)
        {
            Debug.Log("can't set state to " + st + ", blocking");
            return;
        }

        state = st;

        timeInCurrentState = 0.0f;

        switch (state)
        {
            case State.Idle:
                animator.SetFloat("Direction", 0.0f);
                animator.SetFloat("Speed", 0.0f);
                animator.SetBool("Jump", false);
                animator.SetBool("Is Shooting", false);
                animator.SetBool("Is Blocking", false);
                animator.SetBool("Is Stealing", false);
                animator.SetBool("Is Grabbing", false);
                animator.SetBool("Is Catching", false);
                animator.SetBool("Is Passing", false);
                break;
            case State.Shooting:
                animator.SetBool("Has Ball", true);
                animator.SetBool("Is Shooting", true);
                animator.SetBool("Is Dunking", false);
                // Stopping coroutines cancels any catch or grab fade still running. Layer 1 then
                // fades from 1 to 0 over 0.05 s while the arms layer is held on.
                StopAllCoroutines();
                animator.SetLayerWeight(2, 1f);
                StartCoroutine(FadeLayerWeight(1, 1.0f, 0.0f, 0.05f));
                break;
            case State.Dunking:
            case State.AlleyOoping:
                animator.SetBool("Is Shooting", true);
                animator.SetBool("Is Dunking", true);
                DropBall();
                // Stops a catch or grab fade that would raise the shooting layer again.
                StopAllCoroutines();
                animator.SetLayerWeight(1, 0.0f);
                break;
            case State.Blocking:
                animator.SetBool("Is Blocking", true);
                animator.SetBool("Is Blocking Slap", false);
                // The arms layer is switched off for the block. DunkSlap turns it back on.
                animator.SetLayerWeight(2, 0.0f);
                break;
            case State.Stealing:
                animator.SetBool("Is Stealing", true);
                break;
            case State.Passing:
                animator.SetBool("Is Passing", true);
                animator.SetLayerWeight(2, 1.0f);
                break;
            case State.Catching:
                animator.SetBool("Is Catching", true);
                animator.SetBool("Has Ball", true);
                animator.SetLayerWeight(2, 1.0f);
                // Layer 1 fades up from 0 to 1 over 0.2 s. Earlier fades are not stopped here.
                StartCoroutine(FadeLayerWeight(1, 0.0f, 1.0f, 0.2f));
                break;
            case State.Grabbing:
                animator.SetBool("Is Grabbing", true);
                animator.SetBool("Has Ball", true);
                animator.SetLayerWeight(2, 1.0f);
                StartCoroutine(FadeLayerWeight(1, 0.0f, 1.0f, 0.2f));
                break;
            case State.Stunned:
                animator.SetBool("Is Stunned", true);
                break;
            case State.JumpBalling:
                animator.SetBool("Is Jump Balling", true);
                break;
            case State.Hanging:
                animator.SetInteger("LandHang", 0);
                break;
            case State.Landing:
                break;
        }
    }

    /// <summary>
    /// The layer weight is linearly interpolated once per frame. With a length of 0.2 at 60 fps,
    /// that is about 12 frames stepping by roughly 0.083. The exact end value is set at the end,
    /// even when length is 0 and the loop is skipped.
    /// </summary>
    IEnumerator FadeLayerWeight(int layerNum, float start, float end, float length)
    {
        animator.SetLayerWeight(layerNum, start);
        float timer = 0.0f;
        while (timer < length)
        {
            float weight = Mathf.Lerp(start, end, timer / length);
            animator.SetLayerWeight(layerNum, weight);
            timer += Time.deltaTime;
            yield return null;
        }
        animator.SetLayerWeight(layerNum, end);
    }

    //animation events:

    public void DropBall()
    {
        animator.SetBool("Has Ball", false);
    }

    public void ShootRelease()
    {
        DropBall();
    }

    public void FinishedDunking()
    {
        animator.SetBool("Is Dunking", false);
    }

    public void DunkSlap()
    {
        animator.SetBool("Is Blocking Slap", true);
        animator.SetLayerWeight(2, 1.0f);
    }

    public void Taunt(int tauntNum = -1)
    {
        // The default of -1 picks taunt 1. The taunting flag stays true until Step sees the arms
        // layer outside the three Score Taunts states.
        if (tauntNum == -1)
        {
            animator.SetInteger("Taunt", 1);
        }
        else
        {
            animator.SetInteger("Taunt", tauntNum);
        }
        taunting = true;
    }

    public void SetFace(int id)
    {
        face = id;
        animator.SetInteger("Face", id);
    }

    public void SetIdle(int id)
    {
        idle = id;
        animator.SetInteger("Idle", id);
    }

    /// <summary>
    /// normalizedTime counts whole loops in its integer part. For example, 1.5 is halfway through
    /// the second play.
    /// </summary>
    public float AnimationTime(int layer)
    {
        return animator.GetCurrentAnimatorStateInfo(layer).normalizedTime;
    }

    /// <summary>
    /// This is true for every State except Idle, Catching and Taunting. Movement code in this
    /// document uses it to pause pathing and steering.
    /// </summary>
    public bool PlayingOneShotAnimation()
    {
        return (state == State.Shooting || state == State.Dunking || state == State.Blocking || state == State.Stealing || state == State.AlleyOoping || state == State.Hanging || state == State.Landing || state == State.BlockLanding || state == State.Stunned || state == State.Grabbing || state == State.JumpBalling || state == State.Passing);
    }
}
