/*
 * Moves a camera along x between INIT_CAMERA_POS.x and m_maxCameraPosX, either following the OL
 * object or following a mouse drag. Start disables it on stages too narrow to scroll and caches OL
 * and the right limit. Each Update stops at goal or during the tutorial and chases OL fast while
 * it is in MOVE or STOP, until the camera snaps onto it. It then calls Auto in auto or walk mode
 * and Manual otherwise, with the Distance methods making each step and clamping at the limits.
 */
using UnityEngine;
using UnityEngine.UI;

public class OLCamera : MonoBehaviour
{
    [SerializeField]
    private RectTransform gimmickRT;

	/// <summary>
	/// DragStart and DragEnd come from mouse down and up in Manual, and DragStart turns into
	/// Dragging or Other in the same frame.
	/// </summary>
	private enum DragStatus
	{
		DragStart,
		Dragging,
		DragEnd,
		Other
	}

	//=====================================
	// プライベート変数
	//=====================================
	private DragStatus status = DragStatus.Other;

	private Vector3 mousePos;
	private float moveX;					//マウスを押してから離すまでのX軸の距離
	/// <summary>
	/// The snap radius of 0.25 units, the fast chase of 25 units per second and the slow follow of
	/// 2.5 units per second all derive from this 0.5.
	/// </summary>
	private float speed = 0.5f;
	private float distance;					//自カメラとオルの距離
	private bool cameraSpeed_flag;			//カメラスピードを変えるかどうか

	private bool m_isAuto;					//真の時は、カメラの自動移動、偽の時は手動

    /// <summary>
    /// StageWidth - INIT_CAMERA_POS.x - 1; a width of 40 with INIT_CAMERA_POS.x of 9 gives 30.
    /// </summary>
    private float m_maxCameraPosX;
    private GameObject m_OL;				//オルオブジェクト　　　生成されたとき用
	private OL m_OLScript;					//オルスクリプト
	//=====================================
	//  関数
	//=====================================
	// Use this for initialization
	private void Start()
	{
        // True exactly when m_maxCameraPosX would be at or below INIT_CAMERA_POS.x; the disabled
        // camera keeps its scene position.
        if (SingletonMonoBehaviour<StageManager>.Instance.StageWidth <= FixedParameter.INIT_CAMERA_POS.x * 2 + 1f)
        {
            enabled = false;
            return;
        }

		//最初の位置に
		this.transform.position = FixedParameter.INIT_CAMERA_POS;

		//null掴んでたりしたら
		if (SingletonMonoBehaviour<GameManager>.Instance.OLObj != null) {
			m_OL = SingletonMonoBehaviour<GameManager>.Instance.OLObj;
		}
		if (SingletonMonoBehaviour<GameManager>.Instance.OLScript != null) {
			m_OLScript = SingletonMonoBehaviour<GameManager>.Instance.OLScript;
		}

        //ステージの広さを取っておく
        m_maxCameraPosX = SingletonMonoBehaviour<StageManager>.Instance.StageWidth - FixedParameter.INIT_CAMERA_POS.x - 1f;
	}

	// Update is called once per frame
	private void Update() {
		//ゴール時&チュートリアルループ中は動かないようにする
		if (SingletonMonoBehaviour<GameManager>.Instance.IsGoal ||
			SingletonMonoBehaviour<GameManager>.Instance.IsPlayingTutorial) {
			return;
		}

		if (CheckNull ()) {
			return;
		}

        //ドラッグ中はカメラ移動を無効にする
        if (SingletonMonoBehaviour<GameManager>.Instance.IsDragging)
        {
            // Dragging a gimmick cancels the camera drag, so the two never move at once.
            status = DragStatus.Other;
        }

        //オルが動いている時はカメラも追いかける
        if (m_OLScript.State == OL.eState.MOVE || m_OLScript.State == OL.eState.STOP)
        {
            cameraSpeed_flag = true;
        } 

		if (cameraSpeed_flag == true)
		{
			// A positive value means OL is right of the camera.
			distance = m_OL.transform.position.x - transform.position.x;
			//オルとカメラの距離が近くなったらカメラのスピードを戻す
            //端以外ならオルとの距離を０にして追従がはがれないようにする
            if (Mathf.Abs(distance) <= speed * 0.5f
                && transform.position.x >= FixedParameter.INIT_CAMERA_POS.x
                && m_OL.transform.position.x <= m_maxCameraPosX)
			{
                // With OL at 12.1 and the camera at 12.0, the distance of 0.1 is within 0.25, so
                // the camera jumps onto OL and the chase ends.
                DistanceZero();
                cameraSpeed_flag = false;
			}
            //STOP追加
			else if (distance <= 0f)
			{
                if (transform.position.x >= FixedParameter.INIT_CAMERA_POS.x)
                {
                    DistancePlus();
                }
			}
			else if (distance > 0f)
			{
                if (transform.position.x < m_maxCameraPosX)
                {
                    DistanceMinus();
                }
			}
			
			if (transform.position.x == FixedParameter.INIT_CAMERA_POS.x)
			{
				// The flag is set again next frame while OL is in MOVE or STOP, so at the left
				// limit the chase pauses for one frame only.
				cameraSpeed_flag = false;
			}
		}



		// At the right limit, or outside auto and walk mode, Manual runs instead.
		if (transform.position.x < m_maxCameraPosX && (m_isAuto || m_OLScript.IsWalkMode)) {
			Auto ();
		} 
		else if(!m_isAuto || !m_OLScript.IsWalkMode) {
			Manual ();
		}        

	}

