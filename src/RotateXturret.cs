/*
 * Spins this object about Z by angle degrees every physics step.
 */
using UnityEngine;

public class RotateXturret : MonoBehaviour {

	public float angle;


	void FixedUpdate ()
	{
		transform.Rotate (0f, 0f, angle);	
	}
}
