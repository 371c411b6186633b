/*
 * On the player's contact with the goal, rates the clear by the lives left, saves progress to the
 * database and loads the Clear scene after 0.9 seconds. It first sets isGoal on GameDirector and
 * on the stop counter. It then updates the stage row, moves the next-stage flag, stores the next
 * scene name and refreshes the star total, in that order.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using System.Collections;


public class GoalController : MonoBehaviour
{
    GameObject director;

    void Start()
    {
        director = GameObject.Find("GameDirector");
    }

    void OnCollisionEnter2D(Collision2D other)
    {

        //鉄球はゴールへ衝突させないように
        if (other.collider.name.Equals("Ball"))
        {
            return;
        }

        //当たっているオブジェクトがあれば
        if (GameObject.Find("PlayerPrefab").GetComponent<PlayerController>().colObjName.Count > 0)
        {
            return;
        }

        //ゴール時の処理
        GameObject.Find("GameDirector").GetComponent<GameDirector>().isGoal = true;
        GameObject.Find("Axis/Cannon/Canvas/StopCountText").GetComponent<StopCountController>().isGoal = true;

        //残機からスター評価を実施 0.8＜ost★★★ 0.5＜ost★★☆ ost★☆☆
        var paramStarNo = director.GetComponent<GameDirector>().life / (float)GameProperty.instance.currentStageLife;
        if (paramStarNo >= 0.8f)
        {
            GameProperty.instance.star = 3;
        }
        else if (paramStarNo >= 0.5f)
        {
            GameProperty.instance.star = 2;
        }
        else
        {
            GameProperty.instance.star = 1;
        }
        GameProperty.instance.isReward = false;

        //クリアしたいstageのlv-no情報の抽出
        string stageInfos = SceneManager.GetActiveScene().name;
        // Scene names take the form "StageL-N", so "Stage2-7" splits into level "2" and number
        // "7".
        string stageLevel = stageInfos.Split('-')[0].Replace("Stage", "");
        string stageNo = stageInfos.Split('-')[1];
        var stageTable = DBAccess.SelectCurrentStageInfo(stageLevel, stageNo);
        bool clearFlg = (int)stageTable["ClearFlg"] == 1;
        int starCount = (int)stageTable["Star"];
        bool NextStageFlg = (int)stageTable["NextStageFlg"] == 1;

        //初回もしくはスターの取得数が多い場合は、クリア情報を更新
        if (!clearFlg || (clearFlg && starCount < GameProperty.instance.star))
        {
            DBAccess.UpdateClearInfo(stageLevel, stageNo, GameProperty.instance.star);
        }

        //nextステージフラグの更新
        if (NextStageFlg)
        {
            string nextLevel = ((int)stageTable["NextLevel"]).ToString();
            string nextNo = ((int)stageTable["NextNo"]).ToString();
            DBAccess.UpdateNextStage(nextLevel, nextNo);
        }

        //遷移先のステージ名を算出
        GameProperty.instance.nextStageName = "Stage" + DBAccess.getNextStage(stageLevel, stageNo);

        //ゲットスターの情報を更新
        DBAccess.UpdateTotalStar();

        //key:プレイヤーの移動停止
        GameObject.Find("PlayerPrefab").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;

        //key:0.9秒後にシーン遷移
        StartCoroutine(DelayMethod(0.9f, () =>
        {
            SceneManager.LoadScene("Clear");
        }));
    }
    private IEnumerator DelayMethod(float waitTime, System.Action action)
    {
        // WaitForSeconds uses scaled time, so the transition waits longer while Time.timeScale is
        // below 1.
        yield return new WaitForSeconds(waitTime);
        action();
    }
}
