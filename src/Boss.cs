/*
 * Runs a boss's death: Start registers this boss with the scene's Gage, and Update starts
 * Explosion once when hp reaches zero. Explosion shields the player, halves time scale, hides
 * children, clears enemy bullets and disables colliders. It then grows a core effect while raising
 * the camera's ScreenOverlay intensity, spawns the final explosion, updates the Emitter and myGUI,
 * fades the overlay back and destroys the boss. ChangeEye toggles the eye materials in the same
 * way as Big.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

public class Boss : Enemy {
    protected GameObject fire;
    protected GameObject explosion;
    protected GameObject core;
    protected bool state_eye;
    /// <summary>
    /// Set once so that Update, which keeps seeing hp &lt;= 0, does not restart Explosion.
    /// </summary>
    protected bool flag;

    Material red;
	Material green;
    protected List<Transform> eye;


    protected void Start () {
        base.Start();
        // Start expects a Gage in the scene.
        FindObjectOfType<Gage>().SetGage(GetComponent<Boss>());

        fire = Resources.Load("Effect/explosion_bossfire") as GameObject; 
        explosion = Resources.Load("Effect/explosion_boss") as GameObject;
        core = Resources.Load("Effect/explosion_bosscore") as GameObject;
        red = Resources.Load("Material/red") as Material;
		green = Resources.Load("Material/green") as Material;

		eye = new List<Transform>();
		
		foreach(Transform tr in transform.GetChild(0)) {
			eye.Add(tr);
		}
	}

    protected void Update(){
        if (!flag && hp <= 0){
            flag = true;
            StopAllCoroutines();
            StartCoroutine("Explosion");
        }

    }

    protected IEnumerator Explosion(){
        // Assist mode decides which player component receives the Shield coroutine, which is
        // started by name.
        if (GameManagerGod.ASSIST){
            FindObjectOfType<PlayerAssist>().StartCoroutine("Shield");
        }else{
            FindObjectOfType<Player>().StartCoroutine("Shield");
        }

        // WaitForSeconds below uses scaled time, so at half speed the 0.5 s wait lasts about one
        // real second.
        Time.timeScale = 0.5f;

        foreach(Transform tr in transform) {
            tr.gameObject.SetActive(false);
        }

        // Only active objects are found by tag. Each one must carry an EnemyBullet, which leaves
        // its effect and deactivates.
        GameObject[] bullet = GameObject.FindGameObjectsWithTag("EnemyBullet");
        foreach (GameObject bu in bullet){
            bu.GetComponent<EnemyBullet>().SetFalse();
        }
        GetComponent<Rigidbody2D>().velocity = 0*Vector3.up;
        GetComponent<SpriteRenderer>().color = new Vector4(1f, 0f, 0f, 1f);

        BoxCollider2D[] bcs = GetComponents<BoxCollider2D>();
		CircleCollider2D[] ccs = GetComponents<CircleCollider2D>();
		PolygonCollider2D pc = GetComponent<PolygonCollider2D>();

        foreach (BoxCollider2D bc in bcs){
			bc.enabled = false;
		}
		foreach(CircleCollider2D cc in ccs) {
			cc.enabled = false;
		}
		if (pc != null){
			pc.enabled = false;
		}


        yield return new WaitForSeconds(0.5f);

        Time.timeScale = 1f;

        Instantiate(fire, transform.position, transform.rotation);
        GameObject go = Instantiate(core, transform.position, transform.rotation) as GameObject;
        Vector3 scale = go.transform.localScale;
        ScreenOverlay so = GameObject.FindWithTag("MainCamera").GetComponent<ScreenOverlay>();

        // 50 steps, 0.03 s apart. The core's x and y scale grow by 10 in total and the overlay
        // intensity rises by 2.0 over about 1.5 s.
        for(int i=0; i<50; i++) {
			scale += new Vector3(0.2f, 0.2f, 0f);
			go.transform.localScale = scale;
            so.intensity += 0.04f;
			yield return new WaitForSeconds(0.03f);
		}
        Destroy(go);
        GetComponent<SpriteRenderer>().enabled = false;
        Instantiate(explosion, transform.position, transform.rotation);
        // sp is the sound player cached by Enemy.Start.
        sp.playSE("bossexplosion");

        FindObjectOfType<Emitter>().flag_clear = false;
        FindObjectOfType<myGUI>().StartCoroutine("Move");

        // 20 steps of 0.1 take away the 2.0 added above, so the overlay ends at the intensity it
        // started with.
        for(int i=0; i<20; i++) {
            so.intensity -= 0.1f;
			yield return new WaitForSeconds(0.05f);
		}
        Destroy(gameObject);
    }
	
	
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
