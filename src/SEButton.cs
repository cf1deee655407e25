/*
 * Drives the sound effect on/off toggle button. Start sets the sprite from SoundManager's SeOnOff.
 * Each press calls SEChange, swaps the sprite and plays the decided effect. Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SEButton : MonoBehaviour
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

		if(SingletonMonoBehaviour<SoundManager>.Instance.SeOnOff)
		{
			MainSpriteRenderer.sprite = OnButtonSprite;
		}
		else
		{
			MainSpriteRenderer.sprite = OffButtonSprite;
		}

	}
//---------------------------------------------------
	void Update ()
	{   
	}

//---------------------------------------------------
	public void OnButtonDown()
	{
		// Unlike BGMButton, the decided sound is played before SEChange when the flag was on, and
		// after SEChange when it was off.
		if( SingletonMonoBehaviour<SoundManager>.Instance.SeOnOff )
		   {
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE((int)Define.eSE.decided);
				SingletonMonoBehaviour<SoundManager>.Instance.SEChange();
				// The sprite follows the flag's value before SEChange, so an on button switches to
				// OffButtonSprite.
				MainSpriteRenderer.sprite = OffButtonSprite;
		   }
		   else
		   {
				SingletonMonoBehaviour<SoundManager>.Instance.SEChange();
				MainSpriteRenderer.sprite = OnButtonSprite;
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE((int)Define.eSE.decided);
		   }
	}

}
