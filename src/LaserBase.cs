/*
 * Moves a laser turret base to target at speed 4. It fires a laser from each muzzle whose position
 * lies within the play area, waits 3 seconds, then accelerates along its down direction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody2D))]

public class LaserBase : Big 
{
    public GameObject charge;
    public GameObject laser;
    public Vector3 target;

    /// <summary>
    /// Filled in Start from the first child of each of the first four children, so the prefab needs
    /// at least four children with a child each.
    /// </summary>
    private Transform[] shotpos = new Transform[4];

    private void Start()
    {
        base.Start();
        for(int i = 0;i < 4;i++)
        {
            shotpos[i] = transform.GetChild(i).GetChild(0);
        }

        StartCoroutine("Motion");
    }

    private IEnumerator Motion()
    {
        yield return StartCoroutine(Move(target, 4f));

        foreach (Transform tr in shotpos)
        {
            // A muzzle fires only when |x| < 4 and |y| < 5; for example, one at x 4.5 stays
            // silent.
            if (Mathf.Abs(tr.position.x) < 4f)
            {
                if (Mathf.Abs(tr.position.y) < 5f)
                {
                    // Not awaited, so all qualifying lasers charge and fire together.
                    StartCoroutine(Fire_laser(tr, 2f, charge, laser));
                }
            }
        }

        yield return new WaitForSeconds(3f);

        StartCoroutine(Accel(transform.up * -1f, 4f));
    }
}
