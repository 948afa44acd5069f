/*
 * Runs a two-phase boss: Start records full hp and launches Attack1, and Update watches hp to
 * switch phases. Below half hp it stops every coroutine on this component and runs Henkei, which
 * clears enemy bullets, removes child 6, hides the colliders for three seconds and then starts
 * Attack2. Attack patterns chain the Fire_ coroutines, waiting on some and letting others overlap.
 * Child indices are fixed: Fire_5way uses 1, Fire_middleturret 2, Fire_circle 3, Fire_frontlaser
 * 4, Fire_cannon 5 and Fire_laserturret 6.
 */
using UnityEngine;
using System.Collections;

public class Stage1boss : Boss {



	public GameObject damagefire;
	

	public GameObject charge;
	public GameObject laser;

	/// <summary>
	/// Captured in Start so the phase check compares against the starting hp.
	/// </summary>
	float maxhp;

	/// <summary>
	/// 0 during Attack1, 1 after the half-hp switch, 2 once hp reaches zero; each block raises it
	/// so it runs only once.
	/// </summary>
	int phase;



	void Start () {
		base.Start ();

		maxhp = hp;

		StartCoroutine ("Attack1");
	}

	void Update () {
		base.Update ();

		// With maxhp 200 the switch happens at hp 99 (ratio 0.495), not at 100.
		if (phase == 0 && hp/maxhp < 0.5f) {

			phase += 1;

			// Also halts Furafura and any Fire_laser coroutines started from this component, not
			// just Attack1.
			StopAllCoroutines ();

			sp.playSE("bigfire");

			StartCoroutine ("Henkei");
		}

		if (phase == 1 && hp <= 0) {

			phase++;

			
			Instantiate (damagefire, transform.position, Quaternion.identity);

			sp.playSE("bigfire");
		}
	}


	//攻撃パターン
	IEnumerator Attack1() {
	
		yield return StartCoroutine (Move (new Vector3 (0f, 1.5f, 0f), 3f));
		
		transform.GetChild (0).gameObject.SetActive (true);
		
		
		yield return new WaitForSeconds (1f);


		// Ten steps of 0.1 raise each RGB channel by 1.0 in total over about a second, on the
		// body, children 1 and 2 and both sprites under child 6.
		for (int i = 0; i < 10; i++) {
		
			Vector4 color = GetComponent<SpriteRenderer> ().color;
			color += new Vector4 (0.1f, 0.1f, 0.1f, 0);
			
			GetComponent<SpriteRenderer> ().color = color;
			transform.GetChild (1).GetComponent<SpriteRenderer> ().color = color;
			transform.GetChild (2).GetComponent<SpriteRenderer> ().color = color;
			
			transform.GetChild(6).GetChild(0).GetComponent<SpriteRenderer>().color = color;
			transform.GetChild(6).GetChild(1).GetComponent<SpriteRenderer>().color = color;
			
			yield return new WaitForSeconds (0.1f);
		}
		
		// Colliders are turned on only after the fade-in; this covers every BoxCollider2D on the
		// object.
		BoxCollider2D [] bcs = GetComponents<BoxCollider2D> ();
		foreach (BoxCollider2D bc in bcs) {
			
			bc.enabled = true;
		}

		

		StartCoroutine (Furafura (2f, 0.5f, 0.5f, 0.25f));

		yield return new WaitForSeconds (1f);
		
		while (true) {
			

			// Fire_5way is not waited on, so it overlaps Fire_middleturret; the Fire_laserturret
			// pass finishes first.
			yield return StartCoroutine ("Fire_laserturret");
			StartCoroutine("Fire_5way");
			yield return StartCoroutine ("Fire_middleturret");

			yield return new WaitForSeconds (1f);
		}
		
	}

	/// <summary>
	/// Each pass alternates sides: the center set, cannon fire from x = 1.6, the same set again,
	/// then cannon fire from x = -1.6. Furafura starts without waiting and flag_furafura is cleared
	/// after Fire_circle returns.
	/// </summary>
	IEnumerator Attack2() {

		while (true) {

			yield return StartCoroutine (Move (new Vector3 (0f, 1.5f, 0f), 3f));
			StartCoroutine ("Fire_frontlaser");
			yield return new WaitForSeconds (1f);
			StartCoroutine("Fire_5way");
			yield return StartCoroutine ("Fire_middleturret");
			StartCoroutine (Furafura (2f, 0.5f, 0.5f, 0.25f));
			yield return StartCoroutine ("Fire_circle");
			flag_furafura = false;

			yield return StartCoroutine (Move (new Vector3 (1.6f, 0f, 0f), 3f));
			yield return StartCoroutine ("Fire_cannon");

			yield return StartCoroutine (Move (new Vector3 (0f, 1.5f, 0f), 3f));
			StartCoroutine ("Fire_frontlaser");
			yield return new WaitForSeconds (1f);
			StartCoroutine("Fire_5way");
			yield return StartCoroutine ("Fire_middleturret");
			StartCoroutine (Furafura (2f, 0.5f, 0.5f, 0.25f));
			yield return StartCoroutine ("Fire_circle");
			flag_furafura = false; 
			yield return StartCoroutine (Move (new Vector3 (-1.6f, 0f, 0f), 3f));
			yield return StartCoroutine ("Fire_cannon"); 
		}
	}
	
	
	
