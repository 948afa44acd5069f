/*
 * Keeps reusable enemy bullets and bomb explosions so they need not be created for each shot.
 * Instance creates a single pool object on first use, and Awake prepares five lists per colour and
 * loads the matching prefabs. Each fire call scans the list for its colour and shape index for an
 * inactive object, moves it to the given transform and activates it. If none is free, it
 * instantiates a new one from the prefab and adds it to that list. Objects come back to the pool
 * only by being deactivated elsewhere, and this class has no code that destroys them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pool_EnemyBullet : MonoBehaviour
{
    /// <summary>
    /// The single shared pool, created lazily by the Instance getter.
    /// </summary>
    static Pool_EnemyBullet mInstance;
    
    GameObject bomexp;
    /// <summary>
    /// Prefabs per colour, indexed by shape: 0 big, 1 cross, 2 rotate, 3 small, 4 square. The list
    /// arrays below use the same indices.
    /// </summary>
    GameObject[] blue = new GameObject[5];
    GameObject[] orange = new GameObject[5];
    GameObject[] green = new GameObject[5];
    
    /// <summary>
    /// Each list holds every object of that colour and shape ever instantiated, whether active or
    /// not.
    /// </summary>
    List<GameObject>[] list_blue = new List<GameObject>[5];
    List<GameObject>[] list_orange = new List<GameObject>[5];
    List<GameObject>[] list_green = new List<GameObject>[5];
    List<GameObject> list_bomexp = new List<GameObject>();
    
    public static Pool_EnemyBullet Instance{
        get{
            // Unity's overloaded null check is also true for a destroyed pool object, so in that
            // case this builds a fresh pool with empty lists.
            if( mInstance == null )
            {
                GameObject g = new GameObject("Pool_EnemyBullet");
                mInstance = g.AddComponent<Pool_EnemyBullet>();
            }
            return mInstance;
        }
    }
    
    /// <summary>
    /// Lists and prefabs are filled in Awake, which AddComponent runs, so the pool can fire at once.
    /// Prefabs load from Resources/Bullet/&lt;name&gt;.
    /// </summary>
    void Awake(){
        
        for(int i=0; i<5; i++){
            list_blue[i] = new List<GameObject>();
            list_green[i] = new List<GameObject>();
            list_orange[i] = new List<GameObject>();
        }
        
        blue[0] = LoadBullet("blue_big");
        blue[1] = LoadBullet("blue_cross");
        blue[2] = LoadBullet("blue_rotate");
        blue[3] = LoadBullet("blue_small");
        blue[4] = LoadBullet("blue_square");
        
        green[0] = LoadBullet("green_big");
        green[1] = LoadBullet("green_cross");
        green[2] = LoadBullet("green_rotate");
        green[3] = LoadBullet("green_small");
        green[4] = LoadBullet("green_square");
        
        orange[0] = LoadBullet("orange_big");
        orange[1] = LoadBullet("orange_cross");
        orange[2] = LoadBullet("orange_rotate");
        orange[3] = LoadBullet("orange_small");
        orange[4] = LoadBullet("orange_square");
        
        bomexp = LoadBullet("bomexp");
    }
    
    /// <summary>
    /// i is the shape index 0–4 and indexes both the list array and the prefab array. speed and
    /// angle go to EnemyBullet.SetSpeed, and position and rotation are copied from tr. A null tr
    /// fires nothing.
    /// </summary>
    public void FireBullet_blue(int i, float speed, float angle, Transform tr){
        if( tr == null ) return;
            
        foreach(GameObject obj in list_blue[i]){
            // The first inactive bullet found is reused. The scan is linear, so its cost grows
            // with the number of bullets of this kind ever created.
            if(!obj.activeInHierarchy){
                obj.transform.position = tr.position;
                obj.transform.rotation = tr.rotation;
                
                obj.SetActive(true);
                
                obj.GetComponent<EnemyBullet>().SetSpeed(speed, angle);
                return;
            }
        }
        
        // No bullet is free, so a new one is made from the prefab. It joins the list so later
        // shots can reuse it once it is deactivated.
        GameObject bullet = Instantiate( blue[i], tr.position, tr.rotation ) as GameObject;
        list_blue[i].Add( bullet );
        bullet.GetComponent<EnemyBullet>().SetSpeed(speed, angle);
    }
    
    /// <summary>
    /// Works like the blue version, using the green prefabs and lists.
    /// </summary>
    public void FireBullet_green(int i, float speed, float angle, Transform tr){
        if( tr == null ) return;
            
        foreach(GameObject obj in list_green[i]){
            if(!obj.activeInHierarchy){
                obj.transform.position = tr.position;
                obj.transform.rotation = tr.rotation;
                
                obj.SetActive(true);
                
                obj.GetComponent<EnemyBullet>().SetSpeed(speed, angle);
                return;
            }
        }
        
        GameObject bullet = Instantiate( green[i], tr.position, tr.rotation ) as GameObject;
        list_green[i].Add( bullet );
        bullet.GetComponent<EnemyBullet>().SetSpeed(speed, angle);
    }
    
    /// <summary>
    /// Works like the blue version, using the orange prefabs and lists.
    /// </summary>
    public void FireBullet_orange(int i, float speed, float angle, Transform tr){
        if( tr == null ) return;
            
        foreach(GameObject obj in list_orange[i]){
            if(!obj.activeInHierarchy){
                obj.transform.position = tr.position;
                obj.transform.rotation = tr.rotation;
                
                obj.SetActive(true);
                
                obj.GetComponent<EnemyBullet>().SetSpeed(speed, angle);
                return;
            }
        }
        
        GameObject bullet = Instantiate( orange[i], tr.position, tr.rotation ) as GameObject;
        list_orange[i].Add( bullet );
        bullet.GetComponent<EnemyBullet>().SetSpeed(speed, angle);
    }
    
    /// <summary>
    /// Places a bomb explosion at tr, reusing an inactive one when one exists. Unlike bullets, it
    /// gets no speed.
    /// </summary>
    public void getBomexp(Transform tr){
        if( tr == null ) return;
            
        foreach(GameObject obj in list_bomexp){
            if(!obj.activeInHierarchy){
                obj.transform.position = tr.position;
                obj.transform.rotation = tr.rotation;
                obj.SetActive(true);
                return;
            }
        }
        
        GameObject exp = Instantiate( bomexp, tr.position, tr.rotation ) as GameObject;
        list_bomexp.Add( exp );
    }
    
    /// <summary>
    /// Loads Resources/Bullet/&lt;path&gt; as a GameObject prefab. The result is null when no such
    /// asset exists.
    /// </summary>
    GameObject LoadBullet (string path)
    {
        return Resources.Load ("Bullet/" + path) as GameObject;
    }
}
