/*
 * Loads the StageSelect scene through FadeSequenceManager whenever OnButtonDown is invoked, for
 * example by a UI button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// ステージセレクト画面へ戻るボタン.
/// </summary>
public class ToStageSelectButton : MonoBehaviour {
    public void OnButtonDown()
    {
        SingletonMonoBehaviour<FadeSequenceManager>.Instance.LoadLevel("StageSelect");
    }
}
