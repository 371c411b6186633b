/*
 * Places this object at the top-right corner of the screen at start, using the camera found by the
 * name Main Camera.
 */
using UnityEngine;

public class PositionTrack : MonoBehaviour{
    Camera _mainCamera;

    void Start(){
        GameObject obj = GameObject.Find("Main Camera");
        this._mainCamera = obj.GetComponent<Camera>();

        transform.position = getScreenTopRight();
    }

        Vector3 getScreenTopRight(){
        // Screen point (width, 0) is the bottom-right corner.
        Vector3 screenTop = _mainCamera.ScreenToWorldPoint( new Vector3(Screen.width,0,0) );
        // Y座標を反転して右上の位置にする
        screenTop.Scale( new Vector3(1.0f, -1.0f, 1.0f) );

        return screenTop;
    }
}
