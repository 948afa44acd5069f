/*
 * An immediate-mode menu whose buttons load scene 1, step STARTSTAGE back or forward, and toggle
 * the DEBUG and ASSIST flags. Button labels are rebuilt from the current values on every OnGUI
 * call.
 */
using UnityEngine;

public class StageSelect : MonoBehaviour {
    void OnGUI()
    {
        if(GUI.Button(new Rect(200f, 200f,100f,100f), "stage" + GameManagerGod.STARTSTAGE.ToString())){
            Application.LoadLevel( 1 );
        }
        if(GUI.Button(new Rect(0f, 200f,100f,100f), "back")){
            // From stage 1, back wraps to MAXSTAGE.
            if(GameManagerGod.STARTSTAGE-1 > 0){
                GameManagerGod.STARTSTAGE--;
            }else{
                GameManagerGod.STARTSTAGE = GameManagerGod.MAXSTAGE;
            }
        }
        if(GUI.Button(new Rect(400f, 200f,100f,100f), "next")){
            // From MAXSTAGE, next wraps to 1.
            if(GameManagerGod.STARTSTAGE+1 <= GameManagerGod.MAXSTAGE){
                GameManagerGod.STARTSTAGE++;
            }else{
                GameManagerGod.STARTSTAGE = 1;
            }
        }
        
        if(GUI.Button(new Rect(600f, 200f, 200f,100f), "DEBUG : " + GameManagerGod.DEBUG.ToString())){
            GameManagerGod.DEBUG = !GameManagerGod.DEBUG;
        }
        
        if(GUI.Button(new Rect(0f, 400f, 100f,100f), "ASSIST : " + GameManagerGod.ASSIST.ToString())){
            GameManagerGod.ASSIST = !GameManagerGod.ASSIST;
        }
    }
}
