/*
 * Plays the animation object that takes over the player's action after a hit and then finishes
 * that action. It starts in Collision unless InitState picks another state. Collision waits for
 * the animator's Fall state, and Fall drops m_fallSpeed per frame until CheckLand finds ground,
 * then snaps to the cell and triggers the landing. Land and Pose wait for "Animation End", end the
 * player's action (IDLE after a landing, MOVE after a pose), clear ActionColAnimObj and destroy
 * the object.
 */
using UnityEngine;

public class HitAnim : MonoBehaviour {

    [SerializeField]
    private Animator m_animator;

    public enum eState {
        Collision,
        Fall,
        Land,
        Pose
    }

    private eState m_state;

    [SerializeField]
    private float m_fallSpeed = 0.25f;

    public void Initialize(Vector3 pos) {
        transform.position = pos;
    }

    public void InitState(eState state) {
        m_state = state;
    }

    void Update() {
        AnimatorStateInfo currentState = m_animator.GetCurrentAnimatorStateInfo(0);
        switch(m_state) {
        case eState.Collision:
            if(currentState.IsName("Fall")) {
                m_state = eState.Fall;
            }             
            break;
        case eState.Fall:
            transform.Translate(0.0f,-m_fallSpeed,0.0f);

            if(transform.position.y <= -3.0f) {
                GameManager.Instance.OLScript.ActionColAnimObj = null;
                GameManager.Instance.OLScript.OnInvisible();
                Destroy(gameObject);
            }

            if(CheckLand()) {
                Vector3 pos = StageManager.RoundPosition(transform.position);

                // If rounding put it inside a block or box cell, it is raised one row; for
                // example, y 2.1 rounds to 2, and with a BLOCK at row 2 it lands on row 3.
                if(StageManager.Instance.StageObjectsInfo[(int)pos.y][(int)pos.x] == StageManager.eStageObjectsInfo.BLOCK || StageManager.Instance.StageObjectsInfo[(int)pos.y][(int)pos.x] == StageManager.eStageObjectsInfo.GIMMICK_BOX ) {
                    pos = new Vector3(pos.x,pos.y + 1.0f,pos.z);
                }

                transform.position = pos;
                GameManager.Instance.OLObj.transform.position = pos;
                m_state = eState.Land;
                m_animator.SetTrigger("LandTrigger");              
            }
            break;
        case eState.Land:
            if(currentState.IsName("Animation End")) {
                GameManager.Instance.OLScript.EndAction(OL.eState.IDLE);

                if(GameManager.Instance.OLScript.IsWalkMode) {
                    GameManager.Instance.OLScript.OnChangeOLSwitch();
                }

                GameManager.Instance.OLScript.ActionColAnimObj = null;
                Destroy(gameObject);
            }
            break;
        case eState.Pose:
            if(currentState.IsName("Animation End")) {
                GameManager.Instance.OLScript.EndAction(OL.eState.MOVE);
                GameManager.Instance.OLScript.ActionColAnimObj = null;
                Destroy(gameObject);
            }
            break;
        }
    }

    /// <summary>
    /// Lands when the row below is BLOCK, GIMMICK_BOX or START and the object is less than one fall
    /// step above its rounded row. With speed 0.25, y 3.2 rounds to 3 and lands because 0.2 &lt;
    /// 0.25, while y 3.3 takes one more step to 3.05. Row 0 never lands here.
    /// </summary>
    private bool CheckLand() {
        Vector3 roundPosition = StageManager.RoundPosition(transform.position);
        
        if(roundPosition.y - 1 >= 0) {
            if( StageManager.Instance.StageObjectsInfo[ (int)roundPosition.y - 1 ][ (int)roundPosition.x ] == StageManager.eStageObjectsInfo.BLOCK || StageManager.Instance.StageObjectsInfo[ (int)roundPosition.y - 1 ][ (int)roundPosition.x ] == StageManager.eStageObjectsInfo.GIMMICK_BOX || StageManager.Instance.StageObjectsInfo[(int)roundPosition.y - 1][ (int)roundPosition.x ] == StageManager.eStageObjectsInfo.START ) {
                if( transform.position.y - roundPosition.y < m_fallSpeed ) {                
                    return true;
                }
            }
        }

        return false;     
    }
}
