/*
 * Drives a player across the navmesh toward either a fixed ground point or a moving ball, using a
 * NavMeshAgent that Awake adds and configures. A SetTarget call arms a target, restores the speed
 * and turn rate, and issues a first destination. Each Update then either holds the agent still or
 * calls MoveToTarget, which re-paths, feeds the animator and checks for arrival. Arrival and
 * ClearTarget both stop the agent and hand the transform back by turning off its position and
 * rotation updates. Arrival also runs the stored callback once.
 */
using UnityEngine;

public class PlayerAgent : MonoBehaviour
{
    public enum MovementType
    {
        Locked,
        Free
    }
    /// <summary>
    /// hasTarget gates both Update and MoveToTarget. timeOnTarget counts the seconds spent moving
    /// toward the current target and is reset by each SetTarget call.
    /// </summary>
    private bool hasTarget = false;
    private float timeOnTarget = 0.0f;
    private Vector3 targetPos;
    private Ball targetBall;
    private Player player;
    private NavMeshAgent agent;
    private bool agentMoving;
    private bool hasPath;
    private NavMeshPathStatus pathStatus;
    /// <summary>
    /// Update drives the agent only when this is Locked. When it is Free and a target is set, the
    /// agent is stopped again every frame.
    /// </summary>
    public MovementType movementType = MovementType.Free;
    private System.Action<Player> arrivedAtTargetCallback;

    public bool Locked
    {
        get
        {
            return movementType == MovementType.Locked;
        }
    }

    public float Speed
    {
        get
        {
            return agent.speed;
        }
        set
        {
            agent.speed = value;
        }
    }

    public bool HasTarget
    {
        get { return hasTarget; }
    }
    public float TimeOnTarget
    {
        get { return timeOnTarget; }
    }
    public Vector3 TargetPos
    {
        get { return targetPos; }
    }
    public Ball TargetBall
    {
        get { return targetBall; }
    }

    public bool Moving
    {
        get
        {
            return agentMoving;
        }
    }

    void Awake()
    {
        player = gameObject.GetComponent<Player>();
        // The agent's stopping distance of 0.02 is much tighter than the 1-unit arrival test in
        // MoveToTarget, so that test decides arrival before the agent would stop by itself.
        agent = gameObject.AddComponent<NavMeshAgent>();
        agent.height = 7f;
        agent.radius = 1.25f;
        agent.stoppingDistance = 0.02f;
        agent.speed = player.BaseSpeed;
        agent.acceleration = 120f;
        agent.angularSpeed = 800.0f;
        agent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        // This leaves speed and angular speed at zero, so the agent stays put until a SetTarget
        // call restores them from BaseSpeed and 800.
        ClearTarget();
    }

    void Update()
    {
        if (!hasTarget)
        {
            return;
        }
        // A one-shot animation such as a shot or block also pauses pathing. Movement resumes
        // through MoveToTarget once the animator reports none.
        if (movementType == MovementType.Free || player.playerAnimator.PlayingOneShotAnimation())
        {
            agentMoving = false;
            agent.Stop();
        }
        else
        {
            MoveToTarget();
        }
    }

    /*  Moves the player.
     */
    public void MoveToTarget()
    {
        if (hasTarget)
        {
            if (!agentMoving)
            {
                agentMoving = true;
                agent.Resume();
            }
            // These fields are refreshed every frame, for the destination test below.
            hasPath = agent.hasPath;
            pathStatus = agent.pathStatus;
            if (targetBall)
            {
                targetPos = targetBall.transform.position;
                targetPos.y = 0.0f;
            }
            // A new destination is set when the agent has no path (or chases a ball), the last one
            // completed and none is pending, which avoids re-pathing each frame to a fixed point.
            if ((targetBall || !hasPath) && pathStatus == NavMeshPathStatus.PathComplete && !agent.pathPending)
            {
                agent.SetDestination(targetPos);
            }
            Debug.DrawLine(new Vector3(transform.position.x, 0f, transform.position.z), targetPos);
            player.DidMove = true;
            // Speed is normalised to the player's base speed. For example, a velocity of 4.5 with
            // BaseSpeed 6 gives 0.75.
            player.animator.SetFloat("Speed", agent.velocity.magnitude / player.BaseSpeed);
            timeOnTarget += Time.deltaTime;
            // Arrival happens when the chased ball is held, or when the squared distance is under
            // 1 (under one unit). The distance is measured from the full position to a target
            // whose y is 0.
            if (targetBall != null && player.HoldingBall == targetBall)
            {
                ArrivedAtTarget();
            }
            else if ((targetPos - transform.position).sqrMagnitude < 1.0f)
            {
                ArrivedAtTarget();
            }
        }
    }

    /// <summary>
    /// This returns the same ratio that MoveToTarget writes to the animator's Speed parameter.
    /// </summary>
    public float AnimationSpeed()
    {
        return agent.velocity.magnitude / player.BaseSpeed;
    }

    public void SetTargetPos(Vector3 pos)
    {
        agent.speed = player.BaseSpeed;
        agent.angularSpeed = 800.0f;
        SetTargetPos(pos, null);
    }

    /// <summary>
    /// The target's height is flattened to 0 and any ball target is dropped. The agent is also
    /// given back control of the transform, which arrival or ClearTarget had turned off.
    /// </summary>
    public void SetTargetPos(Vector3 pos, System.Action<Player> callback)
    {
        agent.speed = player.BaseSpeed;
        agent.angularSpeed = 800.0f;
        hasTarget = true;
        targetPos = pos;
        targetPos.y = 0.0f;
        targetBall = null;
        timeOnTarget = 0.0f;
        agent.updatePosition = true;
        agent.updateRotation = true;
        arrivedAtTargetCallback = callback;
        agentMoving = true;
        agent.Resume();
        agent.SetDestination(targetPos);
    }

    /// <summary>
    /// The first SetDestination here uses whatever targetPos was already stored. MoveToTarget
    /// replaces it with the ball's position on its next run.
    /// </summary>
    public void SetTargetBall(Ball b, System.Action<Player> callback)
    {
        agent.speed = player.BaseSpeed;
        agent.angularSpeed = 800.0f;
        hasTarget = true;
        targetBall = b;
        timeOnTarget = 0.0f;
        agent.updatePosition = true;
        agent.updateRotation = true;
        arrivedAtTargetCallback = callback;
        agentMoving = true;
        agent.Resume();
        agent.SetDestination(targetPos);
    }

    void ArrivedAtTarget()
    {
        agent.Stop();
        hasTarget = false;
        agentMoving = false;
        agent.updatePosition = false;
        agent.updateRotation = false;
        player.animator.SetFloat("Speed", 0.0f);
        // The callback is cleared before being called, so it runs once per target and a new
        // target set by the callback keeps its own.
        if (arrivedAtTargetCallback != null)
        {
            System.Action<Player> callback = arrivedAtTargetCallback;
            arrivedAtTargetCallback = null;
            callback(player);
        }
    }

    /// <summary>
    /// Unlike arrival, this leaves the stored callback and the animator's Speed as they are.
    /// </summary>
    public void ClearTarget()
    {
        agent.Stop();
        hasTarget = false;
        agentMoving = false;
        agent.updatePosition = false;
        agent.updateRotation = false;
        agent.speed = 0.0f;
        agent.angularSpeed = 0.0f;
    }
}
