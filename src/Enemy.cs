/*
 * Base for the enemies. It holds hit points and score, applies damage from player bullets and
 * lasers, reports the score when destroyed at zero hp, and offers firing, moving and turning
 * helpers that subclasses run from their own coroutines. Subclasses must call Start through
 * base.Start(), because it caches the bullet pool and sound player that the firing helpers use.
 * For an index of 2 or more, Start also reads hp and score from the EnemyData asset. Every firing
 * helper rotates a muzzle transform between shots and turns it back afterwards, so repeated calls
 * start from the same aim.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour 
{
	protected int score;
	public  int index;

	protected Pool_EnemyBullet pe;
    protected SoundPlayer sp;
	protected bool flag_furafura;
	
	/// <summary>
	/// Kept when index is below 2, so such enemies use the inspector value and score stays 0.
	/// </summary>
	public float hp = 9999;
	
	protected void Start() {
		pe = Pool_EnemyBullet.Instance;
        sp = SoundPlayer.Instance;

		// Index n reads EnemyData row n-2; for example, index 5 reads param[3].
		if(index >= 2) {
			Entity_EnemyData ed = Resources.Load("Data/EnemyData") as Entity_EnemyData;
			hp = ed.param[index-2].hp;
			score = ed.param[index-2].point;
		}
	}
	
	/// <summary>
	/// Score is added only when the object is destroyed at or below zero hp, and this requires an
	/// Emitter in the scene.
	/// </summary>
	protected void OnDestroy() {
        if (hp <= 0f){
            Emitter em = FindObjectOfType<Emitter>();
		    em.addScore(score);
        }	
	}
	
	/// <summary>
	/// Toggles the Snipe component, so calls come in pairs: one turns it on and one turns it off.
	/// It does nothing without tr or a Snipe.
	/// </summary>
	protected void SetSnipe(Transform tr) {
        if(tr == null) return;
        if(tr.GetComponent<Snipe>() != null) {
            tr.GetComponent<Snipe>().enabled = !tr.GetComponent<Snipe>().enabled;
            return;
        }
	}
	
	/// <summary>
	/// Fire flips to 1 minus its current value, so from 0 one call turns firing on and the next
	/// turns it off.
	/// </summary>
	protected void SetFire(Transform tr) {
        if(tr == null) return;
		if(tr.GetComponent<Animator>() != null) {
			tr.GetComponent<Animator>().SetFloat("Fire", 1f - tr.GetComponent<Animator>().GetFloat("Fire"));
			return;
		}
	}

	/// <summary>
	/// Damage depends only on layer name: PlayerBullet subtracts the bullet's power and PlayerLaser
	/// subtracts 4 per trigger entry. Death itself is detected by the subclasses' Update checks.
	/// </summary>
	public void OnTriggerEnter2D(Collider2D c) {
        string layername = LayerMask.LayerToName(c.gameObject.layer);

        if(layername == "PlayerBullet") {
            this.hp -= c.gameObject.GetComponent<PlayerBullet>().power;
        }

        if(layername == "PlayerLaser") {
            this.hp -= 4;
        }

	}

	
	/// <summary>
	/// Fires a fan centred on tr's aim. For example, way 3 and angle 30 fire at +15, 0 and -15
	/// degrees. tr is left at -30, and the two turns after the loop add 15 and 15 to restore it.
	/// </summary>
	protected void Fire_way_blue(Transform tr, int num, int way, float angle, float speed) {
        if(tr == null) return;
		
		tr.Rotate(0f, 0f, angle/2);
		for(int j=0; j<way; j++) {
			pe.FireBullet_blue(num, speed, 0f, tr);
			tr.Rotate(0f, 0f, -1f*angle/(way-1));
		}
		tr.Rotate(0f,0f, angle/(way-1));
		tr.Rotate(0f, 0f, angle/2);
	}

    /// <summary>
    /// Same fan as Fire_way_blue, with green bullets.
    /// </summary>
    protected void Fire_way_green(Transform tr, int num, int way, float angle, float speed){
        if(tr == null) return;
        
        tr.Rotate(0f, 0f, angle/2);
		for(int j=0; j<way; j++) {
			pe.FireBullet_green(num, speed, 0f, tr);
			tr.Rotate(0f, 0f, -1f*angle/(way-1));
		}
		tr.Rotate(0f,0f, angle/(way-1));
		tr.Rotate(0f, 0f, angle/2);
    }

    protected void Fire_way_orange(Transform tr, int num, int way, float angle, float speed){
        if(tr == null) return;
        
        tr.Rotate(0f, 0f, angle/2);
		for(int j=0; j<way; j++) {
			pe.FireBullet_orange(num, speed, 0f, tr);
			tr.Rotate(0f, 0f, -1f*angle/(way-1));
		}
		tr.Rotate(0f,0f, angle/(way-1));
		tr.Rotate(0f, 0f, angle/2);
    }

	/// <summary>
	/// Fires a fan starting at tr's current aim and sweeping positive. Way 3 and angle 30 fire at
	/// 0, 15 and 30, leave tr at 45, and the two closing turns take back 15 and 30.
	/// </summary>
	protected void Fire_ougi_blue(Transform tr, int num, int way, float angle, float speed) {
        if(tr == null) return;
		
		for(int j=0; j<way; j++) {
			pe.FireBullet_blue(num, speed, 0f, tr);
			tr.Rotate(0f, 0f, angle/(way-1));
		}
		tr.Rotate(0f,0f, -1f*angle/(way-1));
		tr.Rotate(0f, 0f, -1f*angle);
	}

    protected void Fire_ougi_green(Transform tr, int num, int way, float angle, float speed){
        if(tr == null) return;
        
        for(int j=0; j<way; j++) {
			pe.FireBullet_green(num, speed, 0f, tr);
			tr.Rotate(0f, 0f, angle/(way-1));
		}
		tr.Rotate(0f,0f, -1f*angle/(way-1));
		tr.Rotate(0f, 0f, -1f*angle);
    }

    protected void Fire_ougi_orange(Transform tr, int num, int way, float angle, float speed){
        if(tr == null) return;
        
        for(int j=0; j<way; j++) {
			pe.FireBullet_orange(num, speed, 0f, tr);
			tr.Rotate(0f, 0f, angle/(way-1));
		}
		tr.Rotate(0f,0f, -1f*angle/(way-1));
		tr.Rotate(0f, 0f, -1f*angle);
    }

	/// <summary>
	/// Ring of way shots starting from the opposite side, 360/way degrees apart.
	/// </summary>
	protected void Fire_circle_blue(Transform tr, int num, int way, float speed) {
        // The total turn is 180 + 360 + 180 = 720 degrees, so tr ends where it began. For example,
        // way 4 fires at 180, 270, 0 and 90.
        if(tr == null) return;
		
		tr.Rotate(0f, 0f, 180f);
		for(int j=0; j<way; j++) {
			pe.FireBullet_blue(num, speed, 0f, tr);
			tr.Rotate(0f, 0f, 360f/way);
		}
		tr.Rotate(0f, 0f, 180f);
	}

    protected void Fire_circle_orange(Transform tr, int num, int way, float speed){
        if(tr == null) return;
		
		tr.Rotate(0f, 0f, 180f);
		for(int j=0; j<way; j++) {
			pe.FireBullet_orange(num, speed, 0f, tr);
			tr.Rotate(0f, 0f, 360f/way);
		}
		tr.Rotate(0f, 0f, 180f);
    }

    protected void Fire_circle_green(Transform tr, int num, int way, float speed){
        if(tr == null) return;
		
		tr.Rotate(0f, 0f, 180f);
		for(int j=0; j<way; j++) {
			pe.FireBullet_green(num, speed, 0f, tr);
			tr.Rotate(0f, 0f, 360f/way);
		}
		tr.Rotate(0f, 0f, 180f);
    }

	/// <summary>
	/// The charge effect rides on tr for one second. The laser's first child then grows in y as 5t
	/// over about 0.2 s, holds for waittime, and narrows by 0.2 in x five times, 0.05 s apart.
	/// </summary>
	protected IEnumerator Fire_laser(Transform tr, float waittime, GameObject charge, GameObject laser) {
        if(tr == null) yield break;
		sp.playSE("lasercharge");

		GameObject go = Instantiate(charge, tr.position, tr.rotation) as GameObject;
		go.transform.parent = tr;
		yield return new WaitForSeconds(1f);
		Destroy(go);
		
		if(tr == null) yield break;
        sp.playSE("laser");
		go = Instantiate(laser, tr.position, tr.rotation) as GameObject;
		go.transform.parent = tr;
		Vector3 scale = new Vector3(1f, 0f, 1f);
		for(float t=0; t < 0.2f; t += Time.deltaTime){
			if(go != null) {
				go.transform.GetChild(0).localScale = scale;
				scale.y = t*5f;
			}
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForSeconds(waittime);

		// The laser may be destroyed along with its parent during the waits, so it is checked on
		// each step.
		for(int i=0; i < 5; i++){
			if(go == null) break;
			go.transform.localScale = go.transform.localScale - new Vector3(0.2f, 0f, 0f);
			yield return new WaitForSeconds(0.05f);
		}
		Destroy(go);
	}
	
	/// <summary>
	/// dir is fixed at the start. Velocity builds toward speed in each physics step. Within 1 unit
	/// it becomes speed × dist, so speed 7 at 0.5 units gives 3.5, and below 0.1 units it stops.
	/// </summary>
	protected IEnumerator Move(Vector3 target, float speed) {
		Vector2 dir = (target - transform.position).normalized;
		
		while(true) {
			float dist = Vector3.Distance(target, transform.position);
			if (dist < 0.1f) {
				GetComponent<Rigidbody2D>().velocity = 0*dir;
				yield break;
			}
			if (dist < 1.0f){
				GetComponent<Rigidbody2D>().velocity = dir * speed * dist;
			}else if (GetComponent<Rigidbody2D>().velocity.magnitude < speed) {
				GetComponent<Rigidbody2D>().velocity += Time.fixedDeltaTime * speed * dir;
			}
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Like Move, but braking starts at 0.5 units with twice the factor, so speed 7 at 0.25 units
	/// gives 3.5.
	/// </summary>
	protected IEnumerator Move_fast(Vector3 target, float speed) {
		Vector2 dir = (target - transform.position).normalized;
		
		while(true) {
			float dist = Vector3.Distance(target, transform.position);
			if (dist < 0.1f) {
				GetComponent<Rigidbody2D>().velocity = 0*dir;
				yield break;
			}
			if (dist < 0.5f){
				GetComponent<Rigidbody2D>().velocity = dir * speed * dist * 2;
			}else if (GetComponent<Rigidbody2D>().velocity.magnitude < speed) {
				GetComponent<Rigidbody2D>().velocity += Time.fixedDeltaTime * speed * dir;
			}
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Adds speed × fixedDeltaTime along dir in each physics step until the magnitude reaches
	/// speed. For a unit dir starting from rest, that takes about 1/fixedDeltaTime steps.
	/// </summary>
	protected IEnumerator Accel(Vector2 dir,float speed) {
		while(GetComponent<Rigidbody2D>().velocity.magnitude < speed) {
			GetComponent<Rigidbody2D>().velocity += Time.fixedDeltaTime * speed * dir;
			yield return new WaitForFixedUpdate();
		}
	}
	
	/// <summary>
	/// Points tr's up axis away from the player, because bullets travel along -up (see
	/// EnemyBullet.SetSpeed).
	/// </summary>
	protected void Rotate_toPlayer(Transform tr) {
		GameObject player = GameObject.FindWithTag("Player");
		if (player == null || tr == null) {
			return;
		}
		
		Vector3 dir = tr.position - player.transform.position;
		tr.rotation = Quaternion.FromToRotation(Vector3.up, dir);
	}
	
	/// <summary>
	/// Sways around the starting position with periods tx and ty in seconds; for example, tx 2 puts
	/// x at +width at t = 0.5 s. It runs until flag_furafura is set false.
	/// </summary>
	protected IEnumerator Furafura(float width, float height, float tx, float ty) {
		float t = 0f;
		flag_furafura = true;
		Vector3 basepos = transform.position;
		
		while(flag_furafura) {
			Vector3 pos = basepos;
			pos.x += width * Mathf.Sin(Mathf.Deg2Rad*t*360f/tx);
			pos.y += height * Mathf.Sin(Mathf.Deg2Rad*t*360f/ty);
			transform.position = pos;
			
			t += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
	}
	
	
	/// <summary>
	/// Returns 0 when no Player-tagged object exists, the same value as zero distance.
	/// </summary>
	protected float getDistance() {
		GameObject player = GameObject.FindWithTag("Player");
		if (player == null) {
			return 0f;
		}
		return Vector3.Distance(transform.position, player.transform.position);
	}
	
	protected float getDistance(Transform tr) {
		GameObject player = GameObject.FindWithTag("Player");
		if (player == null || tr == null) {
			return 0f;
		}
		return Vector3.Distance(tr.position, player.transform.position);
	}
	
	/// <summary>
	/// Like Fire_laser, it checks tr and go again because the owner may be destroyed during the
	/// waits.
	/// </summary>
	protected IEnumerator Fire_Beam(Transform tr, float waittime, GameObject charge, GameObject beam) {
		if(tr == null) yield break;
		sp.playSE("lasercharge");

		GameObject go = Instantiate(charge, tr.position, tr.rotation) as GameObject;
		go.transform.parent = tr;
		yield return new WaitForSeconds(1f);
		Destroy(go);
		
		if(tr == null) yield break;
        sp.playSE("beam");
		go = Instantiate(beam, tr.position, tr.rotation) as GameObject;
		go.transform.parent = tr;
		Vector3 scale = new Vector3(1f, 0f, 1f);
		
		// Twenty steps of 0.05, 0.02 s apart, bring the beam's y scale to 1 after about 0.4 s.
		for(int i=0; i < 20; i++){
			if(go != null) {
				scale.y+=0.05f;
				go.transform.GetChild(0).localScale = scale;
			}
			yield return new WaitForSeconds(0.02f);
		}
		
		yield return new WaitForSeconds(waittime);

		for(int i=0; i < 5; i++){
			if(go == null) break;
			go.transform.localScale = go.transform.localScale - new Vector3(0.2f, 0f, 0f);
			yield return new WaitForSeconds(0.05f);
		}
		if(go != null) Destroy(go);

	}
	
	/// <summary>
	/// The starting value of 180 only makes the loop run once. Vector3.Angle is unsigned, so this
	/// overload always turns in the positive z direction.
	/// </summary>
	protected IEnumerator Rotate(Vector3 dir) {
		
		float angle = 180f;
		
		// Turns by 5 percent of the remaining angle each physics step, stopping within 1 degree;
		// the overloads below take a sign i that picks the direction.
		while(angle > 1) {
			angle = Vector3.Angle(dir, transform.up);
			transform.Rotate(0f,0f,angle * 0.05f);
			
			yield return new WaitForFixedUpdate();
		}
	}
	
	/// <summary>
	/// i is the sign: 1 turns positive and -1 turns negative.
	/// </summary>
	protected IEnumerator Rotate(Vector3 dir, int i) {
		
		float angle = 180f;
		
		while(angle > 1) {
			angle = Vector3.Angle(dir, transform.up);
			transform.Rotate(0f,0f,angle * 0.05f * i);
			
			yield return new WaitForFixedUpdate();
		}
	}
	
	/// <summary>
	/// The angle is measured from this object's up, but the turn is applied to tr.
	/// </summary>
	protected IEnumerator Rotate(Vector3 dir, int i, Transform tr) {
		
		float angle = 180f;
		
		while(angle > 1) {
			angle = Vector3.Angle(dir, transform.up);
			tr.Rotate(0f,0f,angle * 0.05f * i);
			
			yield return new WaitForFixedUpdate();
		}
	}
}
