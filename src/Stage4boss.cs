/*
 * Runs a two-phase boss. Attack1 loops through a sweeping fan shot, missiles, mines and lasers
 * from the top, then gatling and scatter fire from the bottom. When hp drops below half, Update
 * stops all coroutines and Henkei detaches child 13 as a separate Stage4bossweapon, stores it in
 * weapon and starts Attack2, which drives the weapon's coroutines alongside its own. Homing moves
 * the boss sideways while flag_homing is set, and other coroutines end it by clearing the flag. At
 * zero hp the detached weapon is stopped, exploded and destroyed.
 */
using UnityEngine;
using System.Collections;

public class Stage4boss : Boss {

	public GameObject middlemissile;
	public GameObject mine;
	public GameObject lasercharge;
	public GameObject laser;
	
	public GameObject smallmissile;

	public GameObject damagefire;

	private Pool_effect pooleffect;

	/// <summary>
	/// Speed cap for Homing; Henkei raises it from 2 to 4.
	/// </summary>
	private float maxspeed = 2f;
	private float maxhp;

	private bool flag_homing;

	private int phase = 0;

	void Start(){
		base.Start ();
		maxhp = hp;
		pooleffect = Pool_effect.Instance;
		StartCoroutine ("Attack1");
	}

	void Update () {
		base.Update ();


		if (phase == 0 && hp / maxhp < 0.5f) {
			phase++;
			StopAllCoroutines();
			sp.playSE("bigfire");
			StartCoroutine("Henkei");
		}
		if (phase == 1 && hp <= 0) {
			phase++;
			Instantiate(damagefire,transform.position,Quaternion.identity);
			// The detached weapon is no longer a child, so it is stopped and destroyed on its own.
			weapon.StopAllCoroutines();
			Instantiate(explosion,weapon.transform.position,Quaternion.identity);
			Destroy(weapon.gameObject);
			sp.playSE("bigfire");
		}

	}
	
	IEnumerator Attack1()
	{
		while (true) {
			yield return StartCoroutine(Move(new Vector3(0,4,0),4f));
			yield return StartCoroutine("Fire_nagiharai");
			yield return new WaitForSeconds(0.5f);
			StartCoroutine("Homing");
			StartCoroutine ("Fire_middlemissile");
			StartCoroutine ("Fire_mine");
			yield return new WaitForSeconds (5f);
			// Lasers start 5 s after the missiles and mines; homing stops 1 s later, and the
			// missiles and mines 3 s after that.
			foreach (Transform child in transform.GetChild(8)) {
				StartCoroutine (Fire_laser(child,2f,lasercharge,laser));
			}
			yield return new WaitForSeconds (1f);
			flag_homing = false;
			yield return new WaitForSeconds (3f);
			StopCoroutine("Fire_middlemissile");
			StopCoroutine("Fire_mine");

			yield return StartCoroutine(Move(new Vector3(0,-4,0),4f));
			StartCoroutine("Fire_backgatling");
			yield return new WaitForSeconds(1f);
			StartCoroutine("Fire_baramaki");
			yield return new WaitForSeconds(10f);
			StopCoroutine("Fire_backgatling");
			StopCoroutine("Fire_baramaki");
			yield return new WaitForSeconds(1f);
		}
	}

	IEnumerator Attack2()
	{
		while (true) {
			StartCoroutine ("Fire_middlemissile");
			// Fire_beam runs to completion and also stops the Fire_middlemissile started on the
			// line before.
			yield return StartCoroutine ("Fire_beam");
			yield return StartCoroutine(Move(new Vector3(0,5,0),4f));

			weapon.StartCoroutine("Fire_mine");
			StartCoroutine("Fire_smallmissile");
			yield return new WaitForSeconds(8f);
			StopCoroutine("Fire_smallmissile");
			weapon.StopCoroutine("Fire_mine");

			yield return new WaitForSeconds(2f);
			weapon.StartCoroutine("Fire_gatling");
			weapon.StartCoroutine("Fire_wayRotate");
			
			// Waits only on the boss's own 24 s Fire_wayRotate; the weapon's copy, started in the
			// same frame, runs the same 60 steps of 0.4 s but turns the other way.
			yield return StartCoroutine ("Fire_wayRotate");

			weapon.StopCoroutine("Fire_gatling");
			
			yield return new WaitForSeconds(1f);
		}
	}

	IEnumerator Fire_gatling(){
		while (true) {
			foreach(Transform tr in transform.GetChild(4)){
				Rotate_toPlayer(tr);
			}
			for(int i=0;i<10;i++){
				foreach(Transform tr in transform.GetChild(4)){
					pe.FireBullet_green(4,6f,1f,tr);
				}
				yield return new WaitForFixedUpdate();
			}
			yield return new WaitForSeconds(1f);
		}
	}

