/*
 * Runs a two-phase boss from Update: Attack1 loops missiles, side-turret fire and aimed shots
 * until hp drops below half, then every coroutine here stops and Henkei clears enemy bullets,
 * hides the colliders for three seconds, calls ChangeEye and starts Attack2. A second check spawns
 * damagefire once hp reaches zero. Routines read fixed children: 2 for Fire_flower, 3 for aimed
 * turrets, 4 for missiles and back lasers, 5 for side turrets.
 */
using UnityEngine;
using System.Collections;

public class Stage3Middleboss : Boss {

	public GameObject missile;
	public GameObject damagefire;

	public GameObject[] charge = new GameObject[2];
	public GameObject[] laser = new GameObject[2];

	float maxhp;

	int phase;
	
	
	
	void Start () {
		base.Start ();
		
		maxhp = hp;
		
		StartCoroutine ("Attack1");
	}
	
	void Update () {
		base.Update ();
		
		// Strict comparison: hp 50 of 100 does not switch, anything below does.
		if (phase == 0 && hp < 0.5f * maxhp) {
			
			StopAllCoroutines ();
			
			phase++;
			
			sp.playSE("bigfire");
			
			
			
			StartCoroutine ("Henkei");
		}
			
		
		if (phase == 1 && hp <= 0) {
			
			phase++;
			
			
			Instantiate (damagefire, transform.position, Quaternion.identity);
			
			sp.playSE("bigfire");
		}
	}

	//ロケット　５回撒く->サイドタレット弾撒く->フラワー４連発一つのプレイヤー狙いで５回
	IEnumerator Attack1() {

		yield return StartCoroutine (Move (new Vector3 (0, 3, 0), 4.7f));

		StartCoroutine (Furafura (2f, 0.5f, 1f, 0.5f));

		while (true) {
			
			// Three Fire_missile passes, each 2.5 s of waits (0.5 + 0.5 + 1.5).
			for(int i = 0; i < 3; i++) {
				yield return StartCoroutine("Fire_missile");
			}
			
			yield return StartCoroutine("Fire_sideturret");

			yield return StartCoroutine("Fire_snipe");
		}
	}

	//フラワー４連発　×３
	IEnumerator Attack2() {

		while (true) {

			yield return StartCoroutine (Move (new Vector3 (0, 3, 0), 4.7f));

			yield return StartCoroutine("Fire_flower");


			// Rotate is started by name with a direction; the opposite direction is passed later
			// in the same pass.
			StartCoroutine ("Rotate", Vector3.up * -1);

			yield return StartCoroutine (Move (new Vector3 (1.5f, -3.5f, 0f), 4.7f));

			// Returns at once; its lasers run as separate coroutines while the boss keeps moving.
			Fire_backlaser();

			yield return new WaitForSeconds(1.5f);
			

			yield return StartCoroutine (Move (new Vector3 (-1.5f, -3.5f, 0f), 2f));

			yield return new WaitForSeconds (1f);


			StartCoroutine ("Rotate", Vector3.up);


			yield return StartCoroutine (Move (new Vector3 (0, 3, 0), 4.7f));

			StartCoroutine (Furafura (2f, 0.5f, 1f, 0.5f));

			// Not waited on, so side-turret fire overlaps the Fire_m salvos.
			StartCoroutine ("Fire_sideturret");

			yield return StartCoroutine ("Fire_m");
			yield return new WaitForSeconds (1f);


			flag_furafura = false;
		}
	}

	//４発同時に撒くのを段々広がりながら５回繰り返す　×４
	IEnumerator Fire_flower() {

		// Four rounds of 45 degrees turn child 2 by 180 in total, and that rotation stays for the
		// next call.
		for (int p = 0; p < 4; p++) {


			foreach (Transform tr in transform.GetChild(2)) {
		
				//1way
				pe.FireBullet_orange (4, 5f, 0f, tr);
			}
			
			
			yield return new WaitForSeconds (0.05f);


			for (int i = 0; i < 5; i++) {
			
				foreach (Transform tr in transform.GetChild(2)) {
				
					//弾オレンジ
					Fire_way_orange (tr, 4, i + 2, (i + 1) * 6, 5f);
				}
			
				yield return new WaitForSeconds (0.05f);
			}
			
			yield return new WaitForSeconds (0.1f);

			transform.GetChild (2).Rotate (0, 0, 45);
		}
		
		yield return new WaitForSeconds (1.5f);
	}

