/*
 * Drives a two-form boss: Start begins Attack1, a fixed run of patterns that ends by leaving
 * Fire_wall running. Update watches hp, and once it falls below 40% of its starting value it stops
 * every coroutine and starts Henkei, which leads into the endless Attack2 loop. Each pattern is a
 * coroutine that aims and fires from muzzle transforms found by child index, so the child order of
 * this object and of weapon must match the indices used here. Several loops run until they are
 * stopped by name, which works only because they were started with a string.
 */
using UnityEngine;
using System.Collections;

public class Stage5boss : Boss {
	public GameObject greenlaser, greenlasercharge, beam, beamcharge, missile;
	public GameObject redlaser, redlasercharge, bluelaser, bluelasercharge;
	public GameObject normalmissile, damagefire, expl4;
	/// <summary>
	/// Child 12, cached in Start; Fire_missile and Fire_snipemiddle take their muzzles from its
	/// children.
	/// </summary>
	Transform weapon;
	float maxhp;
	/// <summary>
	/// 0 in the first form, 1 after the change, 2 once hp reaches zero; each step is taken once.
	/// </summary>
	int phase;
	/// <summary>
	/// Makes the first Fire_alllaser slowdown differ from every later one.
	/// </summary>
	bool flag_timescale;
	BGMPlayer bgm;
	
	new void Start() {
		base.Start ();
		bgm = BGMPlayer.Instance;
		// Read after base.Start, so it records hp as it stands then and is the reference for the
		// 40% check.
		maxhp = hp;
		weapon = transform.GetChild (12);
		GetComponent<Rigidbody2D> ().velocity = Vector2.up * -1.5f;
		StartCoroutine ("Attack1");
	}
	new void Update() {
		base.Update ();
		// With maxhp 1000, the change starts on the first frame that hp is 399.99 or less.
		if (hp < maxhp * 0.4f && phase == 0) {
			phase = 1;
			// This also ends Fire_wall, Fire_snipemiddle and any Furafura still running on this
			// component, since they were all started here.
			StopAllCoroutines();
			Vector3 pos = transform.position + new Vector3(0, 2.5f, 0);
			Instantiate (damagefire, pos, Quaternion.identity);
			sp.playSE ("bigfire");
			StartCoroutine ("Henkei");
		}
		// Both checks run in the same Update, so a single hit that takes hp from above 40% to zero
		// sets phase to 1 and then to 2 in one frame.
		if (phase == 1 && hp <= 0) {
			phase++;
			bgm.stopBGM();
			sp.playSE("bigfire");
		}
	}
	
