using UnityEngine;

/// <summary>
/// Draws a line of text with one font2 glyph child per character, as ScoreFont does with font3.
/// </summary>
public class SpriteFont : MonoBehaviour {
    const float FONT_SIZE = 0.4f; 
    /// <summary>
    /// ScoreFont's table with ':' added. A space, or any character outside it, gives -1, which
    /// draws nothing.
    /// </summary>
    static string _decode = "ABCDEFGHIJKLMNOPQRSTUVWXYZ×1234567890=:";
    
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
                Vector3 ofs = new Vector3( i * transform.localScale.x * FONT_SIZE, 0f, 0f );
                
                obj = new GameObject( "SystemFont" );
                obj.AddComponent<SystemFont>();
                obj.transform.parent = transform;
                obj.transform.localPosition = ofs;
                obj.transform.localScale = new Vector3( 1f, 1f, 1f );
            }
            
            obj.GetComponent<SystemFont>().SetChar( _decode.IndexOf( str ) );
            
            i++;
        }
        
        // Glyphs left from a longer earlier text are blanked.
        for( ; i < transform.childCount; i++ )
        {
            transform.GetChild( i ).GetComponent<SystemFont>().SetChar( -1 );
        }
    }
}
