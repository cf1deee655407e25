/*
 * Stores a stage number from the current scroll page, plays sound 1 and fades to the Title scene.
 */
using UnityEngine;

public class ToTitleButton : MonoBehaviour 
{
	[SerializeField]
	private ScrollRectSnap m_scrollRectSnap;

	public void OnButtonDown()
    {
		// Takes the first stage of the page, for example page 2 gives 2 × 10 + 1 = 21.
		SingletonMonoBehaviour<StageManager>.Instance.PrevPlayStageNo =
			m_scrollRectSnap.CurrentPage * 10 + 1;
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(1);
		SingletonMonoBehaviour<FadeSequenceManager>.Instance.LoadLevel( "Title");
    }
}
