/*
 * Shows character number idx by picking the sprite named font3_<idx> from Resources/Sprite/font3.
 * A SpriteRenderer is added first if the object has none, and the renderer is put on the GUI
 * sorting layer.
 */
using UnityEngine;

public class ScoreChar : MonoBehaviour
{
    public void SetChar( int idx ){
        string name = "font3_" + idx;
        SpriteRenderer sr;
        if( GetComponent<SpriteRenderer>() == null )
        {
            sr = gameObject.AddComponent<SpriteRenderer>();
        }
        else
        {
            sr = GetComponent<SpriteRenderer>();
        }
        Sprite[] spriteTable = Resources.LoadAll<Sprite>("Sprite/font3");
        // For idx -1 no sprite matches, so the sprite becomes null.
        Sprite sprite = System.Array.Find<Sprite>(spriteTable, s => s.name.Equals(name));
        sr.sprite = sprite;
        sr.sortingLayerName = "GUI";
    }
}
