/*
 * Spawns max copies of the enemy prefab at this transform, waiting interbal seconds after each,
 * then destroys the spawner.
 */
using UnityEngine;
using System.Collections;

public class EnemyInstance : MonoBehaviour {
    public GameObject enemy;
    public float interbal;
    public int max;
    IEnumerator Start()
    {
        // With max zero or negative, nothing spawns.
        for(int i = 0; i < max; i++)
        {
            Instantiate(enemy, transform.position, transform.rotation);
            yield return new WaitForSeconds(interbal);
        }
        Destroy(gameObject);
    }
    void Update () {
	
	}
}
