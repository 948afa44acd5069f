/*
 * Runs a two-phase boss. Start sends it downward and starts the Attack1 loop, while Update
 * compares hp with the starting value saved in maxhp. When hp falls under half, all coroutines are
 * stopped and Henkei clears enemy bullets, turns off the colliders, swaps the eyes and starts the
 * harder Attack2 loop. Each attack loop starts firing coroutines by name and later stops them by
 * the same name, so the strings must match the method names. The shared val_rotate field is
 * written by Fire_devine and applied as a spin in Update.
 */
using UnityEngine;
using System.Collections;

public class Stage3boss : Boss {

	public GameObject beamcharge;
	public GameObject beam;

	public GameObject damagefire;

	/// <summary>
	/// Degrees added to the z rotation on every Update call; Fire_devine ramps it between 0 and
	/// 0.5.
	/// </summary>
	private float val_rotate;

	private float maxhp;
	private int phase = 0;

	void Start(){
		base.Start ();
		maxhp = hp;
		GetComponent<Rigidbody2D>().velocity = Vector2.up*-4;
		StartCoroutine ("Attack1");
	}

	void Update () {
		base.Update ();

		// maxhp is a float, so the ratio is fractional: with maxhp 1000 and hp 499 it is 0.499 and
		// phase 1 begins. StopAllCoroutines also ends Attack1's child firing coroutines, and
		// val_rotate is zeroed because a Fire_devine spin may have been cut off.
		if (phase == 0 && hp / maxhp < 0.5f) {
			phase++;
			val_rotate = 0;
			StopAllCoroutines();
			sp.playSE("bigfire");
			StartCoroutine("Henkei");
		}
		// Checked after the first test in the same frame, so a hit that takes hp from above half
		// to zero runs both transitions at once.
		if (phase == 1 && hp <= 0) {
			phase++;
			Instantiate(damagefire,transform.position,Quaternion.identity);
			sp.playSE("bigfire");
		}

		transform.Rotate (0f, 0f, val_rotate);

	}	

	IEnumerator Attack1()
	{
		while (true) {
			yield return StartCoroutine(Move(new Vector3(0,3.5f,0),4f));
			StartCoroutine("Fire_circle");
			StartCoroutine("Fire_wall");
			
			yield return StartCoroutine(Move(new Vector3(0,-3.5f,0),1f));
			StopCoroutine("Fire_circle");
			StopCoroutine("Fire_wall");
			yield return new WaitForSeconds(1f);
			
			StartCoroutine("Fire_center");
			yield return new WaitForSeconds(1f);
			StartCoroutine("Fire_centerwall");
			StartCoroutine("MoveCircle");
			
			yield return new WaitForSeconds(8f);
			StopCoroutine("MoveCircle");
			StopCoroutine("Fire_centerwall");
			StopCoroutine("Fire_center");
			
			yield return StartCoroutine(Move(Vector3.zero,3f));
			
			yield return new WaitForSeconds(1f);
			yield return StartCoroutine("Fire_devine");
			StartCoroutine(Rotate(Vector2.up));
		}
	}

	IEnumerator Attack2()
	{
		while (true) {
			StartCoroutine(Rotate(Vector2.up));
			
			yield return StartCoroutine(Move(new Vector3(0,3.5f,0),4f));
			StartCoroutine("Fire_circle");
			StartCoroutine("Fire_wall");
			StartCoroutine("Fire_straight");
			yield return StartCoroutine(Move(new Vector3(0,-3.5f,0),1f));
			StopCoroutine("Fire_circle");
			StopCoroutine("Fire_wall");
			StopCoroutine("Fire_straight");
			yield return new WaitForSeconds(1f);
			
			StartCoroutine("Fire_centerwall");
			StartCoroutine("MoveCircle");
			StartCoroutine("Fire_3wall");
			yield return new WaitForSeconds(8f);
			StopCoroutine("Fire_centerwall");
			StopCoroutine("MoveCircle");
			StopCoroutine("Fire_3wall");
			yield return StartCoroutine(Move(Vector3.zero,3f));
			// Child 3 needs at least four children; each gets its own beam coroutine.
			for(int i=0;i<4;i++){
				StartCoroutine (Fire_Beam (transform.GetChild (3).GetChild (i), 9f, beamcharge, beam));
			}
			StartCoroutine(Furafura(2.5f,0.5f,5f,10f));
			yield return new WaitForSeconds(1f);
			StartCoroutine("Fire_6way");
			yield return new WaitForSeconds(11f);
			StopCoroutine("Fire_6way");
			flag_furafura = false;
		}
	}
	
	IEnumerator Fire_center(){
		int count = 0;
		while (true) {
			// Turns child 2's up axis along the line from the world origin out through the boss,
			// so the muzzle follows its place on the MoveCircle ellipse.
			Vector3 vec = transform.position -new Vector3(0f,0f,0f);
			Vector3 dir = vec.normalized;
			transform.GetChild(2).rotation = Quaternion.FromToRotation(Vector2.up,dir);
			Fire_way_green(transform.GetChild(2),0,5,160f,15f);
			// Sound plays on counts 0, 3, 6 and so on, one fixed step in three.
			if(count++ %3 == 0){
				sp.playSE("shot02");
			}
			yield return new WaitForFixedUpdate();
		}
	}

