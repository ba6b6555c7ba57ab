using UnityEngine;

public partial class GameCamera {

    /// <summary>
    /// The pose for following a shot ball: the camera keeps its height and depth, moves across with
    /// the ball within 78% of the half court width (as FollowingPlayerPosAndRot does), and looks at
    /// the ball. LateUpdate eases toward it.
    /// </summary>
    private void FollowingBallPosAndRot(Ball b, ref Vector3 outPos, ref Quaternion outRot) {

        Court court = Court.current;

        // With no ball the out values are left unchanged, so the caller keeps the current pose.
        if (b == null) {
            Debug.Log("Camera Error: b is null");
            SetState(State.Idle, false);
            return;
        }

        Vector3 ballPos = b.transform.position;

        Vector3 pos = outPos;
        pos.x = Mathf.Clamp(ballPos.x, (-court.width * 0.5f) * 0.78f, (court.width * 0.5f) * 0.78f);

        Quaternion rot = outRot;
        // A ball right at the camera gives no direction to look along, so the rotation is kept.
        if ((ballPos - pos).sqrMagnitude > 0.0001f) {
            rot = Quaternion.LookRotation(ballPos - pos);
        }

        outPos = pos;
        outRot = rot;
    }
}
