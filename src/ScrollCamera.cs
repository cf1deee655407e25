/*
 * Scrolls a camera along x between INIT_CAMERA_POS.x and m_maxCameraPosX. Awake letterboxes the
 * main camera to a fixed aspect, and Start disables the component on stages too narrow to scroll.
 * Each Update pauses at goal, during the tutorial or while paused. Otherwise it eases toward the
 * OL object when OL is in walk mode or STOP, and lets the player drag the view in world units in
 * every other case.
 */
using UnityEngine;

public class ScrollCamera : MonoBehaviour
{
    private float m_maxCameraPosX;
    private GameObject m_OLObj;
    private OL m_OLScript;

    /// <summary>
    /// This value is the left scroll limit and also the base for the follow offset in Auto.
    /// </summary>
    private static readonly float s_cameraOffsetX = FixedParameter.INIT_CAMERA_POS.x;
    /// <summary>
    /// Screen-space pointer position from the previous frame, used as the origin of the next drag
    /// delta.
    /// </summary>
    private Vector3 m_prevDragPos = Vector3.zero;

    private void Awake () {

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
	void Start () {

        // True exactly when the right limit would not exceed the left one.
        if (SingletonMonoBehaviour<StageManager>.Instance.StageWidth <= s_cameraOffsetX * 2 + 1f)
        {
            enabled = false;
            return;
        }

		//最初の位置に
		this.transform.position = FixedParameter.INIT_CAMERA_POS;

		//ステージの広さを取っておく
		m_maxCameraPosX = SingletonMonoBehaviour<StageManager>.Instance.StageWidth - s_cameraOffsetX - 1f;

		//null掴んでたりしたら
		if(SingletonMonoBehaviour<GameManager>.Instance.OLObj != null)
        {
			m_OLObj = SingletonMonoBehaviour<GameManager>.Instance.OLObj;
		}
		if(SingletonMonoBehaviour<GameManager>.Instance.OLScript != null)
        {
			m_OLScript = SingletonMonoBehaviour<GameManager>.Instance.OLScript;
		}
	}

	void Update () {

		//ゴール前に動くようにすると邪魔になるので、ゴール時は動かないようにする
        if (SingletonMonoBehaviour<GameManager>.Instance.IsGoal ||
            SingletonMonoBehaviour<GameManager>.Instance.IsPlayingTutorial ||
            SingletonMonoBehaviour<GameManager>.Instance.IsPause) {
			return;
		}

		//m_OLObj、m_OLScriptがnullなら変更する
        if (CheckOLNull())
        {
            return;
        }

        if (m_OLScript.IsWalkMode
         || m_OLScript.State == OL.eState.STOP) {
            Auto();
		}
        else {
			Manual();
		}
	}

	/// <summary>
	/// 自動
	/// </summary>
	private void Auto()
	{
		// Tracking the held pointer while following means a switch to Manual mid-press measures
		// from the current position.
		if (Input.GetMouseButton(0))
		{
			//プレスした位置を保存
			m_prevDragPos = Input.mousePosition;
		}

		//カメラの位置
		float cameraMoveLerpSpeed = 2.0f;

		//オルのセンターで居続けるのはノンストップの場合見えすぎて切ないので,カメラの位置ちょい右をセンターとして計算する
		float offsetX = s_cameraOffsetX * 0.3f;

		if(m_OLScript.State == OL.eState.ACTION)
		{
			// During an action OL is centered exactly; otherwise the target is 0.3 ×
			// INIT_CAMERA_POS.x to the right of OL.
			offsetX = 0.0f;
		}

		//LERPを用いてオルの位置に滑らかに移動する
		float result = Mathf.Lerp(this.transform.position.x, m_OLObj.transform.position.x + offsetX, Time.deltaTime * cameraMoveLerpSpeed);

		//はみ出してたら更新しない
		if (result <= s_cameraOffsetX || m_maxCameraPosX <= result)
		{
			// Each frame Lerp covers deltaTime × 2 of the gap; a camera at 10 with a target of 14
			// at 0.02 s gives 10.16. A result on or outside either limit leaves the camera unmoved
			// rather than clamped.
			return;
		}

		//カメラの位置更新
		this.transform.position = new Vector3(result, this.transform.position.y, this.transform.position.z);
	}

	/// <summary>
	/// 手動
	/// </summary>
	private void Manual()
	{
		//マルチタッチできないようにする
		if (Input.touchCount > 1) {
			// With more than one touch nothing moves, and m_prevDragPos is left as it was.
			return;
		}

		//ドラッグ中はページめくりを無効にする
		if (SingletonMonoBehaviour<GameManager>.Instance.IsDragging) {
			return;
		}

		//ドラッグしていない時は座標を上書き
		if (Input.GetMouseButtonDown(0)) {
			m_prevDragPos = Input.mousePosition;
			return;
		}
		//ドラッグしている時は移動
		else if(Input.GetMouseButton(0))
		{
			//端が見えるとそこで動いてるように感じてしまうのと、端でもめくれるようになるのであらかじめ条件分岐する
			Vector3 currentDragPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Both points are converted with the camera's current transform, so their difference
			// reflects only the pointer's movement, and moving by it keeps the grabbed point under
			// the pointer.
			Vector3 prevPos = Camera.main.ScreenToWorldPoint(m_prevDragPos);

			//横方向のマウスの移動距離
			float dragX = prevPos.x - currentDragPos.x;

			//右移動の時は右限界値、左は左限界値を超えないようにする
			if (dragX > 0f) {
				// With the camera at 29.5, a right limit of 30 and a dragX of 1, the sum of 30.5
				// is past the limit, so the camera is set to 30 and the drag origin is reset.
				if (this.transform.position.x + dragX >= m_maxCameraPosX) {
					this.transform.position = new Vector3(m_maxCameraPosX, this.transform.position.y, this.transform.position.z);
					m_prevDragPos = Input.mousePosition;
					return;
				}
			}
			else if (dragX < 0f) {
				if (this.transform.position.x + dragX <= s_cameraOffsetX) {
					this.transform.position = new Vector3(s_cameraOffsetX, this.transform.position.y, this.transform.position.z);
					m_prevDragPos = Input.mousePosition;
					return;
				}
			}


			this.transform.position += new Vector3(dragX, 0.0f, 0.0f);
			// The origin is updated every frame, so each delta is measured frame to frame.
			m_prevDragPos = Input.mousePosition;
		}
	}

	//OLスクリプト、オブジェクトがNULLか調べて、NULLならNULLではなくす
	private bool CheckOLNull()
	{
		//実体ないならリターン
		if (SingletonMonoBehaviour<GameManager>.Instance.OLObj == null)
        {
			return true;
		}

		//ないならあるやつとる
		if (m_OLObj == null)
        {
			m_OLObj = SingletonMonoBehaviour<GameManager>.Instance.OLObj;
		}

		//スクリプトないならリターン
		if (SingletonMonoBehaviour<GameManager>.Instance.OLScript == null)
        {
			return true;
		}

		//ないならあるやつとる
		if (m_OLScript == null)
        {
			m_OLScript = SingletonMonoBehaviour<GameManager>.Instance.OLScript;
		}

		return false;
	}
}
