/*
 * Scripts a large fleet boss that fires on a timer. Start aims the body at target at speed 1.5 and
 * runs Attack and Missile side by side. After 3 seconds Attack starts four firing loops, each kept
 * alive by flag_attack. It then waits for Move_fast, waits 14 seconds more, clears the flag, stops
 * Missile and accelerates along dir. Update watches life, and Explosion turns off the children and
 * colliders, shrinks the sprite and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BigFleet : Big
{
    /// <summary>
    /// Update reacts only when this equals exactly zero.
    /// </summary>
    public int life = 14;
    public Vector3 target;
    public Vector3 dir;
    public GameObject charge;
    public GameObject beam;
    public GameObject missile;
    public GameObject fire;
    public GameObject explosion;

    /// <summary>
    /// Keeps the life check in Update from acting more than once.
    /// </summary>
    private bool flag_break;
    /// <summary>
    /// Read at the top of each pass of the four firing loops; clearing it lets each loop end after
    /// its current pass.
    /// </summary>
    private bool flag_attack = true;

    private void Start()
    {
        base.Start();
        GetComponent<Rigidbody2D>().velocity = (target - transform.position).normalized * 1.5f;
        StartCoroutine("Attack");
        StartCoroutine("Missile");
    }

    private void Update()
    {
        base.Update();
        if (life == 0 && !flag_break)
        {
            flag_break = true;
            // Sets the inherited hp field to zero once, on the first frame life is found at zero.
            hp = 0f;
        }
    }

    private IEnumerator Attack()
    {
        yield return new WaitForSeconds(3f);

        // These are started before the approach move below, so firing begins while the ship is
        // still travelling.
        StartCoroutine("Fire5way");
        StartCoroutine("Fire6circle");
        StartCoroutine("Firegatling");
        StartCoroutine("Firebeam");

        yield return StartCoroutine(Move_fast(target, 1.5f));

        // The firing loops run during this 14-second hold.
        yield return new WaitForSeconds(14f);

        flag_attack = false;
        // Stopping by name works because Missile was started with the same string in Start.
        StopCoroutine("Missile");
        StartCoroutine(Accel(dir, 1.5f));
    }

    private IEnumerator Missile()
    {
        while (true)
        {
            yield return new WaitForSeconds(5f);
            
            // Child 1 groups the missile launchers; each launcher's first child gives the spawn
            // position and the launcher gives the heading.
            foreach (Transform tr in transform.GetChild(1))
            {
                Instantiate(missile, tr.GetChild(0).position, tr.rotation);
            }
        }
    }

    protected IEnumerator Explosion()
    {
        // Deactivating every direct child also hides all launchers before the wreck animation.
        foreach (Transform tr in transform)
        {
            tr.gameObject.SetActive(false);
        }

        GetComponent<Rigidbody2D>().velocity = 0f * Vector3.up;

        // Tints the sprite solid red while it burns.
        GetComponent<SpriteRenderer>().color = new Vector4(1f, 0f, 0f, 1f);
        Instantiate(fire, transform.position, transform.rotation);
        se.playSE("bigfire");

        // Every box, circle and polygon collider is turned off so the wreck takes no more hits.
        BoxCollider2D[] bc = GetComponents<BoxCollider2D>();
        CircleCollider2D[] cc = GetComponents<CircleCollider2D>();
        PolygonCollider2D pc = GetComponent<PolygonCollider2D>();

        foreach (BoxCollider2D c in bc)
        {
            c.enabled = false;
        }
        foreach (CircleCollider2D c in cc)
        {
            c.enabled = false;
        }
        if (pc != null)
        {
            pc.enabled = false;
        }


        // Ten steps of 0.01 every 0.1 seconds: a scale of 1 shrinks to 0.9 over about one second.
        for (int i = 0; i < 10; i++)
        {
            Vector3 scale = transform.localScale;
            scale -= new Vector3(0.01f, 0.01f, 0.01f);
            transform.localScale = scale;

            yield return new WaitForSeconds(0.1f);
        }

        Instantiate(explosion, transform.position, transform.rotation);
        se.playSE("bigexplosion");

        Destroy(gameObject);
    }

    //5way矢型
    private IEnumerator Fire5way()
    {
        while (flag_attack)
        {
            // Each launcher under child 5 fires in turn, 2 seconds apart.
            foreach (Transform tr in transform.GetChild(5))
            {
                Fire_way_green(tr.GetChild(0), 3, 6, 120f, 3.5f);
                yield return new WaitForSeconds(2f);
            }
            // Gives the while loop a yield even when child 5 has no children, so it cannot spin
            // forever within one frame.
            yield return new WaitForEndOfFrame();
        }
    }

    //6way同心円
    private IEnumerator Fire6circle()
    {
        while (flag_attack)
        {
            foreach (Transform tr in transform.GetChild(3))
            {
                // SetFire is called on the launcher before and after each burst.
                SetFire(tr);
                yield return new WaitForSeconds(0.5f);

                Fire_circle_orange(tr, 2, 6, 4f);

                yield return new WaitForSeconds(2f);

                SetFire(tr);
            }
            yield return new WaitForEndOfFrame();
        }
    }

    //2way ガトリング
    private IEnumerator Firegatling()
    {
        while (flag_attack)
        {
            // A burst is ten volleys 0.05 seconds apart, about 0.5 seconds in all, followed by a
            // 2-second pause.
            for (int i = 0; i < 10; i++)
            {
                foreach (Transform tr in transform.GetChild(4))
                {
                    pe.FireBullet_blue(2, 4.5f, 1f, tr.GetChild(0));
                }
                yield return new WaitForSeconds(0.05f);
            }
            yield return new WaitForSeconds(2f);
        }
    }

    //ビーム
    private IEnumerator Firebeam()
    {
        while (flag_attack)
        {
            foreach (Transform tr in transform.GetChild(2))
            {
                SetSnipe(tr);
                yield return new WaitForSeconds(1f);
                SetSnipe(tr);

                // A destroyed Transform compares equal to null in Unity, so a launcher lost during
                // the aiming wait is skipped.
                if (tr != null)
                {
                    // The beam is awaited, so launchers under child 2 fire their beams strictly
                    // one after another.
                    yield return StartCoroutine(Fire_Beam(tr.GetChild(0), 1.5f, charge, beam));
                }

                yield return new WaitForSeconds(2f);
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
