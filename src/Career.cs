/*
 * Heads for target at speed 6, fires ten volleys from each child of child 1, then after one second
 * accelerates along dir.
 */
using UnityEngine;
using System.Collections;

public class Career : Middle {
	public Vector3 target, dir;
	
	new void Start() {
		base.Start ();
		GetComponent<Rigidbody2D> ().velocity = (target - transform.position).normalized * 6;
		StartCoroutine ("Attack");
	}
	IEnumerator Attack() {
		yield return StartCoroutine (Move (target, 6));
		for (int i = 0; i < 10; i++) {
			foreach (Transform tr in transform.GetChild(1)) {
				// The last two arguments shift each volley: at i = 9 they are 4.55 and 7.5.
				Fire_way_green(tr, 3, 3, 5-0.05f*i, 3+0.5f*i);
			}
			yield return new WaitForSeconds (0.02f);
		}
		yield return new WaitForSeconds (1);
		StartCoroutine (Accel (dir, 6));
	}
}
