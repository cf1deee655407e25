/*
 * Animates the option panel closed when the button is pressed. OnButtonDown only raises a flag and
 * plays sound 1. Update then shrinks the panel each frame until its scale reaches zero, and then
 * hides both the panel and the background.
 */
using UnityEngine;

public class BackStageSelect : MonoBehaviour {

	[SerializeField]
	private GameObject m_optionPanel;

	[SerializeField]
	private GameObject m_bgPanel;
	
	private bool m_isClosing;
	private float m_timer;
	private Vector3 m_size = Vector3.one;

	//--------------------------------------
	void Update () 
	{
		if(m_isClosing)
		{
			m_timer += Time.deltaTime;
			// The scale falls from 1 to 0 over 0.3 seconds; for example, after 0.15 s it is 0.5.
			float size = 1.0f - m_timer / 0.3f;
			m_size = new Vector3(size, size, 1.0f);
			m_optionPanel.transform.localScale = m_size;

            if(m_size.x <= 0.0f)
            {
				m_isClosing = false;
				m_size = Vector2.one;
				m_timer = 0.0f;
				// The last computed size is usually slightly negative, so the scale is set to
				// exactly zero before hiding.
				m_optionPanel.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
				m_bgPanel.SetActive(false);
				m_optionPanel.SetActive(false);
			}
		}
	}

	//--------------------------------------
	public void OnButtonDown()
	{
		//UIを縮めて閉じる処理.
		m_isClosing = true;
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(1);
	}
}
