/*
 * Moves a killer along its parent's negative right axis on each physics step, either from scene
 * load or, when isFireTriggerMove is set, only after PlayerController sets isFire on it at launch.
 * It goes back to its start position when isReset is set, when it leaves the box from -10 to 10 on
 * either axis, or after it hits the player. On a player hit it plays a sound, destroys the player,
 * asks PlayerGenerator for a new one and takes a life through GameDirector.
 */
using UnityEngine;

public class KillerController : MonoBehaviour
{
    [System.NonSerialized]public bool isFire;
    [System.NonSerialized]public bool isReset;

    [SerializeField] private AudioClip sounds;
    [SerializeField,Range(1,9),Tooltip("キラーが飛んでゆくスピード")]
    private float speed;

    [SerializeField,Tooltip("オンにするとキャラクター射出を契機に動作を始めます。\nオフにするとシーン読み込み時に動作を始めます。")]
    public bool isFireTriggerMove;

    private Vector3 initialPosition;

    private bool isCollisionEnter;

    void Awake()
    {
        // The tag is set in Awake, and scene objects run Awake before any Start, so it is in place
        // when PlayerController.Start searches by this tag.
        if(isFireTriggerMove){ this.gameObject.tag = "IsFireToMoveObject"; }
    }

    void Start()
    {
        initialPosition = this.transform.position;
    }

    void FixedUpdate()
    {
        if(isReset){ this.ResetThisObject(); }
        // The box check runs every step, so a killer that flies off screen returns to its start
        // and, without isFireTriggerMove, flies again.
        if(this.transform.position.y <- 10 || this.transform.position.y > 10
            || this.transform.position.x < -10 || this.transform.position.x > 10)
        {
            ResetThisObject();
        }

        if(isFireTriggerMove){
            if(isFire){
                // Each step moves it by the axis divided by (10 - speed): speed 1 gives 1/9 unit
                // per step, speed 9 a full unit. The Range of 1 to 9 keeps the divisor above zero.
                this.transform.position += -transform.parent.transform.right/(10-speed);
            }
        }else{ this.transform.position += -transform.parent.transform.right/(10-speed); }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.collider.name.Equals(GameObject.Find("PlayerPrefab").name)){
            Debug.Log("Enter:" + isCollisionEnter);
            // The flag is set after the reset call, so it stays true until the next reset and
            // blocks repeat hits in between.
            if(isCollisionEnter == false){
                this.GetComponent<AudioSource>().PlayOneShot(sounds);
                this.ResetThisObject();
                this.DestroyObject();
                isCollisionEnter = true;
                GameObject.Find("GameDirector").GetComponent<GameDirector>()
                    .decrementTrue = true;
            }
        }
    }

    void DestroyObject()
    {
        GameObject playerGen = GameObject.Find("PlayerGenerator");
        Destroy(GameObject.Find("PlayerPrefab"));
        playerGen.GetComponent<PlayerGenerator>().PlayerGen();
        // ライフを減らすメソッドを呼び出す
        GameObject.Find("GameDirector").GetComponent<GameDirector>()
            .LifeDecrement();
    }

    void ResetThisObject()
    {
        transform.position = initialPosition;
        isFire = false;
        isReset = false;
        isCollisionEnter = false;
    }
}