	IEnumerator Attack1() {
		yield return StartCoroutine (Move (new Vector3 (0, 0.5f, 0), 1.5f));
		yield return StartCoroutine ("Fire_firstway");
		// The arms run Fire_mine on their own components, so the StopAllCoroutines call in Update
		// does not stop them.
		Stage5bossArm[] arms = FindObjectsOfType<Stage5bossArm>();
		foreach (var arm in arms) {
			arm.StartCoroutine("Fire_mine");
		}
		yield return new WaitForSeconds (0.5f);
		yield return StartCoroutine (Move_fast (new Vector3 (0, 0, 0), 2));
		yield return StartCoroutine ("Fire_missile");
		yield return StartCoroutine (Move_fast (new Vector3 (0, -1, 0), 2));
		// Furafura runs alongside the beam pattern, and flag_furafura is cleared right after that
		// pattern returns.
		StartCoroutine (Furafura (0.5f, 0.5f, 10, 15));
		yield return StartCoroutine ("Fire_nagiharaibeam");
		flag_furafura = false;
		yield return StartCoroutine (Move_fast (new Vector3 (0, -1, 0), 2));
		StartCoroutine (Furafura (0.5f, 0.2f, 10f, 15f));
		yield return StartCoroutine ("Fire_laser");
		yield return new WaitForSeconds (3.5f);
		flag_furafura = false;
		yield return StartCoroutine (Move_fast (new Vector3 (0, 0, 0), 2));
		// Not waited on: Attack1 ends here and Fire_wall keeps firing until the form change.
		StartCoroutine ("Fire_wall");
	}
	IEnumerator Attack2() {
		// Each pass lasts as long as its patterns and moves add up to, and the loop only ends when
		// the object stops its coroutines or is destroyed.
		while(true) {
			yield return StartCoroutine (Move (Vector3.zero, 3));
			yield return StartCoroutine ("Fire_alllaser");
			yield return StartCoroutine (Move (new Vector3(0, 1, 0), 1));
			StartCoroutine("Fire_rotatecenter");
			yield return new WaitForSeconds (9);
			// Stopping by name works because Fire_rotatecenter was started with a string; its
			// charge objects were already destroyed after its first second.
			StopCoroutine("Fire_rotatecenter");
			yield return new WaitForSeconds (1);
			StartCoroutine (Furafura (1.5f, 0.2f, 5f, 5f));
			yield return StartCoroutine ("Fire_rapidway");
			flag_furafura = false;
			// The turret phase traces the corners (1.5, 0.5), (1.5, -5.5), (-1.5, -5.5), (-1.5,
			// 0.5) while missiles and turret spin run.
			yield return StartCoroutine (Move (new Vector3 (1.5f, 0.5f, 0), 4));
			StartCoroutine("Fire_turretmissile");
			StartCoroutine("RotateTurret");
			yield return StartCoroutine (Move (new Vector3 (1.5f, -5.5f, 0), 4));
			yield return new WaitForSeconds (1);
			yield return StartCoroutine (Move (new Vector3 (-1.5f, -5.5f, 0), 4));
			yield return new WaitForSeconds (1);
			yield return StartCoroutine (Move (new Vector3 (-1.5f, 0.5f, 0), 4));
			yield return new WaitForSeconds (1);
			StopCoroutine("Fire_turretmissile");
			StopCoroutine("RotateTurret");
		}
	}

	//左右二本のレーザー
	IEnumerator Fire_laser() {
		// Three rounds over the children of child 2, starting one laser every 0.5 s.
		for(int i=0;i<3;i++ ) {
			foreach (Transform tr in transform.GetChild (2)) {
				StartCoroutine("Fire_eachlaser", tr);
				yield return new WaitForSeconds (0.5f);
			}
		}
	}
	IEnumerator Fire_eachlaser(Transform tr) {
		StartCoroutine (Fire_laser (tr, 2, greenlasercharge, greenlaser));
		// The aim change comes 0.95 s after the laser coroutine is started.
		yield return new WaitForSeconds (0.95f);
		Rotate_toPlayer (tr);
	}

	
	//薙ぎ払いビーム
	IEnumerator Fire_nagiharaibeam() {
		StartCoroutine ("Fire_wayRotate");
		yield return new WaitForSeconds (1);
		// Net turn of the first arm: -5×7 - 8.5×40 + 5×3 = -35 - 340 + 15 = -360 degrees, so it
		// ends at its starting angle.
		Transform tr = transform.GetChild (1).GetChild (0);
		for (int i = 0; i < 7; i++) {
			tr.Rotate (0, 0, -5);
			yield return new WaitForFixedUpdate ();
		}
		StartCoroutine (Fire_Beam (tr.GetChild (0), 1f, beamcharge, beam));
		yield return new WaitForSeconds (1);
		// Forty steps 0.025 s apart make the sweep about one second long.
		for (int i = 0; i < 40; i++) {
			tr.Rotate (0, 0, -8.5f);
			yield return new WaitForSeconds (0.025f);
		}
		yield return new WaitForSeconds (1);
		for (int i = 0; i < 3; i++) {
			tr.Rotate (0, 0, 5);
			yield return new WaitForFixedUpdate ();
		}

		// The second arm mirrors the first with the signs flipped, for a net +360 degrees.
		tr = transform.GetChild (1).GetChild(1);
		for (int i = 0; i < 7; i++) {
			tr.Rotate (0, 0, 5);
			yield return new WaitForFixedUpdate ();
		}
		StartCoroutine (Fire_Beam (tr.GetChild (0), 1f, beamcharge, beam));
		yield return new WaitForSeconds (1);
		for (int i = 0; i < 40; i++) {
			tr.Rotate (0, 0, 8.5f);
			yield return new WaitForSeconds (0.025f);
		}
		yield return new WaitForSeconds (1);
		for (int i = 0; i < 3; i++) {
			tr.Rotate (0, 0, -5);
			yield return new WaitForFixedUpdate ();
		}
		StopCoroutine ("Fire_wayRotate");
	}
	IEnumerator Fire_wayRotate() {
		Transform tr = transform.GetChild (3);
		while(true) {
			Fire_circle_orange(tr, 1, 6, 2.5f);
			// At 15 degrees every 0.4 s, a full turn takes 24 volleys, or 9.6 s.
			tr.Rotate(0, 0, 15);
			yield return new WaitForSeconds(0.4f);
		}
	}
	
