/*
 * Enters to (0, 2), wanders with Furafura and runs two fire loops until a 25 s timer in Update
 * sets flag_attack, then leaves upward. Attack waits only on Fire_missile, so the exit comes once
 * the missile loop next checks the flag; Fire_center ends through its own checks.
 */
using UnityEngine;
using System.Collections;

public class Stage2Middleboss : Big {

	bool flag_attack;

	Transform pos_center;
	Transform turret;
	Transform pos_missile;
	public GameObject missile;

	/// <summary>
	/// Seconds since Start, summed each frame; flag_attack keeps the 25 s branch from running
	/// twice.
	/// </summary>
	float t;

	// Use this for initialization
	void Start ()
	{
		base.Start ();

		pos_center = transform.GetChild (1);
		turret = transform.GetChild (2);
		pos_missile = transform.GetChild(3);

		StartCoroutine ("Attack");
	}

	void Update() {
		base.Update ();

		t += Time.deltaTime;
		if (t > 25f && !flag_attack) {
			flag_attack = true;

			flag_furafura = false;
		}
		
	}


	IEnumerator Attack() {
		
		yield return StartCoroutine (Move (new Vector3 (0, 2, 0), 4));

		yield return new WaitForSeconds (0.5f);

		StartCoroutine (Furafura (0.5f, 1f, 0.25f, 0.5f));

		StartCoroutine ("Fire_center");

		yield return StartCoroutine ("Fire_missile");

		StartCoroutine (Accel (Vector2.up, 6f));
	}

	//ゆっくり弾撒きながら砲台５WAY
	IEnumerator Fire_center() {

		while (!flag_attack) {

			//flag_attack中は攻撃しない
			foreach(Transform tr in pos_center) {

				for(int i = 0; i < 20; i++) {
					//弾　緑
					pe.FireBullet_green(1, 3, 30, tr);

					yield return new WaitForFixedUpdate();
				}
			}

			yield return new WaitForSeconds (2f);

			// Second flag check after the 2 s pause, so no turret volley begins once time is up.
			if(flag_attack) {
				yield break;
			}

			foreach(Transform tr in turret){
				SetFire(tr);
			}

			yield return new WaitForSeconds (0.5f);

			// Three bursts of five shots from each turret's first child, with 0.5 s between
			// bursts.
			for(int i = 0; i < 3; i++) {
				for(int j = 0; j < 5; j++) {
					//弾　青　２way
					foreach(Transform tr in turret){
						pe.FireBullet_blue(2, 4.5f, 0, tr.GetChild(0));
					}

					yield return new WaitForSeconds (0.05f);
				}
				
				yield return new WaitForSeconds (0.5f);
			}

			foreach(Transform tr in turret){
				SetFire(tr);
			}

			yield return new WaitForSeconds (3f);
		}
	}

	//攻撃
	IEnumerator Fire_missile() {

		while (!flag_attack) {

			for(int j = 0; j < 3; j++) {

				foreach(Transform tr in pos_missile) {
					//ロケット
					Instantiate(missile, tr.position, tr.rotation);
				}

				yield return new WaitForSeconds (0.1f);
			}

			yield return new WaitForSeconds (3f);
		}
	}


}
