/*
 * Changes scenes behind a black fade. A full-screen RawImage is added under the current scene's
 * UI/Canvas and faded in, then the scene is loaded. Once the old image is gone, a fresh one is
 * built under the new scene's canvas, faded out and destroyed. The manager persists across loads
 * so its coroutine keeps running, which means every scene used with it needs a UI/Canvas object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FadeSequenceManager : SingletonMonoBehaviour<FadeSequenceManager> {
    private GameObject black;
    // フェードにかかる時間
    private float time = 0.3f;
    

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    //フェード時間を指定してのシーン遷移
    public void LoadLevel(string scene, float interval)
    {
        StartCoroutine(TransScene(scene, interval));
    }
    //フェード時間を指定しない場合
    public void LoadLevel(string scene)
    {
        StartCoroutine(TransScene(scene, time));
    }

    // シーン遷移用コルーチン
    private IEnumerator TransScene(string scene, float interval)
    {
        //黒くなる
        float time = 0f;
        //黒い画像をキャンバスにして作る
        RawImage raw = SetFadeObject();

        // Alpha rises linearly with elapsed time; with an interval of 0.3, it is 0.5 after 0.15 s.
        // Mathf.Lerp clamps its fraction, so the last pass cannot go past 1.
        while (time <= interval)
        {
            //黒い画像が不透明度で薄から濃を状態を作る
            raw.color = new Color(0f, 0f, 0f, Mathf.Lerp(0f, 1f, time / interval));
            time += Time.deltaTime;

            yield return 0;
        }
        //指定したシーンへ遷移
        Application.LoadLevel(scene);
        //シーンが読み込まれるま待機
        while (Application.loadedLevelName != scene)
        {
            yield return 0;
        }
        //明るくなる
        while (raw != null)
        {
            // Waits until the first overlay, a child of the old scene's canvas, is destroyed along
            // with that scene; Unity's null check is true for destroyed objects.
            yield return 0;
        }
        time = 0f;
        raw = SetFadeObject();//黒の状態を取得
        while (time <= interval)
        {
            //不透明度を薄く
            raw.color = new Color(0f, 0f, 0f, Mathf.Lerp(1f, 0f, time / interval));
            time += Time.deltaTime;

            yield return 0;
        }
        //フェード画像の削除
        Destroy(black);
    }

    /// <summary>
    /// Each call overwrites black, so the Destroy at the end of TransScene removes the overlay
    /// built most recently.
    /// </summary>
    private RawImage SetFadeObject()
    {
		//黒い画像を作って、Canvasのオプジェクトのを子に設定して、
        black = new GameObject();
		black.name = "FadeObject";
        black.transform.SetParent(GameObject.Find("UI/Canvas").transform);

        //黒い画像にRecttransformをつける
        RectTransform rtTransform = black.AddComponent<RectTransform>();
		rtTransform.anchorMax = new Vector2(1f,1f);
		rtTransform.anchorMin = new Vector2(0f,0f);
        rtTransform.anchoredPosition = new Vector2(0f, 0f);
		rtTransform.localScale = Vector3.one;

        //黒いオブジェクトにRaw Imageをつけて返す
        return black.AddComponent<RawImage>();
    }
}