	//壁
	IEnumerator Fire_wall() {
		StartCoroutine ("Fire_snipemiddle");
		Transform tr = transform.GetChild (4);
		// Each burst of three turns the transform 3×120 = 360 degrees, so only the extra 60
		// degrees and the random offset move it between bursts.
		tr.Rotate (0, 0, 60);
		while (true) {
			for (int i = 0; i < 3; i++) {
				Fire_way_orange (tr, 3, 21, 90, 2);
				tr.Rotate (0, 0, 120);
			}
			tr.Rotate (0, 0, 60);
			// Integer Random.Range excludes its upper bound, so the offset is between -30 and 29
			// degrees.
			tr.Rotate (0, 0, Random.Range (-30, 30));
			yield return new WaitForSeconds (1);
			for (int i = 0; i < 3; i++) {
				Fire_way_blue (tr, 3, 21, 90, 2);
				tr.Rotate (0, 0, 120);
			}
			tr.Rotate (0, 0, 60);
			tr.Rotate (0, 0, Random.Range (-30, 30));
			yield return new WaitForSeconds (1);
		}
	}
	IEnumerator Fire_snipemiddle() {
		// SetFire is called once per muzzle before the endless loop and never again.
		foreach (Transform tr in weapon.GetChild(1)) {
			SetFire (tr);
		}
		while (true) {
			foreach (Transform tr in weapon.GetChild(1)) {
				// The wait sits inside the foreach, so the muzzles fire one after another, each 2
				// s after the previous one.
				yield return new WaitForSeconds (2f);
				for (int i = 0; i < 4; i++) {
					// Four bullets from the same point, with the second argument stepping through
					// 3.5, 4.0, 4.5 and 5.0.
					pe.FireBullet_green (4, 3.5f + 0.5f * i, 0, tr.GetChild (0));
				}
				sp.playSE ("shot01");
			}
		}
	}
	
	//ミサイル
	IEnumerator Fire_missile() {
		SetFire (weapon);
		yield return new WaitForSeconds (0.5f);
		Transform missilepos = weapon.GetChild(0);
		// Each of the three rounds fires four salvos from the children of child groups 0 and 1,
		// waits a second, then fires four from groups 2 and 3.
		for (int k = 0; k < 3; k++) {
			for (int j = 0; j < 4; j++) {
				for (int i = 0; i < 2; i++) {
					foreach (Transform pos in missilepos.GetChild(i)) {
						Rotate_toPlayer(pos);
						// Every launch point is re-aimed before its random offset of -10 to 9
						// degrees is added.
						pos.Rotate(0, 0, Random.Range(-10, 10));
						Instantiate (missile, pos.position, pos.rotation);
					}
				}
				sp.playSE ("missile");
				yield return new WaitForSeconds(0.2f);
			}
			yield return new WaitForSeconds(1);
			for (int j = 0; j < 4; j++) {
				for (int i = 2; i < 4; i++) {
					foreach (Transform pos in missilepos.GetChild(i)) {
						Rotate_toPlayer(pos);
						pos.Rotate(0, 0, Random.Range(-10, 10));
						Instantiate (missile, pos.position, pos.rotation);
					}
				}
				sp.playSE ("missile");
				yield return new WaitForSeconds(0.2f);
			}
			yield return new WaitForSeconds(1);
		}
		// Matches the SetFire call on weapon at the start of this coroutine.
		SetFire(weapon);
	}
	
