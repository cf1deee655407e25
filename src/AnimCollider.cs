/*
 * Decides how a gimmick action ends, from a collider on a child of the moving action object. The
 * end comes from the side on which it first touches a Block- or Box-tagged collider, from an
 * extreme point, or from losing support below when fall checking is on. Initialize must run first:
 * it sets the id that indexes GimmickManager's infos, places the parent and fetches the cut-in
 * that Success plays. Side hits lower the gauge, while landings and extreme points raise it
 * through Success with a growing bonus. EndAction snaps the player to the rounded cell, then
 * either spawns a hit animation, stored as ActionColAnimObj before StopAction, or ends the
 * player's action into MOVE.
 */
using UnityEngine;

public class AnimCollider : MonoBehaviour {

    //当たり方によるパラパラマンガアニメのプレハブ
    [SerializeField]
    private GameObject m_rHitAnimPrefab;
    [SerializeField]
    private GameObject m_lHitAnimPrefab;
    /// <summary>
    /// Used for landing hits; when left empty, EndAction ends the player's action into MOVE at once
    /// instead of spawning a pose animation.
    /// </summary>
    [SerializeField]
    private GameObject m_bHitAnimPrefab;

    [SerializeField]
    private GameObject m_exPointTextMeshPrefab;

    [SerializeField]
    private bool m_isExtremePoint = false;

    [SerializeField]
    private bool m_isFallCheck = false;

    //色んなやつの変数を作る
    private ParticleSystem m_cutin = null;

    //真下に落ちたかどうか
    private bool m_isSuccess = false;
    private eHitState m_hitState = eHitState.NoHit;
    private bool m_isHit = false;

    /// <summary>
    /// -1 until Initialize; it indexes GimmickInfos in every scoring path, so Initialize has to run
    /// before any hit or success.
    /// </summary>
    private int m_gimmickId = -1;

    // Gimmick Instance.
    public void Initialize( int gimmickId, Vector3 pos ) {

        m_gimmickId = gimmickId;

        transform.parent.position = pos;

        m_cutin = GameObject.Find( "ef_cutin" ).GetComponentInChildren< ParticleSystem >();
    }

    void Update() {

        // Falling below y = -5 clears the player's animation reference, hides the player and
        // destroys the whole parent; the return skips the checks on an object that is going away.
        if( transform.position.y <= -5.0f ) {
            GameManager.Instance.OLScript.ActionColAnimObj = null;
            GameManager.Instance.OLScript.OnInvisible();
            Destroy( transform.parent.gameObject );
            return;
        }

        if( m_isExtremePoint && !m_isSuccess ) {
            m_isSuccess = true;

            if(m_gimmickId > 0) {
                Success();
            }
        }

        if(m_isFallCheck) {
            if(CheckCanFall()) {
                EndAction();

                if(GameManager.Instance.OLScript.IsWalkMode) {
                    GameManager.Instance.OLScript.OnChangeOLSwitch();
                }
            }
        }
    }

    void OnTriggerEnter2D( Collider2D col ) {
        if( col.gameObject.tag != "Block" && col.gameObject.tag != "Box" ) {
            return;
        }

        if( !m_isHit ) {
            //AnimColliderが当たった位置の差分(右:+,左:-,上:-,下:+)
            float x = Mathf.Round(transform.position.x - col.transform.position.x);
            float y = Mathf.Round(transform.position.y - col.transform.position.y);

            Vector3 pos = StageManager.RoundPosition(transform.position);
            if( x > 0 ) {
                m_hitState = eHitState.Left;
                // Side hits take ex_gauge off without the AddExRate bonus and show it negated; for
                // example, ex_gauge 10 lowers the gauge by 10 and spawns text reading -10.
                GameManager.Instance.ExtremeGauge -= GimmickManager.Instance.GimmickInfos[ m_gimmickId ].ex_gauge;
                pos = new Vector3( pos.x - 0.18f, pos.y + 1.0f, pos.z - 1.0f );
                GameObject exTxt = (GameObject)Instantiate( m_exPointTextMeshPrefab, pos, Quaternion.identity );
                exTxt.GetComponent<EXPointText>().Initialized( -GimmickManager.Instance.GimmickInfos[ m_gimmickId ].ex_gauge );
            } else if( x < 0 ) {
                m_hitState = eHitState.Right;
                GameManager.Instance.ExtremeGauge -= GimmickManager.Instance.GimmickInfos[ m_gimmickId ].ex_gauge;
                pos = new Vector3( pos.x - 0.18f, pos.y + 1.0f, pos.z - 1.0f );
                GameObject exTxt = (GameObject)Instantiate( m_exPointTextMeshPrefab, pos, Quaternion.identity );
                exTxt.GetComponent<EXPointText>().Initialized( -GimmickManager.Instance.GimmickInfos[ m_gimmickId ].ex_gauge );
            } else if( y > 0 ) {
                m_hitState = eHitState.Down;
                Success();
            } else if( y < 0 ) {
                m_hitState = eHitState.Up;

                if(GameManager.Instance.OLScript.IsWalkMode) {
                    GameManager.Instance.OLScript.OnChangeOLSwitch();
                }
            } else if( x == 0 && y == 0 ) {
                // Same cell on both axes: the case is only logged, so m_hitState stays NoHit and
                // EndAction ends the action into MOVE.
                Debug.Log("<color=#00ff00>衝突相手と同じ座標にいる!!</color>");
            }
            
            m_isHit = true;
            EndAction();
        }
    }

