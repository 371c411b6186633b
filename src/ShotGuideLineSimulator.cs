/*
 * Draws the predicted flight of a shot while the player aims. On each physics step with isSimulate
 * on, it turns off automatic 2D physics, puts a preview ball at the player at rest, and applies
 * the impulse PlayerController.Fire would apply. It then steps physics by hand for up to maxTime
 * seconds and feeds the ball's positions to the LineRenderer. With isSimulate off it turns
 * automatic physics back on, empties the line and parks the ball at the player. A goal, portal or
 * hazard hit ends the preview early, and every other body is restored afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class ShotGuideLineSimulator : MonoBehaviour {
    [SerializeField, Range(0.001f,10)]
    private float maxTime = 5f;
    [SerializeField,Tooltip("lineの太さです"),Range(0.05f,0.5f)]
    private float lineSize = 0.1f;
    [SerializeField]private Transform target;
    [SerializeField]private LineRenderer line;
    // LineRendererを使ってガイド線を表示・管理する
    private List<Vector3> positions = new List<Vector3>();
    private int lineEndPosition = 0;
    private Transform startPosition;
    /// <summary>
    /// PlayerController sets this while aiming. Turning it off empties the line on the next physics
    /// step.
    /// </summary>
    public bool isSimulate = false;
    void Start()
    {
        this.startPosition = GameObject.FindGameObjectWithTag("Player").transform;
        // If reading GameProperty throws, maxTime is left unchanged.
        try{
            if(GameProperty.instance.isReward){
                this.maxTime = this.maxTime * 2;
            }
        }catch{}
        // Each end gets half of lineSize, so 0.1 gives 0.05.
        line.startWidth = lineSize / 2;
        line.endWidth = lineSize /2;
    }

    private void FixedUpdate() {
        // Automatic physics is switched off at the start of every step and back on only in the
        // idle branch, so while aiming the scene moves only through the Simulate calls below.
        Physics2D.autoSimulation = false;
        var rb = target.GetComponent<Rigidbody2D>();

        if(!isSimulate){
            // 物理演算が切れるとposition.Clear()が呼ばれなくなるので
            // 物理演算がきれる前にpositions.Clear()を呼んで、リセットする。
            Physics2D.autoSimulation = true;
            positions.Clear();
            line.positionCount = positions.Count;
            line.SetPositions(positions.ToArray());

            // Rigidbody2Dの情報をターゲットと一致ないしは、Rigidbody2Dのvelocityの値を0(Vector3.zero)にしてあげる
            target.transform.position = GameObject.FindGameObjectWithTag("Player").transform.position;
            target.transform.rotation = GameObject.FindGameObjectWithTag("Player").transform.rotation;
            // Matching position and rotation and zeroing velocity on every idle step keeps the
            // ball waiting at the player with no leftover motion.
            rb.velocity = Vector3.zero;
            return;
        }

        // positionsを空にしてシミュレート開始
        positions.Clear();
        // An Impulse adds to the current velocity, so the ball must be at rest first or the path
        // would be skewed.
        ResetRigidbody();

        // ターゲットの位置を開始位置に合わせる
        target.transform.position = GameObject.FindGameObjectWithTag("Player").transform.position;

        // エリア（ターゲット）にAddForceし、初速度を与えます。
        AddForce();
        
        // すでに1回パスが引かれていたら、2回目のパスはシミュレート開始前にpositions.Clear()を呼んで
        // リセットしないとパスが増えてくことになる。
        ProgressSimulate();

        // ターゲットが移動して得た座標を空のpositions配列に入れる
        line.positionCount = positions.Count;
        line.SetPositions(positions.ToArray());
    }

    // エリア(ターゲット)にAddForceし、初速度を与えます。
    private void AddForce() {
        var rb = target.GetComponent<Rigidbody2D>();
        var shotForward = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().shotForward;
        var power = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().power;
        // With shotForward (0.6, 0.8) and power 10 the impulse is (6, 8), the same one Fire gives
        // the player.
        rb.AddForce(shotForward * power, ForceMode2D.Impulse);
    }

    // シミュレートしながらターゲットの位置情報をpositionsに追加
    private void ProgressSimulate()
    {
        lineEndPosition = 0;
        var time = 0f;
        var step = Time.fixedDeltaTime;
        // This runs maxTime/fixedDeltaTime steps in one tick. For example, 5 s at 0.02 s is 250
        // Simulate calls, or 500 after a reward doubles maxTime.
        // Physics2D.Simulate steps every body in the scene, not only the preview ball, so the
        // other bodies are put back as they were once the preview is drawn.
        var others = FindObjectsOfType<Rigidbody2D>().Where(b => b.transform != target)
            .Select(b => new { body = b, position = b.transform.position, rotation = b.transform.rotation, b.velocity, b.angularVelocity }).ToList();
        while(time < maxTime) {
            Physics2D.Simulate(step);
            time += step;
            // While the ball reports a hit, no point is added. A goal, portal or hazard name ends
            // the loop, and any other name only skips adding points.
            string hitObjName = target.GetComponent<BallController>().hitObjName;
            if(!string.IsNullOrEmpty(hitObjName)){
                if(hitObjName.Equals("GoalPrefab") || (hitObjName.StartsWith("Portal")) || hitObjName.Equals("SpikeBallPrefab") || hitObjName.Equals("KillerBase") || hitObjName.Equals("Killer") || hitObjName.Equals("RotateBar")){break;}
                continue;
            }

            // ターゲットの位置情報をpositionsに追加。
            positions.Add(target.position);
        }
        // Putting back each other body's transform and velocities undoes the manual steps, so the
        // preview does not move the real scene.
        foreach(var other in others){
            other.body.transform.position = other.position;
            other.body.transform.rotation = other.rotation;
            other.body.velocity = other.velocity;
            other.body.angularVelocity = other.angularVelocity;
        }
        // Clearing the name stops an old hit from ending the next preview at once.
        target.GetComponent<BallController>().hitObjName = null;
    }

    // Ridibodyの状態をリセットして、再シミュレートに備える
    private void ResetRigidbody(){
        target.transform.position = GameObject.FindGameObjectWithTag("Player").transform.position;
        target.transform.rotation = GameObject.FindGameObjectWithTag("Player").transform.rotation;
        target.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
    }
}