	//オレンジ円弾
	IEnumerator Fire_firstway() {
		SetFire (transform);
		// Fire_circle is not waited on; it runs alongside with the same 6×10 timing and a 0.5 s
		// start delay.
		StartCoroutine ("Fire_circle");
		yield return new WaitForSeconds (0.5f);
		for (int j=0;j<6;j++) {
			foreach (Transform tr in transform.GetChild(5)) {
				// Aim is taken once per group of ten shots.
				Rotate_toPlayer(tr);
			}
			for (int i = 0; i < 10; i++) {
				foreach(Transform tr in transform.GetChild(5)) {
					Fire_way_orange (tr, 1, 3, 80, 7);
				}
				sp.playSE("shot03");
				yield return new WaitForSeconds (0.05f);
			}
			yield return new WaitForSeconds (0.5f);
		}
		SetFire (transform);
	}
	//2重円
	IEnumerator Fire_circle() {
		yield return new WaitForSeconds (0.5f);
		for (int j=0;j<6;j++) {
			for (int i = 0; i < 10; i++) {
				foreach(Transform tr in transform.GetChild(6)) {
					Fire_way_blue (tr, 1, 5, 170, 7);
				}
				yield return new WaitForSeconds (0.05f);
			}
			yield return new WaitForSeconds (0.5f);
		}
	}
	
	
	IEnumerator Henkei() {
		// Every object tagged EnemyBullet is sent SetFalse before the change.
		GameObject[] bullet = GameObject.FindGameObjectsWithTag ("EnemyBullet");
		foreach (GameObject go in bullet) {
			go.GetComponent<EnemyBullet> ().SetFalse ();
		}
		GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		bgm.stopBGM (1);
		GetComponent<Animator> ().SetFloat ("Fire", 0);
		// Colliders are disabled during the change and the same array is re-enabled later, so no
		// new BoxCollider2D is picked up.
		BoxCollider2D[] bcs = GetComponents<BoxCollider2D> ();
		foreach (BoxCollider2D bc in bcs) {
			bc.enabled = false;
		}
			
		// Only the first Stage5bossWeapon that FindObjectOfType returns is told to explode.
		FindObjectOfType<Stage5bossWeapon> ().StartCoroutine("Explosion");
		yield return StartCoroutine (Move_fast (Vector3.zero, 1));
		yield return new WaitForSeconds (3);
		StartCoroutine ("AccelBack");
		sp.playSE ("wake");
		ChangeEye ();
		bgm.playBGM ("truebossbgm");
		yield return new WaitForSeconds (1);
		foreach (BoxCollider2D bc in bcs) {
			bc.enabled = true;
		}
		StartCoroutine ("Attack2");
	}
	IEnumerator Fire_rotatecenter() {
		Transform shotpos = transform.GetChild (7).GetChild (0);
		GameObject blue = Instantiate (bluelasercharge, transform.GetChild (7).position, Quaternion.identity) as GameObject;
		GameObject red = Instantiate (redlasercharge, transform.GetChild (7).position, Quaternion.identity) as GameObject;
		yield return new WaitForSeconds (1);
		Destroy (blue);
		Destroy (red);
		while(true) {
			// FromToRotation from up to up is the identity, so each ring starts from a fixed
			// angle.
			transform.GetChild (7).rotation = Quaternion.FromToRotation (Vector2.up, Vector2.up);
			// 24 shots × 15 degrees = 360, a full ring that leaves the transform back where it
			// started.
			for(int i=0;i<24;i++) {
				pe.FireBullet_orange(4, 2, 0, shotpos);
				transform.GetChild(7).Rotate(0, 0, 15);
			}
			yield return new WaitForSeconds(0.3f);
			// The blue ring starts from the player direction, unlike the orange ring before it.
			Rotate_toPlayer(transform.GetChild(7));
			for(int i=0;i<24;i++) {
				pe.FireBullet_blue(4, 8, 0, shotpos);
				transform.GetChild(7).Rotate(0, 0, 15);
			}
			sp.playSE("shot03");
			yield return new WaitForSeconds(0.3f);	
		}
	}

