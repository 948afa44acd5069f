/*
 * Loads saved progress before the title scene starts and hides the mouse cursor. Return toggles
 * full screen and Escape quits. save.dat, in the working directory, holds three 32-bit integers in
 * this order: the highest stage, the assist high score and the original high score.
 */
using UnityEngine;
using System.IO;

public class Title : MonoBehaviour {
    void Awake(){
        // Without a save file, the GameManagerGod values stay as they were.
        if( File.Exists("save.dat") )
        {
            FileStream fs = new FileStream("save.dat", FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(fs);
            if( reader != null )
            {
                GameManagerGod.MAXSTAGE = reader.ReadInt32();
                GameManagerGod.HISCORE_ASSIST = reader.ReadInt32();
                GameManagerGod.HISCORE_ORIGINAL = reader.ReadInt32();
                Debug.Log("ASSIST : " + GameManagerGod.HISCORE_ASSIST.ToString());
                Debug.Log("ORIGINAL : " + GameManagerGod.HISCORE_ORIGINAL.ToString());
                reader.Close();
            }
        }
    }
    void Start(){
        Cursor.visible = false;
    }
    void Update () {
        if(Input.GetKeyDown(KeyCode.Return))
        {
            GameManagerGod.SetFullScreen();
        }
        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
            Application.Quit();
        }
    }
}
