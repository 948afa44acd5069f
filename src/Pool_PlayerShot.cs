using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools the ship's shots, reusing inactive instances before creating new ones.
/// </summary>
public class Pool_PlayerShot : MonoBehaviour
{
    static Pool_PlayerShot mInstance;

    GameObject frontball;
    GameObject frontshot;
    GameObject sideshot;
    GameObject backshot;
    GameObject laser;

    List<GameObject> list_frontball = new List<GameObject>();
    List<GameObject> list_frontshot = new List<GameObject>();
    List<GameObject> list_sideshot = new List<GameObject>();
    List<GameObject> list_backshot = new List<GameObject>();
    List<GameObject> list_laser = new List<GameObject>();

    public static Pool_PlayerShot Instance{
        get{
            if( mInstance == null )
            {
                GameObject g = new GameObject("Pool_PlayerShot");
                mInstance = g.AddComponent<Pool_PlayerShot>();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Loaded in Awake, so a volley in the frame the pool is made already finds the prefabs.
    /// </summary>
    void Awake(){
        frontball = LoadShot("frontball");
        frontshot = LoadShot("frontshot");
        sideshot = LoadShot("sideshot");
        backshot = LoadShot("backshot");
        laser = LoadShot("laser");
    }

    public void get_frontball(Transform tr){
        GetShot(list_frontball, frontball, tr);
    }

    public void get_frontshot(Transform tr){
        GetShot(list_frontshot, frontshot, tr);
    }

    public void get_sideshot(Transform tr){
        GetShot(list_sideshot, sideshot, tr);
    }

    public void get_backshot(Transform tr){
        GetShot(list_backshot, backshot, tr);
    }

    public void get_laser(Transform tr){
        GetShot(list_laser, laser, tr);
    }

    /// <summary>
    /// The first inactive shot is moved to the muzzle and given a fresh spread; if none is free, a
    /// new one is created and kept.
    /// </summary>
    void GetShot(List<GameObject> list, GameObject prefab, Transform tr){
        if( tr == null ) return;

        foreach(GameObject obj in list){
            if(!obj.activeInHierarchy){
                obj.transform.position = tr.position;
                obj.transform.rotation = tr.rotation;

                obj.SetActive(true);

                obj.GetComponent<PlayerBullet>().Set_velocity();
                return;
            }
        }

        GameObject shot = Instantiate( prefab, tr.position, tr.rotation ) as GameObject;
        list.Add( shot );
    }

    GameObject LoadShot (string path)
    {
        return Resources.Load ("Shot/" + path) as GameObject;
    }
}
