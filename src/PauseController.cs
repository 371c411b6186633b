/*
 * Writes the active scene's name into the stage name text at start. destroyModal closes the pause
 * menu: it restores normal time, flags the player so its next physics step drops pending aim and
 * release input, and destroys the object tagged PauseMenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseController : MonoBehaviour
{
    [SerializeField]
    private GameObject pauseUIPrefab;
    private GameObject pauseUIInstance;
    private Text ClearStageName;

    void Start()
    {
        this.ClearStageName = GameObject.Find("Canvas/StageNameText").GetComponent<Text>();
        this.ClearStageName.text = SceneManager.GetActiveScene().name;
    }

    public void destroyModal()
    {
        Time.timeScale = 1;
        // Without this flag, the tap that closes the menu could be read by PlayerController as a
        // launch.
        GameObject.Find("PlayerPrefab").GetComponent<PlayerController>().isReturnToPause = true;
        Destroy(GameObject.FindGameObjectWithTag("PauseMenu"));
    }

    IEnumerator DelayMethod(float waitTime, System.Action action) {
        yield return new WaitForSeconds(waitTime);
        action();
    }
}
