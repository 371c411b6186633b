using UnityEngine;

public class TitleInit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        string nextStageName = DBAccess.getNextStage();
        // The stored value is prefixed, so "3" becomes "Stage3".
        GameProperty.instance.nextStageName = "Stage" + nextStageName;
    }
}
