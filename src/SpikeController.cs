/*
 * Makes a spike fatal to the player. When a collider with the current player's name hits it, it
 * plays a sound, destroys the player, asks PlayerGenerator for a new one and takes a life through
 * GameDirector.
 */
using UnityEngine;

public class SpikeController : MonoBehaviour {
    [SerializeField]
    private AudioClip sounds;

    void OnCollisionEnter2D(Collision2D other)
    {
        // The collider's name is compared with the name of the object found as PlayerPrefab, so
        // any collider with that name counts as the player.
        if(other.collider.name.Equals(GameObject.Find("PlayerPrefab").name)){
            this.GetComponent<AudioSource>().PlayOneShot(sounds);
            DestroyObject();
        }
    }

    void DestroyObject()
    {
        // プレイヤー生成クラスを検索する
        GameObject playerGen = GameObject.Find("PlayerGenerator");
        // プレイヤーを破壊
        Destroy(GameObject.Find("PlayerPrefab"));
        // プレイヤー生成メソッドを呼び出す（プレイヤーを生成する）
        playerGen.GetComponent<PlayerGenerator>().PlayerGen();
        // ライフを減らすメソッドを呼び出す
        GameObject.Find("GameDirector").GetComponent<GameDirector>()
            .LifeDecrement();
    }
}
