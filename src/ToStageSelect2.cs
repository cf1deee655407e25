/*
 * Button handler that plays the decide sound and fades to the stage select scene.
 */
using UnityEngine;

public class ToStageSelect2 : MonoBehaviour {

    public void OnButtonDown()
    {
        SoundManager.Instance.PlaySE((int)Define.eSE.decided);

        FadeSequenceManager.Instance.LoadLevel(FixedParameter.SCENE_STAGE_SELECT);
    }
}
