/*
 * Scripts an enemy that moves to target, then trembles around it in Update while Attack fires two
 * bursts, and finally stops trembling and starts Accel downward.
 */
using UnityEngine;
using System.Collections;

public class twostraight : Middle
{

    public Vector3 target;

    float t;

    bool flag; //tremble

    // Use this for initialization
    void Start()
    {
        base.Start();
        StartCoroutine("Attack");
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
        if (flag)
        {
            t += Time.deltaTime;
            // The tremble is centred on target, with offsets of up to 0.1 units in x and y.
            Vector3 tmp = target;
            tmp.x += 0.1f * Mathf.Sin(2 * t);
            tmp.y += 0.1f * Mathf.Sin(t);
            transform.position = tmp;
        }
    }

    IEnumerator Attack()
    {
        yield return StartCoroutine(Move(target, 6f));
        flag = true;
        yield return new WaitForSeconds(0.5f);
        SetFire(transform);
        yield return new WaitForSeconds(0.5f);
        for(int j = 0; j < 2; j++)
        {
            for(int i = 0; i < 5; i++)
            {
                foreach (Transform tr in transform)
                {
                    pe.FireBullet_blue(3, 6f, 0f, tr);
                    // The wait sits inside the child loop, so children fire one after another 0.05
                    // s apart; with two children, five passes take about 0.5 s.
                    yield return new WaitForSeconds(0.05f);
                }
            }
            yield return new WaitForSeconds(2f);
        }
        // Clearing flag before Accel stops Update from pinning the position to target every frame.
        flag = false;
        SetFire(transform);
        StartCoroutine(Accel(Vector2.up * -1f, 6f));
    }
}
