/*
 * Runs a two-phase boss. Start records the starting hp and launches Attack1, an endless cycle of
 * arm beams, ring bursts, bombs and child launches. When hp falls under half, Update stops every
 * coroutine and runs Henkei, which clears enemy bullets, turns the colliders off for a moment and
 * then starts Attack2. Firing loops are started by name, so the attack loops can end them with
 * StopCoroutine, or are yielded on, so the loop waits for them to finish.
 */
using UnityEngine;
using System.Collections;

public class Stage1fortres : Boss {

	public GameObject bom;
	public GameObject child;
	public GameObject beamcharge;
	public GameObject beam;
	public GameObject lasercharge;
	public GameObject laser;
	public GameObject damagefire;

	Pool_effect pool_effect;
	/// <summary>
	/// 0 in the first form, 1 in the second, 2 after the death effect. It only counts up, so each
	/// branch in Update runs once.
	/// </summary>
	int phase = 0;
	/// <summary>
	/// Read after base.Start() so it holds hp as it is once base setup has run. It is a float, so
	/// hp / maxhp is a fraction; for example 49 / 100 gives 0.49, which triggers the switch.
	/// </summary>
	float maxhp;

	void Start () {
		pool_effect = Pool_effect.Instance;
		base.Start ();
		maxhp = hp;
		StartCoroutine ("Attack1");
	}

