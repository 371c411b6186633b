/*
 * Handles UI buttons that load scenes, each guarded by a per-component counter so one component
 * starts at most one navigation. Before loading, handlers write to the shared GameProperty:
 * prevSceneName for the back button, currentStageName for stage buttons, and isReward cleared on
 * title and retry. Retry plays the button's clip and reloads the current stage once the clip's
 * length has passed in real time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonController : MonoBehaviour
{
    /// <summary>
    /// Counts accepted clicks; only Start sets it back to 0, so after the first accepted click
    /// every later call on this component returns early.
    /// </summary>
    private int isClicked;

    void Start()
    {
        this.isClicked = 0;
    }

    //入力された文字列のシーンに遷移する
    public void GoTo(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    // 押されたボタンによって処理を分ける
    public void GoToTitle()
    {
        if (IsClicked())
        {
            return;
        }

        // Restores normal speed so the next scene does not keep a changed time scale.
        if(Time.timeScale != 1.0f)
        {
            Time.timeScale = 1.0f;
        }
        GameProperty.instance.isReward = false;
        GoTo("Title");
    }

    public void GoToNextStage()
    {
        if (IsClicked())
        {
            return;
        }
        GoTo(GameProperty.instance.nextStageName);
    }

    public void RetryStage()
    {
        if (IsClicked())
        {
            return;
        }
        GameProperty.instance.isReward = false;
        GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
        StartCoroutine(WaitMethod((GetComponent<AudioSource>().clip.length)));
    }

    //stageSelectController.csの各ステージボタンの処理
    public void GoToStageSelect()
    {
        if (IsClicked())
        {
            return;
        }
        GameProperty.instance.prevSceneName = SceneManager.GetActiveScene().name;
        GoTo("StageSelect");
    }

    public void GoToUniformSelect()
    {
        if (IsClicked())
        {
            return;
        }
        GameProperty.instance.prevSceneName = SceneManager.GetActiveScene().name;
        GoTo("UniformSelect");
    }

    public void GoToPrevScene()
    {
        if (IsClicked())
        {
            return;
        }

        // Returning from GameOver leads to Title instead of back to GameOver.
        if (GameProperty.instance.prevSceneName.Equals("GameOver"))
        {
            GoTo("Title");
            return;
        }
        GoTo(GameProperty.instance.prevSceneName);
    }

    //stageSelectControllerの処理
    public void GoToButtonTextScene(GameObject obj)
    {
        //再入力対策
        if (IsClicked())
        {
            return;
        }

        // A button Text of "2-5" loads the scene "Stage2-5" and stores that name as the current
        // stage.
        string stageNo = "Stage" + obj.GetComponent<Text>().text;
        GameProperty.instance.currentStageName = "Stage" + obj.GetComponent<Text>().text;

        GoTo(stageNo);
    }

    private IEnumerator WaitMethod(float time)
    {
        // Real time is measured so the wait still ends when Time.timeScale is 0.
        var waitTime = Time.realtimeSinceStartup + time;
        yield return new WaitWhile(() => Time.realtimeSinceStartup < waitTime);

        // The stage is reloaded with normal time scale.
        if(Time.timeScale != 1.0f)
        {
            Time.timeScale = 1.0f;
        }

        GoTo(GameProperty.instance.currentStageName);
    }

    private bool IsClicked()
    {

        if (this.isClicked > 0)
        {
            return true;
        }
        this.isClicked++;

        return false;
    }
}
