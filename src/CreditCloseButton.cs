/*
 * Closes the credit panel with the same 0.3-second shrink used for the option panel. It also moves
 * the rolling text back to its start before hiding the credit and background panels.
 */
using UnityEngine;

public class CreditCloseButton : MonoBehaviour
{    
	//変数
	[SerializeField]
	private GameObject m_creditPanel;

	[SerializeField]
	private GameObject m_bgPanel;

	[SerializeField]
	private RectTransform m_rollTextTrns;
	
	private bool m_isClosing;
	private float m_timer;
	private Vector3 m_size = Vector3.one;

	//--------------------------------------
	void Update () 
	{
		if (m_isClosing) 
		{
			m_timer += Time.deltaTime;
			// Linear shrink, for example 1 − 0.06/0.3 = 0.8 after 0.06 s.
			float size = 1.0f - m_timer / 0.3f;
			m_size = new Vector3 (size, size, 1.0f);
			m_creditPanel.transform.localScale = m_size;

			if (m_size.x <= 0.0f) 
			{
				m_isClosing = false;
				// Resetting m_timer and the flag lets a later press run the shrink again from full
				// size.
				m_size = Vector2.one;
				m_timer = 0.0f;
				m_creditPanel.transform.localScale = new Vector3 (0.0f, 0.0f, 1.0f);
				// The roll text goes back to local y −600, so it is there the next time the panel
				// is shown.
				m_rollTextTrns.localPosition = new Vector3(0.0f, -600.0f, 0.0f);
				m_bgPanel.SetActive (false);
				m_creditPanel.SetActive (false);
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
