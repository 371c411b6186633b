/*
 * Keeps one persistent background-music object that fades its AudioSource in from silence. When
 * the shared GameProperty flag isClose is set and the music has stopped, Update restarts playback
 * with a fresh fade.
 */
using UnityEngine;
using System.Collections;

public class BGM : MonoBehaviour
{
    public static BGM instance;

    [Range(0, 100)]
    public int mastarVol = 100;

    public int volume = 0;


    // Use this for initialization
    void Start()
    {
        // メンバのインスタンスをゲーム全体で共有する
        if (instance == null)
        {
            // シーン遷移時にメンバ変数を削除しない
            instance = this;
            DontDestroyOnLoad(gameObject);

        }
        else
        {
            // A duplicate is destroyed only at the end of the frame, so the rest of Start still
            // runs on it.
            Destroy(gameObject);
        }

        // フェードイン開始
        StopAllCoroutines();
        StartCoroutine(Fadein());

    }

    void Update()
    {
        if(GameProperty.instance.isClose)
        {
            if(!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Play();
                // Resetting volume makes the new fade start from silence.
                volume = 0;
                StopAllCoroutines();
                StartCoroutine(Fadein());
                // Clearing the flag keeps the restart from repeating on later frames.
                GameProperty.instance.isClose = false;
            }
        }
    }

    //フェードイン処理
    private IEnumerator Fadein()
    {

        // 有効化
        this.GetComponent<AudioSource>().enabled = true;

        // Volumeを1にするまで
        while (volume < 100)
        {
            // Volumeを0.01ずつ上げる
            GetComponent<AudioSource>().volume = volume / 100f;

            // 最大値以上なら最大値を設定
            if (volume >= mastarVol)
            {
                volume = mastarVol - 1;
            }

            // フレーム終了を待つ
            yield return null;

            // Each frame raises volume by one hundredth, so a full fade from 0 takes about 100
            // frames.
            volume ++;
        }

        // 最大音量まで来たら、最大値を設定

        GetComponent<AudioSource>().volume = mastarVol / 100f;

    }
}
