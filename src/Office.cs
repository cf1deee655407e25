using UnityEngine;

public class Office : MonoBehaviour {

	[SerializeField]
	private Sprite[] m_sprites;

	private SpriteRenderer m_renderer;
	
	// Use this for initialization
	void Start () {
		m_renderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// Sprite 1 shows only after she reaches GOAL.
		if (SingletonMonoBehaviour<GameManager>.Instance.OLScript.State == OL.eState.GOAL) {
			m_renderer.sprite = m_sprites[1];
		} else {
			m_renderer.sprite = m_sprites[0];
		}
	}
}
