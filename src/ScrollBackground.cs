/*
 * Scrolls this renderer's shared material texture sideways by the camera's distance from its start
 * x times m_speed, plus an optional time-based drift.
 */
using UnityEngine;

//マテリアルを動かすタイミングを表したオブジェクト
public class ScrollBackground : MonoBehaviour
{

	[SerializeField]
	private bool m_auto = false;

    //プレイヤーの移動距離によるマテリアルのテクスチャのオフセットに適用するパラメータ
    [SerializeField]
    private float	m_speed		= 0.03f;
    //自動で動かす時の移動速度のパラメータ
    [SerializeField]
    private float	m_autoSpeed = 0.001f;

	// 初期X座標
	private float	m_initX = 0.0f;

	private Renderer m_renderer;

	// Use this for initialization
	void Start () {
		m_initX = Camera.main.gameObject.transform.position.x;
		m_renderer = GetComponent<Renderer>();
		// With m_auto off, the drift term is zeroed, leaving only camera-driven scrolling.
		if (!m_auto) {
			m_autoSpeed = 0.0f;
		}
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The offset is unbounded; the camera 10 units right at 0.03 gives 0.3.
        float x = (Camera.main.gameObject.transform.position.x - m_initX) * m_speed;
		// Repeat wraps the drift into 0 to 1, so at 0.001 per second it cycles every 1000 seconds.
		float autoScroll = Mathf.Repeat( Time.time * m_autoSpeed, 1.0f );
        Vector2 v = new Vector2( x + autoScroll, 0);
        //マテリアルのテクスチャのオフセットを指定
        m_renderer.sharedMaterial.SetTextureOffset ("_MainTex", v);
    }
}
