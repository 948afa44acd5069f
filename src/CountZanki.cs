/*
 * Each frame, shows as many children as the Emitter's zanki value and hides the rest. The Emitter
 * is looked up once in Start.
 */
using UnityEngine;

public class CountZanki : MonoBehaviour {
    private Emitter emitter;

    void Start()
    {
        emitter = FindObjectOfType <Emitter> ();
    }

    void Update () {
        for(int i=0; i<transform.childCount; i++){
            if(i+1 <= emitter.zanki){
                transform.GetChild(i).gameObject.SetActive(true);
            }else{
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
