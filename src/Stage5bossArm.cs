/*
 * A destructible boss arm: Update checks hp once per frame, and the first time it reaches zero the
 * arm stops its coroutines, spawns fire, explosion and wreck effects, and destroys itself.
 * Fire_mine is started from outside, by the boss, and alternates orange and blue aimed spreads
 * every few seconds until the arm is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Stage5bossArm : Big {
	public GameObject mine, zangai;
	bool flag_remain;
	
	new void Start() {
		base.Start ();
	}
	new void Update() {
		// flag_remain keeps the destruction from running twice if hp stays at or below zero.
		if (!flag_remain && hp <= 0) {
			flag_remain = true;
			StopAllCoroutines();
			Explosion();
		}
	}
	void Explosion() {
		pool_effect.Get_fire(transform);
		se.playSE ("bigfire");
		se.playSE ("bigexplosion");
		pool_effect.Get_expbig(transform);
		GameObject zan = Instantiate (zangai, transform.position, transform.rotation) as GameObject;
		// The wreck is parented to the arm's parent so it outlives this object.
		zan.transform.parent = transform.parent;
		Destroy (gameObject);
	}
	
	public IEnumerator Fire_mine() {
		while (true) {
			SetFire (transform);
			yield return new WaitForSeconds (1);
			foreach (Transform tr in transform.GetChild(1)) {
				Rotate_toPlayer (tr);
				Fire_way_orange (tr, 2, 4, 150, 3.5f);
			}
			yield return new WaitForSeconds (0.5f);
			SetFire(transform);
			yield return new WaitForSeconds (2);
			SetFire (transform);
			yield return new WaitForSeconds (1);
			foreach (Transform tr in transform.GetChild(1)) {
				Rotate_toPlayer (tr);
				Fire_way_blue (tr, 2, 3, 120, 3.5f);
			}
			yield return new WaitForSeconds (0.2f);
			SetFire(transform);
			yield return new WaitForSeconds (2);
		}
	}
}
