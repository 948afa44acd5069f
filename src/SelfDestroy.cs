/*
 * Deactivates this object, rather than destroying it, once it has no children left.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
	private void Update()
	{
		if(transform.childCount == 0)
		{
			gameObject.SetActive(false);
		}
	}
}
