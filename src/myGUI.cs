/*
 * Move shakes the object around its starting position for two seconds with a fading wobble and
 * random jitter, then puts it back.
 */
using UnityEngine;
using System.Collections;

public class myGUI : MonoBehaviour
{
	public IEnumerator Move()
	{
		Vector3 basepos = transform.position;
		float t = 0;
		while(t < 2)
		{
			Vector3 pos = basepos;
			// The wobble's amplitude (2-t)/20 falls from 0.1 at t=0 to 0 at t=2, and the jitter
			// adds up to ±0.05.
			pos.x += (2-t)/20*Mathf.Sin(100*t) + Random.Range(-0.05f,0.05f);
			pos.y += (2-t)/20*Mathf.Sin(50*t) + Random.Range(-0.05f,0.05f);
			transform.position = pos;
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
		}
		transform.position = basepos;
	}
}
