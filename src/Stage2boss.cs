/*
 * Runs a second two-phase boss. Start gives it a downward velocity and starts Attack1, which
 * alternates a hovering barrage with four straight passes across the screen. In each pass the body
 * is moved to an edge and turned so transform.up points against the travel direction. Its velocity
 * is then set to transform.up times a negative speed, and it is stopped once one coordinate
 * crosses a limit. Under half hp, Update stops all coroutines and runs Henkei, which starts
 * Attack2. At zero hp in the second form, Update spawns a fire effect once.
 */
using UnityEngine;
using System.Collections;

public class Stage2boss : Boss {
	
	public GameObject missile;
	public GameObject backmissile;
	public GameObject damagefire;

	float maxhp;
	/// <summary>
	/// Counts 0, 1, 2 and only goes up, starting from the default 0, so each Update branch fires
	/// once.
	/// </summary>
	int phase;

	void Start () {
		base.Start ();
		maxhp = hp;
		// 下向きにまっすぐ飛んでく
		GetComponent<Rigidbody2D>().velocity = transform.up * -5f;
		StartCoroutine ("Attack1");
	}

	void Update () {
		base.Update ();
		// 体力が減った時
		if (phase == 0 && hp / maxhp < 0.5f) {
			phase++;
			StopAllCoroutines();
			sp.playSE("bigfire");
			StartCoroutine("Henkei");
		}
		// 倒される時
		if (phase == 1 && hp <= 0) {
			phase++;
			Instantiate (damagefire, transform.position, Quaternion.identity);
			sp.playSE("bigfire");
		}
	}

	// 攻撃パターン
	IEnumerator Attack1(){
		while (true) {
			yield return StartCoroutine (Move (new Vector3 (0f, 2.5f, 0f), 5f));
			StartCoroutine(Furafura(1f, 0f, 10f, 10f));
			StartCoroutine ("Fire_wall");
			yield return new WaitForSeconds (1f);
			StartCoroutine ("Fire_backmissile");
			// Fire_wall runs 10 s and Fire_backmissile 9 s, because it starts 1 s later. Both are
			// ended by name just below.
			yield return new WaitForSeconds (10f);
			StopCoroutine("Fire_wall");
			StopCoroutine ("Fire_backmissile");
			flag_furafura = false;
			// 一旦下降
			yield return StartCoroutine(Move_fast(new Vector3(0f, 5.5f), 8f));
			StartCoroutine(Accel (Vector2.up * -1, 5f));
			StartCoroutine ("Fire_missile");
			yield return new WaitForSeconds (1.8f);
			StopCoroutine ("Fire_missile");
			yield return StartCoroutine(Move_fast(new Vector3(0f, -6.5f), 8f));
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			yield return new WaitForSeconds(1.5f);
			// 右を向いて左に移動
			transform.rotation = Quaternion.FromToRotation(Vector2.up, Vector2.right * -1);
			transform.position = new Vector3(-5f, 0f, 0f);
			GetComponent<Rigidbody2D>().velocity = transform.up * -7f;
			sp.playSE("move");
			StartCoroutine("Fire_back");
			// Polls every frame. The pass ends on a position limit, not after a fixed time.
			while (transform.position.x < 5.5f) {
				yield return new WaitForEndOfFrame ();
			} 
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			StopCoroutine ("Fire_back");
			yield return new WaitForSeconds (1f);
			// 上を向いて下に移動
			transform.rotation = Quaternion.FromToRotation(Vector2.up, Vector2.up * -1);
			transform.position = new Vector3(0f, -7f, 0f);
			GetComponent<Rigidbody2D>().velocity = transform.up * -7f;
			sp.playSE("move");
			StartCoroutine("Fire_back");
			while (transform.position.y < 6.3f) {
				yield return new WaitForEndOfFrame ();
			} 
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			StopCoroutine ("Fire_back");
			yield return new WaitForSeconds (1f);
			// 左を向いて右に移動
			transform.rotation = Quaternion.FromToRotation(Vector2.up, Vector2.right);
			transform.position = new Vector3(5f, 0f, 0f);
			GetComponent<Rigidbody2D>().velocity = transform.up * -7f;
			sp.playSE("move");
			StartCoroutine("Fire_back");
			while (transform.position.x > -5.5f) {
				yield return new WaitForEndOfFrame ();
			} 
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			StopCoroutine ("Fire_back");
			yield return new WaitForSeconds (1f);
			// 下を向いて上に移動
			transform.rotation = Quaternion.FromToRotation(Vector2.up, Vector2.up);
			transform.position = new Vector3(0f, 6.5f, 0f);
			GetComponent<Rigidbody2D>().velocity = transform.up * -7f;
			sp.playSE("move");
			StartCoroutine("Fire_back");
			while (transform.position.y > -6.3f) {
				yield return new WaitForEndOfFrame ();
			} 
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			StopCoroutine ("Fire_back");
			yield return new WaitForSeconds (1f);
			// Resets to the top of the screen with no rotation and a downward velocity of 7 before
			// the loop's Move.
			transform.position = new Vector3 (0f, 6.5f, 0f);
			transform.rotation = Quaternion.FromToRotation(Vector2.up, Vector2.up);
			GetComponent<Rigidbody2D>().velocity = transform.up * -7f;
		}
	}

