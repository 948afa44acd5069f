/*
 * Sends this item downward at two units per second; GetEffect spawns the effect prefab and
 * destroys the item.
 */
using UnityEngine;

public class BomItem : MonoBehaviour {
    public GameObject effect;
	void Start () {
        GetComponent<Rigidbody2D>().velocity = Vector2.up * -2;
	}
    public void GetEffect()
    {
        Instantiate(effect, transform.position, Quaternion.identity);
        Destroy(this.gameObject);
    }
}
