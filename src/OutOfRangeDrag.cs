/*
 * Shows this object's mesh only while GameManager reports a drag in progress.
 */
using UnityEngine;

public class OutOfRangeDrag : MonoBehaviour {

    // ドラッグ中のみ表示
    private MeshRenderer m_renderer = null;

    void Start() {
        m_renderer = GetComponent<MeshRenderer>();
    }

    void Update() {

        m_renderer.enabled = GameManager.Instance.IsDragging;
    }
}
