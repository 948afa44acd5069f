/*
 * Slides the stage 4 gate down at speed 3. After 1 second it fires the Open trigger on its first
 * two children. After 1.5 seconds more it spawns effect_black at depth -5. The downward velocity
 * is never cleared here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//ステージ４の正面の門
public class Stage4Gate : MonoBehaviour 
{
    public GameObject effect_black;

    private IEnumerator Start()
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.up * -3f;
        yield return new WaitForSeconds(1f);

        //プレハブが列にアタッチしてる前提
        for (int i = 0; i < 2; i++)
        {
            // Needs at least two children, each with an Animator that has an Open trigger.
            transform.GetChild(i).GetComponent<Animator>().SetTrigger("Open");
        }

        yield return new WaitForSeconds(1.5f);
        Instantiate(effect_black, new Vector3(0f, 0f, -5f), Quaternion.identity);
    }
}
