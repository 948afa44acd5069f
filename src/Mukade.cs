/*
 * Brings the enemy to target, then fires three rounds of five quick volleys from every child of
 * its second child, and finally hands movement to Accel along dir.
 */
using UnityEngine;
using System.Collections;

public class Mukade : Big {

	public Vector3 target;

	public Vector3 dir;



	void Start ()
	{
		base.Start ();

		StartCoroutine ("Fire_foot");
	}



	//両足から拡散弾
	IEnumerator Fire_foot() {

		yield return StartCoroutine (Move (target, 5f));

		yield return new WaitForSeconds (0.5f);

		for(int j = 0; j < 3; j++) {

			// Checked once per round, so a round that has started finishes even if the player is
			// gone.
			if(GameObject.FindWithTag("Player")==null) {
				break;
			}


			for(int i = 0; i < 5; i++) {

				foreach(Transform tr in transform.GetChild(1)) {

					pe.FireBullet_orange (4, 7f, 0f, tr);
				}

				yield return new WaitForSeconds (0.05f);
			}

			yield return new WaitForSeconds (1f);
		}


		StartCoroutine (Accel (dir, 5f));
	}
}
