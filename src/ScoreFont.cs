/*
 * Draws the Emitter's score every frame as a row of sprite characters. It reuses child objects and
 * instantiates a SpriteChar prefab for each position not yet present. Each child's ScoreChar is
 * set to the character's index in _decode. The Emitter is looked up once in Start, and Update
 * reads its score from it on every frame.
 */
using UnityEngine;

public class ScoreFont : MonoBehaviour {
    const float FONT_SIZE = 0.4f; 
    static string _decode = "ABCDEFGHIJKLMNOPQRSTUVWXYZ×1234567890=";
    
    Emitter emitter;
    
    void Start () {
        emitter = FindObjectOfType <Emitter> ();
    }

    void Update () {
        SetText( emitter.score.ToString() );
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
                // Character i is placed i * localScale.x * 0.4 along x. With scale 2, the second
                // digit (i = 1) sits at x 0.8.
                Vector3 ofs = new Vector3( i * transform.localScale.x * FONT_SIZE, 0f, 0f );
                
                obj = Instantiate( res ) as GameObject;
                obj.transform.parent = transform;
                obj.transform.localPosition = ofs;
                obj.transform.localScale = new Vector3( 1f, 1f, 1f );
            }
            
            // Digits map to 27–36 ('1' is 27, '0' is 36). Any character not in _decode gives -1.
            int c = _decode.IndexOf( str );
            
            ScoreChar sc = obj.GetComponent<ScoreChar>();
            sc.SetChar( c );
            
            i++;
        }
    }
}