	IEnumerator Henkei() {
		
		//砲台停止
		transform.GetChild (2).GetComponent<Animator> ().SetFloat ("Fire", 0);
		transform.GetChild (2).GetComponent<Snipe> ().enabled = true;
		transform.GetChild (1).GetComponent<Animator> ().SetFloat ("Fire", 0);
		
		
		
		// Every object tagged EnemyBullet gets SetFalse, so shots from phase one do not carry into
		// the transition.
		GameObject[] bullet = GameObject.FindGameObjectsWithTag("EnemyBullet");
		foreach (GameObject go in bullet) {
			
			go.GetComponent<EnemyBullet> ().SetFalse ();	
		}
		
		
		// Attack2 never reads child 6, so its routines do not depend on it.
		Destroy (transform.GetChild (6).gameObject);
		
		//ダメージ判定消す　銅像に炎発射
		Instantiate (damagefire, transform.position, Quaternion.identity);
		
		BoxCollider2D [] bcs = GetComponents<BoxCollider2D> ();
		foreach (BoxCollider2D bc in bcs) {
			
			bc.enabled = false;
		}
		
		// The same collider array is re-enabled three seconds later, after ChangeEye and SetFire.
		yield return new WaitForSeconds (2f);
		

		ChangeEye ();
		SetFire (transform);
		
		yield return new WaitForSeconds (1f);
		
		
		foreach (BoxCollider2D bc in bcs) {
			
			bc.enabled = true;
		}

		
		StartCoroutine ("Attack2");
	}
	
	
	

	//本部狙で５way
	//終了時ターレット本部狙いにセット
	IEnumerator Fire_5way() {

		// SetFire brackets the volley: once before the 0.5 s lead-in and once after the ten shots,
		// which take about half a second.
		SetFire (transform.GetChild (1));

		yield return new WaitForSeconds (0.5f);

		for(int i = 0; i < 10; i++) {

			Fire_way_blue(transform.GetChild (1), 2, 5, 140f, 6f);

			yield return new WaitForSeconds (0.05f);
		}

		SetFire (transform.GetChild (1));
		
		yield return new WaitForSeconds (1f);
	}

	IEnumerator Fire_laserturret() {

		foreach (Transform tr in transform.GetChild(6)) {

			// SetSnipe is called on each child before its laser and again after the 2.5 s wait.
			SetSnipe (tr);

			StartCoroutine (Fire_laser (tr.GetChild(0), 1f, charge, laser));
		}

		yield return new WaitForSeconds (2.5f);
		
		foreach (Transform tr in transform.GetChild(6)) {
			
			SetSnipe (tr);
		}
	}

	IEnumerator Fire_middleturret() {

		Transform shotpos = transform.GetChild (2).GetChild (0);

		SetFire (transform.GetChild (2));

		yield return new WaitForSeconds (0.5f);

		SetSnipe (transform.GetChild (2));

		pe.FireBullet_green (4, 6f, 0f, shotpos);

		yield return new WaitForSeconds (0.05f);

		for (int i = 0; i < 5; i++) {

			// The third and fourth arguments grow each pass: 2 and 3 on the first, 6 and 15 on the
			// fifth.
			Fire_way_green (shotpos, 4, i + 2, (i + 1) * 3, 6f);

			yield return new WaitForSeconds (0.05f);
		}
		
		yield return new WaitForSeconds (1f);	
		
		SetSnipe (transform.GetChild (2));
		SetFire (transform.GetChild (2));
	}

	IEnumerator Fire_circle() {

		for (int k = 0; k < 10; k++) {

			foreach (Transform tr in transform.GetChild(3)) {

				for (int i = 0; i < 12; i++) {
					//弾　オレンジ
					pe.FireBullet_orange (1, 4f, 0f, tr);
					// Twelve turns of 70 degrees make 840, two full turns plus 120, so each
					// emitter starts its next burst 120 degrees on from the last.
					tr.Rotate (0, 0, 70);

					yield return new WaitForFixedUpdate ();
				}

				yield return new WaitForSeconds (0.1f);
			}

		}

	}

	IEnumerator Fire_frontlaser() {

		foreach (Transform tr in transform.GetChild(4)) {

			StartCoroutine(Fire_laser(tr, 2f, charge, laser));
		}

		yield return new WaitForSeconds (3.5f);
	}


	IEnumerator Fire_cannon() {

		// Fifty shots per cannon at 0.05 s spacing last about 2.5 s before the final 1 s pause.
		for (int i = 0; i < 50; i++) {

			foreach (Transform tr in transform.GetChild(5)) {

				//弾　緑
				pe.FireBullet_green (2, 7, 1, tr);
			}
			
			yield return new WaitForSeconds (0.05f);
		}

		yield return new WaitForSeconds (1f);
	}
}
