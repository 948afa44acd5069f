/*
 * Caches the Player-tagged transform once in Start, then snaps its own position to it every frame.
 */
using UnityEngine;

public class TaikikenFire : MonoBehaviour 
{
    private Transform p;

    private void Start()
    {
        p = GameObject.FindWithTag("Player").transform;
    }

    void Update()
    {
        // Position is copied, not parented, so this object follows the player but keeps its own
        // rotation and scale.
        transform.position = p.position;
    }
}