	// 攻撃パターン
	IEnumerator Attack2(){
		while (true) {
			StartCoroutine (Rotate (Vector2.up));
			yield return StartCoroutine (Move (new Vector3 (0f, 2f, 0f), 7f));
			StartCoroutine(Furafura(1f, 0f, 10f, 10f));
			StartCoroutine ("Fire_circle");
			yield return new WaitForSeconds (5f);
			StartCoroutine ("Fire_allmissile");
			yield return new WaitForSeconds (5f);
			StopCoroutine ("Fire_circle");
			StopCoroutine ("Fire_allmissile");
			flag_furafura = false;
			StartCoroutine(Accel (Vector2.up * -1, 8f));
			// Polled on physics steps until the body passes y = -6.3 at the bottom.
			while (transform.position.y > -6.3f) {
				yield return new WaitForFixedUpdate ();
			} 
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			yield return new WaitForSeconds (1f);
			// 右を向いて左に移動
			transform.rotation = Quaternion.FromToRotation(Vector2.up, Vector2.right * -1);
			// dir flips after each pass and the body turns 180°, so start side and direction
			// alternate. Passes start at x = -5.5, 5.5 and -5.5 on rows y = 2.5, 0 and -2.5. At 6
			// units per second for 2 s, each covers 12 units, for example -5.5 to 6.5.
			int dir = -1;
			for (int i = 0; i < 3; i++) {
				// 左移動
				Vector3 pos = new Vector3 (dir*5.5f, 2.5f - i*2.5f, 0f);
				transform.position = pos;
				dir *= -1;
				GetComponent<Rigidbody2D> ().velocity = transform.up*-1 * 6f;
				sp.playSE ("move");
				StartCoroutine ("Fire_road");
				yield return new WaitForSeconds (2f);
				StopCoroutine ("Fire_road");
				GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
				yield return new WaitForSeconds (0.5f);
				// 反転
				transform.Rotate (0, 0, 180f);
			}
			// 下を向いて左に移動
			transform.rotation = Quaternion.FromToRotation(Vector2.up, Vector2.up * -1);
			for (int i = 0; i < 3; i++) {
				// 左移動
				Vector3 pos = new Vector3 (1.75f - i * 1.75f, dir*-6.5f, 0f);
				transform.position = pos;
				dir *= -1;
				GetComponent<Rigidbody2D> ().velocity = transform.up*-1 * 6f;
				sp.playSE ("move");
				StartCoroutine ("Fire_road");
				yield return new WaitForSeconds (2.2f);
				StopCoroutine ("Fire_road");
				GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
				yield return new WaitForSeconds (0.5f);
				// 反転
				transform.Rotate (0, 0, 180f);
			}
			GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			dir = -1;
		}
	}

