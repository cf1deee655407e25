using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Slot bar along the bottom of the main game screen. Each slot shows a gimmick kind and how many
/// are left; a drag from a slot puts a new piece of that kind onto the stage.
/// </summary>
public class GimmickSlotManager : SingletonMonoBehaviour<GimmickSlotManager>, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    private GameObject m_slotBar;           //スロットバー
    [SerializeField]
    private Image[] m_slotImages;           //スロットのギミック画像
    [SerializeField]
    private Text[] m_slotTexts;             //スロットの残り数
    [SerializeField]
    private Sprite[] m_gimmickSprites;      //ギミック画像(eGimmick順)
    [SerializeField]
    private GameObject[] m_gimmickPrefabs;  //ギミックPrefab(eGimmick順)

    private int m_dragSlot;                 //ドラッグ中のスロット
    private GameObject m_dragObj;           //ドラッグ中のギミック

    void Update()
    {
        // The slots show what StageManager.LoadSlotInfo prepared; an empty slot shows nothing.
        for (int i = 0; i < FixedParameter.GIMMICK_SLOT_NUM; i++)
        {
            int num = StageManager.Instance.SlotGimmickNum[i];
            m_slotImages[i].enabled = num > 0;
            m_slotImages[i].sprite = m_gimmickSprites[(int)StageManager.Instance.SlotGimmick[i]];
            m_slotTexts[i].text = num > 0 ? num.ToString() : "";
        }
    }

    public void VisibleSlots()
    {
        m_slotBar.SetActive(true);
    }

    public void UnVisibleSlots()
    {
        m_slotBar.SetActive(false);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // The same guard as Gimmick.OnBeginDrag.
        if (Input.touchCount >= 2 || GameManager.Instance.OLScript.IsWalkMode || GameManager.Instance.OLScript.State != OL.eState.IDLE || GameManager.Instance.IsDragging)
        {
            return;
        }

        int slot = (int)(eventData.position.x / FixedParameter.GIMMICK_SLOT_IMAGE_SIZE_X);
        if (eventData.position.y > FixedParameter.GIMMICK_SLOT_IMAGE_SIZE_Y || slot < 0 || slot >= FixedParameter.GIMMICK_SLOT_NUM || StageManager.Instance.SlotGimmickNum[slot] < 1)
        {
            return;
        }

        // The new piece follows the pointer through its own Gimmick.OnDrag.
        m_dragSlot = slot;
        Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position);
        m_dragObj = (GameObject)Instantiate(m_gimmickPrefabs[(int)StageManager.Instance.SlotGimmick[slot]], new Vector3(pos.x, pos.y, -1.0f), Quaternion.identity);
        GameManager.Instance.IsDragging = true;
        UnVisibleSlots();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_dragObj != null)
        {
            m_dragObj.GetComponentInChildren<Gimmick>().OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_dragObj == null)
        {
            return;
        }

        // A piece that may stand here is put down and written to the grid; anywhere else it is removed.
        Vector3 pos = StageManager.RoundPosition(m_dragObj.transform.position);
        if (StageManager.Instance.CheckGimmickPut(pos, StageManager.Instance.SlotGimmick[m_dragSlot]) && pos.y > 0.0f)
        {
            m_dragObj.GetComponentInChildren<Gimmick>().OnEndDrag();
            StageManager.Instance.SlotGimmickNum[m_dragSlot]--;
        }
        else
        {
            Destroy(m_dragObj);
            GameManager.Instance.IsDragging = false;
            StageManager.Instance.HideGuidOL();
        }
        m_dragObj = null;
    }
}
