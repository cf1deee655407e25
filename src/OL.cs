/*
 * Drives the walking character as a small state machine that is polled from Update. Each frame,
 * CheckCollision reads the StageManager tile grid around her rounded position and may turn her,
 * start a fall, climb a step or launch a gimmick. AutoWalk then acts on the current state: it
 * translates her in MOVE, watches animator states in START and IDLE, and waits for the action
 * object's end animation in ACTION. MoveToTargetBlock and Fall are coroutines that snap her to the
 * grid, and while either runs, m_isCollingCoroutine blocks CheckCollision, StartWalk and StopWalk.
 * Walk mode is toggled from outside through OnChangeOLSwitch or IsWalkMode, and Update turns it
 * into MOVE or a stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// OL制御用クラス
/// </summary>
public class OL : MonoBehaviour {

	// 風船Prefab
	[SerializeField]
	private GameObject	m_balloonPrefab;

	// ギミックアクションオブジェクトPrefab
	[SerializeField]
	private GameObject[]		m_actionPrefab;

	// プレハブから生成したゲームオブジェクト
	private GameObject	m_actionObj;

	// 当たり判定アニメ再生用オブジェクト
	private GameObject	m_actionColAnimObj;

	// OLの状態
	private eState		m_state					= eState.START;

	// Animator
	private Animator	m_animator;
	private SpriteRenderer m_spriteRenderer;

	// OLの動き
	private float		m_animSpeed				= 1.0f;
	/// <summary>
	/// Signed per-frame horizontal step. FlipMoveDir negates it, so its sign follows m_moveDir, and
	/// Mathf.Abs(m_speed) is used wherever a distance tolerance is needed.
	/// </summary>
	private float		m_speed					= 0.05f;
	/// <summary>
	/// 1 for right and -1 for left; it is also used as the x scale and as the column offset of the
	/// tile ahead.
	/// </summary>
	private float		m_moveDir				= 1.0f;

	/// <summary>
	/// True while MoveToTargetBlock or Fall runs; while set, CheckCollision does nothing and
	/// StartWalk and StopWalk are ignored.
	/// </summary>
	private bool		m_isCollingCoroutine	= false;

	// OLが自動で歩く動きを行うか
	private bool		m_isWalkMode			= false;
	
	// 一番最初のブロック位置
	private Vector3		m_actionStartPosition	= Vector3.zero;
	// 引き返した地点
	private Vector3		m_backMovePosition		= Vector3.zero;

	// 出勤テンションコンボ
	private int			m_combo					= 0;

	// 演出により加算量を増減ざせるパラメータ
	private float		m_addExRate				= 0.0f;

	// 死亡数
	private int			m_deadCount				= 0;

	/// <summary>
	/// OLの状態(エディタ表示用)
	/// </summary>	
	public enum eState {
		START	= 0,	// 開始前
		IDLE	= 1,	// 待機中
		MOVE	= 2,	// 移動中
		ACTION	= 3,	// ギミック処理中
		GOAL	= 4,	// ゴール
		STOP	= 5,	// 停止中
	};

	public GameObject ActionObj { get { return m_actionObj; } set { m_actionObj = value; } }
	public GameObject ActionColAnimObj{ get { return m_actionColAnimObj; } set { m_actionColAnimObj = value; } }

	/// <summary>
	/// House and Office read this to pick their sprite, reacting to START and GOAL respectively.
	/// </summary>
	public eState State { get { return m_state; } }
	public float Speed{ get{ return m_speed; } }
	public float MoveDir { get { return m_moveDir; } }

	/// <summary>
	/// 自動歩行オンオフのセッター・ゲッター
	/// </summary>
	public bool IsWalkMode {
		get { return m_isWalkMode; }
		set { m_isWalkMode = value; }
	}

	/// <summary>
	/// 出勤コンボのプロパティ
	/// マイナスの値を加算または減算はしない
	/// </summary>
	public int Combo {
		get { return m_combo; }
		set{
			// Negative assignments are dropped, leaving the previous combo unchanged.
			if( value >= 0 ){
				m_combo = value;
			}
		}
	}

	/// <summary>
	/// 演出により効果値を増感させるパラメータのプロパティ
	/// 2.0を超える値は設定しない
	/// </summary>
	public float AddExRate {
		get { return m_addExRate; }
		set {
			// Values above 2.0 are dropped rather than clamped, so setting 2.5 leaves the old rate
			// in place; negative values are accepted.
			if( value <= 2.0f ) {
				m_addExRate = value;
			}
		}
	}

	/// <summary>
	/// 死亡数取得
	/// </summary>
	public int DeadCount { get { return m_deadCount; } }

	/// <summary>
	/// 初期化メソッド(内部使用)
	/// </summary>
	private void Start () {
		m_animator = GetComponent<Animator>();
		m_spriteRenderer = GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// OLの状態更新
	/// </summary>
	private void Update () {

		// Collision runs before the state step, so a turn, fall or gimmick decided this frame is
		// in effect before AutoWalk moves her.
		CheckCollision();
		AutoWalk();

		// Walk mode only starts a walk from IDLE; if StartWalk refuses because a coroutine is
		// running, this is retried on the next frame.
		if (m_isWalkMode && m_state == eState.IDLE) {
			StartWalk();
			SingletonMonoBehaviour<GimmickSlotManager>.Instance.UnVisibleSlots();
		} else if(!m_isWalkMode && m_state != eState.ACTION){

			// StopWalk starts MoveToTargetBlock, which sets MOVE again until it snaps; while it
			// runs, its flag makes further StopWalk calls do nothing.
			if(m_state == eState.MOVE) {
				StopWalk();
			}
			// Slots stay hidden while a drag is in progress.
			if (!SingletonMonoBehaviour<GameManager>.Instance.IsDragging) {
				SingletonMonoBehaviour<GimmickSlotManager>.Instance.VisibleSlots();
			}
			// Combo and extra rate only build up while walking; every frame outside walk mode,
			// except during ACTION, clears them.
			m_combo = 0;
			m_addExRate = 0.0f;

		}
		
		if (Input.GetKeyDown(KeyCode.S)) {
			Debug.Log(m_state);
		}
	}

	/// <summary>
	/// OLの自動歩き
	/// </summary>
	private void AutoWalk () {
		switch (m_state) {
			case eState.START:
			// START waits for the animator to reach OL_Stand, then becomes IDLE and marks the game
			// as started.
			AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
			if (info.IsName("OL_Stand")) {
				m_state = eState.IDLE;
				// ゲームが始まっていない場合
				if(!SingletonMonoBehaviour<GameManager>.Instance.IsGoingToWork) {
					SingletonMonoBehaviour<GameManager>.Instance.IsGoingToWork = true;
				}
			} 
			break;
			case eState.IDLE:
			AnimatorStateInfo info2 = m_animator.GetCurrentAnimatorStateInfo(0);
			// Reaching OL_start while IDLE means the startTrigger set in OnInvisible has played
			// out. She is placed one unit above the stage start, for example start (3,2) gives
			// (3,3), with a balloon at y 4.3, and the death count rises.
			if (info2.IsName("OL_start")) {
				m_state = eState.START;
				transform.position = new Vector3(
					SingletonMonoBehaviour<StageManager>.Instance.StartPosition.x,
					SingletonMonoBehaviour<StageManager>.Instance.StartPosition.y + 1.0f,
					0.0f
				);
				ChangeSpriteVisible(true);
				
				Instantiate(m_balloonPrefab, new Vector3(transform.position.x, transform.position.y + 1.3f, transform.position.z), Quaternion.identity);
				m_deadCount ++;
			}

			// Every IDLE frame clears isWalking, so the walk animation only plays in MOVE.
			m_animator.SetBool ("isWalking", false);

			// A goal flagged on GameManager is picked up here, moving her from IDLE to GOAL.
			if( SingletonMonoBehaviour<GameManager>.Instance.IsGoal ) {
				m_animator.SetTrigger("goalTrigger");
				m_state = eState.GOAL;
			}

			break;
			case eState.MOVE:
			m_animator.SetBool("isWalking", true);
			// The sign of m_speed sets the direction of this step.
			transform.Translate(m_speed, 0f, 0f);
			break;
			case eState.ACTION:
			// ACTION with no action object just waits; the return skips the rest of the switch.
			if (m_actionObj == null) {
				return;
			}

			AnimatorStateInfo animInfo = m_actionObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
			// The gimmick object's animator must have an "Animation End" state; reaching it
			// destroys the object and resumes MOVE.
			if (animInfo.IsName("Animation End")) {
				EndAction (eState.MOVE);
			}
			break;
			case eState.GOAL:

			break;
		}
	}

	/// <summary>
	/// OL表示切り替え
	/// </summary>
	/// <param name="isVisible"></param>
	private void ChangeSpriteVisible(bool isVisible) {
		m_spriteRenderer.enabled = isVisible;
	}

	/// <summary>
	/// OLの移動方向反転
	/// </summary>
	private void FlipMoveDir() {
		// Direction, speed sign and x scale flip together so they stay consistent; for example,
		// right at 0.05 becomes -1, -0.05 and scale x -1.
		m_moveDir = (m_moveDir > 0.0f) ? -1.0f : 1.0f;
		m_speed = -m_speed;
		transform.localScale = new Vector3( m_moveDir, 1.0f, 1.0f );
	}

	/// <summary>
	/// OLの周囲のブロックを確認し、次の行動を決定する
	/// </summary>
	private void CheckCollision () {

		
		// Only evaluated while walking in walk mode with no snapping or falling coroutine running.
		if (m_state == eState.MOVE && m_isWalkMode && !m_isCollingCoroutine) {
			// Tile checks use the rounded position as grid indices, with StageObjectsInfo indexed
			// as [row y][column x].
			Vector3 currentPos = StageManager.RoundPosition(transform.position);
			
			// 落下
			if (currentPos.y <= 0) {
				// At row 0 or below, Fall starts, and the bound check just after returns because
				// there is no row beneath.
				StartCoroutine(Fall());
			}

			// Guards the reads of row y-1 and column x+1 below, so the last column is never
			// examined.
			if (currentPos.y - 1 < 0 || (currentPos.x + 1 >= SingletonMonoBehaviour<StageManager>.Instance.StageWidth)) {
				return;
			}

			// 進行方向の床と同じ高さのブロックを調べる
			switch (SingletonMonoBehaviour<StageManager>.Instance.StageObjectsInfo
				[(int)currentPos.y - 1][(int)currentPos.x]) {
				case StageManager.eStageObjectsInfo.GOAL:
					
					// Reported on the first frame over the goal only, not again while she walks on.
					if (!SingletonMonoBehaviour<GameManager>.Instance.IsGoal) {
						SingletonMonoBehaviour<GameManager>.Instance.Goal();
						SingletonMonoBehaviour<SoundManager>.Instance.FadeStopBGM();
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( (int)Define.eSE.FANFARE_01 );
					}

					if (!m_isCollingCoroutine) {
						// She stops on the goal only once she is close to the tile centre. For
						// example, at x 4.97 with speed 0.05, 5 - 4.97 = 0.03, which is below
						// 0.05.
						if(Mathf.Round(transform.position.x) - transform.position.x < Mathf.Abs(m_speed)) {
							m_state = eState.GOAL;
							m_animator.SetTrigger("goalTrigger");
						}
					}

				return;
				case StageManager.eStageObjectsInfo.BLOCK:
				// Standing on a block while walking back, once she reaches column 1 or the
				// recorded turn-back point, she faces right, snaps to her tile, leaves walk mode
				// and shows the slots again.
				if (currentPos.x <= 1.0f || currentPos.x <= m_backMovePosition.x) {
					if (m_moveDir < 0.0f) {
						FlipMoveDir();
						StopWalk();
						m_isWalkMode = false;

						SingletonMonoBehaviour<GimmickSlotManager>.Instance.VisibleSlots();
						return;
					}
				}
				break;
				case StageManager.eStageObjectsInfo.GIMMICK_BOX:
				// Same turn-back rule as for a block underfoot.
				if (currentPos.x <= 1.0f || currentPos.x <= m_backMovePosition.x) {
					if (m_moveDir < 0.0f) {
						FlipMoveDir();
						StopWalk();
						m_isWalkMode = false;

						SingletonMonoBehaviour<GimmickSlotManager>.Instance.VisibleSlots();
						return;
					}

				}
				break;
				case StageManager.eStageObjectsInfo.START:
				// Same turn-back rule again, for the start tile.
				if (currentPos.x <= 1.0f || currentPos.x <= m_backMovePosition.x) {
					if (m_moveDir < 0.0f) {
						FlipMoveDir();
						StopWalk();
						m_isWalkMode = false;

						SingletonMonoBehaviour<GimmickSlotManager>.Instance.VisibleSlots();
						return;
					}
				}
				break;
				default:
				// Nothing solid underfoot: the fall only starts within 1.3 steps of a tile centre,
				// so she drops from a column rather than mid-stride.
				if (!m_isCollingCoroutine) {
						// 落下
					if (Mathf.Abs(Mathf.Round(transform.position.x) - transform.position.x) < Mathf.Abs(m_speed * 1.3f)) {
						StartCoroutine(Fall());
						return;
					}
				}
				break;
			}


			// ジャンプ開始
			if( Mathf.Round(transform.position.x) - transform.position.x < Mathf.Abs(m_speed) * 1.1f && m_moveDir > 0.0f) {
				switch(
					SingletonMonoBehaviour<StageManager>.Instance.StageObjectsInfo[(int)currentPos.y][(int)currentPos.x]
				) {
					// A plain box fire marker triggers nothing here.
					case StageManager.eStageObjectsInfo.GIMMICK_BOX_FIRE:
					break;
					case StageManager.eStageObjectsInfo.GIMMICK_JUMPROPE_FIRE:
					PlayGimmickAction(currentPos, eGimmick.JUMPROPE);
					break;
					case StageManager.eStageObjectsInfo.GIMMICK_JUMPBOX_FIRE:
					PlayGimmickAction(currentPos, eGimmick.JUMPBOX);
					break;
					case StageManager.eStageObjectsInfo.GIMMICK_BICYCLE_FIRE:
					// Bicycle and iron bar are placed one column behind her, unlike the other
					// gimmicks.
					PlayGimmickAction(StageManager.RoundPosition(new Vector3(currentPos.x - 1.0f, currentPos.y, currentPos.z)), eGimmick.BICYCLE);
					break;
					case StageManager.eStageObjectsInfo.GIMMICK_HOPPING_FIRE:
					PlayGimmickAction(currentPos, eGimmick.HOPPING);
					break;
					case StageManager.eStageObjectsInfo.GIMMICK_IRONBAR_FIRE:
					PlayGimmickAction(StageManager.RoundPosition(new Vector3(currentPos.x - 1.0f, currentPos.y, currentPos.z)), eGimmick.IRONBAR);
					break;
				}
			}// end ジャンプ開始

			if (m_state == eState.ACTION) {	// ギミック作動中ならば判定しない
				return;
			}

			// 進行方向のブロック判定
			if ((SingletonMonoBehaviour<StageManager>.Instance.StageObjectsInfo[(int)currentPos.y][(int)currentPos.x + (int)m_moveDir] == StageManager.eStageObjectsInfo.BLOCK)
				|| (SingletonMonoBehaviour<StageManager>.Instance.StageObjectsInfo[(int)currentPos.y][(int)currentPos.x + (int)m_moveDir] == StageManager.eStageObjectsInfo.GIMMICK_BOX)){
				
				switch (SingletonMonoBehaviour<StageManager>.Instance.StageObjectsInfo
					[(int)currentPos.y + 1][(int)currentPos.x + (int)m_moveDir]) {
					// 壁と当たった時
					case StageManager.eStageObjectsInfo.BLOCK:
						if( Mathf.Abs( Mathf.Round( transform.position.x ) - transform.position.x ) < Mathf.Abs( m_speed ) * 1.1f ) {
							if (m_moveDir < 0.0f) {	// 戻る場合
								FlipMoveDir();
								StopWalk();
								m_isWalkMode = false;

								SingletonMonoBehaviour<GimmickSlotManager>.Instance.VisibleSlots();
								return;
							}
							else {	// 進む場合
								// Moving right into a wall records where the walk back will end,
								// OL_BACK_DISTANCE columns to the left. For example, from column 8
								// with distance d, she stops on return at column 8 - d or earlier.
								m_backMovePosition = new Vector3(currentPos.x - FixedParameter.OL_BACK_DISTANCE, currentPos.y, currentPos.z);
								FlipMoveDir();
								
							}
						}
					break;
					// 箱と当たった時
					case StageManager.eStageObjectsInfo.GIMMICK_BOX:
					// A box above the obstacle is treated exactly like a wall.
					if (Mathf.Abs(Mathf.Round(transform.position.x) - transform.position.x) < Mathf.Abs(m_speed) * 1.1f) {
						if (m_moveDir < 0.0f) {     // 戻る場合
							FlipMoveDir();
							StopWalk();
							m_isWalkMode = false;

							SingletonMonoBehaviour<GimmickSlotManager>.Instance.VisibleSlots();
							return;
						} else {    // 進む場合
							m_backMovePosition = new Vector3(currentPos.x - FixedParameter.OL_BACK_DISTANCE, currentPos.y, currentPos.z);
							FlipMoveDir();

						}
					}
					break;
					// すり抜けた時
					case StageManager.eStageObjectsInfo.SPACE:
					// 登る動作
					if (Mathf.Abs(Mathf.Round(transform.position.x) - transform.position.x) < Mathf.Abs(m_speed) * 1.2f) {
						GoUpOneStage(new Vector3(currentPos.x + (int)m_moveDir, currentPos.y, currentPos.z));
					}
					break;
					// 対象物がない
					default:
					// Any other tile above the step is treated as a climb too.
					if (Mathf.Abs(Mathf.Round(transform.position.x) - transform.position.x) < Mathf.Abs(m_speed) * 1.2f) {
						GoUpOneStage(new Vector3(currentPos.x + (int)m_moveDir, currentPos.y, currentPos.z));
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// OLを目的のブロック座標まで移動させる
	/// </summary>
	/// <param name="target"></param>
	/// <returns></returns>
	IEnumerator MoveToTargetBlock(Vector3 target) {
		// Sets MOVE so AutoWalk keeps translating her while this coroutine waits for the target
		// column.
		m_isCollingCoroutine = true;
		m_state = eState.MOVE;

		// 移動
		Vector3 targetPos = StageManager.RoundPosition(target);
		Vector3 currentPos = transform.position;
		while (Mathf.Abs(targetPos.x - currentPos.x) >= Mathf.Abs(m_speed)) {
			
			// The target is her own rounded position, so the gap is at most 0.5. At x 4.7 the gap
			// of 0.3 ends the wait at once and she is snapped. At x 4.93 the gap of 0.07 keeps her
			// walking a frame until it is below one step.
			if( Mathf.Abs(targetPos.x - currentPos.x) > 0.1f ) {	// 誤差処理
				break;
			}
			currentPos = transform.position;
			yield return 0;
		}

		// 位置調整
		transform.position = StageManager.RoundPosition(target);

		// State and flag are reset before looking beneath her, so a following Fall starts from
		// IDLE with the flag free.
		m_state = eState.IDLE;
		m_isCollingCoroutine = false;

		// Snapped to the grid and idle. If the tile below is not start, goal, block or box, she
		// falls.
		Vector3 roundPos = StageManager.RoundPosition(transform.position);

		// 下に何もなければ落下開始
		if (SingletonMonoBehaviour<StageManager>.Instance.StageObjectsInfo[(int)roundPos.y - 1][(int)roundPos.x] != StageManager.eStageObjectsInfo.START
			&& SingletonMonoBehaviour<StageManager>.Instance.StageObjectsInfo[(int)roundPos.y - 1][(int)roundPos.x] != StageManager.eStageObjectsInfo.GOAL
			&& SingletonMonoBehaviour<StageManager>.Instance.StageObjectsInfo[(int)roundPos.y - 1][(int)roundPos.x] != StageManager.eStageObjectsInfo.BLOCK
			&& SingletonMonoBehaviour<StageManager>.Instance.StageObjectsInfo[(int)roundPos.y - 1][(int)roundPos.x] != StageManager.eStageObjectsInfo.GIMMICK_BOX ) {
			StartCoroutine(Fall());
		}
	}

	/// <summary>
	/// OLを下方向に移動させる
	/// </summary>
	/// <returns></returns>
	IEnumerator Fall() {
		// Fall holds IDLE while dropping, so AutoWalk does not move her sideways.
		m_isCollingCoroutine = true;
		m_state = eState.IDLE;

		Vector3 pos;
		// She drops five steps per frame, 0.25 at speed 0.05, until she lands or passes y -7.
		while (transform.position.y > -7.0f) {
			pos = StageManager.RoundPosition(transform.position);
			// Row 0 has nothing below it, so no landing can happen there.
			if ((int)pos.y - 1 >= 0) {
				if (SingletonMonoBehaviour<StageManager>.Instance.StageObjectsInfo[(int)pos.y - 1][(int)pos.x] == StageManager.eStageObjectsInfo.BLOCK
					|| SingletonMonoBehaviour<StageManager>.Instance.StageObjectsInfo[(int)pos.y - 1][(int)pos.x] == StageManager.eStageObjectsInfo.GIMMICK_BOX
					|| SingletonMonoBehaviour<StageManager>.Instance.StageObjectsInfo[(int)pos.y - 1][(int)pos.x] == StageManager.eStageObjectsInfo.START) {

					// Landing needs a block, box or start tile below and her height within one step
					// of the row.
					if (transform.position.y - pos.y < Mathf.Abs(m_speed)) {
						transform.position = StageManager.RoundPosition(transform.position);
						break;
					}
				}
			}
			transform.Translate(0f, -Mathf.Abs(m_speed) * 5, 0f);
			yield return 0;
		}

		// Ending at height 0 or below counts as falling off the stage: OnInvisible starts the
		// respawn and the coroutine ends.
		if (transform.position.y <= 0) {
			OnInvisible();
			m_isCollingCoroutine = false;
			yield break;
		} else {
			pos = StageManager.RoundPosition(transform.position);
			transform.position = pos;
		}

		m_isCollingCoroutine = false;

		// Landing at column 1 or the turn-back point while walking back ends the walk, as in
		// CheckCollision.
		if (pos.x <= 1.0f || pos.x <= m_backMovePosition.x) {
			if (m_moveDir < 0.0f) {
				FlipMoveDir();
				StopWalk();
				m_isWalkMode = false;

				SingletonMonoBehaviour<GimmickSlotManager>.Instance.VisibleSlots();
				yield break;
			}
		}

		// Otherwise she resumes walking, or snaps and stops if walk mode was switched off during
		// the fall.
		if (!m_isWalkMode) {
			StopWalk();
		} else {
			m_state = eState.MOVE;
		}
	}
	
	//--------------ギミックアクション処理用--------------

	/// <summary>
	/// ギミックアニメーション再生
	/// </summary>
	/// <param name="gimmickPos"></param>
	/// <param name="gimmick"></param>
	private void PlayGimmickAction (Vector3 gimmickPos, eGimmick gimmick) {
		// Her sprite is hidden while the prefab picked by the eGimmick value plays instead, so
		// m_actionPrefab must follow the eGimmick order.
		ChangeSpriteVisible(false);	// 透明に
		m_actionObj = Instantiate(m_actionPrefab[(int)gimmick], gimmickPos, Quaternion.identity) as GameObject;
		m_actionObj.GetComponentInChildren<AnimCollider>().Initialize((int)gimmick, gimmickPos);

		// OLのポジションをコライダーに合わせる
		transform.position = SingletonMonoBehaviour<StageManager>.Instance.ArrivePosition(
			StageManager.RoundPosition(gimmickPos), gimmick
		);

		// ACTION makes AutoWalk wait for the action object's "Animation End" state.
		m_state = eState.ACTION;

		// Continuous gimmicks get a helper: jump rope receives this object and its arrival point,
		// while the others get the arrival point moved back by continuous_arrive_pos, plus that
		// offset.
		if (SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)gimmick].isContinuous) {
			if (gimmick == eGimmick.JUMPROPE) {
				m_actionObj.GetComponent<OL_Jumprope>().Init(gameObject,
					SingletonMonoBehaviour<StageManager>.Instance.ArrivePosition(gimmickPos, eGimmick.JUMPROPE));
			} else {
				GimmickInfo info = SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)gimmick];
				Vector3 targetPos = SingletonMonoBehaviour<StageManager>.Instance.ArrivePosition(gimmickPos, gimmick);
				targetPos = new Vector3(targetPos.x - info.continuous_arrive_pos.x, targetPos.y - info.continuous_arrive_pos.y, 0);
				m_actionObj.GetComponent<LoopGimmick>().Initialize(targetPos, info.continuous_arrive_pos);
			}
		}
	}

	private void GoUpOneStage (Vector3 gimmickPos) {
		// A forward climb needs CheckGimmickFire to approve the box at the target, but a backward
		// climb skips this check.
		if (m_moveDir > 0.0f && !SingletonMonoBehaviour<StageManager>.Instance.CheckGimmickFire(gimmickPos, eGimmick.BOX)) {
			return;
		}

		// Spawned at her position and mirrored when walking left, so the climb faces her
		// direction.
		m_actionObj = Instantiate(m_actionPrefab[(int)eGimmick.BOX], transform.position, Quaternion.identity) as GameObject;
		if (m_moveDir < 0.0f) {
			m_actionObj.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		}

		m_actionObj.GetComponent<Animator>().SetTrigger("Up");

		ChangeSpriteVisible(false);

		Vector3 pos = StageManager.RoundPosition(transform.position);

		Vector2 arrive = SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)eGimmick.BOX].arrive_pos;
		// She jumps straight to the step column plus the box arrive offset while the Up animation
		// plays on the action object.
		transform.position = gimmickPos + new Vector3(arrive.x, arrive.y, 0);

		m_state = eState.ACTION;
	}

	/// <summary>
	/// ギミックアクションアニメを終了する
	/// </summary>
	///
	public void EndAction(eState nextState) {
		// AutoWalk calls this with MOVE when the action animation ends; the object is destroyed
		// before her sprite shows again.
		StopAction();
		ChangeSpriteVisible(true);

		m_state = nextState;
	}

	/// <summary>
	/// ギミックアクションアニメを停止する
	/// </summary>
	public void StopAction() {
		Destroy(m_actionObj);
		m_actionObj = null;
	}

	/// <summary>
	/// ギミックアクションアニメを一時停止する
	/// </summary>
	public void PauseAction() {
		// Pauses only in ACTION or START, saving the current speed for ResumeAction.
		if (m_state == eState.ACTION || m_state == eState.START) {
			m_animSpeed = m_animator.speed;
			m_animator.speed = 0;

			if (m_actionObj != null) {
				m_actionObj.GetComponent<Animator>().speed = 0;
			}
			if (m_actionColAnimObj != null) {
				m_actionColAnimObj.GetComponent<Animator>().speed = 0;
			}
		}
	}

	/// <summary>
	/// ギミックアクションアニメを、一時停止から再生する
	/// </summary>
	public void ResumeAction() {
		// A running animator means nothing was paused, so the saved speed is not reapplied.
		if (m_animator.speed > 0) { return; }	// 動いてたら

		m_animator.speed = m_animSpeed;

		// Action objects resume only in ACTION; after a pause in START, only her own animator is
		// restored.
		if (m_state == eState.ACTION) {
			if (m_actionObj != null) {
				m_actionObj.GetComponent<Animator>().speed = m_animSpeed;
			}
			if (m_actionColAnimObj != null) {
				m_actionColAnimObj.GetComponent<Animator>().speed = m_animSpeed;
			}
		}

	}

	/// <summary>
	/// 自動歩行開始
	/// </summary>
	public void StartWalk() {
		// Ignored during START, during ACTION and while a snapping or falling coroutine runs.
		if (m_state != eState.START && m_state != eState.ACTION && !m_isCollingCoroutine) {
			m_state = OL.eState.MOVE;
		} 
		
	}

	/// <summary>
	/// 始動歩行停止
	/// </summary>
	public void StopWalk() {
		if (m_state != eState.START && m_state != eState.ACTION && !m_isCollingCoroutine) {
			// Stopping means snapping to the nearest tile via MoveToTargetBlock, which may then
			// start a fall.
			StartCoroutine(MoveToTargetBlock(transform.position));
		}
	}

	/// <summary>
	/// OLの歩行オンオフ切り替え
	/// </summary>
	public void OnChangeOLSwitch () {
		// The switch does nothing until the start animation has finished.
		if (m_state == eState.START) {
			return;
		}

		if (!m_isWalkMode) {
			m_isWalkMode = true;
		} else {
			m_isWalkMode = false;
		}
	}

	/// <summary>
	/// OLを開始前状態にする
	/// </summary>
	public void OnInvisible () {
		SingletonMonoBehaviour<GimmickSlotManager>.Instance.VisibleSlots();

		m_moveDir = 1.0f;
		// Speed is made positive to match the reset direction of 1.
		m_speed = (m_speed < 0) ? -m_speed : m_speed;
		transform.localScale = new Vector3(m_moveDir, 1.0f, 1.0f);

		m_isWalkMode = false;
		SingletonMonoBehaviour<GameManager>.Instance.ExtremeGauge = 0.0f;
		// The trigger leads the animator to OL_start, which AutoWalk's IDLE case detects to
		// respawn her.
		m_animator.SetTrigger("startTrigger");
		m_state = eState.IDLE;
	}
}