	// 三方向の奴
	IEnumerator Fire_wall(){
		// Both arms are turned back to up first, with only the second turn waited on. Then ten
		// physics steps turn child 2 by +2° and child 3 by -2°, 20° each in all.
		StartCoroutine(Rotate(Vector2.up, 1, transform.GetChild(3)));
		yield return StartCoroutine(Rotate(Vector2.up, 1, transform.GetChild(2)));
		// 腕が見えるように回す
		for (int i = 0; i < 10; i++) {
			transform.GetChild(2).Rotate (0, 0, 2f);
			transform.GetChild(3).Rotate (0, 0, -2f);
			yield return new WaitForFixedUpdate ();
		}
		// 撃って行く
		while(true){
			// Each arm sweeps 5° one way in one burst and 5° back in a later one, so a full loop
			// cycle returns both arms to their starting angles. The second argument grows 3.0 to
			// 3.4 across each burst.
			for (int i = 0; i < 5; i++) {
				foreach (Transform tr in transform.GetChild(3)) {
					pe.FireBullet_orange (3, 3f+i*0.1f, 0f, tr);
				}
				yield return new WaitForFixedUpdate ();
				transform.GetChild(3).Rotate (0, 0, 1f);
			}
			yield return new WaitForSeconds (1f);
			for (int i = 0; i < 5; i++) {
				foreach (Transform tr in transform.GetChild(2)) {
					pe.FireBullet_blue (3, 3f + i * 0.1f, 0f, tr);
				}
				yield return new WaitForFixedUpdate ();
				transform.GetChild(2).Rotate (0, 0, -1f);
			}
			yield return new WaitForSeconds (1f);
			for (int i = 0; i < 5; i++) {
				foreach (Transform tr in transform.GetChild(3)) {
					pe.FireBullet_orange (3, 3f+i*0.1f, 0f, tr);
				}
				yield return new WaitForFixedUpdate ();
				transform.GetChild(3).Rotate (0, 0, -1f);
			}
			yield return new WaitForSeconds (1f);
			for (int i = 0; i < 5; i++) {
				foreach (Transform tr in transform.GetChild(2)) {
					pe.FireBullet_blue (3, 3f + i * 0.1f, 0f, tr);
				}
				yield return new WaitForFixedUpdate ();
				transform.GetChild(2).Rotate (0, 0, 1f);
			}
			yield return new WaitForSeconds (1f);
		}
	}

	// たくさん撃つの
	IEnumerator Fire_back(){
		while (true) {
			// All ten volleys go out in one frame, the green ones with a second argument of 4.0,
			// 4.2 … 5.8, followed by a 0.2 s pause.
			for (int i = 0; i < 10; i++) {
				foreach (Transform tr in transform.GetChild(4)) {
					pe.FireBullet_green (4, 4f+0.2f*i, 0f, tr);
				}
				foreach (Transform tr in transform.GetChild(5)) {
					pe.FireBullet_orange (1, 5f, 5f, tr);
				}
			}
			yield return new WaitForSeconds (0.2f);
		}
	}

	// 上ミサイル
	IEnumerator Fire_backmissile(){
		while (true) {
			for (int i = 0; i < 5; i++) {
				foreach (Transform tr in transform.GetChild(6)) {
					// Reset to identity before the random ±5° turn, so the jitter does not add up
					// from shot to shot.
					tr.rotation = Quaternion.FromToRotation (Vector2.up, Vector2.up);
					tr.Rotate (0, 0, Random.Range(-5f, 5f));
					Instantiate (backmissile, tr.position, tr.rotation);
				}
				sp.playSE ("missile");
				yield return new WaitForSeconds (0.15f);
			}
			yield return new WaitForSeconds (2f);
		}
	}

	// 下ミサイル
	IEnumerator Fire_missile(){
		while (true) {
			foreach (Transform tr in transform.GetChild(7)) {
				Instantiate (missile, tr.position, tr.rotation);
			}
			sp.playSE ("missile");
			yield return new WaitForSeconds (0.3f);
		}
	}

