/*
 * Swaps the scrolling background while hiding the seam. Two dummy copies sit at y 0 and y 10 at
 * depth 0.4, in front of the old background, and fade in over 2 seconds. The new background is
 * then created with BackGround_loop offsets taken from the dummies' positions, so it lines up with
 * them. Last, the old background, the dummies and this object are destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//背景切り替え
public class Change_Background : MonoBehaviour 
{
    public GameObject bg; //次の背景
    public GameObject dummy; //レイヤー固定用オブジェクト

    private IEnumerator Start()
    {
        //レイヤー固定用
        GameObject[] dummys = new GameObject[2];
        // The second copy sits 10 units above the first, so together they span two vertically
        // stacked screens.
        dummys[0] = Instantiate(dummy, new Vector3(0f, 0f, 0.4f), Quaternion.identity) as GameObject;
        dummys[1] = Instantiate(dummy, new Vector3(0f, 10f, 0.4f), Quaternion.identity) as GameObject;

        //オブジェクトの切り替え
        GameObject oldback = GameObject.FindWithTag("BackGround");
        Vector3 pos = new Vector3(0f, 0f, 0.5f);
        // Moves the old background to depth 0.5, behind the dummies at 0.4.
        oldback.transform.position = pos;

        //alpha値を変えていく
        Vector4 alpha = new Vector4(1f, 1f, 1f, 0f);
        for (int i = 0; i < 20; i++)
        {
            // Twenty steps of 0.05 every 0.1 seconds take alpha from 0 to 1 over 2 seconds.
            alpha.w += 0.05f;

            foreach (GameObject go in dummys)
            {
                go.GetComponent<SpriteRenderer>().color = alpha;
                foreach (Transform tr in go.transform)
                {
                    // Only direct children are tinted; deeper descendants keep their colour.
                    tr.GetComponent<SpriteRenderer>().color = alpha;
                }
            }

            yield return new WaitForSeconds(0.1f);
        }

       
        // Placed at the dummies' depth of 0.4 so it shows in front of the old background.
        GameObject newback = Instantiate(bg, new Vector3(0f, 0f, 0.4f), Quaternion.identity) as GameObject;
        //背景の座標を固定用オブジェクトのある座標に合わせる
        Vector2 offset = dummys[0].transform.position;
        // Positions map to offsets by a factor of -0.1: a dummy at y -3 gives offset y 0.3.
        offset.x *= -0.1f;
        offset.y *= -0.1f;
        newback.GetComponent<BackGround_loop>().offset = offset;
        // The new background's first two children take offsets from the matching children of the
        // first dummy, so the prefab needs at least two children with BackGround_loop.
        offset = dummys[0].transform.GetChild(0).position * -0.1f;
        newback.transform.GetChild(0).GetComponent<BackGround_loop>().offset = offset;
        offset = dummys[0].transform.GetChild(1).position * -0.1f;
        newback.transform.GetChild(1).GetComponent<BackGround_loop>().offset = offset;

        Destroy(oldback);
        Destroy(dummys[0]);
        Destroy(dummys[1]);
        Destroy(gameObject);
    }
}
