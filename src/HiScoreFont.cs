/*
 * Draws GameManagerGod.HISCORE every frame as a row of sprite characters. Each character reuses
 * the child at its position, or a new SpriteChar prefab is instantiated when that child does not
 * exist yet. Each child's ScoreChar gets the character's index in _decode. Children past the
 * text's length are not touched.
 */
using UnityEngine;

public class HiScoreFont : MonoBehaviour
{
    const float FONT_SIZE = 0.4f; 
    
    static string _decode = "ABCDEFGHIJKLMNOPQRSTUVWXYZ×1234567890=";

    void Update ()
    {
        SetText( GameManagerGod.HISCORE.ToString() );
    }
    
    public void SetText( string text )
    {
        int i = 0;
        
        foreach( char str in text )
        {
            GameObject obj = null;
            
            if( i < transform.childCount )
            {
                obj = transform.GetChild( i ).gameObject;
            }
            else
            {
                GameObject res = Resources.Load( "Sprite/SpriteChar" ) as GameObject;
                // Character i is placed i * localScale.x * 0.4 along x. With scale 1, the third
                // character (i = 2) sits at x 0.8.
                Vector3 ofs = new Vector3( i * transform.localScale.x * FONT_SIZE, 0f, 0f );
                
                obj = Instantiate( res ) as GameObject;
                obj.transform.parent = transform;
                obj.transform.localPosition = ofs;
                obj.transform.localScale = new Vector3( 1f, 1f, 1f );
            }
            
            // Digits map to 27–36 ('1' is 27, '0' is 36). A character missing from _decode gives
            // -1.
            int c = _decode.IndexOf( str );
            
            ScoreChar sc = obj.GetComponent<ScoreChar>();
            sc.SetChar( c );
            
            i++;
        }
    }
}