	//ロケットタレットからロケット
	IEnumerator Fire_missile() {

		//ロケット
		for (int i = 0; i < 5; i++) {

			foreach (Transform tr in transform.GetChild(4)) {
				
				Instantiate (missile, tr.position, tr.rotation);
			}

			yield return new WaitForSeconds (0.1f);
		}

		
		//狙うタレットの回転→弾10発
		foreach (Transform tr in transform.GetChild(3)) {
			
			// Aimed once here; the ten shots below keep this heading even if the player moves.
			Rotate_toPlayer (tr);
		}


		for (int i = 0; i < 10; i++) {

			foreach (Transform tr in transform.GetChild(3)) {
			
				//２way ターゲットから２度傾く
				pe.FireBullet_orange (3, 6f, 2f, tr);
			}
			
			yield return new WaitForSeconds (0.05f);
		}
		

		yield return new WaitForSeconds (1.5f);
	}

	void Fire_backlaser() {

		// Child 4 needs at least four children: 0 and 1 use the first charge and laser pair, 2 and
		// 3 the second.
		for (int i = 0; i < 2; i++) {
			
			StartCoroutine (Fire_laser (transform.GetChild (4).GetChild (i), 3.5f, charge [0], laser [0]));
		}
		
		for (int i = 2; i < 4; i++) {
			
			StartCoroutine (Fire_laser (transform.GetChild (4).GetChild (i), 3.5f, charge [1], laser [1]));
		}
	}

	//サイドタレットからのCannon攻撃
	IEnumerator Fire_sideturret() {
	
		
		for(int i = 0; i < 50; i++) {
			
			foreach (Transform tr in transform.GetChild(5)) {
				
				//弾　青
				pe.FireBullet_blue (0, 7, 5, tr);
			}
			
			yield return new WaitForSeconds (0.05f);
		}
		
		yield return new WaitForSeconds (1f);
	}

	IEnumerator Fire_snipe() {

		for (int i = 0; i < 5; i++) {
		
			foreach (Transform tr in transform.GetChild(3)) {
				
				// Re-aimed before each five-shot burst, so every burst follows the player's
				// current position.
				Rotate_toPlayer(tr);
				
				for (int j = 0; j < 5; j++) {
					pe.FireBullet_orange (2, 8, 0, tr);
					
					yield return new WaitForSeconds (0.05f);
				}
				
				
				yield return new WaitForSeconds (0.5f);
			}
		}
		
		yield return new WaitForSeconds (1f);
	}

	//ロケットからのロケット攻撃
	IEnumerator Fire_m() {

		for (int i = 0; i < 5; i++) {
		
			foreach (Transform tr in transform.GetChild(4)) {
				
				Instantiate (missile, tr.position, tr.rotation);
			}

			yield return new WaitForSeconds (0.5f);
		}
		
		yield return new WaitForSeconds (1f);
	}

	//変形
	IEnumerator Henkei() {
		
		GameObject[] bullet = GameObject.FindGameObjectsWithTag("EnemyBullet");
		// Every EnemyBullet-tagged object gets SetFalse before the transition.
		foreach (GameObject go in bullet) {
			
			go.GetComponent<EnemyBullet> ().SetFalse ();	
		}
		

		
		//ダメージ判定消す　銅像に炎発射
		Instantiate (damagefire, transform.position, Quaternion.identity);
		
		BoxCollider2D [] bcs = GetComponents<BoxCollider2D> ();
		foreach (BoxCollider2D bc in bcs) {
			
			bc.enabled = false;
		}
		
		yield return new WaitForSeconds (2f);
		
		

		ChangeEye ();
		
		
		yield return new WaitForSeconds (1f);


		foreach (BoxCollider2D bc in bcs) {
			
			bc.enabled = true;
		}


		StartCoroutine ("Attack2");
	}
}
