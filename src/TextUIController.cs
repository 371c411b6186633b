/*
 * Fills the clear screen's labels with the cleared stage name and a row of three stars built from
 * GameProperty.star, which GoalController sets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TextUIController : MonoBehaviour
{
    private Text ClearStageName;
    private Text GetStars;
    private GameObject panel;

    void Start()
    {
        // 画面上に表示するステージ名
        ClearStageName = GameObject.Find("StageNameText").GetComponent<Text>();
        ClearStageName.text = GameProperty.instance.currentStageName + " クリア！";
        // 画面上に表示するゲットした★
        GetStars = GameObject.Find("ClearStar").GetComponent<Text>();
        GetStars.text = getStarText(GameProperty.instance.star);

    }

    // ゲットした★のチェック
    private string getStarText(int star)
    {
        // The thresholds also cover out-of-range values: above 3 still shows three filled stars,
        // and 0 or less shows none filled.
        if (star >= 3)
        {
            return "★ ★ ★";
        }
        else if (star >= 2)
        {
            return "★ ★ ☆";
        }
        else if (star >= 1)
        {
            return "★ ☆ ☆";
        }
        else
        {
            return "☆ ☆ ☆";
        }
    }
}
