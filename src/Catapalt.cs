/*
 * Detaches the second child from this object and gives it a Rigidbody2D with no gravity, so it
 * flies straight up at 50 units per second.
 */
using UnityEngine;

public class Catapalt : MonoBehaviour
{
    public void Move()
    {
        transform.GetChild(1).gameObject.AddComponent<Rigidbody2D>();
        transform.GetChild(1).gameObject.GetComponent<Rigidbody2D>().gravityScale = 0f;
        transform.GetChild(1).GetComponent<Rigidbody2D>().velocity = Vector2.up * 50f;
        transform.GetChild(1).parent = null;
    }
}
