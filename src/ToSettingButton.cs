/*
 * Opens the option panel with a grow animation. Awake hides the panel and background at zero
 * scale. OnButtonDown shows both and starts growth from zero. Update scales the panel up over 0.3
 * s, then sets it to exactly one and stops.
 */
using UnityEngine;

public class ToSettingButton : MonoBehaviour 
{
	//変数
	[SerializeField]
	private GameObject m_optionPanel;
	
	[SerializeField]
	private GameObject m_bgPanel;

	private bool m_isOpen;
	private float m_timer;
	private Vector3 m_size = new Vector3(0.0f, 0.0f, 1.0f);
	
//--------------------------------------
	void Awake()
	{
		// Start at zero scale so the first open grows from nothing.
		m_optionPanel.transform.localScale = m_size;
		m_bgPanel.SetActive(false);
		m_optionPanel.SetActive(false);
	}

	//--------------------------------------
	void Update () 
	{
		if(m_isOpen)
		{
			m_timer += Time.deltaTime;
			// The scale grows linearly, for example 0.1 s gives 0.333 and 0.3 s gives 1.
			float size = m_timer / 0.3f;
			m_size = new Vector3(size, size, 1.0f);
			m_optionPanel.transform.localScale = m_size;

            if(m_size.x >= 1.0f)
            {
				m_isOpen = false;
				m_timer = 0.0f;
				m_size = new Vector3(0.0f, 0.0f, 1.0f);
				// The last size can overshoot 1, so the final scale is set to exactly one.
				m_optionPanel.transform.localScale = Vector3.one;
            }
        }
    }

	public void OnButtonDown()
	{
		m_isOpen = true;
		// Each press resets the scale to zero before the growth starts.
		m_size = new Vector3(0.0f, 0.0f, 1.0f);
		m_bgPanel.SetActive(true);
		m_optionPanel.SetActive(true);
		m_optionPanel.transform.localScale = m_size;
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE((int)Define.eSE.decided);
	}
    
}
