/*
 * Sets a one-time Rigidbody2D velocity of speed along dir; the length of dir is ignored.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]

public class ObjectVelocity : MonoBehaviour
{
	public float speed;
	public Vector2 dir;
	
	private void Start()
	{
		GetComponent<Rigidbody2D>().velocity = dir.normalized * speed;
	}
	
	private void Update()
	{
	}
}
