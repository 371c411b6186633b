/*
 * Sets up the stage select screen: level buttons up to the unlocked level from DBAccess get their
 * non-selected sprite, then the SpriteController on this object redraws the stage buttons for
 * level 1.
 */
using UnityEngine;

public class StageSelectInit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Init();
        transform.GetComponent<SpriteController>().StageButtonChange(1);
    }

    private void Init()
    {
        int unlockLevel = DBAccess.selectUnlockLevel();

        for (int i = 1; i <= unlockLevel; i++)
        {
            // Level 1 is skipped here, and levels above 5 have no branch, so the loop changes
            // nothing for them.
            if (i == 1)
            {
                continue;
            }
            else if (i == 2)
            {
                GameObject.Find("Level2Button").GetComponent<SpriteController>().InitSprite();
            }
            else if (i == 3)
            {
                GameObject.Find("Level3Button").GetComponent<SpriteController>().InitSprite();
            }
            else if (i == 4)
            {
                GameObject.Find("Level4Button").GetComponent<SpriteController>().InitSprite();
            }
            else if (i == 5)
            {
                GameObject.Find("Level5Button").GetComponent<SpriteController>().InitSprite();
            }
        }
    }
}