	void Fire_beam(){
		foreach (Transform tr2 in transform.GetChild (3)) {
			StartCoroutine(Fire_Beam(tr2,9f,beamcharge,beam));
		}
	}

	/// <summary>
	/// Takes about 11 seconds: beams start, 2 s later the spin ramps from 0 toward 0.5 over 1 s of
	/// fixed steps, holds for 6 s, ramps back over 1 s, then waits 1 s. Attack1 waits for all of
	/// it.
	/// </summary>
	IEnumerator Fire_devine(){
		Fire_beam ();
		yield return new WaitForSeconds (2f);
		float t = 0;
		while (t < 1f) {
			val_rotate += Time.fixedDeltaTime /2f;
			yield return new WaitForFixedUpdate();
			t+= Time.fixedDeltaTime;
		}
		// Set to exactly 0.5 because the summed fixed-step increments can land slightly off.
		val_rotate = 0.5f;
		yield return new WaitForSeconds (6f);
		t = 0;
		while (t < 1f) {
			val_rotate -= Time.fixedDeltaTime /2f;
			yield return new WaitForFixedUpdate();
			t+= Time.fixedDeltaTime;
		}
		val_rotate = 0f;
		yield return new WaitForSeconds (1f);
	}
	
	IEnumerator Fire_circle(){
		int count = 0;
		while (true) {
			// Eight shots 45 degrees apart cover a full circle; the extra 22.5 degrees puts that
			// turret's next volley halfway between the last one's lines. count rises per turret,
			// so colours alternate from turret to turret.
			foreach(Transform tr in transform.GetChild(5)){
				for(int i=0;i<8;i++){
					if(count%2==0){
						Fire_way_orange(tr,2,2,5f,3f);
					}
					else{
						Fire_way_blue(tr,2,2,5f,3f);
					}
					tr.Rotate(0f,0f,45f);
				}
				tr.Rotate(0f,0f,22.5f);
				yield return new WaitForSeconds(1f);
				count++;
			}
		}
	}

	IEnumerator Fire_wall(){
		int count = 0;
		while (true) {
			foreach(Transform tr in transform.GetChild(6)){
				if(count++ %2 ==0){
					Fire_way_blue(tr,1,10,20f,3f);
				}
				else{
					Fire_way_orange(tr,1,10,10f,3f);
				}
				sp.playSE("shot01");
				yield return new WaitForSeconds(0.75f);
			}
		}
	}

	IEnumerator Fire_centerwall(){
		while (true) {
			Vector3 vec = transform.position -new Vector3(0f,0f,0f);
			Vector3 dir = vec.normalized;
			transform.GetChild(2).rotation = Quaternion.FromToRotation(Vector2.up,dir);
			Fire_way_orange(transform.GetChild(2),3,10,225f,3f);
			yield return new WaitForSeconds(2f);
		}
	}

	IEnumerator MoveCircle(){
		float t = 0;
		while (true) {
			t += Time.fixedDeltaTime;
			Vector3 pos = Vector3.zero;
			// Ellipse 3 wide and 3.5 tall around the origin, turning 45 degrees per second, so the
			// 8 s the attack loops allow is one lap. Near t 0 the angle is -90, which puts the
			// boss at (0,-3.5), where it was just moved.
			pos.x = 3f*Mathf.Cos(Mathf.Deg2Rad*(45f*t-90));
			pos.y = 3.5f*Mathf.Sin(Mathf.Deg2Rad*(45f*t-90));
			transform.position = pos;
			yield return new WaitForFixedUpdate();
		}
	}

	IEnumerator Fire_straight(){
		while (true) {
			foreach(Transform tr in transform.GetChild(7)){
				Rotate_toPlayer(tr);
				// The second argument steps from 3.0 to 4.9 in 0.1 steps over the 20 shots.
				for(int i=0;i<20;i++){
					pe.FireBullet_green(2,3f+0.1f*i,0f,tr);
				}
				SetSnipe(tr);
				yield return new WaitForSeconds(1f);
			}
		}
	}

	IEnumerator Fire_3wall(){
		while (true) {
			foreach(Transform tr in transform.GetChild(7)){
				Rotate_toPlayer(tr);
				for(int i=0;i<5;i++){
					foreach(Transform tr2 in tr){
						Fire_way_blue(tr2,3,5,5f,3.5f+i*0.1f);
					}
				}
				yield return new WaitForSeconds(1f);
			}
		}
	}

	IEnumerator Fire_6way(){
		while (true) {
			foreach(Transform tr in transform.GetChild(7)){
				Rotate_toPlayer(tr);
				for(int i=0;i<5;i++){
					Fire_way_blue (tr,1,6,100f,4f+0.1f*i);
				}
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(1.5f);
			foreach(Transform tr in transform.GetChild(7)){
				Rotate_toPlayer(tr);
				for(int i=0;i<5;i++){
					Fire_way_orange (tr,1,7,6f,4f+0.1f*i);
				}
			}
			yield return new WaitForSeconds(1.5f);
		}
	}

	IEnumerator Henkei()
	{
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		GameObject[] bullet = GameObject.FindGameObjectsWithTag ("EnemyBullet");
		foreach(GameObject go in bullet){go.GetComponent<EnemyBullet>().SetFalse();}

		Instantiate (damagefire, transform.position, Quaternion.identity);

		// The colliders stay off for the 1.5 s of the transformation and come back on before
		// Attack2 starts.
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
