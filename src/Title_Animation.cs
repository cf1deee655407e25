/*
 * Scrolls the main texture horizontally by wrapping Time.time × speed into 0 to 1 each frame. For
 * example, with speed 0.03 it makes one loop every 33.3 seconds. Because it writes to
 * sharedMaterial, every renderer using that material scrolls too.
 */
using UnityEngine;

public class Title_Animation : MonoBehaviour {

	// Texture Offsetが移動する速度.
	public float	speed	= 0.03f;

	//---------------------------------------------------
	void Update () {
		
		// テクスチャのオフセットを計算して
		float offset = Mathf.Repeat (Time.time * speed, 1f);
		Vector2 uv = new Vector2(offset, 0);
		
		// テクスチャをセットする
		GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", uv);
	}
}
