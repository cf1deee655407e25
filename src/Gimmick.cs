/*
 * Lets the player drag a gimmick piece over the stage grid through the EventSystem drag callbacks;
 * the component sits on a child and moves, tints and registers its parent. Start reads the
 * parent's tag into m_gimmick once, and StageManager checks each cell against that kind.
 * OnBeginDrag sets GameManager.IsDragging, stores the start position and calls
 * UpdateStageObjectInfo with true. OnDrag moves the parent to the rounded cell under the pointer,
 * graying it and hiding the guide on rejected cells. The drop clears IsDragging, keeps the piece
 * or sends it back, and calls UpdateStageObjectInfo with false.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Gimmick : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, ICancelHandler {

	private GameObject      m_parentObj  = null;             // 親オブジェクト
    private eGimmick        m_gimmick;                       // ギミック情報
    /// <summary>
    /// Where a rejected drop sends the piece back; reset to the final spot after each drop.
    /// </summary>
    private Vector3         m_beginDragPos = Vector3.zero;   // ドラッグ開始位置

    // ドラッグ開始位置
    public Vector3 BeginDragPos {
        get {
            return m_beginDragPos;
        }
    }

    void Awake() {
        m_parentObj = this.transform.parent.gameObject;
	}

    void Start() {
        
        CheckMyself();
	}

	void Update() {

    }

    // ギミックの種類をチェック.
    private void CheckMyself() {

        // The kind comes from the parent's tag. An unlisted tag, such as JUMPROPE spelled
        // differently, leaves m_gimmick at its default, BOX.
        switch( m_parentObj.tag ) {

            case "Box":
                m_gimmick = eGimmick.BOX;
                break;

            case "JumpRope":
                m_gimmick = eGimmick.JUMPROPE;
                break;

            case "JumpBox":
                m_gimmick = eGimmick.JUMPBOX;
                break;

            case "Ball":
                m_gimmick = eGimmick.BALL;
                break;

            case "Bicycle":
                m_gimmick = eGimmick.BICYCLE;
                break;

            case "Car":
                m_gimmick = eGimmick.CAR;
                break;

            case "Hopping":
                m_gimmick = eGimmick.HOPPING;
                break;

            case "IronBar":
                m_gimmick = eGimmick.IRONBAR;
                break;
        }
    }

    // Position値を四捨五入。
    private Vector3 RoundPosition( Vector3 pos ) {

        // z is forced to 0, and Mathf.Round sends halves to the even integer: (2.5, 3.5, -1)
        // becomes (2, 4, 0).
        return new Vector3( Mathf.Round( pos.x ), Mathf.Round( pos.y ), 0.0f );
    }

    public void OnBeginDrag( PointerEventData eventData ) {

        // ２つ以上指定でスワイプを認める
        if( Input.touchCount >= 2 ) {
            return;
        }

        //オルオル君の行動中ならタップしても反応しなくする
        if( GameManager.Instance.OLScript.IsWalkMode || GameManager.Instance.OLScript.State != OL.eState.IDLE || GameManager.Instance.IsDragging ) {
            return;
        }

        // Position計算
        Vector3 pos = RoundPosition( m_parentObj.transform.position );

        // 宙に浮いたとき、ドラッグできなくする
        if( m_gimmick == eGimmick.BALL &&
            StageManager.Instance.StageObjectsInfo[ (int)pos.y + 1 ][ (int)pos.x ] != StageManager.eStageObjectsInfo.SPACE &&
            StageManager.Instance.StageObjectsInfo[ (int)pos.y + 1 ][ (int)pos.x ] != StageManager.eStageObjectsInfo.GIMMICK_BOX_FIRE ) {

            // Reached for a ball whose row above (y + 1) holds neither SPACE nor GIMMICK_BOX_FIRE:
            // only the start position is stored and IsDragging stays false, so OnDrag and the drop
            // ignore this gesture.
            m_beginDragPos = m_parentObj.transform.position;
            return;
        }

        GameManager.Instance.IsDragging = true;
        GimmickSlotManager.Instance.UnVisibleSlots();
        m_beginDragPos                  = m_parentObj.transform.position;
        // The true call made when the piece is lifted is paired with the false call made wherever
        // the drop leaves it.
        StageManager.Instance.UpdateStageObjectInfo( m_parentObj, RoundPosition( m_parentObj.transform.position ), true );
    }

	public void OnDrag( PointerEventData eventData ) {
        
        // ２つ以上指定でスワイプを認める
        if( Input.touchCount >= 2 ) {
            return;
        }

        //オルオル君の行動中ならタップしても反応しなくする
        if( GameManager.Instance.OLScript.IsWalkMode || !GameManager.Instance.IsDragging || GameManager.Instance.OLScript.State != OL.eState.IDLE ) {
            return;
        }
        
        // Position計算: the pointer alone decides the target cell.
        Vector3 pos = Camera.main.ScreenToWorldPoint( eventData.position );      // 位置座標
        pos = RoundPosition( pos );
        // The offset is applied only when the raised row stays above zero; with an offset of 1, a
        // pointer rounding to row 2 shows the piece on row 3.
        if( pos.y + FixedParameter.GIMMICK_DRAG_OFFSET > 0.0f ) {
            pos = new Vector3( pos.x, pos.y + FixedParameter.GIMMICK_DRAG_OFFSET, pos.z );
        }
        pos = RoundPosition( pos );

        // ギミックをボードに置けるか確認
        m_parentObj.transform.position = new Vector3( pos.x, pos.y, -1.0f );
        if( !StageManager.Instance.CheckGimmickPut( pos, m_gimmick ) ) {
            m_parentObj.GetComponent<SpriteRenderer>().color = Color.gray;
            StageManager.Instance.HideGuidOL();
            return;
        }

        m_parentObj.GetComponent<SpriteRenderer>().color = Color.white;

        // OLガイドを表示
        StageManager.Instance.PutGuidOL( pos, m_gimmick );
    }

    public void OnEndDrag( PointerEventData eventData ) {

        // ２つ以上指定でスワイプを認める
        if( !GameManager.Instance.IsDragging && Input.touchCount >= 2 ) {
            return;
        }

        OnEndDrag();
    }

    // ドラッグ終了（応用させる時は引数に PointerEventData を入れて OnEndDrag( PointerEventData eventData )を消す）.
    public void OnEndDrag() {

        //オルオル君の行動中ならタップしても反応しなくする
        if( GameManager.Instance.OLScript.IsWalkMode || GameManager.Instance.OLScript.State != OL.eState.IDLE || !GameManager.Instance.IsDragging ) {
            return;
        }

        // Position計算
        Vector3 pos = RoundPosition( m_parentObj.transform.position );

        GameManager.Instance.IsDragging = false;

        // ギミックをボードに置けるか
        if( !StageManager.Instance.CheckGimmickPut( pos, m_gimmick ) || pos.y <= 0.0f ) {
            m_parentObj.transform.position = m_beginDragPos;
            m_parentObj.GetComponent<SpriteRenderer>().color = Color.white;
        } else {
            StageManager.Instance.HideGuidOL();
        }

        // Both outcomes reset z to 0 and make the final spot the return point for the next drag.
        m_parentObj.transform.position = new Vector3( m_parentObj.transform.position.x, m_parentObj.transform.position.y, 0.0f );
        m_beginDragPos                 = m_parentObj.transform.position;
        StageManager.Instance.UpdateStageObjectInfo( m_parentObj, RoundPosition( m_parentObj.transform.position ), false );
    }

    public void OnCancel( BaseEventData eventData ) {
        // A cancelled drag ends as a released one does, so the piece goes back into the grid.
        OnEndDrag();
        // Cleared again because OnEndDrag returns before clearing it while the player walks or is
        // not IDLE.
        GameManager.Instance.IsDragging = false;
    }
}
