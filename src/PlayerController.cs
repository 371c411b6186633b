/*
 * Runs the launched character. While the mouse is held before launch it aims at the pointer and
 * turns on the guide line. On release it fires with an impulse of shotForward * power, detaches
 * from the cannon and starts each object waiting for a launch. Update records input in flags that
 * FixedUpdate acts on, and pause taps or isReturnToPause cancel that input. Leaving the bounds
 * destroys the player, spawns a new one, takes a life and resets the launch-triggered objects, and
 * coming to rest after launch starts the stop countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour{

    /// <summary>
    /// Unit aim direction in world space, also read by ShotGuideLineSimulator so that its preview
    /// uses the same impulse as Fire.
    /// </summary>
    public Vector3 shotForward {get; private set;}
    /// <summary>
    /// shotForward is a unit vector, so the launch impulse magnitude equals power, 6 to 20.
    /// </summary>
    [Range(6,20)]
    public int power;

    private Rigidbody2D rigid2D;

    [SerializeField]
    private List<Sprite> uniformA;
    [SerializeField]
    private List<Sprite> uniformB;

    private GameObject director;

    // 状態の管理
    private bool isMouseRelease;
    private bool  isMouseDown;
    private bool isFire;

    private ShotGuideLineSimulator simulateController;

    /// <summary>
    /// Set by PauseController and IsPauseTap. The next FixedUpdate clears it together with the
    /// input flags and skips the rest of that step.
    /// </summary>
    [NonSerialized]public bool isReturnToPause;

    // 現在使っているコスチュームのidを格納する変数
    private int uniformId;

    [SerializeField]
    private AudioClip sound01;
    [SerializeField]
    private AudioClip sound02;
    public AudioSource audioSource = new AudioSource();
    
    /// <summary>
    /// Names of hazards the player has touched, added in OnCollisionEnter2D. Start replaces it with
    /// an empty list.
    /// </summary>
    [NonSerialized]public ArrayList colObjName = new ArrayList();

    /// <summary>
    /// Position at the previous physics step after launch, compared to detect that the player has
    /// stopped.
    /// </summary>
    private Vector2 prevPos;
    /// <summary>
    /// Launch-triggered objects collected once in Start. OnFireTrigger and ResetFireTrigger signal
    /// them.
    /// </summary>
    private List<GameObject> onFireMoveTargets = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        this.simulateController = GameObject.Find("AddForceSimulatePrefab/SimLine")
            .GetComponent<ShotGuideLineSimulator>();
        this.transform.position = GameObject.Find("Axis/Cannon").transform.position;
        this.director = GameObject.Find("GameDirector");
        this.rigid2D = this.GetComponent<Rigidbody2D>();
        // Kept kinematic until Fire, so physics forces do not move the player while it sits in the
        // cannon.
        this.rigid2D.isKinematic = true;
        this.colObjName = new ArrayList();
        GameObject.Find("GameDirector").GetComponent<GameDirector>().decrementTrue = false;
        // 現在使っているコスチュームを取得
        this.uniformId = DBAccess.SelectUniform();
        // 選択したコスチュームIDをもとにキャラクターの見た目を変更する
        ChangeUniform(0,this.uniformId);
        this.audioSource = this.GetComponent<AudioSource>();

        GameObject[] objects;
        // FindGameObjectsWithTag throws if the tag is not defined. In that case no targets are
        // collected and Start ends here, after audioSource is already set.
        try{
            objects = GameObject.FindGameObjectsWithTag("IsFireToMoveObject");
        }catch{
            return;
        }
        // Targets are matched by exact name, so a tagged copy under another name is not added.
        foreach (var target in objects){
            if(target.transform.name.Equals("Killer")){
                if(target.GetComponent<KillerController>().isFireTriggerMove){
                    this.onFireMoveTargets.Add(target);
                }
            }
            if(target.transform.name.Equals("MoveBoard")){
                if(target.GetComponent<MoveBoardController>().isFireTriggerMove){
                    this.onFireMoveTargets.Add(target);
                }
            }
            if(target.transform.name.Equals("RotateAxis")){
                if(target.GetComponent<RotateController>().isFireTriggerMove){
                    this.onFireMoveTargets.Add(target);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // isMouseDown is never cleared on release. It stays set until isReturnToPause clears it.
        if(Input.GetMouseButton(0))
            this.isMouseDown = true;

        this.gameObject.transform.rotation =Quaternion.Euler(this.transform.position);

        // A release over a pause object only hides the guide line, because IsPauseTap has already
        // set isReturnToPause.
        if(Input.GetMouseButtonUp(0)){
            if(IsPauseTap()){
                this.simulateController.isSimulate = false;
                return;
            }else{ this.isMouseRelease = true; }
        }

        // A shot counts as lost below y -8 or beyond x ±14.4.
        if(this.transform.position.y < -8 || this.transform.position.x < -14.4 || this.transform.position.x > 14.4)
        {
            DestroyObject();
        }
    }

    private void FixedUpdate()
    {
        // The check uses prevPos before it is updated, so a stop means zero speed and no movement
        // since the last step.
        if(rigid2D.velocity.magnitude == 0 && isFire && (Vector2)transform.position == this.prevPos){
            GameObject.Find("Axis/Cannon/Canvas/StopCountText").GetComponent<StopCountController>().isStop = true;
        }if(isFire){ this.prevPos = transform.position; }

        // Returning here stops the release that closed the pause menu from firing on this step.
        if(this.isReturnToPause){
            this.isReturnToPause = false;
            this.simulateController.isSimulate = false;
            this.isMouseRelease = false;
            this.isMouseDown = false;
            return;
        }

        // While aiming, each step recomputes the direction and keeps the preview on. A press over
        // a pause object turns the preview off instead.
        if(this.isMouseDown && !this.isFire){
            if(IsPauseTap()){
                this.simulateController.isSimulate = false;
                return;
            }
            this.CalcShotForward();
            this.simulateController.isSimulate = true;
        }

        // shotForward stays zero until CalcShotForward has run, so a release with no aiming step
        // before it does not launch.
        if(this.isMouseRelease && !this.isFire && this.shotForward != Vector3.zero ){
            this.simulateController.isSimulate = false;
            this.isFire = true;
            this.Fire();
            try{
                // Any exception from the fire counter is ignored, so a launch does not depend on
                // it.
                GameProperty.instance.fireCount++;
            }catch{}
            OnFireTrigger();        // 射出動作をトリガーとして動作するオブジェクトを動かす
        }

        isInCannon();
    }

    // 射出方向を指定する関数
    private void CalcShotForward()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Vector2.Scale works on Vector2, so Z is dropped before normalizing and the camera depth
        // does not shorten the aim. The (1, 1) factor leaves X and Y unchanged.
        this.shotForward = Vector2.Scale(mousePos - this.transform.position,new Vector2(1,1)).normalized;
    }

    private void Fire()
    {
        if(IsPauseTap()) return;
        this.audioSource.PlayOneShot(this.sound01);
        // 物理演算の設定の変更
        this.rigid2D.isKinematic = false;
        // プレイヤーの現在位置を入れる変数
        Vector2 nowPosition = transform.position;
        // プレイヤーに力を加える
        this.rigid2D.AddForce(shotForward * power, ForceMode2D.Impulse);
        // プレイヤーから大砲への親子関係を削除
        this.transform.parent = null;
        // プレイヤーの位置を射出前の位置に戻す
        transform.position = nowPosition;
        
    }

    // 射出前は大砲に格納されているかを判定する
    private void isInCannon()
    {
        // 射出前は表示しない。射出後は表示する
        if(this.isFire == false){
            // The sprite is hidden while the player waits in the cannon and shown once it has
            // fired.
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
        }else{
            gameObject.GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the calls after it still run on this
    /// object. PlayerGen skips spawning while a player is still under the cannon, and
    /// PlayerGenerator.Update spawns one once none is tagged Player.
    /// </summary>
    private void DestroyObject()
    {
        GameObject playerGen = GameObject.Find("PlayerGenerator");
        Destroy(gameObject);
        playerGen.GetComponent<PlayerGenerator>().PlayerGen();
        // ライフを減らすメソッドを呼び出す
        director.GetComponent<GameDirector>().LifeDecrement();
        // Sends reset to the killers, boards and rotators so the next shot starts from their
        // initial state.
        this.ResetFireTrigger();
    }

    private bool IsPauseTap()
    {
        // マウスの位置からrayを飛ばす。
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Every hit along the ray is checked, not only the nearest. A match also sets
        // isReturnToPause, so calling this has that side effect.
        RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin,ray.direction);
        if(hits.Length != 0){
            foreach(RaycastHit2D hit in hits){
                var hitName = hit.transform.gameObject.name;
                if(hitName.Equals("NotapObject1") || hitName.Equals("NotapObject2")){
                    this.isReturnToPause = true;
                    return true;
                }
            }
        }
        return false;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        string otherName = other.gameObject.name;
        if(otherName.Equals("SpikeBallPrefab") || otherName.Equals("KillerBase") || otherName.Equals("Killer") || otherName.Equals("RotateBar")){
            colObjName.Add(other.gameObject.name);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // sound02 plays once on entering this trigger. While inside, OnTriggerStay2D shows the B
        // sprite set, and leaving restores the A set.
        if(other.name.Equals("AnimationCollider")){
            this.audioSource.PlayOneShot(this.sound02);
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if(other.name.Equals("AnimationCollider")){
            ChangeUniform(1,this.uniformId);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if(other.name.Equals("AnimationCollider")){
            ChangeUniform(0,this.uniformId);
        }
    }

    /// <summary>
    /// spriteKind 0 picks uniformA and any other value uniformB. spriteNo is 1-based, so id 1 shows
    /// element 0. The player and the Canvas/Icon image get the same sprite.
    /// </summary>
    void ChangeUniform(int spriteKind,int spriteNo)
    {
        SpriteRenderer playerSprite = this.gameObject.GetComponent<SpriteRenderer>();
        Image SelectItem = GameObject.Find("Canvas/Icon").GetComponent<Image>();
        if(spriteKind == 0){
            SelectItem.sprite = this.uniformA[spriteNo - 1];
            playerSprite.sprite = this.uniformA[spriteNo - 1];
        }else{
            SelectItem.sprite = this.uniformB[spriteNo - 1];
            playerSprite.sprite = this.uniformB[spriteNo - 1];
        }
    }

    private void OnFireTrigger()
    {
        // Each target reads isFire in its own FixedUpdate, so the movement starts on the next
        // physics step.
        foreach (var target in this.onFireMoveTargets){
            if(target.transform.name.Equals("Killer")){
                target.GetComponent<KillerController>().isFire = true;
            }
            if(target.transform.name.Equals("MoveBoard")){
                target.GetComponent<MoveBoardController>().isFire = true;
            }
            if(target.transform.name.Equals("RotateAxis")){
                target.GetComponent<RotateController>().isFire = true;
            }
        }
    }

    /// <summary>
    /// Each target sees isReset in its next FixedUpdate and restores its own start state.
    /// </summary>
    public void ResetFireTrigger()
    {
        foreach (var target in this.onFireMoveTargets){
            if(target.transform.name.Equals("Killer")){
                target.GetComponent<KillerController>().isReset = true;
            }
            if(target.transform.name.Equals("MoveBoard")){
                target.GetComponent<MoveBoardController>().isReset = true;
            }
            if(target.transform.name.Equals("RotateAxis")){
                target.GetComponent<RotateController>().isReset = true;
            }
        }
    }
}
