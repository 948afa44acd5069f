/*
 * A player shot that, on Start or on reuse through Set_velocity, turns by a random angle within
 * ±angle degrees and flies along its up axis at speed. On touching an Enemy-tagged collider, it
 * plays a sound, spawns effects, adds 5 score and deactivates itself.
 */
using UnityEngine;

public class PlayerBullet : MonoBehaviour {
	public float speed;
	public float angle;
	public float power;
	Pool_effect pool;
	SoundPlayer se;
	Emitter emitter;

	void Start () {
		emitter = FindObjectOfType<Emitter> ();
		se = SoundPlayer.Instance;

		transform.Rotate (0, 0, Random.Range(-1.0f * angle, angle));
		GetComponent<Rigidbody2D> ().velocity = transform.up * speed;
		pool = Pool_effect.Instance;
	}

	/// <summary>
	/// Rotates from the current orientation, then sets velocity along the new up axis.
	/// </summary>
	public void Set_velocity(){
		transform.Rotate (0, 0, Random.Range(-1.0f * angle, angle));
		GetComponent<Rigidbody2D> ().velocity = transform.up * speed;
	}

	void OnTriggerEnter2D(Collider2D c){
		if (c.gameObject.tag == "Enemy") {
			se.playSE ("hit");
			pool.Get_effect_pbullet (transform.position);
			pool.Get_piece (transform.position);
			emitter.addScore (5);
			gameObject.SetActive (false);
		}
	}


}
