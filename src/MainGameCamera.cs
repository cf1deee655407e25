/*
 * Scrolls a side-view camera along x between INIT_CAMERA_POS.x and m_maxCameraPosX, either
 * following the OL object or following a mouse drag. Awake letterboxes the main camera to a fixed
 * aspect. Start disables the component on stages too narrow to scroll and caches the OL references
 * and the right limit. Each Update stops during goal, tutorial or pause, and chases OL at fast
 * speed while it is in MOVE or STOP. It then runs Auto at slow speed in walk mode or Manual
 * dragging otherwise, with the Distance methods making each step and clamping at the limits.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainGameCamera : MonoBehaviour
{
    [SerializeField]
    private RectTransform gimmickRT;

    /// <summary>
    /// A drag goes DragStart, then Dragging, then DragEnd, then None; Manual sets DragStart on
    /// mouse down and DragEnd on mouse up.
    /// </summary>
    private enum eDragState
    {
        DragStart,
        Dragging,
        DragEnd,
        None
    }

    //=====================================
    // プライベート変数
    //=====================================
    private eDragState m_state = eDragState.None;

    private Vector3 mousePos;
    private float moveX;                    //マウスを押してから離すまでのX軸の距離
    /// <summary>
    /// Every kind of motion derives from this value: the snap radius is 0.25 units, the chase moves
    /// 25 units per second, slow following moves 2.5 units per second, and dragging moves half the
    /// pixel delta per second.
    /// </summary>
    private float speed = 0.5f;
    private float distance;                    //自カメラとオルの距離
    /// <summary>
    /// While true, DistancePlus and DistanceMinus take the fast step; Update sets it whenever OL is
    /// in MOVE or STOP.
    /// </summary>
    private bool cameraSpeed_flag;            //カメラスピードを変えるかどうか

    private bool m_isAuto;                    //真の時は、カメラの自動移動、偽の時は手動

    /// <summary>
    /// Rightmost camera x, StageWidth - INIT_CAMERA_POS.x - 1; a width of 40 with INIT_CAMERA_POS.x
    /// of 9 gives 30.
    /// </summary>
    private float m_maxCameraPosX;
    private GameObject m_OL;                //オルオブジェクト　　　生成されたとき用
    private OL m_OLScript;                    //オルスクリプト
    //=====================================
    //  関数
    //=====================================
    private void Awake()
    {
        
        // Both ratios are height over width. A 1920×1080 window gives 0.5625, below the target, so
        // the viewport is narrowed to about 0.9984 of the width and centered. A 1080×1920 window
        // gives about 1.778, so the height shrinks to about 0.317 and is centered vertically.
        float targetaspect = 0.5633803f;                                            // 設定するアスペクト比
        float windowaspect = (float)Screen.height / (float)Screen.width;            // 現在のアスペクト比
        float scalewidth;

        if (targetaspect > windowaspect) {           //画面比より横長
            scalewidth = windowaspect / targetaspect;
            Camera.main.rect = new Rect((1f - scalewidth) * 0.5f, 0f, scalewidth, 1f);
        } else {    // 画面比より縦長
            scalewidth = targetaspect / windowaspect;
            Camera.main.rect = new Rect(0f, (1f - scalewidth) * 0.5f, 1f, scalewidth);
        }
    }

    // Use this for initialization
    private void Start()
    {
        // Equivalent to m_maxCameraPosX <= INIT_CAMERA_POS.x, meaning there is no room to scroll,
        // so the camera keeps its scene position and Update never runs.
        if (SingletonMonoBehaviour<StageManager>.Instance.StageWidth <= FixedParameter.INIT_CAMERA_POS.x * 2 + 1f)
        {
            enabled = false;
            return;
        }

		//最初の位置に
		this.transform.position = FixedParameter.INIT_CAMERA_POS;

        //null掴んでたりしたら
        if (SingletonMonoBehaviour<GameManager>.Instance.OLObj != null)
        {
            m_OL = SingletonMonoBehaviour<GameManager>.Instance.OLObj;
        }
        if (SingletonMonoBehaviour<GameManager>.Instance.OLScript != null)
        {
            m_OLScript = SingletonMonoBehaviour<GameManager>.Instance.OLScript;
        }

        //ステージの広さを取っておく
        m_maxCameraPosX = SingletonMonoBehaviour<StageManager>.Instance.StageWidth - FixedParameter.INIT_CAMERA_POS.x - 1f;
    }

    // Update is called once per frame
    private void Update()
    {
        //ゴール時&チュートリアルループ中&一時停止中は動かないようにする
        if (SingletonMonoBehaviour<GameManager>.Instance.IsGoal ||
            SingletonMonoBehaviour<GameManager>.Instance.IsPlayingTutorial ||
            SingletonMonoBehaviour<GameManager>.Instance.IsPause)
        {
            return;
        }

        // Also picks up OL when GameManager only gets it after Start; until both references exist,
        // the camera does nothing.
        if (CheckNull())
        {
            return;
        }

        //ドラッグ中はカメラ移動を無効にする
        if (SingletonMonoBehaviour<GameManager>.Instance.IsDragging)
        {
            // Cancels any drag in progress, so dragging a gimmick does not also scroll the view.
            m_state = eDragState.None;
        }

        //オルが動いている時はカメラも追いかける
        if (m_OLScript.State == OL.eState.MOVE || m_OLScript.State == OL.eState.STOP)
        {
            cameraSpeed_flag = true;
        }

        //アクション中もカメラの手動移動は無効にする
        if (m_OLScript.State == OL.eState.ACTION || m_OLScript.State == OL.eState.MOVE || m_OLScript.State == OL.eState.STOP)
        {
            m_state = eDragState.None;
        }

        if (cameraSpeed_flag == true)
        {
            // A positive distance means OL is to the right of the camera.
            distance = m_OL.transform.position.x - transform.position.x;
            //オルとカメラの距離が近くなったらカメラのスピードを戻す
            //端以外ならオルとの距離を０にして追従がはがれないようにする
            if (Mathf.Abs(distance) <= speed * 0.5f
                && transform.position.x >= FixedParameter.INIT_CAMERA_POS.x
                && m_OL.transform.position.x <= m_maxCameraPosX)
            {
                // With OL at 12.1 and the camera at 12.0, the distance of 0.1 is within 0.25, so
                // the camera jumps onto OL and the chase ends. The extra checks skip the snap when
                // the camera is left of its limit or OL is past the right limit.
                DistanceZero();
                cameraSpeed_flag = false;
            }
            //STOP追加
            else if (distance <= 0f)
            {
                if (transform.position.x >= FixedParameter.INIT_CAMERA_POS.x)
                {
                    // Moves the camera left, toward an OL on its left; DistanceMinus below moves
                    // it right.
                    DistancePlus();
                }
            }
            else if (distance > 0f)
            {
                if ( transform.position.x < m_maxCameraPosX)
                {
                    DistanceMinus();
                }
            }
            
            // Exact equality with the left limit; DistancePlus snaps to that value, so this
            // condition can be reached.
            if (transform.position.x == FixedParameter.INIT_CAMERA_POS.x)
            {
                // While OL stays in MOVE or STOP, the check above sets the flag again next frame,
                // so this stops the chase for one frame only.
                cameraSpeed_flag = false;
            }
        }



        // Auto runs only while the camera is left of the right limit and either m_isAuto or walk
        // mode holds; otherwise Manual runs, unless OL is in STOP.
        if (transform.position.x < m_maxCameraPosX && (m_isAuto || m_OLScript.IsWalkMode))
        {
            Auto();
        }
        else if (!m_isAuto || !m_OLScript.IsWalkMode || m_OLScript.State != OL.eState.ACTION)
        {
            if(m_OLScript.State != OL.eState.STOP)
            {
                Manual();
            }
        }
    }

    /// <summary>
    /// OLスクリプト、オブジェクトがNULLか調べて、NULLならNULLではなくす
    /// </summary>
    private bool CheckNull()
    {
        //実体ないならリターン
        if (SingletonMonoBehaviour<GameManager>.Instance.OLObj == null)
        {
            return true;
        }

        //ないならあるやつとる
        if (m_OL == null)
        {
            // Unity reports destroyed objects as null, so a destroyed cached OL is replaced here
            // by the GameManager's current one.
            m_OL = SingletonMonoBehaviour<GameManager>.Instance.OLObj;
        }

        //スクリプトないならリターン
        if (SingletonMonoBehaviour<GameManager>.Instance.OLScript == null) {
            return true;
        }

        //ないならあるやつとる
        if (m_OLScript == null)
        {
            m_OLScript = SingletonMonoBehaviour<GameManager>.Instance.OLScript;
        }

        return false;
    }

    /// <summary>
    /// カメラ自動移動
    /// </summary>
    private void Auto()
    {
        //自動モードになった時にスピード変更フラグを取る(OL動いてない時にはＳＴＯＰ追加で、常に立たないようにする)
        if (!cameraSpeed_flag)
        {
            // Reached only when no fast chase is active, so DistancePlus and DistanceMinus take
            // their slow step here, and only while OL is in MOVE or ACTION.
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
        if (Input.GetMouseButtonDown(0) && m_OLScript.State != OL.eState.ACTION)
        {
            // Press and release are both ignored while OL is acting, so a drag can neither start
            // nor end during an action.
            m_state = eDragState.DragStart;
        }

        //ドラッグエンド
        if (Input.GetMouseButtonUp(0) && m_OLScript.State != OL.eState.ACTION)
        {
            m_state = eDragState.DragEnd;
        }

        switch (m_state)
        {
            //ドラッグ開始
            case eDragState.DragStart:
                mousePos = Input.mousePosition;

                //ジミックのところではドラッグさせない
                if(mousePos.y < gimmickRT.sizeDelta.y)
                {
                    // A press whose pixel y is below the gimmick panel's height falls in the
                    // bottom band of the screen, so no drag starts.
                    m_state = eDragState.None;
                }
                else
                {
                    m_state = eDragState.Dragging;
                }
                break;

            //ドラッグ中
            case eDragState.Dragging:
                // This is the previous pixel x minus the current one, so a leftward pointer move
                // gives a positive value and scrolls the camera right. For example, 40 pixels in a
                // 1/60 s frame moves 40 × 0.0167 × 0.5 ≈ 0.33 units.
                moveX = mousePos.x - Input.mousePosition.x;
            
                //カメラが右端いっちゃったら
                if(transform.position.x >= m_maxCameraPosX)
                {
                    //カメラ右端だぜ
                    transform.position = new Vector3(m_maxCameraPosX, FixedParameter.INIT_CAMERA_POS.y, FixedParameter.INIT_CAMERA_POS.z);

                    //マイナス（左ドラック）の時のみカメラ移動
                    if(moveX < 0){
                        // At the right edge the camera is pinned first; only a rightward pointer
                        // move (negative moveX) can then take it back left.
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
            case eDragState.DragEnd:
            
                //カメラがカメラ可動域外に出ていたら元に戻す
                if (transform.position.x >= m_maxCameraPosX)
                {
                    //カメラ右端だぜ
                    transform.position = new Vector3(m_maxCameraPosX, FixedParameter.INIT_CAMERA_POS.y, FixedParameter.INIT_CAMERA_POS.z);
                }
                // A drag step can leave the camera one step past either limit, so on release it is
                // pulled back inside.
                if (transform.position.x <= FixedParameter.INIT_CAMERA_POS.x)
                {
                    //カメラ左端だぜ
                    transform.position = FixedParameter.INIT_CAMERA_POS;
                }

                m_state = eDragState.None;
                break;
            case eDragState.None:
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
            // While chasing, the camera steps left by 50 × deltaTime × 0.5, which is 0.5 units at
            // 0.02 s. If that step would reach or pass the left limit, the camera is set to
            // INIT_CAMERA_POS instead.
            if (transform.position.x - 50 * Time.deltaTime * speed > FixedParameter.INIT_CAMERA_POS.x)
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
            // The slow step is taken only while OL is moving, acting or stopped; in any other
            // state the camera stays put.
            if (transform.position.x - 5 * Time.deltaTime * speed > FixedParameter.INIT_CAMERA_POS.x)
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
            // Mirrors the leftward move: if the step would reach or pass the right limit, the
            // camera is set to m_maxCameraPosX, with y and z taken from INIT_CAMERA_POS.
            if (transform.position.x + 50 * Time.deltaTime * speed < m_maxCameraPosX)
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
            if (transform.position.x + 5 * Time.deltaTime * speed < m_maxCameraPosX)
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
        // At or left of the left limit, the camera is not moved onto OL.
        if (transform.position.x <= FixedParameter.INIT_CAMERA_POS.x) {
            return;
        }
        transform.position = new Vector3(m_OL.transform.position.x, FixedParameter.INIT_CAMERA_POS.y, FixedParameter.INIT_CAMERA_POS.z);
    }
}
