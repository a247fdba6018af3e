/*
 * Runs each frame's action logic for a battle hero. CheckActionBranch walks a priority chain over
 * death sync, damage, stun, land capture, game phase, queued card skills, special skill timers and
 * move, dash and jump input, and asks the hero for one state; the first matching branch wins.
 * UpdateAction then looks up a handler by the current animator state tag hash, or falls back to
 * ActionMove unless CheckActionBranch set m_ignoreMoveAction. Most handlers do their setup only on
 * the frame TrigChangeStateTag reports entry, and for the local player they send network messages.
 * UpdateLook steers the look-at bone and the player camera, and NotifyAttack packs a normal attack
 * into an AttackParam for the battle controller.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Linq;

public partial class AcBattleHeroControl : MonoBehaviour, AiBattleHeroAnimationEventReceiver, AiBattleHeroCustomEventReceiver
{
    #region Action
    /// <summary>
    /// Chooses the hero's requested state for this frame through one if/else chain, so branch order
    /// is priority: death beats damage, damage beats stun, and so on down to plain movement. It
    /// also writes m_ignoreMoveAction, which UpdateAction reads to decide whether ActionMove may
    /// run, and m_isPreDash, which only the final movement branch sets back to true.
    /// </summary>
    void CheckActionBranch()
    {
        // While the controller reports result cutting, the hero idles and movement is suppressed,
        // and everything below is skipped, including death sync and the dash-flag reset.
        if ( Singleton<AcBattleController>.IsValid == true &&  AcBattleController.IsGameResultCutting ) {
            m_hero.Idle();
            m_ignoreMoveAction = true;
            return;
        }

        m_ignoreMoveAction = false;

        // The previous frame's dash flag is read and then cleared. Only the movement branch writes
        // it again, so any other branch makes the next movement frame count as a fresh dash press.
        bool isPreDash = m_isPreDash;
        m_isPreDash = false;

        //--- 死亡.
        if( m_isDead ^ m_syncDead ) {
            // XOR is true only when the local dead flag differs from the synced one. Going from
            // dead to synced alive plays the voxel revive for this user, and in both directions
            // the local flag then takes the synced value.
            if( m_isDead ) {
                AcBattleFxHeroDeathVoxel.Revive( UserId );
            }
            m_isDead = m_syncDead;
        }

        // Death is requested when the synced flag says dead, or when the local player's HP is zero
        // or less. During freeze time the local death is only reserved on the hero, to be taken
        // later, and is not requested this frame.
        bool isRequestDead = false;
        if (m_isDead) {
            //--- 死亡した.
            isRequestDead = true;
        } else if (IsLocalPlayer && m_hero.Hp <= 0) {
            // スロウ中だったら先送りする
            if ( Singleton<AcBattleTimeScaleManager>.IsValid == true &&  Singleton<AcBattleTimeScaleManager>.Instance.IsFreezeTime() == true) {
                m_hero.SetDeadReserve( true );
            } else {
                isRequestDead = true;
            }
        }

        //--- アクション.
        bool isNowSkilling = (m_requestCardSlot >= 0 || m_reservedExecCardSlotQueue.Count > 0 );
        // Death is tested first so that no later branch can override it, and it blocks ActionMove
        // for this frame.
        if( isRequestDead ) {
            //--- 死亡.
            m_hero.Dead();
            m_ignoreMoveAction = true;
        }
        else if (m_hero.IsMidDamage()) {
            //--- 中ダメージ中.
            m_hero.Idle();
        } else if (m_hero.IsLargeDamage() || m_trgLargeDamage) {
            m_hero.Idle();
        } else if (m_hero.IsUpperDamage() && !isNowSkilling) {
            m_hero.Idle();
        } else if (m_hero.IsDashDamaging()) {
            m_hero.Idle();
        } else if (m_hero.IsStanDebuff() && !m_hero.IsMuteki() && !m_hero.IsSpecialAttaking() && !Singleton<AcBattleTimeScaleManager>.Instance.IsFreezeTime() ) {
            m_hero.Stan();
            m_ignoreMoveAction = true;
        } else if (m_hero.IsLandCapturing() || m_trgLandCapture) {
            //--- 拠点占領:
            m_hero.Idle();
        } else if (m_hero.IsSpecialAttackEnding() ) {
            // While the special attack ending plays, the special skill timer is turned off so that
            // the timer-expiry branch further down cannot fire again.
            m_ignoreMoveAction = true;
            m_isEnableSpecialSkillTimer = false;
            m_hero.Idle();
        } else if (m_hero.IsRespawning()) {
            m_hero.Idle();
        } else if (!AcBattleController.IsGameStarted && (IsLocalPlayer || !IsReceivedFirstAction) ) {
            m_hero.WaitStart();
        } else if (AcBattleController.IsGameEnded ){ 
            // After the game ends, a special attack still frozen by time scale is cancelled once
            // its timer has run out, but only if it is not already ending or in its after-action.
            // Otherwise the hero just idles.
            if ( Singleton<AcBattleTimeScaleManager>.Instance.IsInFreezeActionTime() == true && m_hero.IsFreezeTimeBuff() && m_isEnableSpecialSkillTimer && m_specialSkillEndTimer <= Mathf.Epsilon ) {
                // タイムスケール中にカウントダウンが停止しているヒーローのスペシャル攻撃が終わったらスペシャル攻撃はキャンセルする.
                if( !m_hero.IsSpecialAttackEnding() && !m_hero.IsHeroActionAfter() && !m_hero.IsHeroActionAfterTriggered ) {
                    CancelHeroAction();
                    EndSpecialSkill();
                }
            }else {
                //--- ゲーム終了.
                m_hero.Idle();
            }
        }else if (m_hero.IsSpecialAttaking() || m_hero.IsSkillAttacking()) {
            //--- スペシャルアタック/スキルアタック中.
            m_hero.Idle();
        } else if (m_hero.IsSkillAttacking() || isNowSkilling ) {
            // A skill animation past 90% of its normalized time is treated as finished when
            // another skill is waiting, so the queued skill can start. m_canSkillCancel allows a
            // new skill even while one is active.
            bool isActiveSkill = m_hero.IsSkillAttacking();
            //--- [xxx]スキルアタック中前回スキルが発動したばかりならスキルキャンセル処理を行う
            if( isActiveSkill ) {
                if( isNowSkilling && m_hero.GetAnimatonNormalizedTime() > 0.9f ) {
                    isActiveSkill = false;
                }
            }

            //--- スキル攻撃.
            if( !isActiveSkill || m_canSkillCancel ) {
                // A direct request in m_requestCardSlot wins over the reserved queue. The queue is
                // only peeked here; ActionSkillAttack dequeues it when the skill state is entered.
                int cardSlot = -1;
                if( m_requestCardSlot < 0 ) {
                    cardSlot = m_reservedExecCardSlotQueue.Peek();
                } else {
                    cardSlot = m_requestCardSlot;
                }
                var cardReal = BattlePlayer.CardDeckLink.GetCardReal( cardSlot );
                if( cardReal != null ) {
                    if( m_requestCardSlot >= 0 ) {
                        // buff debuffによるスキル置換.
                        var buffDebuffList = Hero.GetBuffDebuffList();
                        var skillState = cardReal.MdCardSkillRecordLink.start_state;
                        for( int j = 0; j < buffDebuffList.Count; j++ ) {
                            var bd = buffDebuffList[ j ];
                            if( bd.EffectId == 630 ) {
                                if( ( bd.Param3 > 0.0f && cardReal.MdCardSkillRecordLink.IsMatchSkillState( ( int )bd.Param3 ) )
                                ||  ( bd.Param4 > 0.0f && cardReal.MdCardSkillRecordLink.IsMatchSkillFilterType( ( int )bd.Param4 ) ) ) {
                                    skillState = ( int )bd.Param2;
                                }
                                // A buff/debuff whose skill param id is 7170 is marked for removal
                                // on the next update as soon as it carries effect id 630, whether
                                // or not it matched this card.
                                if( bd.ParamLink.SkillParamLink.id == 7170 ) {
                                    bd.RemoveWhenNextUpdate();
                                }
                            }
                        }
                        m_hero.Skill( cardReal.MdCardSkillRecordLink.skill_state, skillState );
                    } else {
                        // Queued slots go through ForceSkill with 0.1f and skip the buff/debuff
                        // start-state replacement.
                        m_hero.ForceSkill( cardReal.MdCardSkillRecordLink.skill_state, 0.1f );
                    }
                }
            }
            m_hero.Idle();
        } else if (m_isEnableSpecialSkillTimer && m_specialSkillEndTimer <= Mathf.Epsilon ) {
            // スペシャルスキル攻撃終了
            if( !m_hero.IsSpecialAttackEnding() && !m_hero.IsHeroActionAfter() && !m_hero.IsHeroActionAfterTriggered) {
                // When the special skill timer has run out, the hero action is cancelled and the
                // special skill ended, unless the special is already ending or in its
                // after-action.
                CancelHeroAction();
                EndSpecialSkill();
            }
        }else if (CheckDashAttack()) {
            //--- ダッシュアタック
            DashAttack();
        } else if (CheckDashSkillJump()) {
            DashSkillJump( false, default(Vector3), default(Vector3), default(Vector3) );
        } else if (CheckAttack()) {
            //--- 通常攻撃
            m_hero.Attack( this.BattlePlayer.GetRoleType() );
        } else if (m_hero.IsDashAttacking()) {
            m_hero.Attack(BattlePlayer.GetRoleType());
        } else if( m_hero.IsHeroAction() ) {
            m_hero.Idle();
        } else {
            // In the movement branch a dash needs both dash input and a non-zero speed. For AI
            // heroes it is also dropped while the gap between current and target Y rotation
            // exceeds the AI_IGNORE_INPUT_DASH_ANGLE_HALF parameter.
            bool isTrgDash = m_isInputDash;
            float runSqrMag = m_hero.Speed.sqrMagnitude;
            //--- ダッシュ判定.
            if (runSqrMag < Mathf.Epsilon) {
                isTrgDash = false;
            }
            if( IsEnableAI() == true && Mathf.Abs( m_hero.RotY - m_hero.TargetRotY ) > Singleton<AcBattleParam>.Instance.AI_IGNORE_INPUT_DASH_ANGLE_HALF ) {
                isTrgDash = false;
            }

            if( m_trgBackStep && m_hero.IsGround() && CanMove ) {
                m_hero.BackStep();
            }

            // Running fast over an edge is detected here: squared speed above 7 (speed above about
            // 2.65), grounded, with no ground and no wall ahead, and not already jumping,
            // dash-jumping, landing or skill-jumping. Local heroes jump on this alone and request
            // a player sync. Remote heroes jump only when IsRemoteJump is also set.
            bool isGroundToGround = (runSqrMag > 7f) 
                                    && m_hero.IsGround() && !m_hero.IsFrontGround() && !m_hero.IsCheckGroundedFrontWall 
                                    && !m_hero.IsJump() && !m_hero.IsDashJump() && !m_hero.IsLanding() && !m_hero.IsDashSkillJumping();
            bool isTrgJump = IsLocalPlayer? isGroundToGround: false;
            bool isRemoteJump = !IsLocalPlayer && (isGroundToGround != false) && IsRemoteJump;

            if ( isTrgJump || isRemoteJump ) {
                m_hero.Jump();
                if( IsLocalPlayer ) AcBattleController.RequestPlayerSync();
            } else {
                m_hero.CancelJump();
            }
           
            //--- 移動アクション.
            bool isMove = false;
            // With the NavMeshAgent enabled, movement comes from the hero's speed. Without it, it
            // comes from input. A remote hero at an edge with no remote jump received is held in
            // place: its position is recorded and its ground speed stashed and zeroed. The stash
            // is restored once the remote jump arrives.
            if (m_agent.enabled) {
                isMove = (m_hero.Speed.sqrMagnitude > 1e-10f);
            }
            else
            {
                isMove = m_isInputMove;
                if (!IsLocalPlayer)
                {
                    if (isGroundToGround)
                    {
                        if (! IsRemoteJump)
                        {
                            isMove = false;
                            m_remotePos = m_hero.trans.position;
                            m_hero.StashGroundSpeed();
                            m_hero.ClearGroundSpeed();
                        }
                        else
                        {
                            m_hero.UnstashGroundSpeed();
                        }
                    }
                }
            }

            if ( IsLocalPlayer ) {
                // A local, non-AI hero with dash input that owns the camera takes its dash
                // direction from the camera target rotation, flattened to the XZ plane. The
                // dash-begin message is sent only on the press edge, dashing now but not last
                // frame, and only when m_hasDash is set. Other local heroes use their facing as
                // the dash direction.
                if ( m_isInputDash && !IsEnableAI()) {
                    // ここでローカルユーザー.
                    if (!m_hero.IsDashing() && AcBattleController.IsPlayerCameraOwner(this) ) {
                        m_dashDir = AcBattleController.GetBattleCameraTargetRotation() * Vector3.forward;
                        m_dashDir.y = 0f;
                        m_dashDir.Normalize();
                        if (m_hasDash) {
                            if( isTrgDash && !isPreDash) {
                                var pos = m_hero.trans.position;
                                AcNetworkController.SendActionDashBegin( UserId, ref pos, ref m_dashDir );
                            }
                        }
                    }
                } else {
                    m_dashDir = m_hero.trans.forward;
                }
            }
           
            // The wall test is passed into Move, so even a blocked move keeps the move state
            // rather than switching to idle.
            bool isWallHit = CheckWallHit();
            if (isMove) {
                m_hero.Move( isTrgDash, isWallHit );
            } else {
                m_hero.Idle();
            }

            // This value is read back at the top of the next call as isPreDash.
            m_isPreDash = isTrgDash;
        }
    }

    /// <summary>
    /// Checks the wall directions in m_wallList against the hero's backward direction (the negated
    /// forward). 1.0471976 radians is 60°, whose cosine is 0.5, so for unit vectors a hit means the
    /// wall direction lies within 60° of backward. Example: facing (0,0,1) with a wall entry
    /// (0,0,-1) gives a dot product of 1 &gt; 0.5, so it returns true. An empty list returns false.
    /// </summary>
    bool CheckWallHit()
    {
        float cosHalfSight = Mathf.Cos( 1.0471976f );
        Vector3 forward = -m_hero.trans.forward;
        for( int i = 0, count = m_wallList.Count; i < count; i++ ) {
            var wall = m_wallList[ i ];
            if( Vector3.Dot( wall, forward ) > cosHalfSight ) {
                return true;
            }
        }
        return false;
    }

    void UpdateAction( float dt )
    {
        // Death overrides the tag lookup. Otherwise the handler registered for the current state
        // tag hash runs, and ActionMove runs only when no handler exists and CheckActionBranch did
        // not block movement.
        int stateHash = m_hero.GetStateTagHash();
        System.Action<float> func = null;
        if (m_isDead) {
            ActionDead(dt);
        } else if( m_dicActionFunc.TryGetValue(stateHash, out func) == true ) {
            func( dt );
        } else if (!m_ignoreMoveAction) {
            ActionMove(dt);
        }

        // Buff/debuffs flagged RemoveWhenChangeState are removed after the handler has run, so
        // handlers still see them on the frame the state is entered.
        if ( m_hero.TrigChangeStateTag() ) {
            m_hero.RemoveBuffDebuff( work => work.RemoveWhenChangeState );
        }

        UpdateHeroAction( dt );
    }

    /// <summary>
    /// Aims the look-at bone and, for the camera owner, the player camera. The look target is
    /// m_targetObj, or the hero's nearest object if there is none. A player is looked at through
    /// its head. Any other object is looked at through its position, raised by this hero's head
    /// height above its own feet.
    /// </summary>
    void UpdateLook( float dt )
    {
        var bu = m_hero.HeroAnimation.LookAtTransform;   // ボーン
        // ボーンが取得できていない場合には処理が出来ない
        if( bu == null ) return;

        // 自分の頭から前方へ5.0f
        Vector3 lookPos = m_hero.HeroAnimation.HeadTransform.position + m_hero.trans.forward * 5f; // 更新ターゲット

        AcBattleObject target = null;
        if( m_targetObj != null ) {
            target = m_targetObj;
        }else {
            target = m_hero.NearObj;
        }

        if( target != null ) {
            if( target.Type == battle.TARGET_TYPE.PLAYER ) {
                var heroControl = target as AcBattleHero;
                //--- ヒーロー.
                lookPos = heroControl.HeroAnimation.HeadTransform.position;
            }else {
                //--- その他.
                lookPos = target.trans.position;
                //--- 両者のY位置差分を足して注視.
                lookPos.y +=
                    ( m_hero.HeroAnimation.HeadTransform.position.y - m_hero.trans.position.y );
            }
        } else {
            lookPos = m_hero.HeroAnimation.HeadTransform.position + m_hero.trans.forward * 5f;
        }

        // The bone moves toward the goal with rate 1.5 scaled by dt instead of snapping to it.
        lookPos = AcGameUtility.CalcInterpolation(bu.position, lookPos, 1.5f, dt, 0f);
        bu.position = lookPos;

        if ( AcBattleController.IsPlayerCameraOwner( this ) ) {
            // プレイヤーカメラの場合には回転を変更する
            var camParam = AcBattleController.GetCurrentPlayerCameraParam();
            // The default camera direction is the hero's facing, replaced by the dash direction
            // for a dashing non-AI hero. Reset modes that target something override it, and reset
            // values not listed below leave the camera alone.
            Vector3 lookAtDir = m_hero.trans.rotation * Vector3.forward;  // 初期値は向いている方向

            if (!IsEnableAI() )
            {
                if (m_hero.IsDashing())
                {
                    lookAtDir = m_dashDir;
                }
            }
            
            if (camParam != null) {
                switch (camParam.reset)
                {
                    case 0:
                    case 11:
                        // 00: なし(現状維持)
                        // 11: 向いている方向と、カメラの方向が違う場合は補正する(固定)
                        // 回転の検索は実施しない
                        break;
                    // Mode 12 turns the camera only while the stick is in use, toward the target
                    // if there is one and otherwise toward the default direction.
                    case 12:
                        // 12：向いている方向と、カメラの方向が違う場合時間経過で補正する。スティック操作時はスティック方向へ向く(パースモード)
                        if (AcBattleController.IsInputStick()) {
                            if (m_targetObj != null) {
                                // ターゲットを向く
                                lookAtDir = m_targetObj.trans.position - m_hero.trans.position;
                                lookAtDir.y = 0f;
                                lookAtDir.Normalize();
                            }
                            AcBattleController.LookPlayerCameraDir(ref lookAtDir);
                        }
                        break;
                    case 1:
                    case 3:
                    case 6:
                    case 8:
                    case 16:
                        // 01: 即時に対象の方向へ向く. 対象がいない場合には進行方向
                        // 03: ボス限定：時間経過で対象の方向へ向く。対象がいない場合は進行方向
                        // 06: 対象がいない場合には現状維持。対象の方向へ向く。(ボスAI用：対象がいなくなった場合にやや挙動が不快感が残る。現在未使用)
                        // 08: 対象がいない場合には現状維持。対象の方向へ向く。クリア演出用
                        // 16: 探索対象がいなくなった状態で、最後の対象がログアント状態でもカメラ方向は移動方向となる
                        if (m_targetObj != null) {
                            // ターゲットを向く
                            lookAtDir = m_targetObj.trans.position - m_hero.trans.position;
                            lookAtDir.y = 0f;
                            lookAtDir.Normalize();
                            // When the target has the same XZ position as the hero, the flattened
                            // vector normalizes to zero, and the method returns without turning
                            // the camera.
                            if( lookAtDir == Vector3.zero ) {
                                // とくに無視しても問題ないため
                                return;
                            }
                        }
                        AcBattleController.LookPlayerCameraDir(ref lookAtDir);
                        break;
                    case 4:
                    case 9:
                        // 04: 時間経過でターゲットで請け業死亡の方向へ戻る
                        // 09: カメラ位置がトグル対象の2箇所を往復する。対象がない場合には、エリアによっては移動方向から斜めへ変化する。(ボス戦用)
                        if (m_targetObj != null) {
                            // ターゲットを向く
                            lookAtDir = (m_targetObj.trans.position - m_hero.trans.position) * 0.5f;
                            lookAtDir.y = 0f;
                            lookAtDir.Normalize();
                        }
                        AcBattleController.LookPlayerCameraDir(ref lookAtDir);
                        break;
                    case 5:
                    case 10:
                    // Modes 5, 10 and 18 face m_killedObj if set, and otherwise fall back to the
                    // default direction.
                    case 18:
                        // 05: 時間経過で殺傷者の方向へ戻る
                        // 10: 時間経過で殺害者の方向へ戻る(ボスAI用)
                        if (m_killedObj != null) {
                            // 殺した相手を向く
                            lookAtDir = m_killedObj.trans.position - m_hero.trans.position;
                            lookAtDir.y = 0f;
                            lookAtDir.Normalize();
                        }
                        AcBattleController.LookPlayerCameraDir(ref lookAtDir);
                        break;
                    case 2:
                    case 7:
                    case 13:
                    case 14:
                    case 15:
                        // 02: 即時に移動方向へ向く
                        // 07: パーススプリントの場合には、対象を向く、それ以外は移動方向. (パースモード)
                        AcBattleController.LookPlayerCameraDir(ref lookAtDir);
                        break;
                }
            }
        }
    }

    // 死亡.
    void ActionDead(float dt)
    {
        // AcBattleController.NotifyDeadPlayer() で通知する。

        if ( m_hero.TrigChangeStateTag() && m_hero.IsDeading() ) {
            // Entry-only setup for the dead state. The local player sends the death with the last
            // damage record and notifies the controller. Then on every client the damage record is
            // cleared, the target UI is hidden, battle object and buff/debuff areas are left,
            // prepared card slots are cleared, and the compass and skill targets are removed.
            ResetStateFlag();
            m_RespawnTimer = 0f;
            if (IsLocalPlayer) {
                var mlt = AcNetworkUtility.CreateMltDamage( ref m_lastDamage.atk_param, m_hero, m_lastDamage.is_weak );
				AcNetworkController.SendActionDead( mlt, this.UserId );
                AcBattleController.NotifyDeadPlayer( this, ref m_lastDamage.atk_param, m_lastDamage.is_weak );
            }
            m_lastDamage.Reset();
            SetHideTargetUIFlag( HideTargetUIFlag.Dead );
			AcBattleController.LeaveEnteredBattleObjectArea( this );
			LeaveAllBuffDebuffArea();
            m_prepareCardSlot = -1;
            m_prePrepareCardSlot = -1;

            // カーソルを非表示にする
            AcBattleController.SetCompassTarget(this, null);

            SetSkillTargetObj(null);
        }

        // リスポーンタイマーに加算していく
        m_RespawnTimer += AcGameTimer.Game.deltaTime;

        // リスポーンタイムを参照する
        AcMasterDataAllRecord record = AcMasterDataAll.GetById("HR_RESPAWN_TIME");
        // The respawn time comes from master record HR_RESPAWN_TIME (param1) and is read every
        // frame. The timer advances by the game timer's deltaTime, not the dt argument.
        float respawnTime = record.param1;

        // リスポーンタイマーがリスポーンタイム以上か
        if(m_RespawnTimer >= respawnTime - Mathf.Epsilon || (m_hero.IsRebirthBuff() && m_hero.IsDeadWaiting())) {
            // Respawn happens once the timer reaches the respawn time minus epsilon, or earlier
            // when a rebirth buff is active while the hero is waiting dead. Only the local player,
            // while still flagged dead, asks the controller to respawn, and the request repeats
            // each frame until the flag clears.
            m_specialSkillEndTimer = 0f;
            //--- ここでリスポーン.
            if (IsLocalPlayer && m_isDead) {
                AcBattleController.NotifyRespawnPlayer( this, false );
            }
        }
    }

    // リスポーン.
    void ActionRespawn(float dt)
    {
        if ( m_hero.TrigChangeStateTag()) {
            ResetStateFlag();
        }
    }

    // 拠点占領中
    void ActionCaptureLand(float dt)
    {
        // On entry the local player announces which land it is capturing.
        if (m_hero.TrigChangeStateTag()) {
            ResetStateFlag();

            if (IsLocalPlayer) {
                AcNetworkController.SendActionCapturingLand( m_captureLandId, UserId );
            }
        }
        // Pulls the hero toward a goal on the line to the land centre, at distance DischargeRadius
        // + m_captureLandRadius from the centre on the hero's side, while facing the centre. The
        // step is at most 2 units per second and never overshoots: with dt 0.5 the cap is 1, so a
        // goal 0.4 away is reached in one step.
        Vector3 vec = m_captureLandPos - Hero.trans.position;
        vec.y = 0f;
        vec.Normalize();
        
        var moveAmp = 2f;
        Vector3 goalPos = m_captureLandPos - vec * (Hero.DischargeRadius + m_captureLandRadius);
        Vector3 movedVec = goalPos - m_hero.trans.position;
        float movedDist = movedVec.magnitude;
        movedVec.Normalize();

        float dist = Mathf.Min(moveAmp * dt, movedDist);
        m_hero.MoveRotation(ref vec);
        Vector3 moveVec = movedVec * dist;
        m_hero.AddMove(ref moveVec);
        // The NavMeshAgent is warped to the land centre, not to the hero's position.
        m_agent.Warp( m_captureLandPos );

        // ローカルプレイヤーで 設置されている拠点の領域にフェイントしている場合は拠点制圧を継続する
        bool isSpotInArea = false;
        // Capture continues only while the game has neither ended nor exited. AI heroes continue
        // when they have no target or target this land. A local AI must also be inside the land's
        // capture area, so a target that is not an AcStageLand stops it.
        if (!AcBattleController.IsGameEnded && !AcBattleController.IsGameExit) {
            if (IsEnableAI() == true) {
                if (m_targetObj == null || ( m_targetObj.Type == battle.TARGET_TYPE.LAND && m_targetObj.Id == m_captureLandId ) ) {
                    AcStageLand checkLand = m_targetObj as AcStageLand;
                    if( !( IsLocalPlayer && ( checkLand == null || checkLand.IsInCaptureArea(this) == false ) ) ) {
                        isSpotInArea = true;
                    }
                }
            } else {
                if (m_targetObj != null && m_targetObj.Type == battle.TARGET_TYPE.LAND && m_targetObj.Id == m_captureLandId) {
                    AcStageLand checkLand = m_targetObj as AcStageLand;
                         // Manual heroes must target this land. Moving without dashing ends the
                         // capture, and a local player outside the capture area also ends it.
                         if ( m_isInputMove && !m_isInputDash ) {
                    } else if (IsLocalPlayer && (checkLand == null || checkLand.IsInCaptureArea(this) == false)) {
                        // local playerならエリア外には移動できない.
                        // ここで判定するのは、まれにローカルプレイヤーが通信遅延でエリア外にいたとしても、ここで土地攻略を認めて、
                        // 移動すると土地攻略が中断されるため、エリア外なら中断する様にしている.
                    } else {
                        isSpotInArea = true;
                    }
                }
            }
        }

        if ( isSpotInArea ) {
            //--- 拠点占領継続.
            m_hero.LandCapturing( m_isInputDash );
        }else {
            //--- 拠点占領終了
            if ( m_hero.IsLandCaptureLooping() || m_hero.IsLandCaptureFastLooping() ) {
                // Failure is reported only from the capture loop states. A manual local player
                // also has its compass target cleared.
                m_hero.LandCaptureFailed();
                if ( !IsEnableAI() && IsLocalPlayer ) {
                    AcBattleController.SetCompassTarget( this, null );
                }
            }
        }
    }

    void ActionStan(float dt)
    {
    }

    // ダメージ.
    void ActionLargeDamage(float dt)
    {
        // Entry-only. Flags are reset and the local player announces the large-damage state. The
        // mid-damage and dash-damage handlers below follow the same pattern.
        if (m_hero.TrigChangeStateTag()) {
            ResetStateFlag();

            if (IsLocalPlayer) {
                AcNetworkController.SendActionLargeDamage(UserId);
            }
        }
    }

    // ダメージ.
    void ActionMidDamage(float dt)
    {
        if (m_hero.TrigChangeStateTag()) {
            ResetStateFlag();

            if (IsLocalPlayer) {
                AcNetworkController.SendActionMidDamage(UserId);
            }
        }
    }

    // ダメージ.
    void ActionDashDamage(float dt)
    {
        if (m_hero.TrigChangeStateTag()) {
            ResetStateFlag();
            // Dash damage also clears the pending dash-attack trigger.
            m_trgDashAttaking = false;

            if (IsLocalPlayer) {
                AcNetworkController.SendActionDashDamage(UserId);
            }
        }
    }

    // ダッシュスキルジャンプ中.
    void ActionDashSkillJump(float dt)
    {
        // On entry the local player sends its position, the world point one unit in front of it
        // (TransformPoint gives a position, not a direction) and its horizontal speed.
        if (m_hero.TrigChangeStateTag()) {
            ResetStateFlag();
            m_trgDashSkillJump = false;

            if (IsLocalPlayer) {
                var pos = Hero.trans.position;
                var fwd = Hero.trans.TransformPoint(Vector3.forward);
                var vec = new Vector3(Hero.Speed.x, 0f, Hero.Speed.z);
                AcNetworkController.SendActionDashSkillJump(UserId, ref pos, ref fwd, vec );
            }
        }
    }

    // 試合開始待ち.
    void ActionWaitStartGame(float dt)
    {
        // Unlike the other handlers, this one resets the state flags every frame while waiting,
        // not only on entry.
        ResetStateFlag();
    }

    // スペシャルアタック.
    void ActionSpecialAttack(float dt)
    {
        // Entry cancels any pending medium, large or upper damage reaction. If HP is already zero
        // or the hero is dead, it stops there, so the controller is not told, nothing is sent and
        // neither score nor gauge changes. Otherwise the local player sends target data with a
        // generation count of 0 and the synced random value, and the special skill count goes up
        // while the skill gauge is emptied.
        if( m_hero.TrigChangeStateTag() ) {
            m_hero.CancelMediumDamage();
            m_hero.CancelLargeDamage();
            m_hero.CancelUpperDamage();

            m_trgSpecialAttack = false;
            ResetStateFlag();

            if( Hero.IsHpZero() || IsDead ) {
                return;
            }

            AcBattleController.BeginSpecialAttack( this );

            if ( IsLocalPlayer ) {
                int targetGenerateCount = 0;
                var targetType = (m_targetObj != null) ? m_targetObj.Type : battle.TARGET_TYPE.NONE;
                var targetId = (m_targetObj != null) ? m_targetObj.Id : 0;
                var pos = this.transform.position;
                var targetPos = (m_targetObj != null) ? m_targetObj.trans.position : pos;
                AcNetworkController.SendActionSpecialAttack( targetType, targetId, ref pos, ref targetPos, UserId, targetGenerateCount, syncedRandomValue );
            }

            BattlePlayer.BattlePlayerScore.AddSpecialSkillCount(1);
            BattlePlayer.BattlePlayerSkillGauge.ResetCurrentValue();
        }

        // While skill hit triggers are pending, objects in range ahead are gathered, the nearest
        // becomes the target if there is none, and the controller is notified under a new value of
        // the shared m_attackCount.
        if (m_trigSkills.Count > 0) {
            var skillParam = BattlePlayer.BattleHeroReal.HeroSpecialParamGrowth;
            var skillRangeObjects = GetSkillAttackRangeObject(skillParam, m_hero.trans.forward );
            if (m_targetObj == null) {
                m_targetObj = GetNearestSkillRangeObject( skillParam, skillRangeObjects );
            }
            AcBattleController.NotifySpecialAttack(
                this,
                skillParam, ++m_attackCount,
                skillRangeObjects, m_targetObj, m_trigSkills );
        }
    }

    // スペシャルアタック-終了
    void ActionSpecialSkillEnd(float dt)
    {
        if( m_hero.TrigChangeStateTag() ) {
            ResetStateFlag();
            m_trgSpecialAttackEnd = false;

            AcBattleController.BeginSpecialAttackEnd( this );
            ResetHideTargetUIFlag( HideTargetUIFlag.Dead );

            // For hero id 110 on the local player, the force-attack records collected in
            // ActionAttack are sent one message each when the special skill ends, then cleared so
            // that none is sent twice.
            if( BattlePlayer.GetHeroId() == 110 && IsLocalPlayer == true ) {
                for( int i = 0; i < m_ForceAttackInfos.Count; i++ ) {
                    var info = m_ForceAttackInfos[ i ];

                    var pos = base.transform.position;
                    var targetPos = ( info.attackTarget != null ) ? info.attackTarget.trans.position : pos;
                    var targetType = ( info.attackTarget != null ) ? info.attackTarget.Type : battle.TARGET_TYPE.NONE;
                    var targetId = ( info.attackTarget != null ) ? info.attackTarget.Id : 0;

                    AcNetworkController.SendActionForceAttack( targetType, targetId, info.targetGenerateCount, ref pos, ref targetPos, UserId, info.power, info.attr );
                }
                m_ForceAttackInfos.Clear();
            }
        }
    }

    // スキルアタック中
    void ActionSkillAttack(float dt)
    {
        // On entry a direct request takes the slot before the reserved queue. A dequeued slot also
        // removes one card stock from the effect, and the request is always cleared.
        if (m_hero.TrigChangeStateTag()) {

            if (m_requestCardSlot >= 0) {
                m_execCardSlot = m_requestCardSlot;
            } else if (m_reservedExecCardSlotQueue.Count > 0) {
                m_execCardSlot = m_reservedExecCardSlotQueue.Dequeue();
                m_effect.PopCardStock();
            }
            m_requestCardSlot = -1;

            ResetStateFlag();

            if (m_execCardSlot >= 0) {
                // ターゲットロック状態では、ターゲットのスキルターゲットの自動ロックを保留する
                if ((m_skillTarget != null) && AcBattleController.IsManualPlayer( this ) ) {
                    AcBattleController.SetCompassTarget( this, m_skillTarget );
                    m_skillTarget = null;
                }

                // スキル使用中はまだターゲットをロックしている
                m_isTargetObjLock = true;

                var cardReal = BattlePlayer.CardDeckLink.GetCardReal(m_execCardSlot);

                m_effect.PlaySkill(cardReal);

                AcBattleController.NotifyExecCardSkill(this, m_execCardSlot);

                BattlePlayer.BattlePlayerScore.AddCardSkillCount(1);
            }
        }

        if (m_execCardSlot == -1) {
            return;
        }
        
        //--- スキル判定が有効中.
        if (m_trigSkills.Count > 0) {
            var cardReal = BattlePlayer.CardDeckLink.GetCardReal( m_execCardSlot );
            var skillRangeObjects = GetSkillAttackRangeObject(cardReal.SkillParamGrowth, m_hero.trans.forward);
            //--- とりあえず最近接をセット.
            // 現在のターゲットが、エリアからいなくなった場合には、新たにターゲットを探す
            if (m_targetObj == null || !CheckSkillTargetMatching( m_targetObj, cardReal.SkillParamGrowth )) {
                m_targetObj = GetNearestSkillRangeObject(cardReal.SkillParamGrowth, skillRangeObjects);
            }
            AcBattleController.NotifySkillAttack(this, cardReal, ++m_attackCount, skillRangeObjects, m_targetObj, m_trigSkills);
        }
    }
    
    // 攻撃中
    void ActionAttack(float dt)
    {
        // On entry the local player fixes the attack target and its generation count and sends a
        // begin-attack message ahead of the hit. Remote heroes use the target that arrived earlier
        // by network.
        if (m_hero.TrigChangeStateTag()) {
            ResetStateFlag();
            m_isAttacking = true;
            m_continuousAttackCount = 0;

            if (IsLocalPlayer) {
                // 攻撃終了時判定に利用するターゲットをセットする
                m_attackTarget = m_targetObj;

                // 攻撃先ヒット判定時判定ターゲットの世代番号をセットする
                TargetGenerateCount = m_targetObj != null ? m_targetObj.GenerateCount : 0;

                // 攻撃前の先行転送データ送信
                var pos = this.transform.position;
                var targetPos = (m_targetObj != null) ? m_targetObj.trans.position : pos;
                var targetType = (m_targetObj != null) ? m_targetObj.Type : battle.TARGET_TYPE.NONE;
                var targetId = (m_targetObj != null) ? m_targetObj.Id : 0;
                AcNetworkController.SendActionBeginAttack(targetType, targetId, TargetGenerateCount, ref pos, ref targetPos, UserId );
            }else {
                // 先行して取得されているリモート攻撃ターゲットを設定する
                m_attackTarget = m_remoteAttackTarget;
            }
        }

        // Any state change inside the attack clears the rigid flag, which a landed hit sets again.
        if (m_hero.TrigChangeState()) {
            //--- 攻撃中のチェンジステートを
            m_isAttackRigid = false;
        }

        if (IsLocalPlayer) {
            // If the fixed attack target is gone or out of range but the current target is in
            // range, the attack switches to it and begin-attack is sent again with the new
            // generation count.
            if (m_attackTarget == null || !CheckAttack( m_attackTarget ) ) {
                //--- 攻撃対象が射程外になった.
                if (m_targetObj != null && CheckAttack(m_targetObj) ) {
                    // 攻撃途中でターゲットが射程範囲内に入った場合には、ターゲットを再設定する
                    m_attackTarget = m_targetObj;

                    // 攻撃先ヒット判定時判定ターゲットの世代番号をセットする
                    TargetGenerateCount = m_targetObj != null ? m_targetObj.GenerateCount : 0;

                    // 攻撃前の先行転送データ送信
                    var pos = this.transform.position;
                    var targetPos = (m_targetObj != null) ? m_targetObj.trans.position : pos;
                    var targetType = (m_targetObj != null) ? m_targetObj.Type : battle.TARGET_TYPE.NONE;
                    var targetId = (m_targetObj != null) ? m_targetObj.Id : 0;
                    AcNetworkController.SendActionBeginAttack(targetType, targetId, TargetGenerateCount, ref pos, ref targetPos, UserId );
                }
            }
        }else {
            m_attackTarget = m_remoteAttackTarget;
        }

        //--- 攻撃判定が有効中.
        if ( IsTrigAttacked() && m_attackTarget != null) {
            bool noCheck = false;
            // Attacks without the BULLET bit need the target still in range at hit time. Bullet
            // attacks skip the range check.
            if( ( m_atkAttr & (int)battle.ATK_ATTR.BULLET ) != (int)battle.ATK_ATTR.BULLET ) {
                // 近接攻撃なら距離のチェック付き
                if( CheckAttack( m_attackTarget ) == false ) {
                    noCheck = true;
                }
            }
            if( noCheck == false ) {
                m_isAutoTarget = true;
                m_isAttackRigid = true;
                m_continuousAttackCount++;
                m_hitObjects.Clear();

                //--- ダメージ.
                battle.ATK_ATTR attr = battle.ATK_ATTR.NONE;
                if (BattlePlayer.BattleHeroReal.EquipCardRealLink != null) {
                    attr = AcGameUtility.ConvertCardAttrToAtkAttr((EAttributeType)BattlePlayer.BattleHeroReal.EquipCardRealLink.MdCardRecordLink.attr_type);
                }
                if ( IsInUnleash ) {
                    attr |= battle.ATK_ATTR.UNLEASH;
                }
                attr |= battle.ATK_ATTR.NORMAL;
                attr = (battle.ATK_ATTR)((int)attr | m_atkAttr);

                // Power is TotalAttack × m_atkRate, multiplied by HR_JUSTHIT param2 while
                // unleashed, then adjusted by attack and attribute buff/debuffs. Example: 1000 ×
                // 1.2 gives 1200 before the unleash and buff steps.
                float power = m_battlePlayer.BattleHeroReal.TotalAttack * m_atkRate;

                if (IsInUnleash) {
                    // アンリーシュ状態なら、ダメージに補正がかかる.
                    power *= AcMasterDataAll.GetById("HR_JUSTHIT").param2;
                }

                // 攻撃する時にバフデバフの効力をパラメータに適用する
                power = AcBattleUtility.CalcBuffDebuffParam( power, Hero.GetBuffDebuffList(), EBuffDebuffPotencyType.Attack | EBuffDebuffPotencyType.AttrAttack, (int)attr );
                NotifyAttack(m_attackTarget, TargetGenerateCount, power, attr);

                // For hero id 110 on the local player, while a buff/debuff from skill 5070 is
                // active, the first hit on each distinct target is stored so that
                // ActionSpecialSkillEnd can resend it. Later hits on the same target are not
                // stored.
                if( BattlePlayer.GetHeroId() == 110 && IsLocalPlayer == true
                &&  Hero.HasBuffDebuffBySkillId( 5070 ) == true
                &&  m_ForceAttackInfos.Any( i => i.attackTarget == m_attackTarget ) == false ) {
                    // シノンの蒼穹領域発動中。同じターゲットへの攻撃情報は1つだけよさそうだが
                    // たぶん、最初に取得した情報で十分。

                    var info = new ForceAttackInfo {
                        attackTarget = m_attackTarget,
                        targetGenerateCount = TargetGenerateCount,
                        power = power,
                        attr = attr,
                    };

                    m_ForceAttackInfos.Add( info );
                }
            }
        }

        if( m_trgBackStep && m_hero.IsGround() ) {
            m_hero.BackStep();
        }
    }

    //--------------------------------
    // 攻撃
    //--------------------------------
    public void NotifyAttack(AcBattleObject attackTarget, int targetGenerateCount, float power, battle.ATK_ATTR attr) {
        // A null target returns before anything is built, so no hit stop happens either.
        if (attackTarget == null) {
            return;
        }

        AttackParam atkParam = default(AttackParam);
        atkParam.owner = m_hero;
        atkParam.sender = m_hero;
        atkParam.targetGenerateCount = targetGenerateCount;
        atkParam.from_pos = m_hero.trans.position;
        atkParam.to_pos = attackTarget.trans.position;
        atkParam.hit_pos = AcBattleUtility.CalcAttackHitPosition(m_hero, attackTarget);
        atkParam.id = BattlePlayer.GetRoleType();
        // object_id takes the next value of m_attackCount, the same counter the skill and special
        // notifications increment.
        atkParam.object_id = ++m_attackCount;
        atkParam.attr_ratio = BattlePlayer.BattleHeroReal.TotalAttributeRatio;
        atkParam.attr = attr;
        // Power is truncated to an int and raised to at least 1: 0.7 becomes 1 and 12.9 becomes
        // 12. The same value drives HitStop.
        atkParam.power = Mathf.Max((int)power, 1);
        atkParam.param = paramsBufferForAttackBuffDebuff;

        AcBattleController.NotifyAttack(this, attackTarget, ref atkParam);

        HitStop(atkParam.power);
    }

    #endregion  // Action
}
