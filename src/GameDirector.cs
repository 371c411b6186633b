/*
 * Tracks the stage's remaining lives and shows them in the LifeText label. On Start it records the
 * active scene and the starting life in GameProperty, which GoalController uses for the star
 * rating. Each LifeDecrement, called when the player is destroyed, lowers life and resets the
 * player's fire trigger; going below zero loads GameOver.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameDirector : MonoBehaviour
{
    private static string LIFE_TEXT_OBJECT_PATH = "Icon/LifeText";
    private static string GAMEOVER_SCENE_NAME = "GameOver";

    private GameObject lifeText;

    public int life = 10;

    [System.NonSerialized]
    public bool decrementTrue;     // 死についてRay判定を行ったかのフラグ値
    [System.NonSerialized]
    public bool isGoal;    // ゴールに到達したのフラグ値

    // Use this for initialization
    void Start()
    {
        this.lifeText = GameObject.Find(LIFE_TEXT_OBJECT_PATH);
        this.lifeText.GetComponent<Text>().text = "× " + this.life.ToString();

        //key:ステージ情報の更新
        try
        {
            string sceneName = SceneManager.GetActiveScene().name;
            GameProperty.instance.currentStageName = sceneName;
            GameProperty.instance.currentStageLife = this.life;
        }
        catch
        {
        }
    }

    public void LifeDecrement()
    {
        // ゴールしていたら
        if (this.decrementTrue || this.isGoal)
        {
            return;
        }

        // 超えたら
        this.life--;
        // Life 0 is still playable: from 10 lives the eleventh loss ends the game.
        if (this.life == -1)
        {
            GameProperty.instance.isReward = false;
            SceneManager.LoadScene(GAMEOVER_SCENE_NAME);
            return;
        }

        this.lifeText.GetComponent<Text>().text = "× " + this.life.ToString();

        GameObject.Find("PlayerPrefab").GetComponent<PlayerController>().ResetFireTrigger();
    }


}
