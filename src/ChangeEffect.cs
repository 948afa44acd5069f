/*
 * Newbg destroys the BackGround-tagged object and the object named gate, then spawns newbg at
 * depth 0.5.
 */
using UnityEngine;

public class ChangeEffect : MonoBehaviour 
{
    public GameObject newbg;

    private void Newbg()
    {
        Destroy(GameObject.FindWithTag("BackGround"));
        Destroy(GameObject.Find("gate"));
        Instantiate(newbg, new Vector3(0f, 0f, 0.5f), Quaternion.identity);
    }
}
