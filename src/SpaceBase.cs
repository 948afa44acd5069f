/*
 * An enemy that moves quickly to target, waits four seconds, then accelerates along the direction
 * from its start position to target.
 */
using UnityEngine;
using System.Collections;

public class SpaceBase : Enemy
{
	public Vector3 target; 
	Vector3 dir;
	
	void Start ()
	{
		dir = (target - transform.position).normalized;
		
		StartCoroutine("Motion");

	}

	IEnumerator Motion(){
		yield return StartCoroutine(Move_fast(target, 6f));
		
		yield return new WaitForSeconds(4);
		
		StartCoroutine(Accel(dir, 6f));
	}
}
