/*
 * Bounces any colliding body by adding an impulse of its relative velocity, scaled by boundlevel
 * and reflected about the contact normal, and plays a random clip when the player hits.
 */
using UnityEngine;

public class BoundController : MonoBehaviour
{
    [SerializeField, Range(0.1f, 2.0f)]
    private float boundlevel;

    [SerializeField]
    private AudioClip[] sounds;

    //当たり判定
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.name.Equals(GameObject.Find("PlayerPrefab").name))
        {
            GetComponent<AudioSource>().PlayOneShot(sounds[Random.Range(0, sounds.Length)]);
        }
        // Applies to every colliding body with a Rigidbody2D, not only the player.
        other.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.Reflect(other.relativeVelocity * boundlevel, other.contacts[0].normal), ForceMode2D.Impulse);
    }
}
