/*
 * Turns this object 5 degrees per frame around z until its downward side points within 5 degrees
 * of the object tagged Player. That object is found once in Start.
 */
using UnityEngine;

public class Snipe : MonoBehaviour
{
    GameObject p;
    Transform tr;
	
    void Start ()
    {
        p = GameObject.FindWithTag("Player");
        if( p != null ) tr = p.transform;
    }
    void Update ()
    {
        if(tr == null) return;
        Vector3 dir = tr.position - transform.position;
        
        if(Vector3.Angle(transform.up * -1f, dir) > 5f){
            int i;
            // The sign of the 2D cross product of up and dir picks the turn direction. The sign is
            // reversed when the rotation has a y component, such as after a 180° turn about y.
            if(transform.rotation.y == 0){
                i = (transform.up.y*dir.x - transform.up.x*dir.y) < 0 ? -1 : 1;
            }else{
                i = (transform.up.y*dir.x - transform.up.x*dir.y) < 0 ? 1 : -1;
            }
            transform.Rotate( 0f, 0f, i * 5 );
        }
    }
}
