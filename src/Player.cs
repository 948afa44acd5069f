/*
 * Drives the player ship each frame. The three fire buttons choose and trigger one of three shot
 * volleys, any two held together spend a bom on a laser, and the raw axes move the ship inside a
 * clamped box. Start caches muzzle transforms by child index, so the prefab's child order has to
 * match before Update runs. While Fire_laser runs, is_firing blocks both volleys and a second
 * laser, and trigger_tamakeshi makes Update clear enemy bullets. A hit either costs a life under a
 * three-second Shield or destroys the ship and spawns the death effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour {

	Animator anim;

	public float speed = 6.0f;
	/// <summary>
	/// Both timers start at 10 s, far past interval_shot, so the first button press fires a volley
	/// on its first frame.
	/// </summary>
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

		bool b = Input.GetButtonDown ("Fire1");
		bool s = Input.GetButtonDown ("Fire2");
		bool h = Input.GetButtonDown ("Fire3");

		// The laser starts once any two of the three buttons have been held together for more than
		// 0.1 s. time_bom keeps growing during the laser, so if they stay held, the next laser
		// starts on the first frame after is_firing clears, for as long as bom lasts.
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

		// GetButtonDown is true only on the press frame. If two buttons go down together, Fire1
		// wins over Fire2, and Fire2 over Fire3.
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


		// One press gives one volley. On the firing frame, time_buttun and time_shot are both 0
		// and grow by the same deltaTime, so both tests never hold together again until another
		// press. A press less than 0.16 s after a volley waits instead: pressed at time_shot 0.10,
		// it fires about 0.06 s later.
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
		// Normalizing keeps diagonal speed equal to straight speed: input (1, 1) becomes about
		// (0.707, 0.707).
		Move (dir.normalized);

	}



	// プレイヤーの移動制御
	void Move (Vector2 dir)
	{
		Vector2 temp = transform.position;
		temp.x += dir.x * Time.deltaTime * speed;
		temp.y += dir.y * Time.deltaTime * speed;
		transform.position = new Vector3 (Mathf.Clamp(temp.x, -4.0f, 4.0f), Mathf.Clamp (temp.y, -5.0f, 5.0f), 0.0f);
	}


	IEnumerator Fire_Front(){
		StartCoroutine ("SetFire", 0);
		// Eight steps 0.02 s apart. Each step fires both ball points and one pair of front points,
		// with j walking the pairs (0,1), (2,3), (4,5), (6,7) twice.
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
		for (int i = 0; i < 8; i++) {
			se.playSE ("shot");
			for (int j = 0; j < 5; j++) {
				pool.get_backshot (shotpos_back [j]);
			}
			yield return new WaitForSeconds (0.02f);
		}
	}

	
	/// <summary>
	/// i is 0, 2 or 4, one pair of the six flash objects per volley, so i must stay at most 4.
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
		// WaitForSeconds uses scaled time, so the 0.5 s charge below lasts about one real second
		// at this scale.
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
		// There are 120 waits of 0.01 s, and each wait ends on a frame. At 60 fps each one lasts a
		// frame, so the laser runs about 2 s.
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
			// Outside DEBUG, contact with a Big, Middle or Small layer object spends a life under
			// Shield. Starting at life 3, the ship survives three such hits and the fourth
			// destroys it.
			if (layername == "Big" || layername == "Middle" || layername == "Small") {
				if (life > 0) {
					life--;
					StartCoroutine ("Shield");
				} else {
					FindObjectOfType<Emitter> ().flag_nomiss = false;
					Instantiate (playerDestroy, transform.position, Quaternion.identity);
					Destroy (gameObject);
				}
			}
			if(layername == "EnemyBullet"){
				FindObjectOfType<Emitter> ().flag_nomiss = false;
				Instantiate (playerDestroy, transform.position, Quaternion.identity);
				Destroy (gameObject);
			}
		}
		// Items count even in DEBUG: bom rises to a cap of 5, and after that each pickup adds 5000
		// score instead.
		if (layername == "Item") {
			se.playSE ("bom");
			StartCoroutine ("Shield");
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
		// Disabling the collider stops trigger callbacks for 3 scaled seconds while child 8 is
		// shown. Start calls this, so every new ship begins shielded.
		GetComponent<CircleCollider2D> ().enabled = false;
		transform.GetChild (8).gameObject.SetActive(true);
		yield return new WaitForSeconds (3.0f);
		GetComponent<CircleCollider2D> ().enabled = true;
		transform.GetChild (8).gameObject.SetActive (false);
	}
}
