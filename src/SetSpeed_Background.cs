/*
 * On start, sets the speed of one BackGround_loop found in the scene to dir, then destroys itself.
 */
using UnityEngine;

//背景の流れを変える
public class SetSpeed_Background : MonoBehaviour 
{
    public Vector2 dir;

	private void Start () 
    {
        FindObjectOfType<BackGround_loop>().speed = dir;

        Destroy(gameObject);
	}
}