	/// <summary>
	/// OLスクリプト、オブジェクトがNULLか調べて、NULLならNULLではなくす
	/// </summary>
	private bool CheckNull()
	{
		//実体ないならリターン
		if (SingletonMonoBehaviour<GameManager>.Instance.OLObj == null) {
			return true;
		}

		//ないならあるやつとる
		if (m_OL == null) {
			m_OL = SingletonMonoBehaviour<GameManager>.Instance.OLObj;
		}

		//スクリプトないならリターン
		if (SingletonMonoBehaviour<GameManager>.Instance.OLScript == null) {
			return true;
		}

		//ないならあるやつとる
		if (m_OLScript == null) {
			m_OLScript = SingletonMonoBehaviour<GameManager>.Instance.OLScript;
		}

		return false;
	}

	/// <summary>
	/// カメラ自動移動
	/// </summary>
	private void Auto()
	{
		//タッチされたら手動に切り替える
		if (Input.GetMouseButtonDown(0)) {
			// Any press leaves auto mode, though walk mode alone still keeps Auto running.
			m_isAuto = false;
		}

		//自動モードになった時にスピード変更フラグを取る(OL動いてない時にはＳＴＯＰ追加で、常に立たないようにする)
		if (!cameraSpeed_flag)
		{
			// Reached only when not chasing, so the Distance methods take their slow step, and
			// only while OL moves or acts.
			distance = m_OL.transform.position.x - transform.position.x;

			//オルとカメラの距離が近くなったらカメラのスピードを戻す
			if (Mathf.Abs(distance) <= speed * 0.5f
				&& transform.position.x >= FixedParameter.INIT_CAMERA_POS.x)
			{
                DistanceZero();
			}
			else if (distance <= 0f)
			{
                if ((m_OLScript.State == OL.eState.MOVE || m_OLScript.State == OL.eState.ACTION))
				{
                    if (transform.position.x >= FixedParameter.INIT_CAMERA_POS.x)
					{
						DistancePlus();
					}
				}
			}
			else if (distance > 0f)
			{
                if ((m_OLScript.State == OL.eState.MOVE || m_OLScript.State == OL.eState.ACTION))
				{
                    if (transform.position.x < m_maxCameraPosX)
					{
						DistanceMinus();
					}
				}
			}
		}
	}

