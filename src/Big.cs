/*
 * Gives a large enemy a one-time death sequence and a red/green eye toggle on top of the shared
 * Enemy behaviour. Start chains to Enemy.Start, caches the sound and effect pools, loads both
 * materials and collects the first child's children as eyes. Update watches hp and, once it is
 * zero or below, stops running attack coroutines and starts Explosion. Explosion hides the
 * children, freezes, tints and shrinks the body over about a second, then destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Big : Enemy {
    /// <summary>
    /// Keeps Explosion from restarting, since Update sees hp &lt;= 0 again on every later frame.
    /// </summary>
    bool flag;
    protected bool state_eye;

    Material red;
	Material green;
    protected List<Transform> eye;
    protected Pool_effect pool_effect;
    protected SoundPlayer se;


    protected void Start () {
        base.Start();
        se = SoundPlayer.Instance;
        pool_effect = Pool_effect.Instance;

        red = Resources.Load("Material/red") as Material;
		green = Resources.Load("Material/green") as Material;
		eye = new List<Transform>();
		
		// Start needs at least one child; the eyes are that child's children.
		foreach(Transform tr in transform.GetChild(0)) {
			eye.Add(tr);
		}
	}
	
	protected void Update () {
        if (!flag && hp <= 0f){
            flag = true;
            // Stopping every coroutine ends attack and movement patterns so they cannot fire or
            // move the dying body.
            StopAllCoroutines();
            StartCoroutine("Explosion");
        }

    }

    protected IEnumerator Explosion(){
        foreach(Transform tr in transform) {
            tr.gameObject.SetActive(false);
        }
        GetComponent<Rigidbody2D>().velocity = 0*Vector3.up;
        GetComponent<SpriteRenderer>().color = new Vector4(1f, 0f, 0f, 1f);

        pool_effect.Get_fire(transform);
        se.playSE("bigfire");

        // All box and circle colliders and the polygon collider, if present, are turned off so
        // further hits cannot land.
        BoxCollider2D[] bc = GetComponents<BoxCollider2D>();
		CircleCollider2D[] cc = GetComponents<CircleCollider2D>();
		PolygonCollider2D pc = GetComponent<PolygonCollider2D>();

        foreach (BoxCollider2D c in bc){
			c.enabled = false;
		}
		foreach(CircleCollider2D c in cc) {
			c.enabled = false;
		}
		if (pc != null){
			pc.enabled = false;
		}

        // Ten steps of 0.01 per axis, 0.1 s apart, so a scale of 1 ends at 0.9 after about one
        // second.
        for(int i=0; i<10; i++) {
			transform.localScale -= new Vector3(0.01f, 0.01f, 0.01f);
			yield return new WaitForSeconds(0.1f);
		}
        
        se.playSE("bigexplosion");
        pool_effect.Get_expbig(transform);
        // Because hp is at or below zero here, Enemy.OnDestroy adds the score.
        Destroy(gameObject);
    }


     /// <summary>
     /// With state_eye false the eyes turn red and the flag becomes true; the next call turns them
     /// green, so true means red is shown.
     /// </summary>
     protected void ChangeEye() {
		if ( state_eye ) {
			foreach(Transform tr in eye) {
				tr.GetComponent<Renderer>().material = green;
			}
			state_eye = !state_eye;
		}else {
			foreach(Transform tr in eye) {
				tr.GetComponent<Renderer>().material = red;
			}
			state_eye = !state_eye;
		}
	}
}
