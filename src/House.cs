using UnityEngine;

public class House : MonoBehaviour {

	[SerializeField]
	private Sprite[] m_sprites;

	private SpriteRenderer m_renderer;
	
	// Use this for initialization
	void Start () {
		m_renderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if (SingletonMonoBehaviour<GameManager>.Instance.OLScript.State == OL.eState.START) {
			// Sprite 1 shows while she is in START (intro or respawn), so at least two sprites are
			// needed.
			m_renderer.sprite = m_sprites[1];
		} else {
			m_renderer.sprite = m_sprites[0];
		}
	}
}
