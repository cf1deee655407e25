/*
 * Keeps run state across scene loads: the registered OL, the stage info, the next stage number and
 * the commute clock. While the OL is going to work and no tutorial runs, Update removes one spare
 * minute every three seconds and re-evaluates the lateness and gauge results. Goal freezes those
 * results and sets IsGoal, which the result screen polls. Init zeroes MinutesEarlyTime, so a value
 * set before Init is lost.
 */
using UnityEngine;

public class GameManager : SingletonMonoBehaviour<GameManager>
{
    private GameObject m_OLObj;         //OLオブジェクト
    private OL m_OL;                    //OLのOLクラス
    
    private int m_nextStageNo;          //次回行くステージ番号

    private bool m_isGoingToWork;       //出勤中かどうか
    private bool m_isGoal;              //会社に着いているかどうか
    private int m_minutesEarlyTime;     //OLの出勤時刻
    private float m_threeSecTimer = 3f; //3秒用タイマー
    
    private float m_extremeGauge;       //EX
    private bool m_isGoalWithinLimitTime = true;     //ゴールした時刻が早いか遅いか
    private bool m_isSatisfiedExGauge;	//クリアパフォーマンスを満たしているか判定

    private int m_timerCount;
    private bool m_OLCameraAuto;
    
    private bool m_isDragging;          //ギミックをドラッグ中か
    private StageInfo m_stageInfo;      //今行ってるステージのStageInfo

    private bool m_isPlayingTutorial;       //チュートリアル中か

    private bool m_isPause;              //一時停止中か

    public GameObject OLObj
    {
        get { return m_OLObj; }
    }
    public OL OLScript
    {
        get { return m_OL; }
    }

    public int NextStageNo
    {
        get { return m_nextStageNo; }
        // Out-of-range values are dropped silently: with NextStageNo at 50, NextStageNo++ tries 51
        // and the value stays 50.
        set { if (value > 0 && value <= FixedParameter.STAGE_NO_MAX) { m_nextStageNo = value; } }
    }

    public bool IsGoingToWork
    {
        get { return m_isGoingToWork; }
        set { m_isGoingToWork = value; }
    }
    public bool IsGoal
    {
        get { return m_isGoal; }
    }
    public int MinutesEarlyTime
    {
        get { return m_minutesEarlyTime; }
        set { m_minutesEarlyTime = value; }
    }
    public float ExtremeGauge
    {
        get { return m_extremeGauge; }
        // Clamped to 0..extreme_gauge_max; with a max of 100, setting 130 stores 100 and setting
        // -5 stores 0. Non-negative values need CurrentStageInfo to be set.
        set { if(value < 0f ){ m_extremeGauge = 0f;}
              else if(value >= m_stageInfo.extreme_gauge_max ){ m_extremeGauge = m_stageInfo.extreme_gauge_max; }
              else{ m_extremeGauge = value; }}
    }


    public bool IsGoalWithinLimitTime
    {
        get { return m_isGoalWithinLimitTime; }
    }
    public bool IsSatisfiedExGauge
    {
        get { return m_isSatisfiedExGauge; }
    }

    public int TimerCount
    {
        get { return m_timerCount; }
    }

    public bool OLCameraAuto
    {
        get { return m_OLCameraAuto; }
        set { m_OLCameraAuto = value; }
    }

    public bool IsDragging
    {
        get { return m_isDragging; }
        set { m_isDragging = value; }
    }

    public StageInfo CurrentStageInfo
    {
        get { return m_stageInfo; }
        set { m_stageInfo = value; }
    }

    public bool IsPlayingTutorial
    {
        get { return m_isPlayingTutorial; }
        set { m_isPlayingTutorial = value; }
    }

    public bool IsPause
    {
        get { return m_isPause; }
    }

