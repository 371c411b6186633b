using UnityEngine;

public class RotateController : MonoBehaviour
{
    [System.NonSerialized]public bool isFire;
    [System.NonSerialized]public bool isReset;

    [SerializeField,Range(0.5f,10f)]
    private float speed;

    [SerializeField,Tooltip("オンにするとキャラクター射出を契機に動作を始めます。\nオフにするとシーン読み込み時に動作を始めます。")]
    public bool isFireTriggerMove;
    /// <summary>
    /// Positive z rotation turns counterclockwise in Unity, so when this flag is on, Move applies
    /// the positive angle, and the negative one otherwise.
    /// </summary>
    [SerializeField,Tooltip("オンにすると反時計回りに回ります")] private bool CounterclockwiseMove;
    
    private Quaternion initRotate;

    void Awake()
    {
        if(isFireTriggerMove){ this.gameObject.tag = "IsFireToMoveObject"; }
    }

    void Start()
    {
        initRotate = transform.rotation;
    }

    void FixedUpdate()
    {
        if(isReset){ this.ResetThisObject(); }
        if(isFireTriggerMove){
            if(isFire){ this.Move(); }
        }else{ Move(); }
    }

    void ResetThisObject()
    {
        transform.rotation = initRotate;
        isFire = false;
        isReset = false;
    }

    private void Move()
    {
        if(CounterclockwiseMove){
            // The bar turns 0.5 * speed degrees per physics tick. For example, speed 2 turns it 1
            // degree per tick.
            transform.Rotate(new Vector3(0,0,0.5f*speed));
        }else{
            transform.Rotate(new Vector3(0,0,-0.5f*speed));
        }
    }
}
