/*
 * Scales the sprite so it covers the main orthographic camera's view and moves it to the camera's
 * x and y at z 0.
 */
using UnityEngine;

public class FullScreenSprite : MonoBehaviour
{
    void FillScreen()
    {
        // SpriteのRendererを取得
        SpriteRenderer sr = GetComponent<SpriteRenderer>();

        float wh = Camera.main.orthographicSize * 2f;         // Cameraの高さ
        // Width follows from the aspect ratio: orthographic size 5 gives a height of 10, and a
        // 1920x1080 screen then gives 10 / 1080 * 1920, about 17.78.
        float ww = (wh / Screen.height) * Screen.width;       // Cameraの幅
        float sw = sr.sprite.bounds.size.x;                   // 元画像のサイズ x
        float sh = sr.sprite.bounds.size.y;                   // 元画像のサイズ y

        //! localScale += Cameraの幅、高さ / 元画像のサイズ
        transform.localScale = new Vector3((ww / sw), (wh / sh));

        var position = Camera.main.transform.position;

        // Zeroing z keeps the sprite at depth 0 rather than at the camera's depth.
        position.z = 0;
        transform.position = position;
    }
}
