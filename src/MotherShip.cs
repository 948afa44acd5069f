/*
 * Flies a mothership to target at speed 5 and releases waves of child units, then accelerates
 * along dir. Attack awaits InstanceChild, so the exit starts only after spawning and a 2-second
 * pause finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MotherShip : Big 
{
    public GameObject child;
    public Vector3 target;
    public Vector3 dir;

    private void Start()
    {
        base.Start();
        StartCoroutine("Attack");
    }

    private IEnumerator Attack()
    {
        yield return StartCoroutine(Move(target, 5f));
        yield return StartCoroutine("InstanceChild");

        StartCoroutine(Accel(dir, 5f));
    }

    private IEnumerator InstanceChild()
    {
        // Up to five waves of five children, 0.1 seconds apart within a wave and 0.5 seconds
        // between waves.
        for (int i = 0; i < 5; i++)
        {
            // Checked once per wave, so a wave already under way still finishes after the player
            // object disappears.
            if (GameObject.FindWithTag("Player") == null)
            {
                break;
            }

            for (int j = 0; j < 5; j++)
            {
                Instantiate(child, transform.position, transform.rotation);
                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(2f);
    }
}
