/*
 * On start, spawns cloud at y 6.5 and waits 2 seconds. It then replaces the BackGround-tagged
 * object with city at depth 0.5 and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChangeFromForest : MonoBehaviour {
    public GameObject cloud;
    public GameObject city;

    private IEnumerator Start()
    {
        Instantiate(cloud, new Vector3(0f, 6.5f, 0f), Quaternion.identity);
        yield return new WaitForSeconds(2f);
        Destroy(GameObject.FindWithTag("BackGround"));
        Instantiate(city, new Vector3(0f, 0f, 0.5f), Quaternion.identity);
        Destroy(gameObject);
    }
}
