using UnityEngine;
using System.Collections;

/// <summary>
/// Stage 1 fortress child: flies to its row, fires one bullet at the player, then leaves
/// downward.
/// </summary>
public class Fortreschld : Small
{
	public void Fire(Vector3 pos)
	{
		StartCoroutine(Attack(pos));
	}

	IEnumerator Attack(Vector3 pos)
	{
		yield return StartCoroutine(Move(pos, 6f));
		Rotate_toPlayer(transform);
		pe.FireBullet_orange(3, 4f, 0f, transform);
		StartCoroutine(Accel(Vector2.up * -1f, 4f));
	}
}
