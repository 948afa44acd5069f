/*
 * A group carrier that flies at speed 5 along -up, turning 10 degrees toward the player on every
 * physics step while it is more than 5 degrees off. It stops homing once it comes within 1.5
 * units. After waittime it fires one green shot from each child, and it destroys itself when it
 * has no children left.
 */
using UnityEngine;
using System.Collections;

public class ZakoHominsParent : MonoBehaviour
{
	Transform player;
	bool flag;
	Pool_EnemyBullet pe;
	public float waittime;
	
	void Start () 
	{
		pe = Pool_EnemyBullet.Instance;

		if(GameObject.FindWithTag("Player") != null) {
			player = GameObject.FindWithTag("Player").transform;
		}
		GetComponent<Rigidbody2D>().velocity = transform.up*-5f;
		StartCoroutine("Attack");
	}
	
	void Update(){
		if (transform.childCount == 0){
			Destroy(gameObject);
		}
	}
	
	void FixedUpdate () {
		if(!flag && player != null){
			Vector2 dir = player.position - transform.position;
			if (Vector3.Angle(transform.up*-1, dir)>5){
				int i =0;
				if (transform.rotation.y == 0){
					// The sign of the cross product of -velocity and the direction to the player
					// picks the turn side, and a nonzero rotation.y flips it.
					i = (GetComponent<Rigidbody2D>().velocity.x*-1*dir.y-(GetComponent<Rigidbody2D>().velocity.y*-1*dir.x)>0)? -1:1;
				}else{
					i = (GetComponent<Rigidbody2D>().velocity.x*-1*dir.y-(GetComponent<Rigidbody2D>().velocity.y*-1*dir.x)>0)? 1:-1;
				}
				transform.Rotate(0f, 0f, i*10);
			}
			if (Vector3.Distance(player.position, transform.position) < 1.5){
				flag = true;
			}
			// Velocity is reset to speed 5 along the new heading, so each turn takes effect at
			// once.
			GetComponent<Rigidbody2D>().velocity = -1*transform.up*5f;
		}
	}
	
	IEnumerator Attack(){
		yield return new WaitForSeconds(waittime);
		// Fires only once, using each child as a muzzle.
		foreach (Transform tr in transform){
            pe.FireBullet_green(4, 10 , 1f, tr);

		}
	}
}
