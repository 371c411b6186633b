/*
 * Shows which uniforms are unlocked and which is selected, and saves a new choice: Start hides
 * lock images and outlines the uniform stored in DBAccess, and ActiveOutline skips locked
 * uniforms, moves the outline and stores the pick.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectUniformController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        int unLockUniformNo = DBAccess.SelectUnLockUniform();

        // Starts at 2, so uniform 1 never has its lock image hidden here.
        for (int i = 2; i <= unLockUniformNo; i++)
        {
            GameObject.Find("Uniform" + i + "/RockImage").SetActive(false);
        }

        int uniformNo = DBAccess.SelectUniform();

        DeactiveOutline();

        GameObject.Find("Uniform" + uniformNo.ToString()).GetComponent<Outline>().enabled = true;
    }

    public void ActiveOutline(GameObject go)
    {
        if (go.transform.Find("RockImage").gameObject.activeSelf)
        {
            return;
        }

        DeactiveOutline();

        go.GetComponent<Outline>().enabled = true;

        // Reads the single character after the seven-letter "Uniform" prefix, so "Uniform3" gives
        // 3.
        setUniform(int.Parse(go.name.Substring(7, 1)));
    }

    public void DeactiveOutline()
    {
        for (int i = 1; i <= 5; i++)
        {
            GameObject.Find("Uniform" + i.ToString()).GetComponent<Outline>().enabled = false;
        }
    }

    private void setUniform(int uniformNo)
    {
        DBAccess.UpdateUniform(uniformNo);
    }
}
