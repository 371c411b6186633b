/*
 * On start, hides itself. If the player's star total covers the cost of the lowest locked uniform,
 * it unlocks that uniform in the database and shows the popup with its sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnLockImageController : MonoBehaviour
{
    [SerializeField]
    private Sprite[] uniforms;

    void Start()
    {
        this.gameObject.SetActive(false);
        UniformUnlock();
    }

    //制服を解放
    private void UniformUnlock()
    {
        if(DBAccess.SelectNextUniformCount() <= 0)
        {
            return;
        }

        int starCount = DBAccess.SelectStarCount();
        int[] targetUniform = DBAccess.SelectNextUniform();
        if(targetUniform.Length != 2)
        {
            return;
        }

        if(targetUniform[1] <= starCount)
        {
            DBAccess.UpdateUnLockUniform(targetUniform[0]);
            this.gameObject.SetActive(true);
            // Sprites are indexed from uniform id 2, so id 2 uses uniforms[0] and id 5 uses
            // uniforms[3].
            GameObject.Find("Panel/UniformImage").GetComponent<Image>().sprite = uniforms[targetUniform[0]-2];
        }
    }
}
