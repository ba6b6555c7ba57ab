using UnityEngine;

public class AnimationManager : SingletonScript<AnimationManager>
{
	//Dunk and Block
	public int forceDunkNum = 0;
	public bool debugForceDunk = false;
	public float shootAnimationLength = 1f;
	public float blockAnimationLength = 1f;
	public float jumpBallAnimationLength = 1f;
	public AnimationCurve shootHeightCurve;
	public AnimationCurve blockHeightCurve;
	public AnimationCurve dunkSpeedCurve;
	public AnimationCurve turnCurve;
	public AnimationCurve stunBackwardsCurve;
	public float shootJumpHeight = 5.2f;
	public float blockJumpHeight = 6.5f;
	public float perfectShotTime = 0.8f;
	public float maxShotOffset = 0.15f; //max time a shot can be early or late
	public AnimationCurve dribbleAnimationCurve;

	//Pass
	public AnimationCurve passHeightCurve;
	public AnimationCurve passSpeedCurve;

	//Dribble
	public AnimationCurve exponentialDropoffCurve;
	public AnimationCurve shotDifficultyCurve;
	public AnimationCurve stealLikelyhoodCurve;

	public float GetDunkLength(int dunkID)
	{
		return 1.422f;
	}

	public int GetRandomDunkNum(bool isMainPlayer)
	{
		// Forcing is a debug switch: only with debugForceDunk set does every player get the forced
		// dunk, and the checks below are skipped.
		if(debugForceDunk)
		{
			// Forced dunks come back offset by 1000, so forceDunkNum 3 returns 1003.
			return 1000+forceDunkNum;
		}

		// Computer players can draw from every dunk, while the main player gets only unlocked
		// ones.
		if(isMainPlayer == false)
		{
			return SingletonScript<CharacterManager>.i.RandomDunk();
		}

		return SingletonScript<CharacterManager>.i.RandomUnlockedDunk();
	}
}
