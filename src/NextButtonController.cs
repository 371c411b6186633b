/*
 * Leaves a cleared stage. Once the shared fireCount has reached 10, it resets the count, pauses
 * the BGM and requests a rewarded ad with the banner hidden. It then loads the next stage, or
 * Title after Stage5-20.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NextButtonController : MonoBehaviour
{
    void Start()
    {     
    }

    // ステージ進行ボタンをクリックした時の処理
    private void GotoNext()
    {
        //10回に1回の確率で広告出す
        if( GameProperty.instance.fireCount >= 10)
        {
            GameProperty.instance.fireCount = 0;
            GameObject.Find("BGM").GetComponent<AudioSource>().Pause();
            AdMobManager.instance.bannerView.Hide();
            // Show plays the ad only if one is loaded, and the banner is shown again as soon as
            // the call returns.
            AdMobManager.instance.Show(() => { Next(); } );
            AdMobManager.instance.bannerView.Show();
        }
        if(GameProperty.instance.currentStageName.Equals("Stage5-20"))
        {
            //最終ステージはタイトルへ戻る
            SceneManager.LoadScene("Title");
        }
        else
        {
            SceneManager.LoadScene(GameProperty.instance.nextStageName);
        }
    }

    private void Next()
    {
    }
}
