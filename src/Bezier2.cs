using UnityEngine;

public class Bezier2 : MonoBehaviour {
    public Vector3 end;
    public Vector3 controler;

    Vector3 start;

    float t;

    // Use this for initialization
    void Start () {
        start = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        t += Time.deltaTime;
        // t counts real seconds, so the curve always takes one second and the object is destroyed
        // once t goes past 1.
        if (t > 1)
        {
            Destroy(this.gameObject);
        }
        else
        {
            // Quadratic Bezier: at t = 0.5 the point is 0.25 start + 0.5 controler + 0.25 end.
            transform.position = Mathf.Pow(1 - t, 2) * start + 2 * (1 - t) * t * controler + t * t * end;
        }
	}
}
