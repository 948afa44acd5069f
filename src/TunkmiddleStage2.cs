/*
 * When destroyed with hp at or below zero, spawns a Resources-loaded effect and parents it to this
 * object's parent so it moves with that parent.
 */
using UnityEngine;

public class TunkmiddleStage2: Small {

    void OnDestroy()
    {
        base.OnDestroy();
        if (hp <= 0f)
        {
            GameObject tmp = Instantiate(Resources.Load("Effect/groundsmall_under"), transform.position, transform.rotation) as GameObject;
            tmp.transform.parent = transform.parent;

        }
    }
}
