/*
 * Scripts an enemy that drops an item when killed: Start launches Motion, which waits for Move
 * toward target, pauses three seconds, then starts Accel downward.
 */
using UnityEngine;
using System.Collections;

public class ItemCareer : Middle {

    public GameObject item;
    public Vector3 target;

    // Use this for initialization
    void Start () {
        base.Start();
        StartCoroutine("Motion");
    }

    IEnumerator Motion()
    {
        yield return StartCoroutine(Move(target, 4f));
        yield return new WaitForSeconds(3f);
        StartCoroutine(Accel(Vector2.up * -1f, 4f));
    }

    void OnDestroy()
    {
        base.OnDestroy();
        // Only destruction with hp at or below zero spawns item; any other removal drops nothing.
        if (hp <= 0f)
        {
            Instantiate(item, transform.position, Quaternion.identity);
        }
    }
}
