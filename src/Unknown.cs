/*
 * An enemy that travels to target at speed 7, fires a ten-shot sweep from its first child, then
 * accelerates away along -up.
 */
using UnityEngine;
using System.Collections;

public class Unknown : Middle {
    public Vector3 target;

    void Start() { 
        base.Start();
        GetComponent<Rigidbody2D>().velocity = (target - transform.position).normalized * 7f;
        StartCoroutine("Attack");
    }

    IEnumerator Attack() {
        yield return StartCoroutine(Move(target, 7f));
        
        SetFire(transform);
        yield return new WaitForSeconds(0.5f);
        
        // Called once, so Snipe stays in its toggled state.
        SetSnipe(transform); 
        transform.GetChild(0).Rotate(0f, 0f, -10f);
        // The muzzle starts at -10 degrees and steps 2 degrees per physics step, firing from -10
        // to +8. Shot speed rises from 5 to 6.8, and the muzzle ends at +10.
        for(int i=0; i<10; i++) {
			pe.FireBullet_blue(4, 5f + 0.2f * i, 0f, transform.GetChild(0));
            transform.GetChild(0).Rotate(0f, 0f, 2f);
			yield return new WaitForFixedUpdate();
		}
        // The second SetFire call reverses the first.
        SetFire(transform); 
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(Accel(transform.up*-1, 10));
    }
}
