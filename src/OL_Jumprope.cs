/*
 * Moves the jump-rope object over two seconds from its rounded position to one unit left of the
 * arrival point given by Init, starting once its animator reaches OL_jumprope_2. Update steps
 * through START, MOVING and END: START launches MoveAnimation, and MOVING waits for arrival, then
 * snaps the object and fires EndTrigger. If Init is never called, the arrival point stays at
 * Vector3.zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OL_Jumprope : MonoBehaviour {
	
	// OLAnimator
	private Animator	m_animator;
	private AnimatorStateInfo m_animInfo;

	// 制御元
	private GameObject	m_OL;

	private float		m_speed = 1.0f;

	private float		m_startTime = 0.0f;
	private float		m_moveLength = 0.0f;

	private Vector3		m_arrivePos = Vector3.zero;

	private eState		m_state;
	private enum eState {
		START,
		MOVING,
		END
	}

	/// <summary>
	/// アプリ起動時の初期化メソッド
	/// </summary>
	private void Start () {
		m_animator = GetComponent<Animator>();
		m_animInfo = m_animator.GetCurrentAnimatorStateInfo(0);
	}

	/// <summary>
	/// アニメーションのループ判定
	/// </summary>
	private void Update () {
		m_animInfo = m_animator.GetCurrentAnimatorStateInfo(0);

		//  アニメーション実行
		if( m_animInfo.IsName("OL_jumprope_2") ) {
			switch( m_state ) {
				case eState.START:
				Vector3 fromPos = new Vector3( Mathf.Round(transform.position.x), Mathf.Round( transform.position.y ), 0 );
				Vector3 toPos = new Vector3( m_arrivePos.x - 1.0f, m_arrivePos.y, m_arrivePos.z );
				StartCoroutine( MoveAnimation( fromPos, toPos ) );
				m_state = eState.MOVING;
				break;
				case eState.MOVING:
				Vector3 currentPos = new Vector3( transform.position.x + 1.0f, transform.position.y, transform.position.z );
				// The object travels to one unit left of the arrival point, hence the +1 before
				// comparing. For example, arriving at (6,2) is matched when x nears 5.
				if( Vector3.Distance( currentPos, m_arrivePos ) < 0.1f ) {
					transform.position = m_arrivePos;

					m_animator.SetTrigger( "EndTrigger" );
					m_state = eState.END;
				}
				break;
				case eState.END:
				break;
			}
		}
	}

	private IEnumerator MoveAnimation( Vector3 fromPos, Vector3 targetPos ) {

		float startTime = Time.time;
		float time = 2.0f;
		float t = 0;
		while( t < 1 ) {
			// t is elapsed time over two seconds, so 0.5 s gives 0.25; Lerp clamps t at 1, so the
			// last frame lands on the target.
			t = ( Time.time - startTime ) / time;
			transform.position = Vector3.Lerp( fromPos, targetPos, t );
			yield return 0;
		}
	}

	/// <summary>
	/// 制御元とセットするメソッド
	/// </summary>
	/// <param name="OL"></param>
	/// <param name="arrivePos"></param>
	public void Init( GameObject OL, Vector3 arrivePos ) {
		m_OL = OL;
		m_arrivePos = arrivePos;
	}
}
