/*
 * Plays the decide sound and fades to the scene named GimmickPutting_test.
 */
using UnityEngine;

public class ToRetry : MonoBehaviour {

    public void OnButtonDown()
    {
        SoundManager.Instance.PlaySE((int)Define.eSE.decided);
       
        FadeSequenceManager.Instance.LoadLevel("GimmickPutting_test");
    }
}
