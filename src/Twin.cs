/*
 * Adds a Snipe component to its first four children and keeps them as turrets, moves to target,
 * aims each turret and its shot points at the player, fires ten volleys, then leaves along dir.
 */
using UnityEngine;
using System.Collections;

public class Twin : Big {
	public Vector3 target;
	

	public Vector3 dir;
	
	
	Transform[] turret = new Transform[4];
	
	
	void Start ()
	{
		base.Start ();
		
		for(int i = 0; i < 4; i++) {
			
			transform.GetChild (i).gameObject.AddComponent<Snipe> ();
			turret [i] = transform.GetChild (i);
		}
		

		StartCoroutine ("Attack");
	}
	
	
	IEnumerator Attack() {
		
		yield return StartCoroutine (Move (target, 4f));

		foreach(Transform tr in turret) {
			SetSnipe (tr);
			Rotate_toPlayer (tr);
			SetFire (tr);

			foreach(Transform shotpos in tr) {
				Rotate_toPlayer (shotpos);
			}
		}

		yield return new WaitForSeconds (0.5f);
		
		for(int i = 0; i < 10; i++) {
			
			foreach(Transform tr in turret) {

				foreach(Transform shotpos in tr) {
					Fire_way_orange (shotpos, 2, 4, 60, 5f);
				}
			}
			
			yield return new WaitForSeconds (0.05f);
		}

		yield return new WaitForSeconds (1f);

		foreach (Transform tr in turret) {
			// SetFire is called again after the volleys, bracketing the attack.
			SetFire (tr);
		}


		StartCoroutine (Accel (dir, 4f));
	}

}
