/*
 * Clones the go prefab at this object's position and rotation every 0.05 seconds, without end,
 * from a Start coroutine.
 */
using UnityEngine;
using System.Collections;

public class BezierTest : MonoBehaviour
{
	public GameObject go;
	
	private IEnumerator Start()
	{
		while (true)
		{
			Instantiate(go, transform.position, transform.rotation);
			yield return new WaitForSeconds(0.05f);
		}
	}

	void Update()
	{
	
	}
}
