/*
 * Sets up one stage button from the stage number in its child Text. Start uses the saved clear
 * value to pick a sprite and to lock unopened stages. A press stores the number as the next stage
 * in GameManager and fades to the MainGame scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelectButton: MonoBehaviour 
{
	private Image MainSpriteRenderer;	//ボタン（スプライト）
	 public Sprite NotOpenStageSprite;	//切り替えて表示するスプライト
	 public Sprite ClearStageSprite;	//切り替えて表示するスプライト
     public Sprite NewStageSprite;

	//---------------------------------------------------
	// Use this for initialization
	void Start ()
	{
		Text numberText = transform.GetComponentInChildren<Text>();

		// The child Text must be an integer such as "7", or int.Parse throws.
		int stageNo = int.Parse(numberText.text);

		// SpriteRendererをキャッシュ.
		MainSpriteRenderer = this.gameObject.GetComponent<Image>();

		//クリア情報をチェック.
		if(SingletonMonoBehaviour<SaveDataManager>.Instance.stageClearInfo(stageNo) == 0)
		{
			//未クリアの場合
			MainSpriteRenderer.sprite = NotOpenStageSprite;
			// A button with clear value 0 is made non-interactable, so OnButtonDown cannot fire
			// for it.
			GetComponent<Button>().interactable = false;
		}
		else if(SingletonMonoBehaviour<SaveDataManager>.Instance.stageClearInfo(stageNo) == 1)
		{
			MainSpriteRenderer.sprite = NewStageSprite;
		}
		else if(SingletonMonoBehaviour<SaveDataManager>.Instance.stageClearInfo(stageNo) == 2)
		{
			//クリア済み
			MainSpriteRenderer.sprite = ClearStageSprite;
		}
	}

	//---------------------------------------------------
	public void OnButtonDown()
    {
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE((int)Define.eSE.decided);

		Text numberText = transform.GetComponentInChildren<Text>();
		// The stage number is parsed again from the text when the button is pressed and stored
		// before LoadLevel is called.
		SingletonMonoBehaviour<GameManager>.Instance.NextStageNo = int.Parse(numberText.text);

		SingletonMonoBehaviour<FadeSequenceManager>.Instance.LoadLevel( "MainGame");
    }
}
