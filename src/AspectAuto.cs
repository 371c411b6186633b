/*
 * Scales the sprite so it exactly covers the main orthographic camera's view, then centers it on
 * the camera's x and y at z 0, once in Awake.
 */
using UnityEngine;

public class AspectAuto : MonoBehaviour
{
    void Awake()
    {
        SpriteRenderer spr = GetComponent<SpriteRenderer>();
        float wh = Camera.main.orthographicSize * 2f;         // Cameraの高さ
        float ww = (wh / Screen.height) * Screen.width;       // Cameraの幅
        float sw = spr.sprite.bounds.size.x;                  // 元画像のサイズ x
        float sh = spr.sprite.bounds.size.y;                  // 元画像のサイズ y
        transform.localScale = new Vector3((ww / sw), (wh / sh));
        var position = Camera.main.transform.position;
        position.z = 0;
        transform.position = position;
    }
}
