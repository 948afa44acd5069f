/*
 * Shows character number idx by picking the sprite named font2_<idx> from Resources/Sprite/font2.
 * A SpriteRenderer is added first if the object has none, and the renderer is put on the GUI
 * sorting layer.
 */
using UnityEngine;

public class SystemFont : MonoBehaviour
{
    public void SetChar( int idx ){
        string name = "font2_" + idx;
        SpriteRenderer sr;
        if( GetComponent<SpriteRenderer>() == null )
        {
            sr = gameObject.AddComponent<SpriteRenderer>();
        }
        else
        {
            sr = GetComponent<SpriteRenderer>();
        }
        Sprite[] spriteTable = Resources.LoadAll<Sprite>("Sprite/font2");
        // An idx with no matching sprite leaves the renderer with a null sprite.
        Sprite sprite = System.Array.Find<Sprite>(spriteTable, s => s.name.Equals(name));
        sr.sprite = sprite;
        sr.sortingLayerName = "GUI";
    }
}
