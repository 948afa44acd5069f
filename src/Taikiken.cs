/*
 * Plays a full-screen overlay while the background is swapped. Start spawns taikiken at the origin
 * and runs Fire alongside. It fades the overlay in over 2 seconds, holds it 2 seconds and swaps
 * the BackGround-tagged object for newbg. It then fades the overlay out over 2 seconds and
 * destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Taikiken : MonoBehaviour 
{
    public GameObject taikiken;
    public GameObject fire;
    public GameObject newbg;

    private IEnumerator Start()
    {
        GameObject dummy = Instantiate(taikiken, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        StartCoroutine("Fire");
        
        Vector4 alpha = new Vector4(1f, 1f, 1f, 0f);
        // Forty steps of 0.025 every 0.05 seconds take alpha from 0 to 1 over 2 seconds.
        for (int i = 0; i < 40; i++)
        {
            alpha.w += 0.025f;
            dummy.GetComponent<SpriteRenderer>().color = alpha;

            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(2f);
        // The swap happens while the overlay is fully opaque, so the change stays hidden.
        Destroy(GameObject.FindWithTag("BackGround"));
        Instantiate(newbg, new Vector3(0f, 0f, 0.5f), Quaternion.identity);

        alpha = new Vector4(1f, 1f, 1f, 1f);
        // Mirrors the fade-in: forty steps take alpha from 1 back to 0 over 2 seconds.
        for (int i = 0; i < 40; i++)
        {
            alpha.w -= 0.025f;
            dummy.GetComponent<SpriteRenderer>().color = alpha;

            yield return new WaitForSeconds(0.05f);
        }

        Destroy(dummy);
    }

    private IEnumerator Fire()
    {
        yield return new WaitForSeconds(1f);
        // Reads the player position once, one second into the fade-in.
        Vector3 pos = GameObject.FindWithTag("Player").transform.position;
        Instantiate(fire, pos, Quaternion.identity);

    }
}
