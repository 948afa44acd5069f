/*
 * Holds a wave's wait time and early-advance flag for Emitter, and destroys itself once no
 * children remain.
 */
using UnityEngine;

public class Wave : MonoBehaviour
{
	public float waittime;			//ウェーブの終了時間
	public bool flag_fast;			//次のウェーブの起動判定

	private void Update()
	{
		if (transform.childCount == 0)
		{
			Destroy(gameObject);
		}
	}

	public bool get_Flagfast
	{
		get{ return flag_fast; }
	}
}
