/*
 * Scripts an enemy that heads for target, calls SetFire on each child of its first child, fires
 * five rounds of bom prefabs with smoke from those children, calls SetFire again, then starts
 * Accel along dir.
 */
using UnityEngine;
using System.Collections;

public class Mine : Middle
{
    public Vector3 target;
    public Vector3 dir;
    public GameObject bom;

    // Use this for initialization
    void Start()
    {
        base.Start();
        // Gives a starting velocity of 7 units per second toward target; if target equals the
        // current position, normalized yields a zero vector and the velocity is zero.
        GetComponent<Rigidbody2D>().velocity = (target - transform.position).normalized * 7f;
        StartCoroutine("Attack");
    }

    IEnumerator Attack()
    {
        yield return StartCoroutine(Move(target, 7f));
        foreach (Transform tr in transform.GetChild(0))
        {
            SetFire(tr);
        }
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 5; i++)
        {
            foreach (Transform tr in transform.GetChild(0))
            {
                pool_effect.Get_smog(tr);
                Instantiate(bom, tr.position, tr.rotation);
            }
            yield return new WaitForSeconds(0.1f);
        }
        foreach (Transform tr in transform.GetChild(0))
        {
            SetFire(tr);
        }
        StartCoroutine(Accel(dir, 6f));
    }
}
