/*
 * Pressing Space flips the Animator's Fire float between 0 and 1 by setting it to one minus its
 * value.
 */
using UnityEngine;

public class TurretTest : MonoBehaviour
{
	private void Start()
	{
	
	}
	
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			GetComponent<Animator>().SetFloat("Fire",1-GetComponent<Animator>().GetFloat("Fire"));
		}
	}
}