	// 自機をねらって前に帰る
	IEnumerator Fire_road(){
		while (true) {
			// Makes four calls per child of child 8 on every physics step until stopped by name.
			foreach (Transform tr in transform.GetChild(8)) {
				pe.FireBullet_blue (1, 4.5f, 10, tr);
				pe.FireBullet_orange (1, 4.5f, 10, tr);
				pe.FireBullet_blue (1, 4.5f, 10, tr);
				pe.FireBullet_orange (1, 4.5f, 10, tr);
			}
			yield return new WaitForFixedUpdate ();
		}
	}

	// 三方向２ずつ
	IEnumerator Fire_circle(){
		yield return StartCoroutine(Rotate(Vector2.up, 1, transform.GetChild(3)));
		yield return StartCoroutine(Rotate(Vector2.up, 1, transform.GetChild(2)));
		while(true){
			// Four shots with a 90° turn after each make a full 360°, so every burst leaves the
			// arm where it began. Blue fires from child 2 first, then orange from child 3 turning
			// the other way.
			for (int i = 0; i < 4; i++) {
				foreach (Transform tr in transform.GetChild(2)) {
					pe.FireBullet_blue (2, 3f, 0, tr);
				}
				yield return new WaitForSeconds (0.05f);
				transform.GetChild(2).Rotate (0, 0, 90f);
			}
			yield return new WaitForSeconds (0.5f);
			for (int i = 0; i < 4; i++) {
				foreach (Transform tr in transform.GetChild(3)) {
					pe.FireBullet_orange (2, 3f, 0, tr);
				}
				yield return new WaitForSeconds (0.05f);
				transform.GetChild(3).Rotate (0, 0, -90f);
			}
			yield return new WaitForSeconds (0.5f);
		}
	}

	// 全部飛ばす
	IEnumerator Fire_allmissile(){
		// Five back-missile volleys 0.15 s apart, a 1.5 s pause, two forward-missile volleys with
		// ±10° jitter, then another 1.5 s.
		while (true) {
			for (int i = 0; i < 5; i++) {
				foreach (Transform tr in transform.GetChild(6)) {
					tr.rotation = Quaternion.FromToRotation (Vector2.up, Vector2.up);
					tr.Rotate (0, 0, Random.Range(-5f, 5f));
					Instantiate (backmissile, tr.position, tr.rotation);
				}
				sp.playSE ("missile");
				yield return new WaitForSeconds (0.15f);
			}
			yield return new WaitForSeconds (1.5f);
			for (int i = 0; i < 2; i++) {
				foreach (Transform tr in transform.GetChild(7)) {
					tr.rotation = Quaternion.FromToRotation (Vector2.up, Vector2.up);
					tr.Rotate (0, 0, Random.Range(-10f, 10f));
					Instantiate (missile, tr.position, tr.rotation);
				}
				sp.playSE ("missile");
				yield return new WaitForSeconds (0.15f);
			}
			yield return new WaitForSeconds (1.5f);
		}
	}

	// 変形
	IEnumerator Henkei(){
		// StopAllCoroutines in Update does not reset the Rigidbody2D, so the velocity left by a
		// pass is cleared here. Bullets tagged EnemyBullet are removed, and the colliders stay off
		// for 1.5 s around ChangeEye before Attack2 starts.
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		// 敵の弾を消す
		GameObject[] bullet;
		bullet = GameObject.FindGameObjectsWithTag ("EnemyBullet");
		foreach (GameObject go in bullet) {
			go.GetComponent<EnemyBullet> ().SetFalse ();
		}
		Instantiate (damagefire, transform.position, Quaternion.identity);
		// 目を直す
		BoxCollider2D[] bcs = GetComponents<BoxCollider2D> ();
		foreach (BoxCollider2D bc in bcs) {
			bc.enabled = false;
		}
		yield return new WaitForSeconds (0.5f);
		ChangeEye ();
		yield return new WaitForSeconds (1f);
		foreach (BoxCollider2D bc in bcs) {
			bc.enabled = true;
		}
		// 左右移動開始
		StartCoroutine ("Attack2");
	}
}
