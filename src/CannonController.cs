/*
 * Rotates the cannon toward the pointer while the left mouse button is held, reading input in
 * Update and applying the rotation in FixedUpdate, after an initial tilt of -50 degrees about z.
 */
using UnityEngine;

public class CannonController : MonoBehaviour
{
    private bool isMouseDown;

    Vector3 _touchDownPos;

    void Start()
    {
        this.transform.Rotate(0, 0, -50.0f);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            this.isMouseDown = true;
        }
        else
        {
            this.isMouseDown = false;
        }
    }

    void FixedUpdate()
    {
        if (this.isMouseDown)
        {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(this.transform.localPosition);
            Vector3 targetPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Pointer positions with world x of at least 7.5 and y of at least 2.3 leave the aim
            // unchanged.
            if (targetPos.x >= 7.5f && targetPos.y >= 2.3f)
            {
                return;
            }

            // Both points are in screen space, so the cannon's up axis points from its projected
            // position toward the pointer.
            Quaternion rotate = Quaternion.LookRotation(Vector3.forward, Input.mousePosition - screenPos);
            this.transform.localRotation = rotate;
        }
    }
}
