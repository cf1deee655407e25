/*
 * Button handler that plays the decide sound and fades to the main game for the next stage, or to
 * stage select after the last stage.
 */
using UnityEngine;

public class ToNextStage : MonoBehaviour
{
    public void OnButtonDown()
    {
        SoundManager.Instance.PlaySE((int)Define.eSE.decided);

        //全てのステージをクリアしていたらステージセレクトへ
        if (GameManager.Instance.CurrentStageInfo.no + 1 > FixedParameter.STAGE_NO_MAX)
        {
            FadeSequenceManager.Instance.LoadLevel(FixedParameter.SCENE_STAGE_SELECT);
        }
        else
        {
            GameManager.Instance.NextStageNo++;

            FadeSequenceManager.Instance.LoadLevel(FixedParameter.SCENE_MAIN_GAME);
        }

    }
}
