/*
 * Scripts an enemy that reaches target through Move_fast, calls SetFire on its second child, fires
 * an orange spread from a grandchild, then ten blue volleys, and finally starts Accel downward.
 */
using UnityEngine;
using System.Collections;

public class Plane : Middle {

    public Vector3 target;

    // Use this for initialization
    void Start () {
        base.Start();
        StartCoroutine("Attack");
    }

    IEnumerator Attack()
    {
        yield return StartCoroutine(Move_fast(target, 3f));
        SetFire(transform.GetChild(1));
        yield return new WaitForSeconds(0.5f);
        Fire_way_orange(transform.GetChild(2).GetChild(0), 3, 5, 140f, 3.5f);
        yield return new WaitForSeconds(0.5f);
        // Ten volleys 0.05 s apart last about half a second, each firing from every child of
        // GetChild(1).
        for(int i = 0; i < 10; i++)
        {
            foreach(Transform tr in transform.GetChild(1))
            {
                pe.FireBullet_blue(4, 6f, 0f, tr);
            }
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(Accel(Vector2.up * -1f, 4f));
    }
}
