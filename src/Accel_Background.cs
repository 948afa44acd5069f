/*
 * Pushes every BackGround_loop found at start by dir in ten steps of dir times 0.1, then destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

public class Accel_Background : MonoBehaviour {
    public Vector2 dir;

	private IEnumerator Start () {
        BackGround_loop[] bgs = FindObjectsOfType<BackGround_loop>();
        // Each round adds dir times 0.1, so ten rounds add dir in total to every background's
        // speed.
        for (int i = 0; i < 10; i++)
        {
            foreach (BackGround_loop bg in bgs)
            {
                bg.speed += dir * 0.1f;
                // The wait sits inside the foreach, so each background costs 0.1 seconds per
                // round: with three backgrounds the whole ramp takes 3 seconds.
                yield return new WaitForSeconds(0.1f);
            }
        }

        Destroy(gameObject);
	}
}