	/// <summary>
	/// カメラ手動移動
	/// </summary>
	private void Manual()
	{
		//ドラッグスタート
		if (Input.GetMouseButtonDown(0)) {
			// Press and release start and end a drag in any OL state.
			status = DragStatus.DragStart;
		}

		//ドラッグエンド
		if (Input.GetMouseButtonUp(0)) {
			status = DragStatus.DragEnd;
		}

		switch(status)
		{
			//ドラッグ開始
			case DragStatus.DragStart:
				mousePos = Input.mousePosition;

                //ジミックのところではドラッグさせない
                if(mousePos.y < gimmickRT.sizeDelta.y)
                {
                    // A press whose pixel y is below the gimmick panel's height starts no drag.
                    status = DragStatus.Other;
                }
				else
                {
                    status = DragStatus.Dragging;
                }
				break;

			//ドラッグ中
			case DragStatus.Dragging:
				// A leftward pointer move gives a positive value and scrolls the camera right; 40
				// pixels at 1/60 s moves about 0.33 units.
				moveX = mousePos.x - Input.mousePosition.x;
			
				//カメラが右端いっちゃったら
				if(transform.position.x >= m_maxCameraPosX)
				{
					//カメラ右端だぜ
					transform.position = new Vector3(m_maxCameraPosX, FixedParameter.INIT_CAMERA_POS.y, FixedParameter.INIT_CAMERA_POS.z);

					//マイナス（左ドラック）の時のみカメラ移動
					if(moveX < 0){
						// At the right limit, only a rightward pointer move (negative moveX)
						// shifts the camera back left.
						transform.position += new Vector3(moveX, 0, 0) * Time.deltaTime * speed;
					}
				}

				//カメラが左端行ったとき
				else if(transform.position.x <= FixedParameter.INIT_CAMERA_POS.x)
				{
					//カメラ左端だぜ
					transform.position = FixedParameter.INIT_CAMERA_POS;

					//プラス（右ドラック）のときのみカメラ移動
					if (moveX > 0)
					{
						transform.position += new Vector3(moveX, 0, 0) * Time.deltaTime * speed;
					}
				}
				//端にいない時
				else
				{
					transform.position += new Vector3(moveX, 0, 0) * Time.deltaTime * speed;
				}

				//マウスPOSを更新
				mousePos.x = Input.mousePosition.x;
				break;

			//ドラッグ終了
			case DragStatus.DragEnd:
			
				//カメラがカメラ可動域外に出ていたら元に戻す
				if (transform.position.x >= m_maxCameraPosX)
				{
					//カメラ右端だぜ
					transform.position = new Vector3(m_maxCameraPosX, FixedParameter.INIT_CAMERA_POS.y, FixedParameter.INIT_CAMERA_POS.z);
				}
				// Release pulls back any overshoot left by the last drag step.
				if (transform.position.x <= FixedParameter.INIT_CAMERA_POS.x)
				{
					//カメラ左端だぜ
					transform.position = FixedParameter.INIT_CAMERA_POS;
				}

				status = DragStatus.Other;
				break;
			case DragStatus.Other:
				break;
		}

	}

	/// <summary>
	/// カメラプラス
	/// </summary>
	private void DistancePlus()
	{
		//OLと距離つかないにしてるときは、早く追いつくための移動
		if (cameraSpeed_flag == true)
        {
            // The fast step is 50 × deltaTime × 0.5, which is 0.5 units at 0.02 s; a step that
            // would reach the left limit is replaced by INIT_CAMERA_POS.
            if(transform.position.x - 50 * Time.deltaTime * speed > FixedParameter.INIT_CAMERA_POS.x)
            {
                transform.position += new Vector3(-50, 0, 0) * Time.deltaTime * speed;
            }
            else
            {
                transform.position = FixedParameter.INIT_CAMERA_POS;
            }
		}
		else if (m_OLScript.State == OL.eState.MOVE || m_OLScript.State == OL.eState.ACTION || m_OLScript.State == OL.eState.STOP)
        {
            if(transform.position.x - 5 * Time.deltaTime * speed > FixedParameter.INIT_CAMERA_POS.x)
            {
                transform.position += new Vector3(-5, 0, 0) * Time.deltaTime * speed;
            }
            else
            {
                transform.position = FixedParameter.INIT_CAMERA_POS;
            }
		}
	}

	/// <summary>
	/// カメラマイナス
	/// </summary>
	private void DistanceMinus()
	{
		//OLと距離つかないにしてるときは、早く追いつくための移動
		if (cameraSpeed_flag == true)
        {
            // Mirrors the leftward move, capped at m_maxCameraPosX.
            if(transform.position.x + 50 * Time.deltaTime * speed < m_maxCameraPosX)
            {
                transform.position += new Vector3(50, 0, 0) * Time.deltaTime * speed;
            }
            else
            {
                transform.position = new Vector3(m_maxCameraPosX, FixedParameter.INIT_CAMERA_POS.y, FixedParameter.INIT_CAMERA_POS.z);
            }
		}
        else if (m_OLScript.State == OL.eState.MOVE || m_OLScript.State == OL.eState.ACTION || m_OLScript.State == OL.eState.STOP)
        {
            if(transform.position.x + 5 * Time.deltaTime * speed < m_maxCameraPosX)
            {
                transform.position += new Vector3(5, 0, 0) * Time.deltaTime * speed;
            }
            else
            {
                transform.position = new Vector3(m_maxCameraPosX, FixedParameter.INIT_CAMERA_POS.y, FixedParameter.INIT_CAMERA_POS.z);
            }
		}
	}

	/// <summary>
	/// OLとカメラの距離ゼロ
	/// </summary>
	private void DistanceZero()
	{
		// Callers snap only while the camera is at or right of the left limit; y and z come from
		// INIT_CAMERA_POS.
		transform.position = new Vector3(m_OL.transform.position.x, FixedParameter.INIT_CAMERA_POS.y, FixedParameter.INIT_CAMERA_POS.z);
	}
}
