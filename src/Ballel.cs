/*
 * Flies to target at speed 7, fires from every child of child 1 for 20 fixed steps, waits a
 * second, then accelerates along its own down direction.
 */
using UnityEngine;
using System.Collections;

public class Ballel : Middle {
	public Vector3 target;
	
	new void Start() {
		base.Start ();
		GetComponent<Rigidbody2D> ().velocity = (target - transform.position).normalized * 7;
		StartCoroutine ("Attack");
	}
	IEnumerator Attack() {
		yield return StartCoroutine (Move (target, 7));
		SetSnipe (transform);
		Rotate_toPlayer (transform);
		// The loop is paced by WaitForFixedUpdate, so the 20 volleys last 20 physics steps rather
		// than a set number of seconds.
		for (int i = 0; i < 20; i++) {
			foreach (Transform tr in transform.GetChild(1)) {
				pe.FireBullet_orange (2, 4.5f, 5, tr);
			}
			yield return new WaitForFixedUpdate ();
		}
		yield return new WaitForSeconds (1);
		StartCoroutine (Accel (transform.up * -1, 10));
	}
}
