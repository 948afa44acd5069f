/*
 * A boss weapon that Stage5boss sets off during its change. Explosion detaches it, gives it a
 * gravity-free Rigidbody2D, starts Accel, tints its sprites red, and after one second plays big
 * explosions and destroys it.
 */
using UnityEngine;
using System.Collections;

public class Stage5bossWeapon : Enemy {
	Pool_effect effectpool;
	SoundPlayer se;
	
	new void Start () {
		base.Start ();
		se = SoundPlayer.Instance;
		effectpool = Pool_effect.Instance;
	}
	
	public IEnumerator Explosion() {
		FindObjectOfType<myGUI> ().StartCoroutine ("Move");
		
		// Detaching keeps later boss movement from carrying the weapon.
		transform.parent = null;
		transform.GetChild(1).gameObject.SetActive(false);
		Rigidbody2D rb2 = gameObject.AddComponent<Rigidbody2D>();
		rb2.gravityScale = 0;
		StartCoroutine (Accel (Vector2.up * -1, 1));
		
		GetComponent<SpriteRenderer> ().color = new Vector4 (1, 0, 0, 1);
		
		// Only direct children are tinted, and only those that have a SpriteRenderer.
		foreach (Transform tr in transform) {
			SpriteRenderer sr = tr.GetComponent<SpriteRenderer> ();
			if (sr != null) {
				sr.color = new Vector4 (1, 0, 0, 1);
			}
		}
		foreach (Transform tr in transform.GetChild(2)) {
			effectpool.Get_fire(tr);
		}
		se.playSE ("bigfire");
		yield return new WaitForSeconds (1);
		foreach (Transform tr in transform.GetChild(2)) {
			effectpool.Get_expbig(tr);
		}
		se.playSE ("bigexplosion");
		Destroy (gameObject);
	}
}
