/*
 * Destroys this object waittime seconds after Start, counted in scaled time.
 */
using UnityEngine;
using System.Collections;

public class SelfDestroy_time : MonoBehaviour
{
	public float waittime;
	private IEnumerator Start()
	{
		yield return new WaitForSeconds(waittime);
		Destroy(gameObject);
	}

	void Update()
	{
	}
}