	IEnumerator Fire_alllaser() {
		foreach (Transform tr in transform.GetChild(8)) {
			StartCoroutine (Fire_laser (tr, 3, greenlasercharge, greenlaser));
		}
		foreach (Transform tr in transform.GetChild(9)) {
			StartCoroutine (Fire_laser (tr, 3, redlasercharge, redlaser));
		}
		foreach (Transform tr in transform.GetChild(10)) {
			StartCoroutine (Fire_laser (tr, 3, bluelasercharge, bluelaser));
		}
		// The 0.97 s wait comes before the slowdown.
		yield return new WaitForSeconds (0.97f);
		// WaitForSeconds counts scaled time, so at timeScale 0.05 the 0.2 s wait takes 4 real
		// seconds; later passes use 0.2, which takes 1 real second.
		if(!flag_timescale) {
			flag_timescale = true;
			Time.timeScale = 0.05f;
			if(GameManagerGod.ASSIST) {
				// Player speed goes to 30 during the slowdown and is set to 6 when it ends; ASSIST
				// decides whether PlayerAssist or Player is changed.
				GameObject.FindObjectOfType<PlayerAssist>().speed = 30;
			} else {
				GameObject.FindObjectOfType<Player>().speed = 30;
			}
			yield return new WaitForSeconds(0.2f);
			if(GameManagerGod.ASSIST) {
				GameObject.FindObjectOfType<PlayerAssist>().speed = 6;
			} else {
				GameObject.FindObjectOfType<Player>().speed = 6;
			}
			Time.timeScale = 1;
			yield return new WaitForSeconds (4);
		} else {
			Time.timeScale = 0.2f;
			yield return new WaitForSeconds(0.2f);
			Time.timeScale = 1;
			yield return new WaitForSeconds (4);
		}
	}

