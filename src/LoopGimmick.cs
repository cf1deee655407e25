/*
 * Advances a looping action step by step: whenever the animator reaches "Animation Loop" away from
 * m_arrivePosition, a copy is spawned m_addPos further on with the same target and step, it
 * becomes the player's ActionObj, and this object is destroyed. At the target, endTrigger fires
 * instead. The spawner must call Initialize. Example: from (0,1) with step (1,0) toward (3,1),
 * copies appear at x 1, 2 and 3, and the last one ends.
 */
using UnityEngine;

public class LoopGimmick : MonoBehaviour {
    [SerializeField]
    private GameObject m_animObjPrefab;

    private Animator m_animator;
    private bool m_isNext = false;

    private Vector3 m_arrivePosition = Vector3.zero;
    private Vector2 m_addPos = Vector2.zero;    

    void Start() {
        m_animator = GetComponent<Animator>();
    }

    void Update() {
        AnimatorStateInfo currentState = m_animator.GetCurrentAnimatorStateInfo(0);
        if(!m_isNext && currentState.IsName("Animation Loop")) {
            if(transform.position != m_arrivePosition) {
                Vector3 pos = new Vector3(transform.position.x + m_addPos.x,transform.position.y + m_addPos.y,transform.position.z);
                GameManager.Instance.OLScript.ActionObj = (GameObject)Instantiate(m_animObjPrefab,pos,Quaternion.identity);
                GameManager.Instance.OLScript.ActionObj.GetComponent<LoopGimmick>().Initialize(m_arrivePosition,m_addPos);
                m_isNext = true;
                Destroy(gameObject);
            } else {
                m_animator.SetTrigger("endTrigger");
            }
        }
    }

    public void Initialize(Vector3 arrivePos, Vector2 addPos) {
        m_arrivePosition = arrivePos;
        m_addPos = addPos;
    }
}
