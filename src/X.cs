/*
 * Moves to target, fires Fire_laser from the first grandchild of each child of its second child,
 * waits 6 s, then leaves along dir via Accel.
 */
using UnityEngine;
using System.Collections;

public class X : Big {
	
	public GameObject charge;
	public GameObject laser;
	
	public Vector3 target;
	public Vector3 dir;
	
	void Start ()
	{
		base.Start ();
		

		StartCoroutine ("Attack");
	}
	
	
	IEnumerator Attack() {
		
		yield return StartCoroutine (Move (target, 4f));
		
		foreach(Transform tr in transform.GetChild(1)) {
			
			StartCoroutine (Fire_laser (tr.GetChild (0), 4f, charge, laser));
		}
		
		yield return new WaitForSeconds (6f);
		
		StartCoroutine (Accel (dir, 4f));
	}
}
