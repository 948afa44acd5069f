/*
 * Scripts an enemy that waits for Move to target, aims each child of its third child at the player
 * once, fires ten blue volleys from them, then starts Accel along dir.
 */
using UnityEngine;
using System.Collections;

public class MiddleHeli : Middle {

    public Vector3 target;
    public Vector3 dir;

    // Use this for initialization
    void Start () {
        base.Start();
        StartCoroutine("Attack");
    }

    //Appear and fire
    IEnumerator Attack()
    {
        yield return StartCoroutine(Move(target, 5f));
        yield return new WaitForSeconds(0.2f);
        foreach(Transform tr in transform.GetChild(2))
        {
            Rotate_toPlayer(tr);
        }
        // Ten volleys 0.03 s apart last about 0.3 s, and each volley fires from every child under
        // GetChild(2).
        for(int i = 0; i < 10; i++)
        {
            foreach(Transform tr in transform.GetChild(2))
            {
                pe.FireBullet_blue(3, 5f, 10f, tr);
            }
            yield return new WaitForSeconds(0.03f);
        }
        yield return new WaitForSeconds(1f);
        StartCoroutine(Accel(dir, 5f));
    }
}
