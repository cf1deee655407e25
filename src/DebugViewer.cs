/*
 * Overlays a grid of colored sprite tiles on the stage so each cell's stage-object type can be
 * seen. The tiles are built once, the first time the D key or the debug button toggles the view.
 * There is one tile per cell, from row STAGE_MAX_HAIGHT_POS_Y down to 0 and from column 0 to
 * StageWidth - 1. All tiles sit under one parent object, so a single SetActive shows or hides
 * them. After that, every frame recolors each tile from StageManager.StageObjectsInfo, whether the
 * tiles are visible or not.
 */
using UnityEngine;

public class DebugViewer : SingletonMonoBehaviour<DebugViewer> {

    //どんなオブジェクトが配置されているのかわかりやすくするためのタイルビューア

    [SerializeField]
    private GameObject m_debugTipPrefab;

    //デバッグ用のタイルのビューを管理する
    private SpriteRenderer[][] m_debugTipsRenderer;

    //デバッグタイルを一つのオブジェクトにまとめる親オブジェクト
    private GameObject m_debugTipParent;

    //デバッグタイルが一回でもインスタンス化されているか
    private bool m_isInstantiated = false;

    //デバッグタイルが見えているか
    private bool m_isViewing = false;
	
	// Use this for initialization
	void Start () {
        // The outer array holds 10 rows, and PutDebugTip fills index h from 0 up to
        // STAGE_MAX_HAIGHT_POS_Y, so that constant has to stay below 10.
        m_debugTipsRenderer = new SpriteRenderer[10][];
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.D))
        {
            //デバッグタイルがまだ実体がない場合はここで実体を作る
            if (!m_isInstantiated)
            {
                PutDebugTip();
                // Setting the flag right after PutDebugTip means the tiles are built only once;
                // the toggle below then starts from hidden, so the first press shows them.
                m_isInstantiated = true;
            }

            //デバッグタイルの表示フラグを更新,表示を更新する
            m_isViewing = !m_isViewing;
            m_debugTipParent.SetActive(m_isViewing);
        }

        if (m_isInstantiated)
        {
            // Skipped until the tiles exist, because the rows of m_debugTipsRenderer are still
            // null before then.
            UpdateTipColor();
        }
    }

    // デバッグタイルを配置する
    private void PutDebugTip()
    {
        int stageH = FixedParameter.STAGE_MAX_HAIGHT_POS_Y;
        int stageW = SingletonMonoBehaviour<StageManager>.Instance.StageWidth;

        //デバッグタイルを全て子オブジェクトに格納する親オブジェクトの生成
        m_debugTipParent = new GameObject("DebugTipParent");
        m_debugTipParent.transform.parent = this.transform;

        //デバッグタイルの生成処理
        for (int h = stageH; h >= 0; h--)
        {
            m_debugTipsRenderer[h] = new SpriteRenderer[stageW];

            for (int w = 0; w < stageW; w++)
            {
                Vector3 tipPos = new Vector3(w, h, -0.5f);
                GameObject tip = Instantiate(m_debugTipPrefab, tipPos, Quaternion.identity) as GameObject;

                StageManager.eStageObjectsInfo info =
                    SingletonMonoBehaviour<StageManager>.Instance.StageObjectsInfo[h][w];

                m_debugTipsRenderer[h][w] = tip.GetComponent<SpriteRenderer>();
                // The enum value indexes the color table, and any value at or past its length is
                // drawn red; with a 4-entry table, a value of 5 gives red.
                Color tipColor =
                    (int)info >= FixedParameter.DEBUG_STAGE_OBJECT_INFO_COLOR.Length ? Color.red
                    : FixedParameter.DEBUG_STAGE_OBJECT_INFO_COLOR[(int)info];
                m_debugTipsRenderer[h][w].color = tipColor;

                tip.transform.parent = m_debugTipParent.transform;
            }
        }
    }

    //デバッグタイルの色を更新する
    private void UpdateTipColor()
    {
        int stageH = FixedParameter.STAGE_MAX_HAIGHT_POS_Y;
        // Rows were sized with StageWidth when the tiles were built, so this loop relies on the
        // width being unchanged since then.
        int stageW = SingletonMonoBehaviour<StageManager>.Instance.StageWidth;

        for (int h = stageH; h >= 0; h--)
        {

            for (int w = 0; w < stageW; w++)
            {
                StageManager.eStageObjectsInfo info =
                    SingletonMonoBehaviour<StageManager>.Instance.StageObjectsInfo[h][w];

                Color tipColor =
                    (int)info >= FixedParameter.DEBUG_STAGE_OBJECT_INFO_COLOR.Length ? Color.red
                    : FixedParameter.DEBUG_STAGE_OBJECT_INFO_COLOR[(int)info];
                m_debugTipsRenderer[h][w].color = tipColor;
            }
        }
    }

    //デバッグ用ボタンが押された時の処理
    public void OnDebugButtonDown()
    {
        //デバッグタイルがまだ実体がない場合はここで実体を作る
        if (!m_isInstantiated)
        {
            PutDebugTip();
            m_isInstantiated = true;
        }

        //デバッグタイルの表示フラグを更新,表示を更新する
        m_isViewing = !m_isViewing;
        m_debugTipParent.SetActive(m_isViewing);
    }
}
