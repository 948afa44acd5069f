/*
 * Scripts an enemy that moves to target, calls SetSnipe on itself, fires five spreads of missiles
 * from each child of its first child 0.3 s apart, then starts Accel downward.
 */
using UnityEngine;
using System.Collections;

public class MissileCareer : Middle
{

    public GameObject missile;
    public Vector3 target;


    // Use this for initialization
    void Start()
    {
        base.Start();
        StartCoroutine("Attack");
    }

    // to target, accum fire, and away
    IEnumerator Attack()
    {
        yield return StartCoroutine(Move(target, 8f));
        SetSnipe(transform);
        for (int i = 0; i < 5; i++)
        {
            foreach (Transform tr in transform.GetChild(0))
            {
                // FromToRotation from up to up is the identity, so each child is reset before its
                // random turn and every missile angle falls between -60 and 60 degrees, never
                // adding to an earlier round's turn.
                tr.rotation = Quaternion.FromToRotation(Vector2.up, Vector2.up);
                tr.Rotate(0f, 0f, Random.Range(-60f, 60f));
                Instantiate(missile, tr.position, tr.rotation);
            }
            yield return new WaitForSeconds(0.3f);
        }
        yield return new WaitForSeconds(1f);
        StartCoroutine(Accel(Vector2.up * -1f, 8f));
    }
}
