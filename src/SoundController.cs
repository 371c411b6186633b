/*
 * Plays one randomly chosen clip from sounds once, when the object starts.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] sounds;

    // 大砲発射時の効果音
    void Start()
    {
        // The integer Random.Range excludes its upper bound, so any index from 0 to sounds.Length
        // - 1 can be picked.
        GetComponent<AudioSource>().PlayOneShot(sounds[Random.Range(0, sounds.Length)]);
    }
}
