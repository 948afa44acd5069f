/*
 * On a kill with hp at or below zero, leaves a Resources-loaded effect that is parented to this
 * object's parent and so follows it.
 */
using UnityEngine;

public class TunksmallStage2 : Small {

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
