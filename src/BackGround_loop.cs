using UnityEngine;

//背景のループスクロール
public class BackGround_loop : MonoBehaviour 
{
    public Vector2 speed;  //スクロール速度
    public Vector2 offset; //テクスチャのずらし量

    private void Update()
    {
        // The scroll is a texture offset kept within 0..1; a position on the background is
        // offset * -10, so one repeat of the texture is 10 units.
        offset += speed * Time.deltaTime;
        offset.x = Mathf.Repeat(offset.x, 1f);
        offset.y = Mathf.Repeat(offset.y, 1f);
        GetComponent<Renderer>().material.mainTextureOffset = offset;
    }
}
