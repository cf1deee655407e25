/*
 * Moves this object's RectTransform back and forth from its starting local position along x and y
 * while the assigned image exists and is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPingPong : MonoBehaviour 
{

	[SerializeField]
	private Image m_image;

	private RectTransform m_imgTrns;
	[SerializeField]
	private Vector2 m_speed = Vector2.one;
	[SerializeField]
	private Vector2 m_length = Vector2.one;

	private Vector3 m_initPos = Vector3.zero;

	//--------------------------------------------------
	void Awake()
	{
		if(m_image != null)
		{
			// The RectTransform comes from this object, not from m_image. Without an image it is
			// never cached, and Update returns early.
			m_imgTrns = GetComponent<RectTransform>();
			m_initPos = m_imgTrns.localPosition;
		}
	}

	//--------------------------------------------------
	void Update () 
	{
		if(m_image == null || !m_image.enabled)
			return;
		
		// Each axis adds PingPong(t × speed, length) × speed, which ranges from 0 to length ×
		// speed; for example, speed 2 and length 1 move the object up to 2 units.
		m_imgTrns.localPosition = new Vector3(
			m_initPos.x + Mathf.PingPong(Time.time * m_speed.x, m_length.x) * m_speed.x, 
			m_initPos.y + Mathf.PingPong(Time.time * m_speed.y, m_length.y) * m_speed.y,
			m_initPos.z);
	}
}
