/*
 * Heads to target, sprays from each child of its first child every 0.2 s for 4 s, then leaves
 * along dir through Accel.
 */
using UnityEngine;
using System.Collections;

public class RotateX2 : Big {
	public Vector3 target;
	public Vector3 dir;


	void Start ()
	{
		base.Start ();

		gameObject.GetComponent<Rigidbody2D> ().velocity = (target-transform.position).normalized * 6f;

		StartCoroutine ("Attack");
	}


	IEnumerator Attack() {
		
		yield return StartCoroutine (Move (target, 6f));
		
		// Started by name so StopCoroutine("Fire") below can end its endless loop; 4 s at 0.2 s
		// spacing gives about 20 volleys.
		StartCoroutine ("Fire");

		yield return new WaitForSeconds (4f);

		StopCoroutine ("Fire");

		StartCoroutine (Accel (dir, 4f));
		
	}

	IEnumerator Fire() {

		while (true) {
		
			foreach(Transform tr in transform.GetChild(0)) {
				Fire_way_orange (tr, 2, 2, 60f, 3.5f);
			}

			yield return new WaitForSeconds (0.2f);
		}
	}
}
