/*
 * Stops the scroll at the stage 5 gate and swaps in the stage 6 background. The gate prefab drops
 * from y 10 at speed 4 for 2.5 seconds, covering the 10 units to y 0. Then both it and the
 * background speed are stopped. Two dummy copies, aligned with the background's current offset,
 * replace the gate and the BackGround-tagged object is destroyed. Half a second later stage6 is
 * spawned behind them and each dummy's two door halves slide apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage5Gate : MonoBehaviour 
{
    public GameObject gate;
    public GameObject dummy;
    public GameObject stage6;

    private IEnumerator Start()
    {
        //背景に合わせてオブジェクトをコントロールする。
        BackGround_loop bg = FindObjectOfType<BackGround_loop>();

        GameObject go = Instantiate(gate, new Vector3(0f, 10f, 0f), Quaternion.identity) as GameObject;
        go.GetComponent<Rigidbody2D>().velocity = -4f * Vector2.up;

        //画面スクロールを停止
        yield return new WaitForSeconds(2.5f);
        // Zeroing the background speed freezes its offset, so the dummy position computed below
        // matches what is on screen.
        go.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        bg.speed = Vector2.zero;
        // The gate is removed the same frame the dummies appear, so the swap happens within a
        // single frame.
        Destroy(go);

        //背景きりかえ
        //背景に重ねて、固定用のオブジェクトを作る。
        GameObject[] gates = new GameObject[2];
        // Offsets map back to positions by a factor of -10: an offset y of 0.3 puts the dummy at y
        // -3, with a second copy 10 units above.
        Vector3 pos = new Vector3(0f, bg.offset.y * -10f, 0.1f);
        gates[0] = Instantiate(dummy, pos, Quaternion.identity) as GameObject;
        gates[1] = Instantiate(dummy, pos + new Vector3(0f, 10f, 0f), Quaternion.identity) as GameObject;

        //背景を消す
        Destroy(GameObject.FindWithTag("BackGround"));

        yield return new WaitForSeconds(0.5f);
        // Spawned at depth 0.5, behind the dummies at 0.1, so the new stage shows through as the
        // doors open.
        Instantiate(stage6, new Vector3(0f, 0f, 0.5f), Quaternion.identity);

        //門がひらくアニメーション
        foreach (GameObject o in gates)
        {
            // Child 0 slides left and child 1 slides right, both at speed 2; the dummy prefab
            // needs both children to have a Rigidbody2D.
            o.transform.GetChild(0).GetComponent<Rigidbody2D>().velocity = Vector2.right * -2f;
            o.transform.GetChild(1).GetComponent<Rigidbody2D>().velocity = Vector2.right * 2f;
        }
    }
}
