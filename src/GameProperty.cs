/*
 * Holds state shared across scenes in one persistent instance: stage and scene names for
 * navigation, starting life and earned stars for the clear screen, a fire count for ads, and
 * reward and close flags. The first Awake claims the instance, and any later copy destroys itself.
 */
using UnityEngine;

public class GameProperty : MonoBehaviour
{
    public static GameProperty instance;

    public string currentStageName;
    public string nextStageName;
    public string prevSceneName = "";
    public int currentStageLife;
    public int star;
    public int fireCount;

    public bool isReward;
    public bool isClose;

    void Awake()
    {
        // メンバのインスタンスをゲーム全体で共有する
        if (instance == null)
        {
            // シーン遷移時にメンバ変数を削除しない
            instance = this; DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

}
