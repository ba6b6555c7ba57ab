/*
 * Holds at most one pursuit target for a player: a court point, a scene object, or a ball. Each
 * time MoveToTargets is called, it steers the player toward that target through player.Move.
 * Vector3x.Infinity marks "no point". Steering pauses under manual control, during one-shot
 * animations, or while airborne. On arrival, point targets and a ball the player now holds are
 * cleared, and the stored callback runs once, being cleared before it is invoked.
 */
using UnityEngine;

public class PlayerControlState : MonoBehaviour
{
    ControlState controlState;
    GameObject targetObj;
    Vector3 targetPos = Vector3x.Infinity;
    Ball targetBall;
    System.Action<PlayerControlState> arrivedAtTargetCallback;
    Player player;
    /// <summary>
    /// This is reset to 1 by each SetTarget and changed only through SetMovementSpeed.
    /// </summary>
    float forcedToPointSpeedMult = 1.0f;

    public ControlState ControlState
    {
        get { return controlState; }
    }
    public float ForcedToPointSpeedMult
    {
        get { return forcedToPointSpeedMult; }
    }

    void Start()
    {
        player = Utilityx.GetComponentUpwardsFrom<Player>(gameObject);
    }

    public void SetControlState(ControlState s)
    {
        // The point and object targets are dropped, but a ball target and any callback are kept.
        controlState = s;
        targetObj = null;
        targetPos = Vector3x.Infinity;
    }

    public void SetTarget(GameObject obj, Vector3 point)
    {
        SetTarget(obj, point, null);
    }

    public void SetTarget(GameObject obj, Vector3 point, System.Action<PlayerControlState> callback)
    {
        arrivedAtTargetCallback = callback;
        targetBall = null;
        if (obj != null)
        {
            targetPos = Vector3x.Infinity;
            targetObj = obj;
        }
        else
        {
            // The point is first clamped to the half-extents. For example, with a width of 28, x =
            // 20 becomes 14. It is then passed through ConstrainToCourt with no margin, and its
            // height is set to 0.
            float courtWidth = Court.current.width * 0.5f;
            float courtDepth = Court.current.depth * 0.5f;
            if (point.x < -courtWidth)
            {
                point.x = -courtWidth;
            }
            else if (point.x > courtWidth)
            {
                point.x = courtWidth;
            }
            if (point.z < -courtDepth)
            {
                point.z = -courtDepth;
            }
            else if (point.z > courtDepth)
            {
                point.z = courtDepth;
            }
            targetPos = Court.ConstrainToCourt(new Vector3(point.x, 0, point.z), 0.0f);
            targetObj = null;
        }
        forcedToPointSpeedMult = 1.0f;
        // Setting a target forces the player's animation state back to Idle.
        player.State = global::PlayerAnimator.State.Idle;
    }

    public void SetTarget(Ball b)
    {
        // A ball target replaces any point or object, but it keeps the previous callback.
        ClearTargets();
        targetBall = b;
        forcedToPointSpeedMult = 1.0f;
        player.State = global::PlayerAnimator.State.Idle;
    }

    public void ClearTargets()
    {
        targetObj = null;
        targetBall = null;
        targetPos = Vector3x.Infinity;
    }

    public void SetMovementSpeed(float speed)
    {
        forcedToPointSpeedMult = speed;
    }

    public void MoveToTargets()
    {
        Vector3 pos = new Vector3(transform.position.x, 0, transform.position.z);

        if (!HasTarget())
        {
            return;
        }

        if (player.playerAnimator.PlayingOneShotAnimation())
        {
            return;
        }

        if (controlState == global::ControlState.Manual)
        {
            return;
        }

        if (!player.characterController.isGrounded)
        {
            return;
        }

        if (AtTarget())
        {
            // Object targets, and a ball reached but not held, stay set after arrival. The
            // callback still fires only once because it is cleared first.
            if ((targetBall != null && player.HoldingBall == targetBall) || targetPos != Vector3x.Infinity)
            {
                ClearTargets();
            }
            if (arrivedAtTargetCallback != null)
            {
                System.Action<PlayerControlState> callback = arrivedAtTargetCallback;
                arrivedAtTargetCallback = null;
                callback(this);
            }
        }
        else
        {
            Debug.DrawLine(transform.position, targetPos, Color.red, 0.0f);
            // Order of pursuit is point, object, ball; each SetTarget clears the other kinds, so
            // AtTarget measures the one being pursued.
            if (targetPos != Vector3x.Infinity)
            {
                Vector3 dir = (targetPos - pos).normalized;
                dir.y = 0f;
                player.Move(dir);
            }
            else if (targetObj != null)
            {
                Vector3 dir = (targetObj.transform.position - pos).normalized;
                dir.y = 0f;
                player.Move(dir);
            }
            else if (targetBall != null)
            {
                Vector3 dir = (targetBall.transform.position - pos).normalized;
                dir.y = 0f;
                player.Move(dir);
            }
        }
    }

    public bool HasTarget()
    {
        return targetPos != Vector3x.Infinity || targetObj != null || targetBall != null;
    }

    public bool AtTarget()
    {
        // The player's position is clamped to the court first, so a player standing off court is
        // measured from the nearest court point.
        var pos = Court.ConstrainToCourt(new Vector3(transform.position.x, 0, transform.position.z), 0f);
        var target = new Vector3();
        if (targetBall != null)
        {
            target = new Vector3(targetBall.transform.position.x, 0, targetBall.transform.position.z);
        }
        else if (targetPos != Vector3x.Infinity)
        {
            target = new Vector3(targetPos.x, 0, targetPos.z);
        }
        else if (targetObj != null)
        {
            target = new Vector3(targetObj.transform.position.x, 0, targetObj.transform.position.z);
        }
        if (targetBall != null && player.HoldingBall == targetBall)
        {
            return true;
        }
        if (targetBall != null || targetPos != Vector3x.Infinity || targetObj != null)
        {
            // The arrival radius is 0.4 units, compared squared (0.16).
            return (pos - target).sqrMagnitude < .4f * .4f;
        }
        // With no target at all, this counts as arrived.
        return true;
    }
}
