/*
 * Scripts an enemy that moves to target, fires twelve rings of missiles from the children of its
 * second child while turning that child, then starts Accel downward.
 */
using UnityEngine;
using System.Collections;

public class RotateMissile : Middle {

    public GameObject missile;
    public Vector3 target;

	// Use this for initialization
	void Start () {
        base.Start();
        StartCoroutine("Attack");
	}

    IEnumerator Attack()
    {
        yield return StartCoroutine(Move(target, 5f));
        for(int i = 0; i < 12; i++)
        {
            foreach(Transform tr in transform.GetChild(1)) {
                Instantiate(missile, tr.position, tr.rotation);
            }
            // Turning the parent rotates all its children with it, so twelve turns of 10 degrees
            // sweep the rings through 120 degrees.
            transform.GetChild(1).Rotate(0f, 0f, 10f);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(Accel(Vector2.up * -1f, 5f));
    }
}
