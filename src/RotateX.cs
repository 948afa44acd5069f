/*
 * Starts drifting toward target, waits for Move to arrive, fires Fire_laser from the first
 * grandchild of each child of its first child, then leaves through Accel after 5.5 s.
 */
using UnityEngine;
using System.Collections;

public class RotateX : Big {


	public GameObject charge;
	public GameObject laser;

	public Vector3 target;
	public Vector3 dir;


	void Start ()
	{
		base.Start ();

		// Velocity is the unit direction times 6, so a target 3 units to the right gives (6, 0).
		gameObject.GetComponent<Rigidbody2D> ().velocity = (target-transform.position).normalized * 6f;

		StartCoroutine ("Attack");
	}


	IEnumerator Attack() {

		yield return StartCoroutine (Move (target, 6f));

		foreach(Transform tr in transform.GetChild(0)) {

			StartCoroutine (Fire_laser (tr.GetChild (0), 4f, charge, laser));
		}

		yield return new WaitForSeconds (5.5f);

		StartCoroutine (Accel (dir, 4f));

	}
}
