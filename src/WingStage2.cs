using UnityEngine;
using System.Collections;

/// <summary>
/// Drives an enemy through phases in Update: a curved one-second entry, a wiggle around the arrival
/// point while Fire shoots five green spreads from its first two children, then one Accel start
/// upward.
/// </summary>
public class WingStage2 : Middle
{

    /// <summary>
    /// Anchor for the current phase: the spawn point during entry, replaced by the arrival point
    /// once entry ends.
    /// </summary>
    Vector3 basepos;
    float t;
    int phase;

    //select x direction
    public int right = 1; // or left = -1

    // Use this for initialization
    void Start()
    {
        base.Start();
        basepos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
        t += Time.deltaTime;

        //variable for transform
        Vector3 tmp = Vector3.zero;
        switch (phase)
        {
            // Appear in right (or left)
            case 0:
                // With right=1 and spawn (0,0), t=0 gives (0,0) and t=1 gives (4,-2): x follows a
                // sine, y a cosine lowered by 2.
                tmp.x = basepos.x + right * 4 * Mathf.Sin(t * 90f * Mathf.Deg2Rad);
                tmp.y = basepos.y + 2f * Mathf.Sin(t * 90f * Mathf.Deg2Rad + Mathf.PI / 2f) - 2f;
                transform.position = tmp;
                if (t >= 1f)
                {
                    phase++;
                    // Resetting t makes the wiggle start from zero offset, so the switch from
                    // entry to wiggle has no jump.
                    t = 0f;
                    basepos = transform.position;
                    StartCoroutine("Fire");
                }
                break;

            // Wiggling
            case 1:
                tmp.x = basepos.x + 0.2f * Mathf.Sin(2 * t);
                tmp.y = basepos.y - 0.2f * Mathf.Sin(t);
                transform.position = tmp;
                if (t > 2.5f)
                {
                    phase++;
                }
                break;

            // accelarate upward and die
            case 2:
                // Runs once, since phase 3 matches no case afterwards.
                StartCoroutine(Accel(Vector2.up, 6f));
                phase++;
                break;
        }
    }

    IEnumerator Fire()
    {
        SetFire(transform);
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < 5; i++)
        {
            for(int j = 0; j < 2; j++)
            {
                // Both GetChild(0) and GetChild(1) must exist; each of the five rounds fires one
                // spread from each, 0.05 s apart.
                Fire_way_green(transform.GetChild(j), 2, 3, 60f, 3f);
            }
            yield return new WaitForSeconds(0.05f);
        }
    }
}