	void Update () {
		base.Update ();
		// 体力が減った時
		if (phase == 0 && hp / maxhp < 0.5f) {
			phase++;
			// This also ends child coroutines started by this component, such as running beams and
			// Furafura, before the second form begins.
			StopAllCoroutines();
			this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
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

	IEnumerator Attack1(){
		// 目を上に持っていく
		yield return StartCoroutine(Move(new Vector3(0f, 1.5f, 0f), 3f));
		transform.GetChild (0).gameObject.SetActive (true);
		yield return new WaitForSeconds (1f);
		// Ten steps of +0.1 on red, green and blue over about one second add +1.0 to each channel
		// before the colliders are turned on.
		for (int i=0; i<10; i++) {
			Vector4 c = GetComponent<SpriteRenderer> ().color;
			c += new Vector4 (0.1f, 0.1f, 0.1f, 0f);
			GetComponent<SpriteRenderer> ().color = c;
			yield return new WaitForSeconds (0.1f);
		}
		BoxCollider2D[] bcs = GetComponents<BoxCollider2D> ();
		foreach (BoxCollider2D bc in bcs) {
			bc.enabled = true;
		}

		// In each cycle, ring bursts come at 3 s, 6 s and 9 s while the arm beam and all-direction
		// loops run. The arm beam loop stops at 9 s and the all-direction loop stops 2 s later.
		while (true) {
			// アーム振る
			StartCoroutine(Furafura(1.5f, 0.5f, 10f, 20f));
			// 設置ビームこうげき
			StartCoroutine("Fire_armbeam");
			// 全方位弾攻撃
			StartCoroutine("Fire_way");
			// 軌道弾
			for (int i=0; i<3; i++) {
				yield return new WaitForSeconds (3f);
				StartCoroutine ("Fire_circle");
			}
			// 攻撃終了
			StopCoroutine ("Fire_armbeam");
			yield return new WaitForSeconds (2f);
			StopCoroutine ("Fire_way");
			// Furafura was started without a name, so StopCoroutine(string) cannot reach it, and
			// this loop clears the flag instead.
			flag_furafura = false;
			// 前に１回あたり判定を挿まず往復
			yield return StartCoroutine (Move_fast (new Vector3 (0f, 5f, 0f), 8f));
			yield return new WaitForSeconds (0.05f);
			yield return StartCoroutine (Move_fast (new Vector3 (0f, -5f, 0f), 8f));
			// ゆっくり降りていってあたり判定をつけボムちゃいじちゃん出す
			yield return new WaitForSeconds(0.5f);
			// ボム
			yield return StartCoroutine("Fire_bom");
			yield return new WaitForSeconds (1f);
			// ちゃいじちゃん
			yield return StartCoroutine("Fire_child");
			// 待機位置に戻る
			yield return new WaitForSeconds(1.5f);
			yield return StartCoroutine(Move(new Vector3(0f, 1.5f, 0f), 3f));
		}
	}

	/// <summary>
	/// One pass runs the same sequence twice with x mirrored: a spread-shot rectangle, a side
	/// position firing every arm beam and the front laser, a fast dash, bombs, children and three
	/// ring bursts.
	/// </summary>
	IEnumerator Attack2(){
		while (true) {
			yield return StartCoroutine (Move(new Vector3(2.5f, 4.5f, 0f), 8f));
			yield return new WaitForSeconds (0.1f);
			// ばらまき撃ち
			StartCoroutine ("Fire_baramaki");
			// ばらまいたまま通過
			yield return StartCoroutine (Move(new Vector3(2.5f, -0.5f, 0f), 8f));
			yield return new WaitForSeconds (0.1f);
			yield return StartCoroutine(Move (new Vector3 (-2.5f, -0.5f, 0f), 4f));
			yield return new WaitForSeconds (0.1f);
			yield return StartCoroutine (Move (new Vector3 (-2.5f, 4.5f, 0f), 8f));
			StopCoroutine ("Fire_baramaki");
			yield return new WaitForSeconds (0.5f);
			// 方向を変えて
			StartCoroutine(Rotate(Vector2.right * -1));
			// 左移動
			yield return StartCoroutine(Move(new Vector3 (-4.5f, 3f, 0f), 3f));
			// 腕反射ビーム
			foreach (Transform tr in transform.GetChild(4)) {
				// This loop does not wait on the beams, so every arm beam starts together with the
				// laser below.
				StartCoroutine (Fire_Beam (tr, 2f, beamcharge, beam));
			}
			// 前方照射ビーム
			StartCoroutine (Fire_laser (transform.GetChild (8), 2f, lasercharge, laser));
			// 待機位置に戻る
			yield return new WaitForSeconds(2);
			// The move is not yielded on, so it overlaps the 2 s wait that follows.
			StartCoroutine(Move(new Vector3(-4.5f, -3f, 0f), 5f));
			yield return new WaitForSeconds (2f);
			// 前に１回あたり判定を挿まず往復
			StartCoroutine (Move_fast (new Vector3 (0f, 5f, 0f), 8f));
			// Move_fast was started just before and is not waited on, so the dash runs while this
			// Rotate is awaited.
			yield return StartCoroutine(Rotate(Vector3.up, -1));
			yield return new WaitForSeconds (0.05f);
			yield return StartCoroutine (Move_fast (new Vector3 (0f, -5f, 0f), 8f));
			// ゆっくり降りていってあたり判定をつけボムちゃいじちゃん出す
			yield return new WaitForSeconds(0.5f);
			// ボム
			yield return StartCoroutine("Fire_bom");
			// ちゃいじちゃん
			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine("Fire_child");
			// 待機位置に戻る
			yield return new WaitForSeconds(1.5f);
			// 軌道弾
			for (int i=0; i<3; i++) {
				// Fire_circle ends with a 0.5 s wait, so yielding on it here spaces the three
				// bursts 0.5 s apart.
				yield return StartCoroutine ("Fire_circle");
			}

			yield return StartCoroutine (Move(new Vector3(-2.5f, 4.5f, 0f), 8f));
			yield return new WaitForSeconds (0.1f);
			// ばらまき撃ち
			StartCoroutine ("Fire_baramaki");
			// ばらまいたまま通過
			yield return StartCoroutine (Move(new Vector3(-2.5f, -0.5f, 0f), 8f));
			yield return new WaitForSeconds (0.1f);
			yield return StartCoroutine(Move (new Vector3 (2.5f, -0.5f, 0f), 4f));
			yield return new WaitForSeconds (0.1f);
			yield return StartCoroutine (Move (new Vector3 (2.5f, 4.5f, 0f), 8f));
			StopCoroutine ("Fire_baramaki");
			yield return new WaitForSeconds (0.5f);
			// 方向を変えて
			StartCoroutine(Rotate(Vector2.right, -1));
			// 右移動
			yield return StartCoroutine(Move(new Vector3 (4.5f, 3f, 0f), 3f));
			// 腕反射ビーム
			foreach (Transform tr in transform.GetChild(4)) {
				StartCoroutine (Fire_Beam (tr, 2f, beamcharge, beam));
			}
			// 前方照射ビーム
			StartCoroutine (Fire_laser (transform.GetChild (8), 2f, lasercharge, laser));
			// 待機位置に戻る
			yield return new WaitForSeconds(2);
			StartCoroutine(Move(new Vector3(4.5f, -3f, 0f), 5f));
			yield return new WaitForSeconds (2f);
			// 前に１回あたり判定を挿まず往復
			StartCoroutine (Rotate (Vector3.up));
			yield return StartCoroutine (Move_fast (new Vector3 (0f, 5f, 0f), 8f));
			yield return new WaitForSeconds (0.05f);
			yield return StartCoroutine (Move_fast (new Vector3 (0f, -5f, 0f), 8f));
			// ゆっくり降りていってあたり判定をつけボムちゃいじちゃん出す
			yield return new WaitForSeconds(0.5f);
			// ボム
			yield return StartCoroutine("Fire_bom");
			// ちゃいじちゃん
			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine("Fire_child");
			// 待機位置に戻る
			yield return new WaitForSeconds(1.5f);
			// 軌道弾
			for (int i=0; i<3; i++) {
				yield return StartCoroutine ("Fire_circle");
			}
		}
	}

	// ボム
	IEnumerator Fire_bom(){
		// Three waves 0.2 s apart fire one bomb per child of child 1. pos.y is set to 4, 2 and 0
		// for waves 0, 1 and 2.
		for (int i=0;i<3;i++) {
			foreach (Transform tr in transform.GetChild(1)) {
				pool_effect.Get_smog (tr);
				sp.playSE ("missile");
				GameObject go = Instantiate (bom, tr.position, Quaternion.identity) as GameObject;
				go.GetComponent<Stage1bossBom> ().pos.y = 4 - i*2;
			}
			yield return new WaitForSeconds (0.2f);
		}
	}

	// ちゃいじちゃん
	IEnumerator Fire_child(){
		// 火を付ける
		SetFire(transform);
		yield return new WaitForSeconds (0.5f);
		// 撃って行く
		for (int i=0; i<10; i++) {
			// pos is rebuilt on every pass, so child 3's launchers get x = 3 and child 2's get x =
			// -3. Over the ten volleys y steps down by 0.5, from 4 to -0.5.
			Vector3 pos = new Vector3 (3f, 4f - 0.5f * i, 0f);
			foreach (Transform tr in transform.GetChild(3)) {
				pool_effect.Get_smog (tr);
				sp.playSE ("child");
				GameObject go = Instantiate (child, tr.position, tr.rotation) as GameObject;
				go.GetComponent<Fortreschld> ().Fire (pos);
			}
			pos.x *= -1;
			foreach (Transform tr in transform.GetChild(2)) {
				pool_effect.Get_smog (tr);
				sp.playSE ("child");
				GameObject go = Instantiate (child, tr.position, tr.rotation) as GameObject;
				go.GetComponent<Fortreschld> ().Fire (pos);
			}
			yield return new WaitForSeconds (0.2f);
		}
		// 火を消す
		SetFire(transform);
	}

	// ばらまきこうげき
	IEnumerator Fire_baramaki(){
		// Fires from every child of child 6 on each physics step and ends only when Attack2 stops
		// it by name.
		while (true) {
			foreach (Transform tr in transform.GetChild(6)) {
				pe.FireBullet_orange (1, 3f, 30f, tr);
			}
			yield return new WaitForFixedUpdate ();
		}
	}

	// アームビーム
	IEnumerator Fire_armbeam(){
		while (true) {
			StartCoroutine (Fire_Beam (transform.GetChild (4).GetChild (0), 2f, beamcharge, beam));
			yield return new WaitForSeconds (5.5f);
			StartCoroutine (Fire_Beam (transform.GetChild (4).GetChild (1), 3f, beamcharge, beam));
			yield return new WaitForSeconds (5.5f);
		}
	}

	// 全方位緑弾
	IEnumerator Fire_way(){
		while (true) {
			foreach (Transform tr in transform.GetChild(5)) {
				Fire_way_green (tr, 3, 3, 5f, 2.5f);
			}
			yield return new WaitForSeconds (1f);
		}
	}

	// 軌道弾
	IEnumerator Fire_circle(){
		// Aims the child-7 spawners at the player once, then fires ten rings from each in the same
		// frame, with the last argument rising 3.5, 3.6 … 4.4.
		foreach (Transform tr in transform.GetChild(7)) {
			Rotate_toPlayer (tr);
		}
		sp.playSE ("shot01");
		for (int i = 0; i < 10; i++) {
			foreach (Transform tr in transform.GetChild(7)) {
				Fire_circle_blue (tr, 3, 6, 3.5f + i * 0.1f);
			}
		}
		yield return new WaitForSeconds (0.5f);
	}

	// 変形
	IEnumerator Henkei(){
		// 敵の弾を消す
		GameObject[] bullet;
		// Clears every bullet tagged EnemyBullet. The colliders stay off for 1.5 s around
		// ChangeEye, and then Attack2 is started by name.
		bullet = GameObject.FindGameObjectsWithTag ("EnemyBullet");
		foreach (GameObject go in bullet) {
			go.GetComponent<EnemyBullet> ().SetFalse ();
		}
		// 目を直す
		Instantiate (damagefire, transform.position, Quaternion.identity);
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
		StartCoroutine ("Attack2");
	}
}
