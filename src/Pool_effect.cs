/*
 * Keeps reusable pools of visual effects behind a lazily created singleton. Instance creates a
 * GameObject named Pool_effect with this component the first time it is read. Awake, which Unity
 * runs inside that AddComponent call, creates the empty lists and loads each prefab from Resources
 * under Effect. Each Get method scans its list for an inactive object, moves it to the requested
 * spot and reactivates it. When none is found it instantiates a new one and adds it, so pools only
 * grow. An entry is reused only after something else deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pool_effect : MonoBehaviour 
{
    /// <summary>
    /// Unity's overloaded equality makes a destroyed instance compare equal to null, so a new pool
    /// object would be made after the old one is destroyed.
    /// </summary>
    private static Pool_effect mInstance;

    //プール用のリスト
    private List<GameObject> pool_effect_pbullet;
    private List<GameObject> pool_piece;
    private List<GameObject> pool_smog;
    private List<GameObject> pool_effect_laser;
    private List<GameObject> pool_expsmall;
    private List<GameObject> pool_expmiddle;
    private List<GameObject> pool_expbig;
    private List<GameObject> pool_fire;

    //インスタンス化用のオブジェクト
    private GameObject effect_pbullet;
    private GameObject piece;
    private GameObject smog;
    private GameObject effect_laser;
    private GameObject expsmall;
    private GameObject expmiddle;
    private GameObject expbig;
    private GameObject fire;


    /// <summary>
    /// These counters only make names unique for four of the pools; the explosion and fire pools
    /// give every entry the same name.
    /// </summary>
    private int num_pbullet;
    private int num_piece;
    private int num_smog;
    private int num_laser;

    public static Pool_effect Instance
    {
        get
        {
            if (mInstance == null)    //生成は最初の一回だけ
            {
                mInstance = new GameObject("Pool_effect").AddComponent<Pool_effect>();
            }
            return mInstance;
        }
    }

    private void Awake()
    {
        pool_effect_pbullet = new List<GameObject>();
        pool_piece = new List<GameObject>();
        pool_smog = new List<GameObject>();
        pool_effect_laser = new List<GameObject>();
        pool_expsmall = new List<GameObject>();
        pool_expmiddle = new List<GameObject>();
        pool_expbig = new List<GameObject>();
        pool_fire = new List<GameObject>();

        // Resources.Load returns the prefab stored at this path under a Resources folder.
        effect_pbullet = Resources.Load("Effect/effect_pbullet") as GameObject;
        piece = Resources.Load("Effect/piece") as GameObject;
        smog = Resources.Load("Effect/smog") as GameObject;
        effect_laser = Resources.Load("Effect/effect_laser") as GameObject;
        expsmall = Resources.Load("Effect/explosion_small") as GameObject;
        expmiddle = Resources.Load("Effect/explosion_middle") as GameObject;
        expbig = Resources.Load("Effect/explosion_big") as GameObject;
        fire = Resources.Load("Effect/fire_big") as GameObject;
    }

    //自機の弾の当たり判定にかぶせるエフェクト
    public void Get_effect_pbullet(Vector3 pos)
    {
        // The scan is linear, so each call costs time in proportion to how many objects the pool
        // has ever created.
        foreach (GameObject go in pool_effect_pbullet)
        {
            // activeInHierarchy is false only once the object has been deactivated, so objects
            // still playing are skipped.
            if (!go.activeInHierarchy)
            {
                go.transform.position = pos;
                go.SetActive(true);
                return;
            }
        }

        GameObject dummy = Instantiate(effect_pbullet, pos, Quaternion.identity) as GameObject;
        dummy.name = "effect_pbullet" + num_pbullet;
        // Counts only newly created objects: the first gets the name effect_pbullet0, the next
        // effect_pbullet1.
        num_pbullet += 1;
        pool_effect_pbullet.Add(dummy);
        return;
    }

    public void Get_piece(Vector3 pos)
    {
        foreach (GameObject go in pool_piece)
        {
            if (!go.activeInHierarchy)
            {
                go.transform.position = pos;
                // Reactivates through SelfDisable.Start_particle rather than SetActive, so the
                // prefab needs a SelfDisable component.
                go.GetComponent<SelfDisable>().Start_particle();
                return;
            }
        }

        GameObject dummy = Instantiate(piece, pos, Quaternion.identity) as GameObject;
        dummy.name = "piece" + num_piece;
        num_piece += 1;
        pool_piece.Add(dummy);
        return;
    }

    public void Get_smog(Transform tr)
    {
        foreach (GameObject go in pool_smog)
        {
            if (!go.activeInHierarchy)
            {
                go.transform.position = tr.position;
                // Unlike the position-only methods above, the Transform-based Get methods also
                // copy rotation.
                go.transform.rotation = tr.rotation;
                go.SetActive(true);
                return;
            }
        }

        GameObject dummy = Instantiate(smog, tr.position, tr.rotation) as GameObject;
        dummy.name = "smog" + num_smog;
        num_smog += 1;
        pool_smog.Add(dummy);
        return;
    }

    public void Get_effectlaser(Transform tr)
    {
        foreach (GameObject go in pool_effect_laser)
        {
            if (!go.activeInHierarchy)
            {
                go.transform.position = tr.position;
                go.transform.rotation = tr.rotation;
                go.SetActive(true);
                return;
            }
        }

        GameObject dummy = Instantiate(effect_laser, tr.position, tr.rotation) as GameObject;
        dummy.name = "effectlaser" + num_laser;
        num_laser += 1;
        pool_effect_laser.Add(dummy);
        return;
    }

    public void Get_expsmall(Transform tr)
    {
        foreach (GameObject go in pool_expsmall)
        {
            if (!go.activeInHierarchy)
            {
                go.transform.position = tr.position;
                go.transform.rotation = tr.rotation;
                go.SetActive(true);
                return;
            }
        }

        GameObject dummy = Instantiate(expsmall, tr.position, tr.rotation) as GameObject;
        // No counter here, so every pooled small explosion shares one name.
        dummy.name = "expsmall";
        pool_expsmall.Add(dummy);
        return;
    }

    public void Get_expmiddle(Transform tr)
    {
        foreach (GameObject go in pool_expmiddle)
        {
            if (!go.activeInHierarchy)
            {
                go.transform.position = tr.position;
                go.transform.rotation = tr.rotation;
                go.SetActive(true);
                return;
            }
        }

        GameObject dummy = Instantiate(expmiddle, tr.position, tr.rotation) as GameObject;
        dummy.name = "expmiddle";
        pool_expmiddle.Add(dummy);
        return;
    }

    public void Get_expbig(Transform tr)
    {
        foreach (GameObject go in pool_expbig)
        {
            if (!go.activeInHierarchy)
            {
                go.transform.position = tr.position;
                go.transform.rotation = tr.rotation;
                go.SetActive(true);
                return;
            }
        }

        GameObject dummy = Instantiate(expbig, tr.position, tr.rotation) as GameObject;
        dummy.name = "expbig";
        pool_expbig.Add(dummy);
        return;
    }

    public void Get_fire(Transform tr)
    {
        foreach (GameObject go in pool_fire)
        {
            if (!go.activeInHierarchy)
            {
                go.transform.position = tr.position;
                go.transform.rotation = tr.rotation;
                go.SetActive(true);
                return;
            }
        }

        GameObject dummy = Instantiate(fire, tr.position, tr.rotation) as GameObject;
        dummy.name = "fire";
        pool_fire.Add(dummy);
        return;
    }
}
