using UnityEngine;

/// <summary>
/// Each frame the Euler angles are set equal to the position, so for example x = 90 tilts the
/// object 90° about x.
/// </summary>
public class AddForceSimulatePrefab : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // 回転の設定を行う
        this.gameObject.transform.rotation = Quaternion.Euler(transform.position);
    }
}
