/*
 * Removes itself at start if an active GameObject named objectname already exists.
 */
using UnityEngine;

public class WaitForBoss : MonoBehaviour
{
	public string objectname;
	
	private void Start()
	{
		if(GameObject.Find(objectname) != null)
		{
			Destroy(gameObject);
		}
	}
}
