/*
 * Teleports the player between sibling portals. A portal named ending in A sends the player to
 * PortalB, and any other portal sends it to PortalA. On entry it moves the player there, turns its
 * velocity by the exit's z angle, and marks both portals as entered so that the arrival does not
 * warp the player straight back.
 */
using System;
using UnityEngine;

public class Portal : MonoBehaviour{
    public bool isEnter;
    private string toWarpObjName = "Portal";
    private bool isEnterObj;

    // 自類判定
    void Start(){
        if(this.gameObject.name.EndsWith("A")){
            this.toWarpObjName = this.toWarpObjName + "B";
        }else{
            this.toWarpObjName = this.toWarpObjName + "A";
        }
    }

    void FixedUpdate()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        //転送先を取得する
        if(other.name.Equals(GameObject.Find("PlayerPrefab").name) && !this.isEnter){
            // The exit's flag is set before the move, so its OnTriggerEnter2D skips the warp when
            // the player lands inside it.
            var target = this.transform.parent.Find(toWarpObjName);
            target.GetComponent<Portal>().isEnter = true;
            GameObject.Find("PlayerPrefab").GetComponent<Rigidbody2D>().MovePosition(target.transform.position);
            float warpAngle = target.localEulerAngles.z * Mathf.Deg2Rad;
            double warpForceX = Math.Cos(warpAngle);
            double warpForceY = Math.Sin(warpAngle);  
            // Velocity is turned by the exit portal's z angle. At 0 degrees it is kept as it is.
            Vector2 velocity = GameObject.Find("PlayerPrefab").GetComponent<Rigidbody2D>().velocity;
            // Example: at 90 degrees cos is 0 and sin is 1, so velocity (2, 0) becomes (0, 2).
            GameObject.Find("PlayerPrefab").GetComponent<Rigidbody2D>().velocity 
                = new Vector2((float)warpForceX * velocity.x - (float)warpForceY * velocity.y, (float)warpForceY * velocity.x + (float)warpForceX * velocity.y);
            isEnter = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Any object leaving clears the flag, not only the player.
        isEnter = false;
    }
}
