/*
 * Switches from the option panel to the credit panel with a two-stage animation run by m_step.
 * OnButtonDown starts the OptionClose step, which shrinks the option panel over 0.3 s. The
 * CreditOpen step then activates the credit panel and grows it from zero to full size over another
 * 0.3 s, then returns to None.
 */
using UnityEngine;

public class ToCreditButton : MonoBehaviour
{
	//変数
	[SerializeField]
	private GameObject m_optionPanel;
	
	[SerializeField]
	private GameObject m_creditPanel;
	
	/// <summary>
	/// None means idle, and the timer only advances while a step is active.
	/// </summary>
	private enum eStep
	{
		None,
		OptionClose,
		CreditOpen,
	}
	private eStep m_step;
	private float m_timer;
	private Vector3 m_optionSize = Vector3.one;
	private Vector3 m_creditSize = new Vector3 (0.0f, 0.0f, 1.0f);

		
	//--------------------------------------
	void Awake()
	{
		// The credit panel starts at zero scale and inactive, so it can grow in later.
		m_creditPanel.transform.localScale = m_creditSize;
		m_creditPanel.SetActive(false);
	}

	//--------------------------------------
	void Update () 
	{
		if (m_step != eStep.None) 
		{
			m_timer += Time.deltaTime;
		}
		
		switch (m_step)
		{
		case eStep.OptionClose:
		{
			float size = 1.0f - m_timer / 0.3f;
			m_optionSize = new Vector3 (size, size, 1.0f);
			m_optionPanel.transform.localScale = m_optionSize;
			// The option panel is not deactivated, only scaled to zero.
			if (m_optionSize.x <= 0.0f) 
			{
				// m_timer goes back to zero so the CreditOpen growth starts from 0.
				m_optionSize = Vector2.one;
				m_timer = 0.0f;
				m_optionPanel.transform.localScale = new Vector3 (0.0f, 0.0f, 1.0f);
				m_creditPanel.SetActive(true);
				// m_creditSize holds zero scale here, either from its initializer or from the
				// reset at the end of CreditOpen.
				m_creditPanel.transform.localScale = m_creditSize;
				m_step = eStep.CreditOpen;
			}
		}
			break;
		case eStep.CreditOpen:
		{
			// For example, at 0.15 s the scale is 0.5, and it reaches 1 at 0.3 s.
			float size = m_timer / 0.3f;
			m_creditSize = new Vector3 (size, size, 1.0f);
			m_creditPanel.transform.localScale = m_creditSize;
			if (m_creditSize.x >= 1.0f) {
				m_step = eStep.None;
				m_creditSize = new Vector3 (0.0f, 0.0f, 1.0f);
				m_timer = 0.0f;
				// The last size can go slightly past 1, so the scale is clamped to exactly one.
				m_creditPanel.transform.localScale = Vector3.one;
			}
		}
			break;
		}
	}

	//--------------------------------------
	public void OnButtonDown()
    {
		//UIを縮めて閉じる処理.
		m_step = eStep.OptionClose;
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE((int)Define.eSE.decided);
    }
}
