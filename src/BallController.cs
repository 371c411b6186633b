/*
 * Records on the ball the name of the first collider or trigger of interest it touches, and turns
 * the ball by an angle taken from its own position.
 */
using UnityEngine;

public class BallController : MonoBehaviour
{

    // 侵入したポータルの名前を記録する
    public string hitObjName;

    void Update()
    {
        // The position's coordinates are used as Euler angles, so the rotation follows where the
        // ball is; at (90, 0, 0) it is turned 90 degrees about x.
        this.gameObject.transform.rotation = Quaternion.Euler(transform.position);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Only the first hit is kept: once hitObjName is set, later contacts leave it unchanged.
        if (string.IsNullOrEmpty(hitObjName))
        {
            //鉄球、ゴール位置、キラーベース、キラーにあたった時
            if (other.collider.name.Equals("SpikeBallPrefab") ||
            other.collider.name.Equals("GoalPrefab") ||
            other.collider.name.Equals("KillerBase") ||
            other.collider.name.Equals("Killer"))
            {
                hitObjName = other.collider.name;
            }

            //ポータルへの侵入
            if(other.collider.name.StartsWith("Portal") || other.collider.name.StartsWith("RotateBar"))
            {
                hitObjName = other.collider.name;
            }
        }
    }

    //トリガーへの侵入記録
    void OnTriggerEnter2D(Collider2D other)
    {
        if(string.IsNullOrEmpty(hitObjName))
        {
            if (other.name.StartsWith("Portal"))
            {
                hitObjName = other.name;
            }
        }
    }

}
