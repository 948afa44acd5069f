/*
 * Loops a flash cycle: emission is switched off on the first two children's materials and the
 * sprite goes black; after 0.5 s emission comes back on; after another 0.5 s the sprite brightens
 * to white in ten 0.1 steps over about 0.5 s, then holds for 0.5 s.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Renderer))]

public class BossAnimation : MonoBehaviour
{	
	private IEnumerator Start()
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		// At least two children, each with a Renderer, are needed; only children 0 and 1 are
		// flashed.
		Renderer[] _renderer = new Renderer[2];
		for (int i = 0; i < 2; i++)
		{
			_renderer[i] = transform.GetChild(i).GetComponent<Renderer>();
		}
		
		while (true)
		{
			foreach(Renderer r in _renderer)
			{
				r.material.DisableKeyword("_EMISSION");
			}
			sr.color = new Vector4(0,0,0,1);
			yield return new WaitForSeconds(0.5f);
			foreach(Renderer r in _renderer)
			{
				r.material.EnableKeyword("_EMISSION");
			}
			yield return new WaitForSeconds(0.5f);
			float f = 0;
			for (int i = 0; i < 10; i++)
			{
				f += 0.1f;
				sr.color = new Vector4(f,f,f,1);
				yield return new WaitForSeconds(0.05f);
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	private void Update()
	{
	
	}
}