	//青オレンジ集団弾
	IEnumerator Fire_rapidway() {
		SetFire (transform);
		yield return new WaitForSeconds (0.5f);
		// For each muzzle: five blue, five orange, then five blue-and-orange pairs, re-aiming
		// before every shot.
		foreach (Transform tr in transform.GetChild(11)) {
			for(int i=0;i<5;i++) {
				Rotate_toPlayer(tr);
				Fire_way_blue(tr, 3, 3, 30, 8);
				sp.playSE("shot02");
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(0.75f);
			for(int i=0;i<5;i++) {
				Rotate_toPlayer(tr);
				Fire_way_orange(tr, 3, 4, 45, 8);
				sp.playSE("shot02");
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(0.75f);
			for(int i=0;i<5;i++) {
				Rotate_toPlayer(tr);
				Fire_way_blue(tr, 3, 3, 30, 8);
				sp.playSE("shot02");
				// One physics step separates the blue and orange shots of each pair.
				yield return new WaitForFixedUpdate();
				Fire_way_orange(tr, 3, 4, 45, 8);
				sp.playSE("shot02");
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(1);
		}
		SetFire (transform);
	}

	IEnumerator Fire_turretmissile() {
		while (true) {
			foreach (Transform tr in transform.GetChild(1)) {
				for(int j=0;j<3;j++) {
					for(int i=0;i<4;i++) {
						// The child is turned by a random angle from -45 to 44, then turned back,
						// so its aim does not drift; 12 missiles leave each turret per visit.
						float angle = Random.Range(-45, 45);
						tr.GetChild(0).Rotate (0, 0, angle);
						Instantiate (normalmissile, tr.GetChild (0).position, tr.GetChild (0).rotation);
						tr.GetChild(0).Rotate (0, 0, -1 * angle);
					}
				}
				sp.playSE ("missile");
				yield return new WaitForSeconds (0.15f);
			}
		}
	}
	
	IEnumerator RotateTurret() {
		while (true) {
			// The two turrets turn 5 degrees per physics step in opposite directions.
			transform.GetChild(1).GetChild(0).Rotate(0, 0, 5);
			transform.GetChild(1).GetChild(1).Rotate(0, 0, -5);
			yield return new WaitForFixedUpdate();
		}
	}
	IEnumerator Explosion() {
		Instantiate (damagefire, transform.position + new Vector3(0, 2.5f, 0), Quaternion.identity);
		// Iterating the transform reaches only direct children, and each is deactivated.
		foreach (Transform tr in transform) {
			tr.gameObject.SetActive(false);
		}
		GameObject[] bullet = GameObject.FindGameObjectsWithTag ("EnemyBullet");
		foreach (GameObject go in bullet) {
			go.GetComponent<EnemyBullet> ().SetFalse ();
		}
		GetComponent<Rigidbody2D> ().velocity = 0 * Vector3.up;
		GetComponent<SpriteRenderer> ().color = new Vector4 (1, 0, 0, 1);
		BoxCollider2D[] bcs = GetComponents<BoxCollider2D> ();
		CircleCollider2D[] ccs = GetComponents<CircleCollider2D>();
		PolygonCollider2D pc = GetComponent<PolygonCollider2D> ();
		foreach (BoxCollider2D bc in bcs) {
			bc.enabled = false;
		}
		foreach(CircleCollider2D cc in ccs) {
			cc.enabled = false;
		}
		// The polygon collider is optional, unlike the box and circle arrays.
		if (pc != null) {
			pc.enabled = false;
		}
		// Shake's first two arguments are the x and y amplitudes and its last two are the periods
		// in seconds.
		StartCoroutine (Shake (0.1f, 0.1f, 0.05f, 0.1f));
		GameObject expl = Instantiate (expl4, transform.position + new Vector3(0, 2.5f, 0), Quaternion.identity) as GameObject;
		expl.transform.parent = transform;
		StartCoroutine (Accel (Vector2.up * -1, 1));
		yield return new WaitForSeconds (3.5f);
		Vector3 pos = transform.position + new Vector3 (0, 2.5f, 0);
		GameObject firego = Instantiate (fire, pos, transform.rotation) as GameObject;
		firego.transform.parent = transform;
		GameObject c = Instantiate (core, pos, transform.rotation) as GameObject;
		c.transform.parent = transform;
		Vector3 scale = c.transform.localScale;
		UnityStandardAssets.ImageEffects.ScreenOverlay so = GameObject.FindWithTag ("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.ScreenOverlay> ();
		// Fifty steps add 10 to the core's x and y scale and 2.0 to the overlay intensity, over
		// about 1.5 s.
		for (int i = 0; i < 50; i++) {
			scale += new Vector3 (0.2f, 0.2f, 0);
			c.transform.localScale = scale;
			so.intensity += 0.04f;
			yield return new WaitForSeconds (0.03f);
		}
		Destroy (c);
		GetComponent<SpriteRenderer> ().enabled = false;
		Destroy (expl);
		Instantiate (explosion, pos, transform.rotation);
		sp.playSE ("bossexplosion");
		FindObjectOfType<Emitter>().flag_clear = false;
		FindObjectOfType<myGUI>().StartCoroutine("Move");
		// Twenty steps of 0.1 take the 2.0 added above back off the overlay intensity.
		for (int i = 0; i < 20; i++) {
			so.intensity -= 0.1f;
			yield return new WaitForSeconds(0.05f);
		}
		Destroy (gameObject);
	}
	IEnumerator AccelBack() {
		BackGround_loop[] bls = FindObjectsOfType<BackGround_loop> ();
		// Adds 0.1 per step over 20 steps, raising every loop's y speed by 2.0 in about one
		// second.
		for(int i=0;i<20;i++) {
			foreach (BackGround_loop bl in bls) {
				bl.speed.y += 0.1f;
			}
			yield return new WaitForSeconds (0.05f);
		}
	}
	IEnumerator Shake(float width, float height, float tx, float ty) {
		float t = 0;
		// Shake shares flag_furafura with the Furafura calls: it sets the flag true and keeps
		// moving until some code sets it false.
		flag_furafura = true;
		while (flag_furafura) {
			Vector3 pos = transform.position;
			// The sine offset is added to the current position each step rather than to a fixed
			// origin; with tx = 0.05 one cycle takes 0.05 s of fixed time.
			pos.x = pos.x + width * Mathf.Sin (Mathf.Deg2Rad * t * 360 / tx);
			pos.y = pos.y + height * Mathf.Sin (Mathf.Deg2Rad * t * 360 / ty);
			transform.position = pos;
			t = t + Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();
		}
	}
}
