/*
 * Turns the object by angle degrees about z each physics step, so its spin rate follows the fixed
 * timestep.
 */
using UnityEngine;

public class Rotate_obj : MonoBehaviour
{
	public float angle;
	
	private void FixedUpdate()
	{
		transform.Rotate(0,0,angle);
	}
}
