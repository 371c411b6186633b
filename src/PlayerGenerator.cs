/*
 * Keeps a player in the scene: each frame, if no object is tagged Player, it spawns one. PlayerGen
 * does nothing while a PlayerPrefab is already a child of Axis/Cannon. Otherwise it instantiates
 * the prefab at the cannon as its child.
 */
using UnityEngine;

public class PlayerGenerator : MonoBehaviour {

    public GameObject PlayerPrefab;

    // Update is called once per frame
    void Update(){
        // プレイヤーが生成されているかを確認して
        // 生成されていなかったら、生成する。     
        if(GameObject.FindGameObjectsWithTag("Player").Length == 0){
            PlayerGen();
        }
    }

    public void PlayerGen(){
        try{ if(GameObject.Find("Axis/Cannon/PlayerPrefab") != null) return;}catch{}
        var cannonParent = GameObject.Find("Axis/Cannon");
        var genPlayer = Instantiate(PlayerPrefab);
        // Renaming drops the "(Clone)" suffix that Instantiate adds, because other scripts look
        // the player up by the name PlayerPrefab.
        genPlayer.name = PlayerPrefab.name;
        genPlayer.transform.parent = cannonParent.transform;
        genPlayer.transform.position = cannonParent.transform.position;
    }
}
