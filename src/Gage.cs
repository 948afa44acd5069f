/*
 * Shows a boss health bar. SetGage takes the boss's current hp as the maximum and starts Set,
 * which grows child 0 to full width in 40 steps of 0.025. Only after that does Update scale child
 * 0 to hp/maxhp each frame, hiding the bar once hp drops to zero or below.
 */
using UnityEngine;
using System.Collections;

public class Gage : MonoBehaviour
{
	private bool flag;					//描写判定
	private Boss boss;					//ボス兼体力情報参照先
	private float maxhp = 1;			//最大体力

	private void Update()
	{
		if(flag == true && boss != null)
		{
			if(boss.hp <= 0)
			{
				transform.GetChild(0).gameObject.SetActive(false);
				GetComponent<SpriteRenderer>().enabled = false;
				flag = false;
				return;
			}
			//ゲージ長さを常に体力に合わせる
			Vector3 scale = new Vector3(1,1,1);
			scale.x = boss.hp/maxhp;
			transform.GetChild(0).localScale = scale;
		}
	}

	//ボスの追加
	public void SetGage(Boss b)
	{
		boss = b;
		// SetGage must be called at full health; for example, hp 300 of 600 later shows a width of
		// 0.5.
		maxhp = boss.hp;
		GetComponent<SpriteRenderer>().enabled = true;
		StartCoroutine("Set");
	}

	//ゲージを徐々に長くする
	private IEnumerator Set()
	{
		transform.GetChild(0).gameObject.SetActive(true);
		Vector3 scale = new Vector3(0,1,1);
		transform.GetChild(0).localScale = scale;
		for (int i = 0; i < 40; i++)
		{
			scale.x += 0.025f;
			transform.GetChild(0).localScale = scale;
			yield return new WaitForSeconds(0.025f);
		}
		scale.x = 1;
		transform.GetChild(0).localScale = scale;
		flag = true;
	}
}
