/*
 * A missile that speeds up along -up and flies straight for waittime seconds. After that it turns
 * 10 degrees toward the player on every second physics step until it comes within dist, and then
 * keeps its heading. Smog spawns a smoke effect on every physics step for as long as the missile
 * lives.
 */
using UnityEngine;
using System.Collections;

public class EnemyHomingMissile : Small {
	Transform player;
	public float  speed;
	public float waittime = 0.5f;
	public float dist = 2f;
	bool flag;
	int count;
	float t;

    Pool_effect pool;


	
	void Start () 
	{
		
		base.Start();
        pool = Pool_effect.Instance;

		if(GameObject.FindWithTag("Player") != null) {
			player = GameObject.FindWithTag("Player").transform;
		}
		StartCoroutine("Smog");
	}
	
	void FixedUpdate () 
	{
		Vector2 vel = GetComponent<Rigidbody2D>().velocity;
        if(vel.magnitude < speed) {
            GetComponent<Rigidbody2D>().velocity += (Vector2)transform.up * -2f * Time.deltaTime * speed;
        }
		
		if (t < waittime){
			t += Time.fixedDeltaTime;
		}else
		if(!flag && player != null){
			Vector2 dir = player.position - transform.position;
			if (Vector3.Angle(transform.up*-1, dir)>10){
				if((count+=1)%2 == 0) {
					int i =0;
					if (transform.rotation.y == 0){
						// The sign of the 2D cross product of -velocity and the direction to the
						// player picks the turn side. A nonzero rotation.y flips that sign.
						i = (GetComponent<Rigidbody2D>().velocity.x*-1*dir.y-(GetComponent<Rigidbody2D>().velocity.y*-1*dir.x)>0)? -1:1;
					}else{
						i = (GetComponent<Rigidbody2D>().velocity.x*-1*dir.y-(GetComponent<Rigidbody2D>().velocity.y*-1*dir.x)>0)? 1:-1;
					}
					transform.Rotate(0f, 0f, i*10);
				}
			}
			if (Vector3.Distance(player.position, transform.position) < dist){
				flag = true;
			}
			// Velocity is reset to full speed along the new heading on every homing step, so each
			// turn takes effect at once.
			GetComponent<Rigidbody2D>().velocity = -1*transform.up*speed;
		}
	}
    
    IEnumerator Smog(){
		yield return new WaitForEndOfFrame();
		while(true){
            pool.Get_smog(transform);
			yield return new WaitForFixedUpdate();
		}
	}
}
