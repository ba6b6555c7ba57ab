// Stands in for the Unity engine: AvatarIKGoal (the four IK end points).
namespace UnityEngine
{
	public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }
}
