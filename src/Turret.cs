/*
 * A turret that, when destroyed at zero hp while it has a parent, leaves its ground object under
 * that parent after the base scoring has run.
 */
using UnityEngine;

public class Turret : Small {
    public GameObject ground;
    
    void Start() {
        base.Start();
    }
    
    protected new void OnDestroy() {
        base.OnDestroy();
        if (hp <= 0f && transform.parent != null) {
            GameObject go = Instantiate(ground, transform.position, transform.rotation) as GameObject;
            go.transform.parent = transform.parent;
        }
    }
}
