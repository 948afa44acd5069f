/*
 * On start, shows the first child in assist mode or the second child otherwise, and hides the
 * other one.
 */
using UnityEngine;

public class ModeGUI : MonoBehaviour {
    void Start()
    {
        if(GameManagerGod.ASSIST){
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(false);
        }else{
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
        }
    }
}
