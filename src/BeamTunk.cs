/*
 * Drives a beam tank enemy through one fixed attack. Start sets a velocity toward target at speed
 * 7 and launches Attack. Attack waits for Move to reach target, fires a beam from the first child,
 * then shifts half a unit along its up direction and fires again. It finally accelerates along its
 * down direction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//ビーム兵器を備えた戦車
public class BeamTunk : Big 
{
    public Vector3 target;
    public GameObject charge;
    public GameObject beam;

    private void Start()
    {
        base.Start();
        GetComponent<Rigidbody2D>().velocity = (target - transform.position).normalized * 7f;
        StartCoroutine("Attack");
    }

    private IEnumerator Attack()
    {
        yield return StartCoroutine(Move(target, 7f));
        SetFire(transform);
        // Fire_Beam is started but not awaited, so the one-second wait below runs while the beam
        // plays.
        StartCoroutine(Fire_Beam(transform.GetChild(0), 1f, charge, beam));

        yield return new WaitForSeconds(1f);

        Vector3 pos = transform.position + transform.up * 0.5f;
        StartCoroutine(Move(pos, 5f));

        yield return new WaitForSeconds(2f);
        SetFire(transform);

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(Accel(transform.up * -1f, 10f));
    }
}