	IEnumerator Homing(){
		flag_homing = true;
		while (flag_homing) {
			if (GameObject.FindWithTag ("Player") != null) {
				// Only the horizontal offset is kept, so each fixed step pushes the boss sideways
				// toward the player with an impulse equal to that distance, then caps the speed: a
				// player 3 units to the right gives an impulse of (3,0), and the resulting speed
				// is capped at 2, or 4 after Henkei.
				Vector2 dir = GameObject.FindWithTag ("Player").transform.position - transform.position;
				dir.y = 0;
				GetComponent<Rigidbody2D> ().AddForce (dir,ForceMode2D.Impulse);
				if (GetComponent<Rigidbody2D> ().velocity.magnitude > maxspeed) {
					GetComponent<Rigidbody2D> ().velocity = GetComponent<Rigidbody2D> ().velocity.normalized * maxspeed;
				}
			} else {
				GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			}

			yield return new WaitForFixedUpdate ();
		}
		// Once flag_homing is cleared the loop ends and the boss halts.
		GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
	}

	IEnumerator Fire_middlemissile(){
		while (true) {
			foreach (Transform child in transform.GetChild(3)) {
				Vector3 pos = child.position;
				// Jitter of up to 0.25 either way; a spawn that would land 4 or more units from x
				// 0 is skipped, but it still costs the 1 s wait.
				pos.x += Random.Range(-0.25f,0.25f);
				if(Mathf.Abs(pos.x) < 4){
					GameObject go = Instantiate(middlemissile,pos, Quaternion.identity) as GameObject;
					go.GetComponent<Middlemissile> ().waittime = Random.Range (1f, 2f);
					go.GetComponent<Middlemissile> ().dir = child.up * -1f;
					sp.playSE("missile");
				}
				
				yield return new WaitForSeconds (1f);
			}
		}
	}

	IEnumerator Fire_mine()
	{
		while (true) {
			foreach(Transform tr in transform.GetChild(5)){
				for(int i=0;i<10;i++){
					pooleffect.Get_smog(tr);
					Instantiate (mine, tr.position,tr.rotation);
					sp.playSE("child");
					yield return new WaitForSeconds(0.1f);
				}
				yield return new WaitForSeconds (1f);
			}
		}
	}

	IEnumerator Fire_nagiharai()
	{
		// Each emitter is turned +90 and then stepped -15 degrees over 12 shots. Over the whole
		// method the turns are +90-180, then +180, then -5-180, then +95, which sum to zero, so
		// the emitters end where they began.
		foreach (Transform tr in transform.GetChild(6)) {
			tr.Rotate(0f,0f,90f);
			for(int i=0;i<12;i++){
				pe.FireBullet_orange(3,3f+0.4f*i,0f,tr);
				tr.Rotate(0f,0f,-15f);
				yield return new WaitForSeconds(0.05f);
			}
			yield return new WaitForSeconds(0.5f);
		}

		for(int i=0;i<12;i++){
			foreach (Transform tr in transform.GetChild(6)) {
				pe.FireBullet_blue(3,3f+0.4f*i,0f,tr);
				tr.Rotate(0f,0f,15f);
			}
			yield return new WaitForSeconds(0.05f);
		}

		yield return new WaitForSeconds(0.5f);
		foreach (Transform tr in transform.GetChild(6)) {
			tr.Rotate(0f,0f,-5f);
		}

		for(int i=0;i<12;i++){
			foreach (Transform tr in transform.GetChild(6)) {
				pe.FireBullet_orange(3,4f+0.4f*i,0f,tr);
				tr.Rotate(0f,0f,-15f);
			}
			yield return new WaitForSeconds(0.05f);
		}

		yield return new WaitForSeconds(1.5f);
		foreach (Transform tr in transform.GetChild(6)) {
			tr.Rotate(0f,0f,95f);
		}

		yield break;
	}

	IEnumerator Fire_baramaki(){
		foreach (Transform tr in transform.GetChild(2)) {
			// FromToRotation from up to up is the identity, so this resets each emitter before
			// turning it 90 degrees.
			tr.rotation = Quaternion.FromToRotation(Vector2.up, Vector2.up);
			tr.Rotate(0,0,90);
		}

		while (true) {
			foreach(Transform tr in transform.GetChild(2)){
				// Four shots 60 degrees apart sweep 180 degrees; the 240-degree turn back restores
				// the starting angle.
				for(int i=0;i<4;i++){
					pe.FireBullet_green(2,2f,5f,tr);
					tr.Rotate(0f,0f,60f);
					yield return new WaitForSeconds(0.05f);
				}
				tr.Rotate(0f,0f,-240f);
				yield return new WaitForSeconds(0.4f);
			}
		}
	}

