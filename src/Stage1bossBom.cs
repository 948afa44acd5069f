using UnityEngine;

/// <summary>
/// Stage 1 fortress bomb: flies straight up or down its own x to pos.y, bursts there through the
/// enemy bullet pool and is removed.
/// </summary>
public class Stage1bossBom : MonoBehaviour
{
	public Vector3 pos;		//着弾位置(yのみ使う)

	private void FixedUpdate()
	{
		float dy = pos.y - transform.position.y;
		// 着弾したら爆発
		if (Mathf.Abs(dy) <= 6f * Time.fixedDeltaTime)
		{
			transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);
			Pool_EnemyBullet.Instance.getBomexp(transform);
			enabled = false;
			Destroy(gameObject);
			return;
		}
		transform.position += new Vector3(0f, dy > 0 ? 6f : -6f, 0f) * Time.fixedDeltaTime;
	}
}
