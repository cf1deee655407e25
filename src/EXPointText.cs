using UnityEngine;

/// <summary>
/// Floating text of the EX points won or lost; it rises for a moment and removes itself.
/// </summary>
public class EXPointText : MonoBehaviour
{
    [SerializeField]
    private float m_riseSpeed = 1.0f;   //上昇速度
    [SerializeField]
    private float m_lifeTime = 1.0f;    //表示時間

    public void Initialized(float point)
    {
        GetComponent<TextMesh>().text = (point >= 0f ? "+" : "") + point;
    }

    void Update()
    {
        transform.Translate(0f, m_riseSpeed * Time.deltaTime, 0f);

        m_lifeTime -= Time.deltaTime;
        if (m_lifeTime <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
