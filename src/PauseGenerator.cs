/*
 * Toggles the pause menu: one call creates it from the prefab and freezes time with timeScale 0,
 * and the next destroys it and sets timeScale back to 1.
 */
using UnityEngine;

public class PauseGenerator : MonoBehaviour
{
    [SerializeField]
    private GameObject pauseUIPrefab;
    private GameObject pauseUIInstance;

    public void ActivePauseModal()
    {
        if(pauseUIInstance == null){
            pauseUIInstance = GameObject.Instantiate(pauseUIPrefab);
            Time.timeScale = 0;
        }else{
            GameObject.Destroy(pauseUIInstance);
            Time.timeScale = 1;
        }
    }
}
