/*
 * Fades to the StageSelect scene and plays the decided sound effect when pressed.
 */
using UnityEngine;

public class StartButton : MonoBehaviour 
{
	public void OnButtonDown()
    {
		SingletonMonoBehaviour<FadeSequenceManager>.Instance.LoadLevel("StageSelect");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE((int)Define.eSE.decided);

    }
}
