/*
 * Scales the object to twice the world position of the viewport's top-right corner, as seen by the
 * main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundController : MonoBehaviour
{

    void Start()
    {
        Vector2 screenSize = Camera.main.ViewportToWorldPoint(new Vector2(1, 1)) * 2;
        transform.localScale = screenSize;
    }
}
