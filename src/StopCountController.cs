/*
 * Counts down on screen once the player has stopped after launch, and takes a life when the count
 * runs out. PlayerController sets isStop. Each physics step lowers count and shows its whole
 * seconds, and past the end the player is replaced and a life is taken. isGoal freezes the count,
 * and while isStop is off the text is blank.
 */
using UnityEngine;
using UnityEngine.UI;

public class StopCountController : MonoBehaviour
{
    [System.NonSerialized]public bool isStop;
    [System.NonSerialized]public bool isGoal;
    public float countSec = 3f;
    public float count;
    private int seconds;
    private GameObject thisObj;

    void Start()
    {
        gameObject.GetComponent<Text>().text = "";
        // Starting at countSec + 1 makes the first shown number countSec: 4.0 minus one step gives
        // 3.98, shown as 3.
        count = countSec + 1f;
    }

    void FixedUpdate()
    {
        if(isStop){
            if(isGoal){ return; }
            CountDown();
        }else{
            gameObject.GetComponent<Text>().text = "";
        }
    }

    private void CountDown()
    {
        count -= Time.deltaTime;
        // The cast truncates toward zero, so 0 is shown while count is between 1 and -1. With
        // countSec 3, -1 is reached about five seconds after the start.
        seconds = (int)count;
        if(seconds.ToString().Equals("-1")){
            DestroyObject();
            // Clearing isStop and restoring count prepares the counter for the next shot.
            isStop = false;
            count = countSec + 1f;
            return;
        }
        gameObject.GetComponent<Text>().text = seconds.ToString();
    }

    private void DestroyObject()
    {
        GameObject playerGen = GameObject.Find("PlayerGenerator");
        Destroy(GameObject.Find("PlayerPrefab"));
        playerGen.GetComponent<PlayerGenerator>().PlayerGen();
        // ライフを減らすメソッドを呼び出す
        GameObject.Find("GameDirector").GetComponent<GameDirector>()
            .LifeDecrement();
    }
}
