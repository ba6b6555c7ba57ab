/*
 * Waits half a second, shows the coin display, then runs the reward screen's Show coroutine
 * repeatedly without end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RewardTester : MonoBehaviour
{
	IEnumerator Start()
	{
		yield return new WaitForSeconds(0.5f);
		
		CoinUI.i.Show();
		
		while(true)
		{
			yield return SingletonScript<RewardScreen>.i.Show();
		}
	}
}
