/*
 * A test enemy that loops three orange bullet patterns from Enemy forever, 0.5 seconds apart.
 */
using UnityEngine;
using System.Collections;

public class shot_test : Enemy
{
	private void Start()
	{
		// This private Start hides Enemy's Start, so the base setup has to be called explicitly.
		base.Start();
		StartCoroutine("shot");
	}

	private IEnumerator shot()
	{
		yield return new WaitForEndOfFrame();
		while(true)
		{
			Fire_way_orange(transform, 4, 5, 40, 5);
			yield return new WaitForSeconds(0.5f);
			Fire_ougi_orange(transform, 4, 5, 40, 5);
			yield return new WaitForSeconds(0.5f);
			Fire_circle_orange(transform, 4, 8, 5);
			yield return new WaitForSeconds(0.5f);
		}
	}

	private void Update()
	{
	}
}