    private void Success() {

        float ex = GimmickManager.Instance.GimmickInfos[ m_gimmickId ].ex_gauge;

        // Example: ex_gauge 10 with AddExRate 0.5 adds 10 + 5 = 15 and shows 15; AddExRate then
        // rises to 1.0, so the next success with the same gimmick adds 20.
        ex += ex * GameManager.Instance.OLScript.AddExRate;

        GameManager.Instance.ExtremeGauge += ex;

        // The jump rope places the score text half a cell above the object instead of a full cell.
        float addY   = m_gimmickId == (int)eGimmick.JUMPROPE ? 0.5f : 1.0f;
               
        Vector3 pos = StageManager.RoundPosition( transform.position );
        pos         = new Vector3( pos.x - 0.18f, pos.y + addY, pos.z - 1.0f );

        GameObject exTxt = (GameObject)Instantiate( m_exPointTextMeshPrefab, pos, Quaternion.identity );
        exTxt.GetComponent<EXPointText>().Initialized( ex );

        GameManager.Instance.OLScript.Combo++;
        GameManager.Instance.OLScript.AddExRate += 0.5f;

        // EXダッシュ達成SEを再生
        SoundManager.Instance.PlaySE( 3 );

        m_cutin.Play();
        
    }

    //もろもろ終わる
    private void EndAction() {
        Vector3 v = StageManager.RoundPosition(transform.position);
        GameManager.Instance.OLObj.transform.position = v;

        switch(m_hitState) {
        case eHitState.Right:
            // At the rounded origin cell the Right branch returns after the snap alone, spawning
            // nothing and neither stopping nor ending the player's action.
            if(v == Vector3.zero) {
                Debug.Log("バグ対策処理通過");
                return;
            }

            // The spawned HitAnim is given no state, so it starts in Collision: it waits for its
            // Fall animation, drops and lands by itself.
            GameObject effectRObj = (GameObject)Instantiate(m_rHitAnimPrefab,v,Quaternion.identity);
            effectRObj.GetComponent<HitAnim>().Initialize(v);

            GameManager.Instance.OLScript.ActionColAnimObj = effectRObj;
            GameManager.Instance.OLScript.StopAction();

            break;
        case eHitState.Left:
            // For the iron bar the left-hit animation is spawned one cell lower.
            if(m_gimmickId == (int)eGimmick.IRONBAR) {
                v = new Vector3( v.x, v.y - 1.0f, v.z );
            }

            GameObject effectLObj = (GameObject)Instantiate(m_lHitAnimPrefab,v,Quaternion.identity);
            GameManager.Instance.OLScript.ActionColAnimObj = effectLObj;
            GameManager.Instance.OLScript.StopAction();

            break;
        case eHitState.Down:
            if(m_bHitAnimPrefab == null ) {
                GameManager.Instance.OLScript.EndAction(OL.eState.MOVE);
            } else {
                GameObject effectBObj = (GameObject)Instantiate(m_bHitAnimPrefab,v,Quaternion.identity);
                effectBObj.GetComponent<HitAnim>().InitState(HitAnim.eState.Pose);

                GameManager.Instance.OLScript.ActionColAnimObj = effectBObj;
                GameManager.Instance.OLScript.StopAction();
            }

            break;
        default:
            GameManager.Instance.OLScript.EndAction(OL.eState.MOVE);
            break;
        }
    }

    private bool CheckCanFall() {
        Vector3 roundPosition = StageManager.RoundPosition(transform.position );

        // The cell below blocks a fall when it is a block, a start cell or a box. At row 0 and
        // below there is no row under it, and the y=-5 check in Update ends the object.
        if(roundPosition.y < 1.0f) {
            return false;
        }
        // Stage cells are indexed [row][column]. Example: rounded at (4, 3) reads
        // StageObjectsInfo[2][4], and BLOCK, GIMMICK_BOX or START there means no fall.
        if(StageManager.Instance.StageObjectsInfo[(int)roundPosition.y - 1][ (int)roundPosition.x ] == StageManager.eStageObjectsInfo.BLOCK || StageManager.Instance.StageObjectsInfo[(int)roundPosition.y - 1][ (int)roundPosition.x ] == StageManager.eStageObjectsInfo.GIMMICK_BOX || StageManager.Instance.StageObjectsInfo[(int)roundPosition.y - 1][ (int)roundPosition.x ] == StageManager.eStageObjectsInfo.START) {
            return false;
        }

        return true;
    }

    public enum eHitState{
        NoHit,
        Up,
        Down,
        Right,
        Left,
    }
}
