/*
 * Drives the result screen. The Wait step polls GameManager.IsGoal each frame; on goal it writes
 * the earned ratings and clear progress through SaveDataManager. Next, Pop grows the panel from
 * zero, and Show plays the gauge fill followed by the three rating badges in order. The first
 * badge always plays, the second needs an on-time goal, and the third also needs the gauge target,
 * matching what was saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultManager : MonoBehaviour {

    [SerializeField]
    private Slider m_exGaugeSlider;         //エクストリームゲージスライダー

	[SerializeField]
	private Text timetxt1;
	[SerializeField]
	private Text timetxt2;
	[SerializeField]
	private Text timetxtEary;
	[SerializeField]
	private Text timetxtLate;
	[SerializeField]
	private Text stageText;         

    [SerializeField]
    private Image m_img_performance1;   //パフォーマンス画像１
    [SerializeField]
    private Image m_img_performance2;   //パフォーマンス画像２
    [SerializeField]
    private Image m_img_performance3;   //パフォーマンス画像３
    
    [SerializeField]
    private ParticleSystem[] m_performFxs;  //パフォーマンスパーティクル
    [SerializeField]
    private AnimationCurve m_performFxCurve; //エフェクト拡大用カーブ

    //　一連の動作
	private enum eStep : int {
		Wait = 0,
		Pop,
		Show
	}
	private eStep m_step = eStep.Wait;

    private float m_performAlpha;

    // ポップアップするまでの一連の流れ
    [SerializeField]
    private GameObject m_resultPanel;
    [SerializeField]
    private Image m_bgPanel;
       
    GameObject img_obj1;
    GameObject img_obj2;
    GameObject img_obj3;

	private float m_timer = 0.0f;

	// ポップアップのサイズ
	Vector3 m_size = new Vector3(0f,0f,1f);

    /// <summary>
    /// Starting scale of each badge; ResultPerformance shrinks it to 1 as the badge fades in.
    /// </summary>
    float scaleXY = 3f;

    private const float s_ExTime = 0.5f;            //エクストリームゲージアニメーション時間

    private float m_exTimer = 0f;                   //エクストリームゲージ用タイマー
    private const float s_PerformTime = 0.6f;       //パフォーマンスアニメーション時間
    private float m_performTimer = 0f;              //パフォーマンス用タイマー
	
	private enum eAnimStep : int	//パフォーマンスアニメーションステップ
	{
		ExGauge = 0,            //エクストリームゲージ演出
		Perform1,               //パフォーマンス１
        Perform2,               //パフォーマンス２
        Perform3,               //パフォーマンス３
		End
	}
	private eAnimStep m_animStep = eAnimStep.ExGauge;

    // Use this for initialization
    void Start () {

		m_resultPanel.transform.localScale = m_size;
        m_bgPanel.enabled = false;
        
        m_exGaugeSlider.value = 0f;

        if (GameManager.Instance.CurrentStageInfo != null)
        {
            m_exGaugeSlider.maxValue = GameManager.Instance.CurrentStageInfo.extreme_gauge_max;
        }
        else
        {
            //仮の値
            m_exGaugeSlider.value = 80f;
            m_exGaugeSlider.maxValue = 100f;
        }
        
		//パフォーマンス画像のalpha値を変える
		Color performcolor = new Color(1f,1f,1f,m_performAlpha);
        // m_performAlpha is not assigned anywhere in this class, so it is 0 and all three badges
        // begin invisible and scaled up threefold.
        m_img_performance1.color = performcolor;
        m_img_performance2.color = performcolor;
        m_img_performance3.color = performcolor;

        img_obj1 = m_img_performance1.gameObject;
        img_obj2 = m_img_performance2.gameObject;
        img_obj3 = m_img_performance3.gameObject;
        img_obj1.transform.localScale = new Vector3(scaleXY, scaleXY, 1f);
        img_obj2.transform.localScale = new Vector3(scaleXY, scaleXY, 1f);
        img_obj3.transform.localScale = new Vector3(scaleXY, scaleXY, 1f);
    }
    
    // Update is called once per frame
    void Update () {

		switch( m_step )
		{
		case eStep.Wait:
                       
			//ゴールしていなかったら先に進まない
            if (GameManager.Instance.IsGoal == false)
            {
                return;

            }

            // This case runs once, on the first frame after the goal, because m_step moves to Pop
            // at its end and never returns to Wait.
            UpdateResultTimeText ();
            // The first rating is recorded for any goal; the second and third follow the same
            // conditions that ResultPerformance uses for badges 2 and 3.
            SaveDataManager.Instance.stagePerformance1Update(GameManager.Instance.CurrentStageInfo.no, 1);
            if (GameManager.Instance.IsGoalWithinLimitTime)
            {
                SaveDataManager.Instance.stagePerformance2Update(GameManager.Instance.CurrentStageInfo.no, 1);
            }

			// クリアパフォーマンスの保存
			if( GameManager.Instance.IsSatisfiedExGauge && GameManager.Instance.IsGoalWithinLimitTime )
			{
                SaveDataManager.Instance.stagePerformance3Update(GameManager.Instance.CurrentStageInfo.no, 1);
            }

            //このステージをクリア済みで無ければ、クリア済みにする
            if (SaveDataManager.Instance.stageClearInfo(GameManager.Instance.CurrentStageInfo.no) != 2)
            {
                SaveDataManager.Instance.stageClearInfoUpdate(GameManager.Instance.CurrentStageInfo.no, 2);

                //1つ進める（最後のステージの次は無い）
                if (GameManager.Instance.CurrentStageInfo.no < FixedParameter.STAGE_NO_MAX)
                {
                    SaveDataManager.Instance.stageClearInfoUpdate(GameManager.Instance.CurrentStageInfo.no + 1, 1);
                }
            }

			// 半透明の背景パネルの表示
			m_bgPanel.enabled = true;
			
			// サイズの初期化
			m_resultPanel.transform.localScale = m_size;
			
			// ポップアップのステップへ
			m_step = eStep.Pop;
			
			break;
		case eStep.Pop:

            PopUp();
            
			break;
		case eStep.Show:
			
			switch(m_animStep)
			{
			
			case eAnimStep.ExGauge:
				ResultGauge();
				break;

			case eAnimStep.Perform1:
			case eAnimStep.Perform2:
			case eAnimStep.Perform3:
				ResultPerformance();
				break;

            case eAnimStep.End:
                    
                    break;

			}	
			break;
		}
	}

	//-------------テキストレイヤー--------------------//
	void PopUp(){
        //テキスト画面表示
		int areaStageNo=GameManager.Instance.CurrentStageInfo.no % 10;
		// Ten stages per area, with multiples of ten ending an area. Stage 23 gives 23/10 = 2 plus
		// 1, so it shows as 3 - 3; stage 20 has remainder 0, so it shows as area 2, stage 10.
		int areaNo=GameManager.Instance.CurrentStageInfo.no / 10;

		if (areaStageNo == 0) {
			areaStageNo=10;
		} else {
			areaNo+=1;
		}

		stageText.text = "勤務先 " + areaNo + " - "+ areaStageNo;

		// The scale grows linearly over POPUP_SPEED: after 0.15 s it is 0.15 / 0.3 = 0.5, and it
		// reaches 1 at 0.3 s.
		m_timer += Time.deltaTime;
		
		// タイマーからリザルトパネルをポップアップさせるのに使用する値を算出する
		float size = m_timer / FixedParameter.POPUP_SPEED;

		// 小さい四角のサイズをセットしてる
		
		m_size = new Vector3(size, size, 1);
		
		m_resultPanel.transform.localScale = m_size;
		
		if( m_size.x >= 1.0f )
		{
			// 終了したらタイマーをゼロに戻しておかないと次回呼び出されたときに正常に動かない
			m_timer = 0f;
			
			// 大きさも元に戻しておかないと次回に影響が出るので戻しておく
			m_size = new Vector3(0f, 0f, 1.0f);
			
			// 表示され終わったので次のステップへ
			m_step = eStep.Show;
		}
	}

	void UpdateResultTimeText(){
	    // Non-negative minutes mean an early arrival: the count goes to timetxt1, and the late
	    // text and label are hidden. Negative minutes are negated, so -4 shows 4 in timetxt2 with
	    // the early text and label hidden.
	    int minutes = GameManager.Instance.MinutesEarlyTime;

		if (minutes >= 0)
		{
            timetxt1.text = minutes.ToString();
            
            Color transparent = new Color(1f, 1f, 1f, 0f);
            timetxt2.color = transparent;
            timetxtLate.color = transparent;
        }
		else
		{
            minutes *= -1;
            timetxt2.text = minutes.ToString();

            Color transparent = new Color(1f, 1f, 1f, 0f);
            timetxt1.color = transparent;
            timetxtEary.color = transparent;
        }

	}
	
	void ResultGauge(){
		//ゲージ値を取ってきて、アニメーションさせる。アニメ終了後パフォーマンス演出へ進める。
		if (m_exGaugeSlider.value <= GameManager.Instance.ExtremeGauge)
		{
            m_exTimer += Time.deltaTime;

            // Mathf.Lerp clamps its fraction, so over 0.5 s the slider climbs from 0 to exactly
            // ExtremeGauge and then holds; with a gauge of 40 it reads 20 after 0.25 s.
            m_exGaugeSlider.value = Mathf.Lerp(0f, GameManager.Instance.ExtremeGauge, m_exTimer / s_ExTime);
            
            // Moves on to the badges once the full 0.5 s has elapsed.
            if (m_exTimer / s_ExTime >= 1f)
            {
                if (m_animStep == eAnimStep.ExGauge)
                {
                   
                        m_animStep = eAnimStep.Perform1;
                    
                }
            }
		}
        
	}

    void ResultPerformance()	//獲得したパフォーマンスの演出を処理している。
	{
		// One timer is shared by the three badges and is reset to 0 as each one finishes.
		if (m_animStep != eAnimStep.End )	//演出終了前にタイマー加算。じゃないとパフォーマンスが出ない。
		{
            m_performTimer += Time.deltaTime;//ここで演出にかかる時間(=タイマー)を加算。
		}
		

		float alpha;
		float UPsize;
		
		switch(m_animStep)//これで演出の管理:なんこめのパフォーマンスまで来てるか
		{
		case eAnimStep.Perform1://m_performTimer/s_PerformTime：演出進行度

        	// The curve shapes progress from elapsed/0.6 s, and alpha goes from 0 to 1 and scale
        	// from 3 to 1 along it. The step advances only when the curve's value reaches 1, and
        	// then the first particle effect plays.
        	float progress1 = m_performFxCurve.Evaluate(m_performTimer / s_PerformTime);
			alpha = Mathf.Lerp(0f, 1f, progress1);//時間経過でパフォーマンス獲得画像の透明解除
            UPsize = Mathf.Lerp(scaleXY, 1f, progress1);

            m_img_performance1.color = new Color(1f, 1f, 1f, alpha);

            img_obj1.transform.localScale = new Vector3(UPsize, UPsize, 1);
            if(progress1 >= 1f){
                m_performFxs[0].Play();
				m_animStep = eAnimStep.Perform2;
                m_performTimer = 0f;
            }
			break;

		case eAnimStep.Perform2://ポフォ1の演出後のポフォ2演出
            // When the rating is not earned the step is moved on and its badge stays hidden.
            if (GameManager.Instance.IsGoalWithinLimitTime == false)//ポフォ2を満たさなければスキップ
			{
				m_animStep = eAnimStep.Perform3;
				break;
			}
			
			// Same animation as badge 1, using the second image and effect.
			float progress2 = m_performFxCurve.Evaluate(m_performTimer / s_PerformTime);
			alpha = Mathf.Lerp(0f, 1f, progress2);//時間経過でパフォーマンス獲得画像の透明解除
            UPsize = Mathf.Lerp(scaleXY, 1f, progress2);
            m_img_performance2.color = new Color(1f, 1f, 1f, alpha);
            img_obj2.transform.localScale = new Vector3(UPsize, UPsize, 1);

            if (progress2 >= 1f){
                m_performFxs[1].Play();
                m_animStep = eAnimStep.Perform3;
                m_performTimer = 0f;
            }
			break;

		case eAnimStep.Perform3://ポフォ3を満たさなければスルー
			// Badge 3 needs both an on-time goal and the gauge target; otherwise the sequence ends
			// with the badge hidden.
			if (GameManager.Instance.IsGoalWithinLimitTime == false || GameManager.Instance.IsSatisfiedExGauge == false)
			{
				m_animStep = eAnimStep.End;
				break;
			}

            float progress3 = m_performFxCurve.Evaluate(m_performTimer / s_PerformTime);
			alpha = Mathf.Lerp(0f, 1f, progress3);//時間経過でパフォーマンス獲得画像の透明解除
            UPsize = Mathf.Lerp(scaleXY, 1f, progress3);
            m_img_performance3.color = new Color(1f, 1f, 1f, alpha);
            img_obj3.transform.localScale = new Vector3(UPsize, UPsize, 1);
            if (progress3 >= 1f){
                m_performFxs[2].Play();
                m_animStep = eAnimStep.End;
                m_performTimer = 0f;
            }
			break;
		// End does nothing, so the badges stay in their final state.
		case eAnimStep.End:
			break;
		}

    }
}
