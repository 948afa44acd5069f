/*
 * Plays the same ship as Player, with the same muzzle layout, volleys, laser, movement and item
 * handling, but with two gentler rules. Holding a fire button repeats its volley instead of
 * needing one press each. A hit that would destroy the ship spends all remaining bom on a laser
 * and a Shield instead. The is_firing flag still keeps volleys and a second laser out while
 * Fire_laser runs, and trigger_tamakeshi still clears enemy bullets each frame of it. Start must
 * run first, since Update and every coroutine read the transforms it caches by child index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerAssist : MonoBehaviour {

	Animator anim;
	
	public float speed = 6.0f;
	float time_shot = 10.0f;
	float time_buttun = 10.0f;
	float interval_shot = 0.16f;
	int num_shot = 1;
	
	Transform[] shotpos_front;
	Transform[] shotpos_ball;
	
	Transform[] shotpos_right;
	Transform[] shotpos_left;
	
	Transform[] shotpos_back;
	
	Pool_PlayerShot pool;
	
	public int bom = 3;
	public int life = 3;
	float time_bom = 0.0f;
	GameObject charge;
	Transform shotpos_laser;
	bool is_firing = false;
	bool trigger_tamakeshi;
	
	GameObject[] shotfire = new GameObject[6];
	
	SoundPlayer se;

	GameObject playerDestroy;

	void Start(){
		StartCoroutine("Shield");

		playerDestroy = Resources.Load("Effect/PlayerDestroy") as GameObject;

		charge = Resources.Load ("Shot/lasercharge_red") as GameObject;
		
		se = SoundPlayer.Instance;
		
		anim = GetComponent<Animator> ();
		pool = Pool_PlayerShot.Instance;
		
		shotpos_front = new Transform[8];
		for(int i = 0; i < 8; i++){
			shotpos_front [i] = transform.GetChild (0).GetChild (i);
		}
		shotpos_ball = new Transform[2];
		for(int i = 0; i < 2; i++){
			shotpos_ball [i] = transform.GetChild (1).GetChild (i);
		}
		shotpos_right = new Transform[9];
		shotpos_left = new Transform[9];
		for(int i = 0; i < 9; i++){
			shotpos_left [i] = transform.GetChild (3).GetChild (i);
			shotpos_right [i] = transform.GetChild (2).GetChild (i);
		}
		shotpos_back = new Transform[5];
		for(int i = 0; i < 5; i++){
			shotpos_back [i] = transform.GetChild (4).GetChild (i);
		}
		for(int i = 0; i < 6; i++)shotfire[i] = transform.GetChild (5).GetChild(i).gameObject;
		
		shotpos_laser = transform.GetChild (6);
	}
	
	void Update(){
		time_shot += Time.deltaTime;
		time_buttun += Time.deltaTime;
		
		// GetButton is true on every held frame, so time_buttun stays 0 while held. A volley then
		// starts each time time_shot passes 0.16 s, about six per second. If several are held,
		// Fire1 still wins over Fire2, and Fire2 over Fire3.
		bool b = Input.GetButton ("Fire1");
		bool s = Input.GetButton ("Fire2");
		bool h = Input.GetButton ("Fire3");
		
		// Holding two buttons charges time_bom. After 0.1 s, with bom left, the laser starts, and
		// it repeats right after each laser ends if they stay held.
		if ((Input.GetButton ("Fire1") && Input.GetButton ("Fire2")) ||
			(Input.GetButton ("Fire2") && Input.GetButton ("Fire3")) ||
			(Input.GetButton ("Fire3") && Input.GetButton ("Fire1"))) {
			
			time_bom += Time.deltaTime;
			
			if (!is_firing && time_bom > 0.1f && bom > 0) {
				bom--;
				StartCoroutine ("Fire_laser");
			}
		} else {
			time_bom = 0.0f;
		}
		
		if (b) {
			num_shot = 1;
			time_buttun = 0.0f;
		} else if (s) {
			num_shot = 2;
			time_buttun = 0.0f;
		} else if (h) {
			num_shot = 3;
			time_buttun = 0.0f;
		}
		
		
		if (time_buttun < interval_shot && time_shot > interval_shot && !is_firing) {
			time_shot = 0.0f;
			switch (num_shot) {
			case 1:
				StartCoroutine ("Fire_Front");
				break;
			case 2:
				StartCoroutine ("Fire_Side");
				break;
			case 3:
				StartCoroutine ("Fire_Back");
				break;
			}
			
		}
		
		if (trigger_tamakeshi) {
			GameObject[] eb = GameObject.FindGameObjectsWithTag ("EnemyBullet");
			foreach (GameObject bu in eb) {
				bu.GetComponent<EnemyBullet> ().SetFalse ();
			}
		}
		
		float x = Input.GetAxisRaw ("Horizontal");
		float y = Input.GetAxisRaw ("Vertical");
		
		if (x < 0) {
			anim.SetTrigger ("Left");
		} else if (x > 0) {
			anim.SetTrigger ("Right");
		} else {
			anim.SetTrigger ("Default");
		}
		
		// 移動命令
		Vector2 dir = new Vector2 (x, y);
		// The axes are normalized, so a diagonal moves at speed, not about 1.41 times speed.
		Move (dir.normalized);
		
	}
	
	// プレイヤーの移動制御
	void Move (Vector2 dir)
	{
		Vector2 temp = transform.position;
		temp.x += dir.x * Time.deltaTime * speed;
		temp.y += dir.y * Time.deltaTime * speed;
		// The position is clamped to x −4..4 and y −5..5, with z pinned to 0.
		transform.position = new Vector3 (Mathf.Clamp(temp.x, -4.0f, 4.0f), Mathf.Clamp (temp.y, -5.0f, 5.0f), 0.0f);
	}
	
	
	IEnumerator Fire_Front(){
		StartCoroutine ("SetFire", 0);
		// Each of the eight steps fires both ball points and the front pair 2j, 2j+1.
		for(int i = 0; i< 2; i++){
			for (int j = 0; j < 4; j++) {
				se.playSE ("shot");
				foreach(Transform tr in shotpos_ball){
					pool.get_frontball (tr);
				}
				pool.get_frontshot (shotpos_front [2 * j]);
				pool.get_frontshot (shotpos_front [2 * j + 1]);
				yield return new WaitForSeconds (0.02f);
			}
		}
	}
	
	IEnumerator Fire_Side(){
		// Each step fires index 0 plus the pair 2j+1, 2j+2 on both sides. At j = 3 this reaches
		// index 8, the last of the nine.
		StartCoroutine ("SetFire", 2);
		for(int i = 0; i< 2; i++){
			for (int j = 0; j < 4; j++) {
				se.playSE ("shot");
				pool.get_sideshot (shotpos_right [0]);
				pool.get_sideshot (shotpos_right [2 * j + 1]);
				pool.get_sideshot (shotpos_right [2 * j + 2]);
				
				pool.get_sideshot (shotpos_left [0]);
				pool.get_sideshot (shotpos_left [2 * j + 1]);
				pool.get_sideshot (shotpos_left [2 * j + 2]);
				yield return new WaitForSeconds (0.02f);
			}
		}
	}
	
	IEnumerator Fire_Back(){
		StartCoroutine ("SetFire", 4);
		// Eight steps of all five back points, 40 shots in all.
		for (int i = 0; i < 8; i++) {
			se.playSE ("shot");
			for (int j = 0; j < 5; j++) {
				pool.get_backshot (shotpos_back [j]);
			}
			yield return new WaitForSeconds (0.02f);
		}
	}
	
	
	/// <summary>
	/// Lights the flash pair i, i+1 for 0.14 s. i is 0, 2 or 4.
	/// </summary>
	IEnumerator SetFire(int i){
		shotfire [i].SetActive (true);
		shotfire [i + 1].SetActive (true);
		yield return new WaitForSeconds (0.14f);
		shotfire [i].SetActive (false);
		shotfire [i+1].SetActive (false);
	}
	
	IEnumerator Fire_laser(){
		is_firing = true;
		time_bom = 0.0f;
		// At this scale the 0.5 s scaled charge wait takes about one real second, and a Shield
		// started now stretches the same way.
		Time.timeScale = 0.5f;
		List<GameObject> go = new List<GameObject> ();
		foreach(Transform tr in shotpos_laser){
			GameObject o = Instantiate (charge, tr.position, tr.rotation) as GameObject;
			o.transform.parent = transform;
			go.Add (o);
		}
		trigger_tamakeshi = true;
		yield return new WaitForSeconds (0.5f);
		foreach (GameObject o in go) {
			Destroy (o);
		}
		foreach(Transform tr in shotpos_laser){
			tr.gameObject.SetActive (true);
		}
		Time.timeScale = 1.0f;
		// Fires every laser muzzle, the children of child 6, 120 times, at least 1.2 s and about 2
		// s at 60 fps.
		for (int i = 0; i < 120; i++) {
			foreach(Transform tr in shotpos_laser){
				pool.get_laser (tr);
			}
			yield return new WaitForSeconds (0.01f);
		}
		foreach(Transform tr in shotpos_laser){
			tr.gameObject.SetActive (false);
		}
		trigger_tamakeshi = false;
		is_firing = false;
	}
	
	
	
	
	void OnTriggerEnter2D(Collider2D c){
		string layername = LayerMask.LayerToName (c.gameObject.layer);
		if (!GameManagerGod.DEBUG) {
			// Body contact spends life first. At life 0, any bom left is all spent on a rescue
			// laser and Shield. Only with both at 0 is the ship destroyed, so 3 life and 3 bom
			// survive four such hits and the fifth destroys it.
			if (layername == "Big" || layername == "Middle" || layername == "Small") {
				if (life > 0) {
					life--;
					StartCoroutine ("Shield");
				} else if (bom > 0) {
					bom = 0;
					// A laser already running serves as the rescue; a second would be cut short by it.
					if (!is_firing) StartCoroutine ("Fire_laser");
					StartCoroutine ("Shield");
				}else {
					FindObjectOfType<Emitter> ().flag_nomiss = false;
					Instantiate (playerDestroy, transform.position, Quaternion.identity);
					Destroy (gameObject);
				}
			}
			if(layername == "EnemyBullet"){
				// A bullet hit skips life: bom 2 becomes 0 and triggers the rescue, and a hit with
				// bom 0 is fatal.
				if (bom > 0) {
					bom = 0;
					if (!is_firing) StartCoroutine ("Fire_laser");
					StartCoroutine ("Shield");
				}else {
					FindObjectOfType<Emitter> ().flag_nomiss = false;
					Instantiate (playerDestroy, transform.position, Quaternion.identity);
					Destroy (gameObject);
				}
			}
		}
		if (layername == "Item") {
			se.playSE ("bom");
			StartCoroutine ("Shield");
			// Pickups raise bom to at most 5. Past that, each one adds 5000 score.
			if (bom < 5) {
				bom += 1;
			} else {
				FindObjectOfType<Emitter> ().addScore (5000);
			}
			c.gameObject.GetComponent<BomItem> ().GetEffect ();
		}
	}

	// A ship destroyed mid-laser takes its half speed with it.
	void OnDestroy(){
		if (is_firing) Time.timeScale = 1.0f;
	}

	public IEnumerator Shield(){
		// Start and every rescue call this. The ship ignores triggers for 3 scaled seconds while
		// child 8 shows.
		GetComponent<CircleCollider2D> ().enabled = false;
		transform.GetChild (8).gameObject.SetActive(true);
		yield return new WaitForSeconds (3.0f);
		GetComponent<CircleCollider2D> ().enabled = true;
		transform.GetChild (8).gameObject.SetActive (false);
	}
}
