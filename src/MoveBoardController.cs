/*
 * Swings a board along X, or along Y when isMoveY is on, at its start position plus sin(time) *
 * speed. Without isFireTriggerMove it follows Time.time from scene load. With it, the board stays
 * still until PlayerController sets isFire, then runs on its own clock from zero. Setting isReset
 * puts it back at its start and zeroes that clock, so the next launch starts the swing again.
 */
using UnityEngine;

public class MoveBoardController : MonoBehaviour{
    [System.NonSerialized]public bool isFire;
    [System.NonSerialized]public bool isReset;

    [SerializeField,Range(1,9),Tooltip("設定した秒後に折り返す")]
    private float speed;

    [SerializeField,Tooltip("オンにするとキャラクター射出を契機に動作を始めます。\nオフにするとシーン読み込み時に動作を始めます。")]
    public bool isFireTriggerMove;
    [SerializeField,Tooltip("オンにするとY軸方向へ動作します")] private bool isMoveY;
    private Vector3 initialPosition;

    private float time;
    private bool isInitTile = true;

    void Awake()
    {
        if(isFireTriggerMove){ this.gameObject.tag = "IsFireToMoveObject"; }
    }

    void Start()
    {
        initialPosition = this.transform.position;
    }

    void FixedUpdate()
    { 
        if(isReset){ this.ResetThisObject(); }
        if(isFireTriggerMove){
            
            if(isFire){
                // The first fired step places the board at sin(0), its start, before the clock
                // begins to advance.
                if(isInitTile){
                    Move(this.time);
                    isInitTile = false;
                    return; 
                }
                this.time += Time.deltaTime;
                Move(this.time);
                return;
            }
        }else{ Move(Time.time); }
    }

    void ResetThisObject()
    {
        transform.position = initialPosition;
        isFire = false;
        isReset = false;
        isInitTile = true;
        this.time = 0f;
    }

    /// <summary>
    /// speed is the amplitude in world units: with speed 3 the board travels 3 units either side of
    /// its start, with a full swing about every 6.28 seconds.
    /// </summary>
    private void Move(float time)
    {
        if(isMoveY){
            this.transform.position = new Vector3(
                initialPosition.x,
                Mathf.Sin(time) * speed + this.initialPosition.y,
                this.initialPosition.z);
        }else{
            this.transform.position = new Vector3(
                Mathf.Sin(time) * speed + this.initialPosition.x,
                this.initialPosition.y,
                this.initialPosition.z);
        }
    }
}
