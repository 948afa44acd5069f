/*
 * Bullet helpers. SetFalse leaves an effect and deactivates the bullet, and SetSpeed adds a random
 * spread of up to ±angle degrees and then sends the bullet along its -up axis.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    public GameObject effect;
	
	public void SetFalse() {
        Instantiate(effect, transform.position, transform.rotation);
		gameObject.SetActive(false);
	}
	
	public void SetSpeed(float speed, float angle) {
		transform.Rotate(0f, 0f, Random.Range(-1f*angle, angle));
		GetComponent<Rigidbody2D>().velocity = transform.up*-1*speed;
	}
}
