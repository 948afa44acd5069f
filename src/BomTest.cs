/*
 * Fires a blue bullet from the shared enemy-bullet pool at this transform whenever more than 0.1
 * seconds of deltaTime have built up.
 */
using UnityEngine;

public class BomTest : MonoBehaviour
{
	private Pool_EnemyBullet pool;
	private float t;

	private void Start()
	{
		pool = Pool_EnemyBullet.Instance;
	}
	
	private void Update()
	{
		t+=Time.deltaTime;
		if(t>0.1f)
		{
			pool.FireBullet_blue(0,8,0,transform);
			t = 0;
		}
	}
}
