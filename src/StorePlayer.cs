/*
 * Makes the player on this object taunt at random intervals of 6 to 20 seconds, skipping the taunt
 * while the roster board shows balls.
 */
using UnityEngine;
using System.Collections;

public class StorePlayer : MonoBehaviour {
	Player player;
	void Start() {
		player = (Player)gameObject.GetComponent(typeof(Player));
		StartCoroutine(TauntHelper());
	}
	IEnumerator TauntHelper() {
		while (true) {
			yield return new WaitForSeconds(Random.Range(6f, 20f));
			if (Playerboard.i.RosterState != RosterState.Balls) {
				player.Taunt(-1, false);
			}
		}
	}
}
