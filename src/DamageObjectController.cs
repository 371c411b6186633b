/*
 * When the player hits this object, plays a sound, destroys the player, asks PlayerGenerator for a
 * new one and takes a life through GameDirector.
 */
using UnityEngine;

public class DamageObjectController : MonoBehaviour
{
    [SerializeField]
    private AudioClip sounds;
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.name.Equals(GameObject.Find("PlayerPrefab").name))
        {
            GetComponent<AudioSource>().PlayOneShot(sounds);
            DestroyObject();
        }
    }

    //プレイヤーを破棄して再生成
    private void DestroyObject()
    {
        GameObject generator = GameObject.Find("PlayerGenerator");
        GameObject player = GameObject.Find("PlayerPrefab");
        // Destroy takes effect only at the end of the frame, so the old player still exists while
        // the following calls run.
        Destroy(player);
        generator.GetComponent<PlayerGenerator>().PlayerGen();
        GameObject.Find("GameDirector").GetComponent<GameDirector>().LifeDecrement();
    }
}
