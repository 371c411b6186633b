/*
 * Restarts the current stage through a reward ad. It zeroes the fire count, pauses the BGM, shows
 * the ad with the banner hidden, sets the reward flag and reloads the stage by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RewardRetryController : MonoBehaviour{
    public void GotoRewardAndRetry(){
        GameProperty.instance.fireCount = 0;
        GameObject.Find("BGM").GetComponent<AudioSource>().Pause();
        AdMobManager.instance.bannerView.Hide();
        AdMobManager.instance.Show(() => {});
        // ShotGuideLineSimulator.Start reads this flag in the reloaded scene and doubles the
        // preview length.
        GameProperty.instance.isReward = true;
        AdMobManager.instance.bannerView.Show();
        SceneManager.LoadScene(GameProperty.instance.currentStageName);
    }
}
