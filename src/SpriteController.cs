/*
 * Drives the level buttons of the stage select screen and the stage buttons they control. Clicking
 * a level button whose sprite name ends with "_nonSelect" gives it the selected sprite, redraws
 * the twenty stage buttons for that level from DBAccess, and resets the other level buttons to
 * their own non-selected sprites. InitSprite, called from StageSelectInit, puts the non-selected
 * sprite on a button. Each instance caches its Image in Start, and ChangeToSprite and InitSprite
 * rely on that cache.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteController : MonoBehaviour
{
    private static string LEVEL_BUTTON_1 = "Level1Button";
    private static string LEVEL_BUTTON_2 = "Level2Button";
    private static string LEVEL_BUTTON_3 = "Level3Button";
    private static string LEVEL_BUTTON_4 = "Level4Button";
    private static string LEVEL_BUTTON_5 = "Level5Button";

    Image image;
    [SerializeField]
    Sprite SelectSprite;

    [SerializeField]
    Sprite nonSelectSprite;

    [SerializeField]
    Sprite backGround;

    // Start is called before the first frame update
    void Start()
    {
        image = gameObject.GetComponent<Image>();
    }

    /// <summary>
    /// 設定ボタンの背景変更
    /// </summary>
    public void ChangeToSprite()
    {
        string thisName = gameObject.name;
        string imageName = image.sprite.name;

        if (imageName.EndsWith("Lock"))
        {
            return;
        }

        if (imageName.EndsWith("_nonSelect"))
        {
            image.sprite = SelectSprite;

            // Strips "Button" and "Level" from the object name, so "Level3Button" gives 3; a name
            // in another pattern makes int.Parse throw.
            int level = int.Parse(thisName.Replace("Button", "").Replace("Level", ""));

            StageButtonChange(level);

            // The clicked button is skipped so it keeps the sprite just set; each other button
            // reverts unless its sprite is locked.
            if (!LEVEL_BUTTON_1.Equals(thisName))
            {
                ChangeToNonSelectSprite(LEVEL_BUTTON_1);
            }
            if (!LEVEL_BUTTON_2.Equals(thisName))
            {
                ChangeToNonSelectSprite(LEVEL_BUTTON_2);
            }
            if (!LEVEL_BUTTON_3.Equals(thisName))
            {
                ChangeToNonSelectSprite(LEVEL_BUTTON_3);
            }
            if (!LEVEL_BUTTON_4.Equals(thisName))
            {
                ChangeToNonSelectSprite(LEVEL_BUTTON_4);
            }
            if (!LEVEL_BUTTON_5.Equals(thisName))
            {
                ChangeToNonSelectSprite(LEVEL_BUTTON_5);
            }

            // The scene's BackGround object takes the background sprite assigned to the clicked
            // button.
            GameObject.Find("BackGround").GetComponent<SpriteRenderer>().sprite = backGround;
        }
    }

    /// <summary>
    /// 設定ボタンの初期化
    /// </summary>
    public void InitSprite()
    {
        image.sprite = nonSelectSprite;
    }

    public void StageButtonChange(int level)
    {
        List<DBAccess.StageDetail> stageDetails = DBAccess.stageDetails(level);

        // DBのステージ詳細情報からボタンを色を判断する
        for (int i = 0; i < 20; i++)
        {
            int stageNo = i + 1;
            // ボタンを捜索する
            GameObject stageButton = GameObject.Find("Stage" + stageNo + "Button");

            DBAccess.StageDetail stageDetail = stageDetails[i];

            // Each button starts in this color; only the not-cleared branch below changes it,
            // restoring it when the next-stage flag is set.
            stageButton.GetComponent<Image>().color = new Color(144f / 255f, 177f / 255f, 131f / 255f, 255f / 255f);

            // ボタンの子要素を取得する
            foreach (Transform child in stageButton.GetComponentsInChildren<Transform>())
            {
                // ボタンの表記
                if (child.name.Equals("StageName"))
                {
                    // Prefixes the stage label with the level: "2-7" becomes "3-7" for level 3 by
                    // keeping the part after the dash, and "-7" becomes "3-7".
                    if (!child.GetComponent<Text>().text.StartsWith("-"))
                    {
                        string stagenumber = child.GetComponent<Text>().text.Split('-')[1];
                        child.GetComponent<Text>().text = level + "-" + stagenumber;
                    }
                    else
                    {
                        child.GetComponent<Text>().text = level + child.GetComponent<Text>().text;
                    }
                }

                // クリアしている場合
                if (stageDetail.isClearFlg())
                {
                    if (child.name.Equals("Stars"))
                    {
                        int rank = stageDetail.getStar();
                        string starText = "☆ ☆ ☆";
                        // Rank 0 leaves both the text and the button's enabled state untouched;
                        // ranks 1 to 3 fill that many stars, and any other nonzero rank writes
                        // three hollow stars.
                        if (rank != 0)
                        {
                            stageButton.GetComponent<Button>().enabled = true;

                            if (rank == 1)
                            {
                                starText = "★ ☆ ☆";
                            }
                            if (rank == 2)
                            {
                                starText = "★ ★ ☆";
                            }
                            if (rank == 3)
                            {
                                starText = "★ ★ ★";
                            }

                            child.GetComponent<Text>().text = starText;
                        }
                    }
                }
                // クリアしていない場合
                else
                {
                    if (child.name.Equals("Stars"))
                    {
                        child.GetComponent<Text>().text = "☆ ☆ ☆";
                    }
                    // Runs for every child, not only Stars, so a stage that is not cleared is
                    // disabled and recolored unless the next-stage flag re-enables it.
                    stageButton.GetComponent<Image>().color = new Color(68f / 255f, 114f / 255f, 196f / 255f, 255f / 255f);
                    stageButton.GetComponent<Button>().enabled = false;

                    // クリアしていないけど、表示可能な場合
                    if (stageDetail.isNextStageFlg())
                    {
                        stageButton.GetComponent<Image>().color = new Color(144f / 255f, 177f / 255f, 131f / 255f, 255f / 255f);
                        stageButton.GetComponent<Button>().enabled = true;
                    }
                }
            }
        }
    }

    private void ChangeToNonSelectSprite(string buttonName)
    {
        Image image = GameObject.Find(buttonName).GetComponent<Image>();

        // Reads the other button's own nonSelectSprite, so each level button keeps its own
        // artwork; this local image hides the cached field.
        Sprite sprite = GameObject.Find(buttonName).GetComponent<SpriteController>().nonSelectSprite;

        // Locked buttons are left alone, so they stay locked after another level is chosen.
        if (!image.sprite.name.EndsWith("_Lock"))
        {
            image.sprite = sprite;
        }
        
    }
}
