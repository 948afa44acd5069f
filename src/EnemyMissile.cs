/*
 * Launches a missile along its negative local up axis, emitting pooled smog and accelerating until
 * its speed reaches speed.
 */
using UnityEngine;

public class EnemyMissile : Small {
    float t = 0;
    public float speed;
    Pool_effect pool;
    // Use this for initialization
    void Start () {
        base.Start();
        pool = Pool_effect.Instance;
        GetComponent<Rigidbody2D>().velocity = transform.up * -1;
    }
    void FixedUpdate()
    {
        t += Time.fixedDeltaTime;
        // This emits smog roughly every 0.02 seconds of physics time.
        if (t > 0.02)
        {
            pool.Get_smog(transform);
            t = 0;
        }
        // Speed is checked before adding, so one step can overshoot speed slightly.
        if (GetComponent<Rigidbody2D>().velocity.magnitude < speed)
            GetComponent<Rigidbody2D>().velocity += (Vector2)transform.up * -2 * Time.deltaTime * speed;
    }
}
