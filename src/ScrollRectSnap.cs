using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Keeps the stage select's horizontal ScrollRect on whole pages of ten stages; a swipe turns one
/// page.
/// </summary>
public class ScrollRectSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    private const int PAGE_NUM = FixedParameter.STAGE_NO_MAX / 10;    //ページ数

    [SerializeField]
    private float m_swipeLength = 50f;      //ページをめくるスワイプの長さ(pixel)

    private ScrollRect m_scrollRect;
    private int m_currentPage;
    private Vector2 m_beginDragPos;

    public int CurrentPage
    {
        get { return m_currentPage; }
    }

    void Start()
    {
        m_scrollRect = GetComponent<ScrollRect>();

        // Opens at the page of the stage played last.
        m_currentPage = (SingletonMonoBehaviour<StageManager>.Instance.PrevPlayStageNo - 1) / 10;
        Snap();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_beginDragPos = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // A swipe to the left shows the next page, to the right the previous one.
        float dragX = eventData.position.x - m_beginDragPos.x;
        if (dragX <= -m_swipeLength)
        {
            m_currentPage = Mathf.Min(m_currentPage + 1, PAGE_NUM - 1);
        }
        else if (dragX >= m_swipeLength)
        {
            m_currentPage = Mathf.Max(m_currentPage - 1, 0);
        }
        Snap();
    }

    private void Snap()
    {
        m_scrollRect.horizontalNormalizedPosition = (float)m_currentPage / (PAGE_NUM - 1);
    }
}