	IEnumerator Fire_backgatling(){
		while (true) {
			for(int i=0;i<20;i++){
				foreach(Transform tr in transform.GetChild(7)){
					pe.FireBullet_orange(4,6f,2f,tr);
				}
				yield return new WaitForFixedUpdate();
			}
			yield return new WaitForSeconds(1f);
			Fire_circle_blue(transform,2,18,5.5f);
			sp.playSE("shot01");
		}
	}

	IEnumerator Fire_wayRotate(){
		float waittime = 0.4f;
		float vel = 5f;

		// 60 shots 0.4 s apart take 24 s and turn child 10 by -600 degrees in all.
		for (int i = 0; i < 60; i++) {
			Fire_circle_blue(transform.GetChild(10),4,3,vel);
			transform.GetChild(10).Rotate(0,0,-10);
			yield return new WaitForSeconds(waittime);
		}
	}

	/// <summary>
	/// Homing and small missiles run for 5 s, then the boss's lasers and the weapon's beams fire
	/// together. 0.9 s later the missiles and homing stop, and 3 s pass before Attack2 moves on.
	/// </summary>
	IEnumerator Fire_beam(){
		StartCoroutine("Homing");
		StartCoroutine ("Fire_smallmissile2");
		yield return new WaitForSeconds (5f);
		foreach (Transform child in transform.GetChild(8)) {
			StartCoroutine (Fire_laser(child,2f,lasercharge,laser));
		}
		weapon.Fire_beam ();
		yield return new WaitForSeconds (0.9f);
		StopCoroutine("Fire_smallmissile2");
		StopCoroutine("Fire_middlemissile");
		flag_homing = false;
		yield return new WaitForSeconds (3f);
	}

	IEnumerator Fire_smallmissile(){
		weapon.StartCoroutine("Fire_mine");
		while (true) {
			foreach(Transform tr in transform.GetChild(9)){
				Rotate_toPlayer(tr);
				for(int i=0;i<5;i++){
					// Random offset of up to 30 degrees either way for one missile, undone right
					// after so the aim at the player holds for the rest of the burst.
					float range = Random.Range(-30f,30f);
					tr.Rotate(0,0,range);
					Instantiate(smallmissile,tr.position,tr.rotation);
					tr.Rotate(0,0,-1f*range);
					sp.playSE("missile");
					yield return new WaitForSeconds(0.1f);
				}
				Rotate_toPlayer(transform.GetChild(11));
				Fire_way_blue(transform.GetChild(11),2,5,5f,5f);
				yield return new WaitForSeconds(1.5f);
			}
		}
	}

	IEnumerator Fire_smallmissile2(){
		while (true) {
			foreach(Transform tr in transform.GetChild(12)){
				Rotate_toPlayer(tr);
				for(int i=0;i<5;i++){
					float range = Random.Range(-30f,30f);
					tr.Rotate(0,0,range);
					Instantiate(smallmissile,tr.position,tr.rotation);
					tr.Rotate(0,0,-1f*range);
					sp.playSE("missile");
					yield return new WaitForSeconds(0.1f);
				}
				yield return new WaitForSeconds(1.5f);
			}
		}
	}

	/// <summary>
	/// Index of the child that Henkei detaches; weapon keeps the reference that Attack2 and Update
	/// use afterwards.
	/// </summary>
	int weaponNum = 13;
	Stage4bossweapon weapon;
	IEnumerator Henkei()
	{
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		GameObject[] bullet = GameObject.FindGameObjectsWithTag ("EnemyBullet");
		foreach(GameObject go in bullet){go.GetComponent<EnemyBullet>().SetFalse();}
		
		Instantiate (damagefire, transform.position, Quaternion.identity);
		
		BoxCollider2D[] bcs = GetComponents<BoxCollider2D> ();
		foreach (BoxCollider2D bc in bcs) {
			bc.enabled = false;
		}
		yield return new WaitForSeconds (0.5f);
		
		ChangeEye ();
		yield return new WaitForSeconds (0.5f);

		// All of this runs before parent is cleared, because after detaching, child index 13 no
		// longer refers to the weapon. The added Rigidbody2D has gravity turned off.
		transform.GetChild (weaponNum).gameObject.AddComponent<Rigidbody2D>();
		transform.GetChild (weaponNum).GetComponent<Rigidbody2D> ().gravityScale = 0;

		weapon = transform.GetChild (weaponNum).GetComponent<Stage4bossweapon> ();

		weapon.StartCoroutine ("startMove");

		transform.GetChild(weaponNum).parent=null;
		yield return new WaitForSeconds (1f);
		maxspeed = 4f;

		yield return StartCoroutine(Move(new Vector3(0,5f,0),4f));
		
		// The colliders come back only after the move to (0,5) finishes.
		foreach (BoxCollider2D bc in bcs) {
			bc.enabled = true;
		}

		StartCoroutine ("Attack2");
	}
}
