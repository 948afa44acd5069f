/*
 * Moves to target, then fires three aimed bursts from every child of child 1, with one second
 * between bursts, and finally accelerates along dir.
 */
using UnityEngine;
using System.Collections;

public class GatlingHeli : Middle {
	public Vector3 target, dir;
	
	new void Start() {
		base.Start ();
		StartCoroutine ("Attack");
	}
	IEnumerator Attack() {
		yield return StartCoroutine (Move (target, 6));
		yield return new WaitForSeconds (0.5f);
		for (int j = 0; j < 3; j++) {
			foreach (Transform tr in transform.GetChild(1)) {
				// Aim is set once before each ten-shot burst, so every shot in a burst uses the
				// same aim.
				Rotate_toPlayer(tr);
			}
			for (int i = 0; i < 10; i++) {
				foreach(Transform tr in transform.GetChild(1)) {
					pe.FireBullet_blue(2, 5, 1, tr);
				}
				yield return new WaitForSeconds (0.02f);
			}
			yield return new WaitForSeconds (1);
		}
		StartCoroutine (Accel (dir, 6));
	}
}
