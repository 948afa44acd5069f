/*
 * Moves to target, then runs missile launches from the center turret and bullet rounds from two
 * side turrets at once; Attack waits only on Fire_side, so Accel downward starts after its three
 * rounds even if Fire_center is still going. Children 0, 1 and 2 must exist when Start runs.
 */
using UnityEngine;
using System.Collections;

public class Wall : Enemy {

	Transform centerturret;

	Transform[] sideturret = new Transform[2];


	public float speed;
	public float waittime;

	public GameObject missile;


	public Vector3 target;


	// Use this for initialization
	void Start ()
	{
		base.Start ();

		centerturret = transform.GetChild (0);

		for(int i = 0; i < 2; i++) {

			sideturret [i] = transform.GetChild (i + 1);
		}
		
		StartCoroutine ("Attack");
	}

	IEnumerator Attack() {
		
		yield return StartCoroutine (Move (target, 6f));

		StartCoroutine ("Fire_center");

		yield return StartCoroutine ("Fire_side");

		StartCoroutine (Accel (Vector2.up * -1, 6f));
	}

	IEnumerator Fire_center() {

		yield return new WaitForSeconds (waittime);

		for (int j = 0; j < 2; j++) {

			SetFire (centerturret);

			yield return new WaitForSeconds (0.5f);

			//噴射 10発
			for(int i = 0; i < 10; i++) {

				//centerturretがdestroyされた時に、その子のパーツのTransform参照するとエラー起こすんで
				if(centerturret == null) {
					yield break;
				}

				foreach(Transform tr in centerturret) {
				
					//ロケット
					Instantiate(missile, tr.position, tr.rotation);
				}

				yield return new WaitForSeconds(0.1f);
			}

			yield return new WaitForSeconds (0.5f);
			SetFire (centerturret);

			yield return new WaitForSeconds (2f);
		}
	}

	IEnumerator Fire_side() {

		yield return new WaitForSeconds (waittime);


		for(int i = 0; i < 3; i++) {


			for(int j = 0; j < 3; j++) {
			
				foreach (Transform tr in sideturret) {

					// Destroyed turrets compare equal to null in Unity, so the remaining one keeps
					// firing.
					if(tr != null) {

						foreach(Transform pos in tr) {
							// All three j passes happen in one frame, with the second argument at
							// 3.0, 3.2 and 3.4.
							pe.FireBullet_orange (4, (j*0.2f+3f), 0, pos);
						}
					}
				}
			}
			yield return new WaitForSeconds (3f);

			
		}
	}


}
