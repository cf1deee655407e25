/*
 * Starts the stage select background music once, when this object starts.
 */
using UnityEngine;

/// <summary>
/// ステージ選択画面でBGMを再生するためのクラス
/// Inspectorからは使用しない
/// </summary>
public class BGMStarter_StageSelect : MonoBehaviour {
	void Start () {
        SoundManager.Instance.PlayBGM((int)Define.eBGM.StageSelect);
	}
}
