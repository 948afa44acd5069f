/*
 * At its animation's start event, creates the player prefab and adds PlayerAssist when
 * GameManagerGod.ASSIST is set, otherwise Player. It destroys itself when the animation finishes.
 */
using UnityEngine;

public class PlayerInstance : MonoBehaviour {

	public GameObject player;

	void OnAnimationStart () {
		GameObject tmp = Instantiate (player, transform.position, Quaternion.identity) as GameObject;
		if (GameManagerGod.ASSIST) {
			tmp.AddComponent<PlayerAssist> ();
		} else {
			tmp.AddComponent<Player> ();
		}

	}

	void OnAnimationFinish () {
		Destroy (gameObject);
	}

}