    /// <summary>
    /// 起動時の初期設定
    /// </summary>
    void Awake()
    {
        base.Awake();

        // Keeps this state alive when FadeSequenceManager loads the next scene, where
        // ResultManager and ToNextStage read it.
        DontDestroyOnLoad(gameObject);

        Application.targetFrameRate = 60;

        Input.multiTouchEnabled = false;  //ドラッグの最中にタッチされると原点の座標が変わっちゃっているので、
                                          //マルチタッチOFF
    }

    void Update()
    {
		if (m_isGoingToWork && !m_isPlayingTutorial)
		{
            //出勤中の時
            m_threeSecTimer -= Time.deltaTime;
            // The countdown uses Time.deltaTime, so it follows game time rather than frame count;
            // a start of 5 spare minutes reaches -1 after 18 s.
            if (0f >= m_threeSecTimer)
            {
                // 余裕時間を1分減らす
                m_minutesEarlyTime -= 1;

                //タイマーの値を1つ進める
                m_timerCount++;

                m_threeSecTimer = 3f;
            }
            // Runs every frame, so both result flags track the clock and the gauge before Goal is
            // called.
            CheckResultData();
		}
        else if (m_OL != null && m_OL.State == OL.eState.MOVE)
        {
            //出勤前のウォーク中
            m_OL.StopWalk();
            // The else branch also runs during a tutorial or after Pause or Goal, whenever the OL
            // is in MOVE state.
            m_OL.IsWalkMode = false;
            GimmickSlotManager.Instance.VisibleSlots();
        }
	}


    /// <summary>
    /// リザルトデータをチェック
    /// </summary>
    void CheckResultData()
    {
        // 遅刻判定
        if (m_minutesEarlyTime < 0)
        {
            // Latches: the flag stays false until Init, even if MinutesEarlyTime is later set back
            // to a non-negative value.
            m_isGoalWithinLimitTime = false;//遅刻したで
        }

        // エクストリームゲージ獲得判定
        m_isSatisfiedExGauge = m_extremeGauge >= m_stageInfo.perform_third;

    }

    //ステージを始める度初期化の必要なものを全部ここに書き込む
    public void Init()
    {
        // Resets only per-attempt values; the OL, stage info, next stage number, and the tutorial,
        // drag and camera flags are kept.
        m_timerCount = 0;

        m_minutesEarlyTime = 0;
        m_threeSecTimer = 3f;
        m_extremeGauge = 0f;
        m_isGoingToWork = false;
        m_isGoal = false;
        m_isGoalWithinLimitTime = true;
        m_isSatisfiedExGauge = false;
        

        m_isPause = false;
    }

	/// <summary>
	/// OLをGameManagerに登録する
	/// </summary>
    public void RegistOL(GameObject ol)
    {
        // A null object leaves the previous OL registered. StartOLWalk, Pause, Resume and
        // OnChangeOLSwitch use m_OL without checking it, so an OL must be registered first.
        if (ol == null)
        {
            return;
        }

        m_OLObj = ol;
        m_OL = m_OLObj.GetComponent<OL>();
    }

    /// <summary>
    /// スタート地点からOLの歩きを開始させる
    /// </summary>
    public void StartOLWalk()
    {
        m_OL.StartWalk();
        m_isGoingToWork = true;
    }

    /// <summary>
    /// ゴール
    /// </summary>
    public void Goal()
    {
        // Evaluated before m_isGoingToWork is cleared, so the results include the final frame's
        // clock and gauge.
        CheckResultData();
        m_isGoingToWork = false;
        m_isGoal = true;
    }

    // ポーズ
    public void Pause()
    {
        // Clearing the flag stops the countdown; Resume sets it back regardless of its earlier
        // value.
        m_isGoingToWork = false;
        m_OL.PauseAction();
        m_isPause = true;
    }

    // 再開
    public void Resume()
    {
        m_isGoingToWork = true;
        m_OL.ResumeAction();
        m_isPause = false;
    }

    public void OnChangeOLSwitch()
    {
        m_OL.OnChangeOLSwitch();
    }
}
