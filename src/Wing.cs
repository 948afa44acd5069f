/*
 * Drives an enemy through phases in Update: a curved one-second entry, a small wiggle around the
 * arrival point while Fire shoots three aimed green volleys, then one Accel start upward.
 */
using UnityEngine;
using System.Collections;

public class Wing : Middle {

    /// <summary>
    /// Anchor for the current phase: the spawn point during entry, then the arrival point during
    /// the wiggle.
    /// </summary>
    Vector3 basepos;
    float t;
    int phase;

    //select x direction
    public int right = 1; // or left = -1

	// Use this for initialization
	void Start () {
        base.Start();
        basepos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        base.Update();
        t += Time.deltaTime;

        //variable for transform
        Vector3 tmp = Vector3.zero;
		switch(phase)
        {
            // Appear in right (or left)
            case 0:
                // At t=1 the sine is 1, so x ends 4 units to the side set by right; y follows a
                // cosine and ends 2 units lower, e.g. spawn (0,0) arrives at (4,-2).
                tmp.x = basepos.x + right * 4 * Mathf.Sin(t * 90f * Mathf.Deg2Rad);
                tmp.y = basepos.y + 2f * Mathf.Sin(t * 90f * Mathf.Deg2Rad + Mathf.PI/2f) - 2f;
                transform.position = tmp;
                if(t >= 1f)
                {
                    phase++;
                    t = 0f;
                    basepos = transform.position;
					StartCoroutine ("Fire");
                }
                break;

            // Wiggling
            case 1:
                tmp.x = basepos.x + 0.2f * Mathf.Sin(2 * t);
                tmp.y = basepos.y - 0.2f * Mathf.Sin(t);
                transform.position = tmp;
                // t is not reset here, so phase 2 starts once t passes 2.5 s of wiggle.
                if(t > 2.5f)
                {
                    phase++;
                }
                break;

            // accelarate upward and die
            case 2:
                // Case 2 runs once; phase 3 matches no case, so afterwards Update only calls
                // base.Update and advances t.
                StartCoroutine(Accel(Vector2.up, 6f));
                phase++;
                break;
        }
	}

	IEnumerator Fire()
	{
		SetFire (transform);
		yield return new WaitForSeconds (0.5f);
		for (int i = 0; i < 3; i++) {
			foreach (Transform tr in transform) {
                Rotate_toPlayer(tr);
                pe.FireBullet_green(2, 4f, 1f, tr);
			}
			yield return new WaitForSeconds (0.03f);
		}
	}
}
