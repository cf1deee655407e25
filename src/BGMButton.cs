/*
 * Drives a BGM on/off toggle button. Start picks the sprite from SoundManager's BgmOnOff flag.
 * Each press calls BGMChange, swaps the sprite and plays the decided sound effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGMButton : MonoBehaviour
{
	private Image MainSpriteRenderer;   //ボタン（スプライト）
	public Sprite OnButtonSprite;       //切り替えて表示するスプライトA
	public Sprite OffButtonSprite;       //切り替えて表示するスプライトB

//---------------------------------------------------
	// Use this for initialization
	void Start ()
	{
		// SpriteRendererをキャッシュ.
		MainSpriteRenderer = this.gameObject.GetComponent<Image>();

		// The image cached above must exist on this object, because both methods assign its
		// sprite.
		if(SingletonMonoBehaviour<SoundManager>.Instance.BgmOnOff)
		{
			MainSpriteRenderer.sprite = OnButtonSprite;
		}
		else
		{
			MainSpriteRenderer.sprite = OffButtonSprite;
		}

	}

//---------------------------------------------------
	public void OnButtonDown()
	{
		// The sprite is chosen from the flag as it was before BGMChange, so a button that was on
		// shows OffButtonSprite.
		if( SingletonMonoBehaviour<SoundManager>.Instance.BgmOnOff )
		   {
				SingletonMonoBehaviour<SoundManager>.Instance.BGMChange();
				MainSpriteRenderer.sprite = OffButtonSprite;
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE((int)Define.eSE.decided);
		   }
		   else
		   {
				SingletonMonoBehaviour<SoundManager>.Instance.BGMChange();
				MainSpriteRenderer.sprite = OnButtonSprite;
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE((int)Define.eSE.decided);
		   }
	}

}
