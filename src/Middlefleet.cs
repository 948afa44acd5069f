/*
 * Runs a mid-boss battleship through three volleys after it reaches target at speed 3. First, each
 * gun under child 1 sweeps a full circle on its own. Next, each gun under child 2 aims and fires a
 * quick burst. Last, all child 1 guns sweep together at higher bullet speed. After that the ship
 * accelerates away along dir.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//Mid-boss03 大型戦艦用
public class Middlefleet : Big 
{
    public Vector3 target;
    public Vector3 dir;

    private void Start()
    {
        base.Start();
        GetComponent<Rigidbody2D>().velocity = (target - transform.position).normalized * 3f;
        StartCoroutine("Attack");
    }

    private IEnumerator Attack()
    {
        yield return StartCoroutine(Move(target, 3f));

        foreach (Transform tr in transform.GetChild(1))
        {
            // Eighteen turns of 20 degrees make 360, so each gun sweeps one full circle and ends
            // at its starting angle.
            for (int i = 0; i < 18; i++)
            {
                Fire_way_green(tr, 3, 2, 20f, 5f);
                tr.Rotate(0f, 0f, 20f);

                yield return new WaitForSeconds(0.05f);
            }

            // Half a second separates one gun's sweep from the next.
            yield return new WaitForSeconds(0.5f);
        }

        foreach (Transform tr in transform.GetChild(2))
        {
            // The gun aims once via SetSnipe, then fires ten volleys 0.03 seconds apart.
            SetSnipe(tr);
            for (int i = 0; i < 10; i++)
            {
                Fire_way_blue(tr, 2, 5, 60f, 5f);
                yield return new WaitForSeconds(0.03f);
            }
        }

        yield return new WaitForSeconds(1f);

        // Here the loops are inverted, so all child 1 guns sweep at once in 18 steps of 0.05
        // seconds, with bullet speed 7 instead of 5.
        for (int i = 0; i < 18; i++)
        {
            foreach (Transform tr in transform.GetChild(1))
            {
                Fire_way_green(tr, 3, 2, 20f, 7f);
                tr.Rotate(0f, 0f, 20f);
            }

            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(2f);

        StartCoroutine(Accel(dir, 3f));
    }
}
