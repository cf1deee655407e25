using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージ生成クラス
/// </summary>
public class StageFactory : MonoBehaviour {

	// マップチップ生成モード
	private enum eMode {
		DEBUG,	// デバッグモード
		BUILD	// 製品版
	};

	/// <summary>
	/// エディタ用
	/// </summary>
	[SerializeField]
	private eMode		m_mode			= eMode.DEBUG;	// 生成モード
	[SerializeField]
	private int			m_stageNo		= 1;			// ステージ番号


	/// <summary>
	/// アプリ起動時の初期化メソッド
	/// </summary>
	private void Awake () {
		// デバッグモードの場合、指定したステージ番号を次のステージ番号にする
		if (m_mode == eMode.DEBUG) {
			// The debug stage number becomes NextStageNo, so later stage lookups agree with the
			// stage built here.
			SingletonMonoBehaviour<GameManager>.Instance.NextStageNo = m_stageNo;
		}

		// ステージ生成モード判定
		switch (m_mode) {
			case eMode.DEBUG:
			// This runs in Awake, so the stage exists before other objects' Start methods run.
			SingletonMonoBehaviour<StageManager>.Instance.CreateStage(m_stageNo);
			break;
			case eMode.BUILD:
			SingletonMonoBehaviour<StageManager>.Instance.CreateStage(SingletonMonoBehaviour<GameManager>.Instance.NextStageNo);
			break;
		}
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
};
