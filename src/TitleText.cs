/*
 * Blinks this object's child sprites every 0.2 seconds until Fire1 is pressed. It then plays a
 * sound, stops the blinking with the sprites shown, and loads scene 1 after 0.7 seconds.
 */
using UnityEngine;
using System.Collections;

public class TitleText : MonoBehaviour {
    bool flag = true;
    
    SoundPlayer se;
    
    void Start () {
        StartCoroutine("Blink");
        se = SoundPlayer.Instance;
    }

    void Update () {
        // Clearing flag makes the press act only once.
        if (flag && Input.GetButtonDown("Fire1")){
            flag = false;
            se.playSE("title");
            StartCoroutine("Load");
        }
    }
    
    IEnumerator Blink(){
        while (true){
            yield return new WaitForSeconds(0.2f);
            foreach (Transform tr in transform){
                tr.GetComponent<SpriteRenderer>().enabled = false;
            }
            yield return new WaitForSeconds(0.2f);
            foreach (Transform tr in transform){
                tr.GetComponent<SpriteRenderer>().enabled = true;
            }
        }
    }
    
    IEnumerator Load(){
        // Stopping by name works because Blink was started by name. The sprites are then
        // re-enabled in case Blink stopped while they were hidden.
        StopCoroutine("Blink");
        foreach (Transform tr in transform){
            tr.GetComponent<SpriteRenderer>().enabled = true;
        }
        yield return new WaitForSeconds(0.7f);
        Application.LoadLevel(1);
    }
}
