/*
 * Scales the main camera's orthographic size by the design ratio divided by the device's
 * width-to-height ratio. A device ratio half the design ratio doubles the size.
 */
using UnityEngine;

public class bak_AspectAuto : MonoBehaviour
{
    void Awake()
    {
        //デバイスサイズの取得
        var deviceWidth = Screen.width;
        var deviceHeight = Screen.height;

        // デザイン時の比率
        float designRatio = 1.7786666f;
        // ビューポートサイズ = (デバイスサイズ / デザイン時のサイズ)
        var viewPortSize = ((float)deviceWidth / (float)deviceHeight) / designRatio;

        Camera cam = Camera.main;
        var size = cam.orthographicSize;
        var value = 1.0f / viewPortSize;

        cam.orthographicSize = size * value;
    }
}
