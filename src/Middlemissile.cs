/*
 * Scripts an enemy that drifts at a fixed velocity of dir times speed, then after waittime spawns
 * a missile and an explosion effect at each direct child, plays a sound and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Middlemissile : Middle {

    public GameObject missile;
    public float waittime;
    public float speed;
    public Vector2 dir;

    // Use this for initialization
    void Start () {
        base.Start();
        GetComponent<Rigidbody2D>().velocity = dir * speed;
        StartCoroutine("Attack");
    }

    // animation many bullets
    // delete self
    IEnumerator Attack()
    {
        yield return new WaitForSeconds(waittime);
        // Iterating transform visits direct children only, so nested children get no missile.
        foreach (Transform tr in this.transform)
        {
            pool_effect.Get_expmiddle(tr);
            Instantiate(missile, tr.position, tr.rotation);
        }
        se.playSE("middleexplosion");
        Destroy(this.gameObject);
    }
}
