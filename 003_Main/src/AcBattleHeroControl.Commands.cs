/*
 * Turns orders from input handling, networking, AI and game events into state changes on one
 * battle hero: the movement target, stick input, position sync, pushes and pulls, IK, damage
 * reactions, land capture, skills and death. Most methods only set trigger flags, slot numbers or
 * target fields, or forward to the hero object `m_hero` and the NavMesh agent; a per-frame state
 * machine elsewhere in the class reads them later. For an online manual player, `SetMoveDir`
 * records stick input as a run-length list with durations, and the `StateInputExec` coroutine
 * replays that list in time. Many actions first return early while the game result cut is playing.
 * Skills and specials use a random value that the local side rolls and sends over the network, so
 * a remote copy can replay it with the same value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UnityEngine.AI;
using battle;
using battle.hero_ai;
using battle.hero_ai.execution;
using battle.structure;
using cpsnet;
using structure;
using RootMotion.FinalIK;
using cpsnet.packet;
using UnityEngine.Serialization;

public partial class AcBattleHeroControl : MonoBehaviour, AiBattleHeroAnimationEventReceiver, AiBattleHeroCustomEventReceiver
{
    public void SetTarget(Vector3 aTarget, AcBattleObject aTargetObj, bool aIsDush)
    {
        // The auto-target flag is cleared when a different non-null target is chosen, or when the
        // target is cleared while the old target was a player at zero HP or below.
        if ((aTargetObj != null && aTargetObj != m_targetObj) ||
            (aTargetObj == null && m_targetObj != null && m_targetObj.Type == battle.TARGET_TYPE.PLAYER && m_targetObj.Hp <= 0))
        {
            m_isAutoTarget = false;
        }

        // ゲーム終了直後

        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameEnded)
        {
            // Once the game has ended, the target becomes the hero's own position with no object,
            // so the hero stops where it stands.
            aTargetObj = null;
            aTarget    = m_hero.trans.position;
        }

        // 対象が変わった

        var diff = false;

        if (m_targetObj != aTargetObj)
        {
            // Moving the NavMesh agent back onto the hero's real position makes path finding to
            // the new target start from where the hero actually is.
            m_agent.Warp(m_hero.trans.position);
            m_hero.CancelTaunt();

            diff = true;
        }

        m_targetPos  = aTarget;
        m_targetObj  = aTargetObj;

        // 変わったし自キャラを見てるならカメラパラメータ変更

        if (diff)
        {
            if (AcBattleController.IsPlayerCameraOwner(this) && !IsNonControllableAI())
            {
                var param = GetCurrentCameraParam();

                // Only camera parameter types 20 and 30 are pushed again when the target changes;
                // other types keep the current camera setting.
                switch (param.type)
                {
                    case 20:
                    case 30:
                        AcBattleController.SetPlayerCameraParam(this, param);
                        break;
                }
            }
        }
    }

    public void SetSkillTargetObj(AcBattleObject aObj)
    {
        m_skillTarget = aObj;
    }

    /// <summary>
    /// Always applies the direction and dash flag at once; an online manual player also has the
    /// input added to the sync buffer that `StateInputExec` replays.
    /// </summary>
    public void SetMoveDir(ref Vector3 aDir, bool aIsDash, int aRot)
    {
        m_moveDir        = aDir;
        m_isInputDash    = aIsDash;

        // A zero vector, or one shorter than about the square root of `Mathf.Epsilon`, counts as
        // no move input.
        m_isInputMove    = m_moveDir.sqrMagnitude > Mathf.Epsilon;

        if ((AcBattleController.IsOnline() == true) && (AcBattleController.IsManualPlayer(this) == true))
        {
            // 入力を記録するのは移動入力を許可している時のみの判定にする
            // モーション中の移動入力はあてにならないため

            if (m_hasDash == true || IsHeroActionEnabled == false || Hero.IsLandCapturing() == true)
            {
                // Unscaled delta time is used, so slow-motion or hit-stop time scaling does not
                // change how long a recorded input lasts.
                var delta_time = AcGameTimer.System.unscaledDeltaTime;

                if (m_curInput == null)
                {
                    // 直前に入力がなかった場合

                    m_curInput = new structure.Stick();
                    // Ids rise by one for each new entry, so every entry in the list has a unique
                    // id that grows in order.
                    m_curInput.id = ++m_stickInputIndex;
                    m_curInput.rot = aRot;
                    m_curInput.x = aDir.x;
                    m_curInput.z = aDir.z;
                    m_curInput.isDash = aIsDash;
                    m_curInput.timer = delta_time;

                    m_stickInputList.AddLast(m_curInput);
                }
                else if ((m_curInput.rot != aRot) || (m_curInput.isDash ^ aIsDash) == true)
                {
                    // 入力が直前の入力と異なった場合

                    var stick_info = new structure.Stick();
                    stick_info.id = ++m_stickInputIndex;
                    stick_info.rot = aRot;
                    stick_info.x = aDir.x;
                    stick_info.z = aDir.z;
                    stick_info.isDash = aIsDash;
                    stick_info.timer = delta_time;

                    m_stickInputList.AddLast(stick_info);
                    m_curInput = stick_info;
                }
                else
                {
                    // 直前の入力と同じならその時間を伸ばすだけ

                    m_curInput.timer += delta_time;
                }
            }
        }
    }

    public void ResetInputBuffer()
    {
        m_stickInputList.Clear();
        m_curInput = null;
    }

    /// <summary>
    /// Empties the buffer and restarts the replay coroutine from its first wait. The string-based
    /// Stop and Start must match, because `StopCoroutine` with a name only stops coroutines started
    /// with that name.
    /// </summary>
    public void ResetInputSync()
    {
        ResetInputBuffer();
        StopCoroutine("StateInputExec");
        StartCoroutine("StateInputExec");
    }

    private IEnumerator StateInputExec()
    {
        // Waits until the game has started. A remote player may also begin earlier, once its first
        // action has been received.
        while (AcBattleController.IsGameStarted == false &&
               (this.IsLocalPlayer == true || this.IsReceivedFirstAction == false)) {
            yield return null;
        }
        while (m_stickInputList.Count <= 0) {
            yield return null;
        }

        var timer = 0f;

        while (true)
        {
            // Applies the oldest buffered input as the current move and dash input. It stays in
            // force until its recorded duration has passed.
            var node = this.m_stickInputList.First;
            structure.Stick info = node.Value;
            this.m_moveDir = new Vector3(info.x, 0f, info.z);
            this.m_isInputDash = info.isDash;
            this.m_isInputMove = this.m_moveDir.sqrMagnitude > Mathf.Epsilon;
            while (timer <= info.timer)
            {
                timer += AcGameTimer.System.unscaledDeltaTime;
                yield return null;
            }
            // The last entry is never removed while it is the only one. Its input is held, and
            // time keeps adding up until a newer entry arrives.
            while (this.m_stickInputList.Count <= 1)
            {
                timer += AcGameTimer.System.unscaledDeltaTime;
                yield return null;
            }
            // `pass_time` is how far the replay has run past the entry that just ended. Leftover
            // time is used to skip over later entries whose full duration fits inside it.
            var pass_time = timer - info.timer;
            this.m_stickInputList.RemoveFirst();

            node = this.m_stickInputList.First;

            // Example: A lasted 0.1 s and the timer reached 0.3 s while the replay waited for more
            // input; then B (0.05 s) and C (0.2 s) arrived. `pass_time` is 0.2, A is removed, and
            // B is skipped, which leaves 0.15. C is the last entry and stays. The timer starts at
            // 0.15, so C plays for only 0.05 s more.
            while (node.Next != null)
            {
                info = node.Value;

                if (pass_time < info.timer)
                {
                    break;
                }

                pass_time -= info.timer;
                node = node.Next;
                this.m_stickInputList.RemoveFirst();
            }

            // Carrying the leftover into the next entry keeps the replay in step with the sender's
            // timeline and stops the delay from growing.
            timer = pass_time;
        }
    }

    public void SetRemotePos(Vector3 aPos)
    {
        if (!IsLocalPlayer)
        {
            // The vertical gap and the horizontal gap are measured apart, so each can have its own
            // snap limit.
            Vector3 ofs    = aPos - m_hero.trans.position;
            float ofsYAbs   = Mathf.Abs(ofs.y);

            ofs.y = 0f;
            var ofsMag = ofs.magnitude;

            // 上下に対象点からのオフセットが大きい場合または横方向に大きい場合

            if ((ofsMag > 12f) ||
                ((m_hero.IsGround()) && (ofsYAbs > m_hero.Height)) ||
                (ofsYAbs > (m_hero.Height * HeroActionTargetPositionOffestLength)))
            {
                // 大きくずれていたら強制的にワープする
                m_hero.Warp(aPos);
                m_hero.SetRotation(m_remoteRotY);
                m_agent.Warp(aPos);
            }
        }

        // The latest remote position is stored even for the local player and when no warp happens.
        m_remotePos = aPos;
    }

    public void SetRemoteRot(float aRotY)
    {
        m_remoteRotY = aRotY;
    }

    /// <summary>
    /// Teleports both the agent and the hero, then resets every motion carried from the old spot:
    /// pushes, current movement, pull, belt conveyor, and attack-target links from other players.
    /// </summary>
    public void Warp(Vector3 aPos, bool updateTargetPosition = false)
    {
        m_agent.Warp(aPos);
        m_hero.Warp(aPos);

        // The move target follows the warp only while an object is targeted or when asked.
        // Otherwise a position target stays where it was.
        if (this.m_targetObj != null || updateTargetPosition)
        {
            this.m_targetPos = aPos;
        }

        m_remotePos = aPos;

        // プッシュ時の向きが身体に残るため
        m_pushList.Clear();

        // AttachRigidBodyを使用しているのでMoveを止める必要がある
        Vector3 move = new Vector3();
        m_hero.SetMove(ref move);

        m_isPulling = false;
        m_pullPos = aPos;
        m_pullTimer = 0f;
        m_pullPriority = battle.PULL_PRIORITY.NONE;
        // While this flag is set, `PushFromDamage` and `Pull` are ignored, so a knockback arriving
        // with the teleport cannot drag the hero away from the new spot.
        m_ignorePullAndPushOneFrameOnWarp = true;

        // ターゲットとして攻撃をしていた場合は
        // ターゲットへの攻撃状態を解除する。

        AcBattleController.RemoveAllPlayerAttackTarget(m_hero);

        // ベルトコンベアーから離脱したものとする
        m_beltConveyorList.Clear();
        m_preBeltConveyorSpeed = Vector3.zero;
        m_isOnBeltConveyor = false;
    }

    public void Warp(Vector3 aPos, Quaternion aRot, bool updateTargetPosition = false)
    {
        Warp(aPos,  updateTargetPosition);
        m_hero.SetRotation(aRot);
        // The remote rotation is read back from the transform, so later `SetRemotePos` warps keep
        // the same facing.
        m_remoteRotY = m_hero.trans.eulerAngles.y;
    }

    /// <summary>
    /// Pushes pile up in a list rather than replacing one another. This method itself ignores the
    /// warp flag; only `PushFromDamage` checks it.
    /// </summary>
    public void Push(Vector3 aPush, float aPushTime = 0f, bool aIsGuarded = false, bool aIsIgnoreState = false)
    {
        m_pushList.Add(new PushWork() {push_vec = aPush, timer = aPushTime, isIgnoreState = aIsIgnoreState, isGuarded = aIsGuarded});
    }

    public void PushFromDamage(Vector3 aPush, float aPushTime, bool aIsGuarded, bool aIsIgnoreState = false)
    {
        if(m_ignorePullAndPushOneFrameOnWarp)
        {
            return;
        }
        Push(aPush, aPushTime, aIsGuarded, aIsIgnoreState);
    }

    public void Pull(Vector3 aPull, battle.PULL_PRIORITY aPriority)
    {
        // A pull only takes effect in states whose `can_pull` is set. A later accepted pull
        // replaces the earlier one, whatever its priority, because the priority is only stored
        // here.
        if (m_curState.can_pull && !m_ignorePullAndPushOneFrameOnWarp)
        {
            m_isPulling = true;
            m_pullPos = aPull;
            m_pullTimer = 0f;
            m_pullPriority = aPriority;
        }
    }

    /// <summary>
    /// Each IK component is switched only if the hero's animation has one, so heroes without body
    /// or grounder IK are left alone.
    /// </summary>
    public void EnableIK(bool aEnable = true)
    {
        if (m_hero.HeroAnimation.BodyIK != null)
        {
            m_hero.HeroAnimation.BodyIK.enabled = aEnable;
        }

        if (m_hero.HeroAnimation.GrounderIK != null)
        {
            m_hero.HeroAnimation.GrounderIK.enabled = aEnable;
        }
    }

    public void DisableIK()
    {
        EnableIK(false);
    }

    /// <summary>
    /// Only the body IK solver's iteration count is changed; the grounder is not touched.
    /// </summary>
    public void SetIKIterationCount(int aCount)
    {
        if (m_hero.HeroAnimation.BodyIK != null)
        {
            m_hero.HeroAnimation.BodyIK.solver.iterations = aCount;
        }
    }

    public void EnableLookIK(bool aEnable = true)
    {
        if (m_hero.HeroAnimation.LookIK != null)
        {
            m_hero.HeroAnimation.LookIK.enabled = aEnable;
        }
    }

    public void DisableLookIK()
    {
        EnableLookIK(false);
    }

    public void HitStop(float aPower)
    {
        // The hit's power is taken relative to the hero's total attack to choose a hit-stop level.
        // For example, power 150 against attack 100 gives 1.5.
        var ratio = aPower / this.BattlePlayer.BattleHeroReal.TotalAttack;

        // With the small extra amount added, a ratio that lands just under a threshold through
        // float rounding, such as 0.4999 against 0.5, still reaches that level.
        ratio += 0.001f; // 割り切れない場合もあるので加算しておく

        var end_index = 0;

        // Index 0 of the rate table is never compared. `end_index` becomes the last index whose
        // threshold is at or below the ratio. With thresholds 0, 0.5, 1.0, 2.0 and a ratio of
        // 1.501, it stops at 2.
        for (var i = 1; i < this.m_hitstopRateTable.Length; i++)
        {
            if (ratio < this.m_hitstopRateTable[i])
            {
                break;
            }

            end_index = i;
        }

        var entry_count = Mathf.Min(m_hitstopTimeTable.Length, end_index);
        var hitstop_pow = m_hitstopTimeTable[entry_count];

        m_hero.HitStop(hitstop_pow);
    }

    public void FixLODHighModel()
    {
        m_hero.FixLODLevel(0);
    }

    public void ReleaseFixedLODLevel()
    {
        m_hero.ReleaseFixedLODLevel();
    }

    public void SetBattleHeroAI(AcBattleHeroAIBt aBattleHeroAIBt, string aAiFileName, bool aIsEnableAi, int aAiLevel)
    {
        m_battleHeroAIBt = aBattleHeroAIBt;
        // The AI loads with the hero's group id, so the behaviour tree knows which team it is on.
        m_battleHeroAIBt.Load(aAiFileName, aIsEnableAi, (EGroupId)this.Hero.GroupId, aAiLevel);
    }

    public void SetIsBattleHeroAiEnable(bool aIsEnable)
    {
        if(m_battleHeroAIBt != null)
        {
            m_battleHeroAIBt.IsEnableAI = aIsEnable;
        }
    }

    public void SetIsScriptControllableAI(bool aIsEnable)
    {
        if(m_battleHeroAIBt != null)
        {
            m_battleHeroAIBt.IsScriptControllableAI = aIsEnable;
        }
    }

    private void SetNonControllableAI(bool value)
    {
        if (m_battleHeroAIBt != null)
        {
            // The input-stick visibility update runs only when the value really changes, not on
            // repeated calls with the same value.
            if (m_battleHeroAIBt.IsNonControllableAI != value)
            {
                m_battleHeroAIBt.IsNonControllableAI = value;
                AcBattleUtility.UpdateInputStickVisibleForAi();
            }
        }
    }

    public void SwitchIsBattleHeroAiEnable()
    {
        if(m_battleHeroAIBt != null)
        {
            m_battleHeroAIBt.IsEnableAI = !m_battleHeroAIBt.IsEnableAI;
        }

        // When the toggle turns the AI off, the compass target is cleared so no leftover AI-chosen
        // target stays on screen.
        if(m_battleHeroAIBt != null && !m_battleHeroAIBt.IsEnableAI)
        {
            AcBattleController.SetCompassTarget(this, null);
        }
    }

    /// <summary>
    /// A hero counts as AI-driven if its AI is enabled or if it is marked as non-controllable, even
    /// with the enable flag off.
    /// </summary>
    public bool IsEnableAI()
    {
        if(m_battleHeroAIBt != null)
        {
            if(m_battleHeroAIBt.IsEnableAI ||
                m_battleHeroAIBt.IsNonControllableAI)
            {
                return true;
            }
        }

        return false;
    }
    
    private bool IsNonControllableAI()
    {
        if(m_battleHeroAIBt != null)
        {
            if(m_battleHeroAIBt.IsNonControllableAI)
            {
                return true;
            }
        }

        return false;
    }

    public int IncreaseAttackCount()
    {
        return ++m_attackCount;
    }

    public void SetIsInputDash(bool aIsInputDash)
    {
        m_isInputDash = aIsInputDash;
    }

    public void GameStartEvent(bool isFront)
    {
        m_hero.GameStartEvent(isFront);
    }

    public void Respawn(Transform aRespawnPoint)
    {
        // During the result cut only the dead flag is cleared; the hero is not moved or reset.
        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameResultCutting)
        {
            SetDeadState(false);
            return;
        }

        Warp(aRespawnPoint.position, aRespawnPoint.rotation);
        m_hero.ResetDamage();
        SetDeadState(false);

        Hero.GenerateCount++;
        ResetHideTargetUIFlag(HideTargetUIFlag.Dead);

        m_hero.ResetDeadReserve();
        // After being placed at the spawn point with damage reset, the hero is given
        // `SetMuteki(true)`; this code does not turn it off.
        m_hero.SetMuteki(true);
    }

    public bool Taunt()
    {
        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameResultCutting)
        {
            return false;
        }

        if (AcBattleController.IsTutorial())
        {
            // チュートリアルでは挑発無効
            return false;
        }

        // State, special and skill checks apply only to the local player. A taunt that arrives for
        // a remote copy is always played.
        if (IsLocalPlayer)
        {
            if (!m_curState.can_skill)
            {
                return false;
            }

            if (m_trgSpecialAttack || m_trgSpecialAttackEnd)
            {
                return false;
            }

            if (m_hero.IsSkillAttacking())
            {
                return false;
            }
        }

        // A taunt drops any skill slot being prepared.
        m_prepareCardSlot = -1;
        m_prePrepareCardSlot = -1;

        m_hero.Taunt();

        return true;
    }

    public void MidiumDamage()
    {
        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameResultCutting)
        {
            return;
        }

        // All four damage reactions (`MidiumDamage`, `MidDamage`, `LargeDamage`, `UpperDamage`)
        // use the same gates: result cut, a guard-large-damage action work, or a freeze debuff
        // cancel the reaction.
        if (AcHeroActionWork.HasGuardLargeDamageWork(this.m_hero.HeroActionWorks))
        {
            // sp2バトルスキルの 防御吹き飛ばし効果無効エフェクト。
            return;
        }
        
        if (m_hero.IsFreezeDebuff()) {
            // 氷冷結デバフ効果中。
            return;
        }

        m_hero.MidiumDamage();

        // The large-damage trigger is set for every reaction type that passes the gates, and the
        // state machine reads it.
        m_trgLargeDamage = true;
    }

    public void MidDamage()
    {
        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameResultCutting)
        {
            return;
        }

        if (AcHeroActionWork.HasGuardLargeDamageWork(this.m_hero.HeroActionWorks))
        {
            // sp2バトルスキルの 防御吹き飛ばし効果無効エフェクト。
            return;
        }

        if (m_hero.IsFreezeDebuff()) {
            // 氷冷結デバフ効果中。
            return;
        }
        
        // Calls the same hero reaction as `MidiumDamage`, so the two methods have the same effect.
        m_hero.MidiumDamage();

        m_trgLargeDamage = true;
    }

    public void LargeDamage()
    {
        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameResultCutting)
        {
            return;
        }

        if (AcHeroActionWork.HasGuardLargeDamageWork(this.m_hero.HeroActionWorks))
        {
            // sp2バトルスキルの 防御吹き飛ばし効果無効エフェクト。
            return;
        }

        if (m_hero.IsFreezeDebuff())
        {
            // 氷冷結デバフ効果中。
            return;
        }

        m_hero.LargeDamage();
        m_trgLargeDamage = true;
    }

    public void UpperDamage()
    {
        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameResultCutting)
        {
            return;
        }

        if (AcHeroActionWork.HasGuardLargeDamageWork(this.m_hero.HeroActionWorks))
        {
            // sp2バトルスキルの 防御吹き飛ばし効果無効エフェクト。
            return;
        }

        if (m_hero.IsFreezeDebuff()) {
            // 氷冷結デバフ効果中。
            return;
        }
        
        m_hero.UpperDamage();

        m_trgLargeDamage = true;
    }

    public void CaptureLand(AcStageLand aLand)
    {
        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameResultCutting)
        {
            return;
        }

        m_hero.LandCapture();
        m_trgLandCapture = true;

        // The land's position, radius and id are kept for the capture state. The id is what the
        // failure and success callbacks compare against.
        m_captureLandPos    = aLand.trans.position;
        m_captureLandRadius = aLand.Radius;
        m_captureLandId     = aLand.Id;

        AcBattleController.SetCompassTarget(this, aLand);
    }

    public void FaildCaptureLand(AcStageLand aLand)
    {
        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameResultCutting)
        {
            return;
        }

        // A failure report for some other land than the one last started is ignored. The compass
        // is cleared only if that land was also the move target.
        if (m_captureLandId == aLand.Id)
        {
            m_hero.LandCaptureFailed();

            // ターゲットとして攻撃をしていた場合は
            // ターゲットへの攻撃状態を解除する。

            if (this.m_targetObj == aLand)
            {
                AcBattleController.SetCompassTarget(this, null);
            }
        }
    }

    public void SuccessCaptureLand(AcStageLand aLand)
    {
        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameResultCutting)
        {
            return;
        }

        if (m_captureLandId == aLand.Id)
        {
            m_hero.LandCaptureSuccess();

            // The player's capture is counted only when `IsLandCaptureSuccess` reports false after
            // the success reaction has been started.
            if (!m_hero.IsLandCaptureSuccess())
            {
                // アニメーション再生中は点加算をしない
                this.BattlePlayer.CaptureLand();
            }
        }
    }

    public void DashDamage()
    {
        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameResultCutting)
        {
            return;
        }

        m_hero.DashDamage();
    }
    
    public void BeginAttack(AcBattleObject attackTarget)
    {
        m_remoteAttackTarget = attackTarget;
    }

    public void EndAttack(AcBattleObject attackTarget)
    {
        // Passing null ends any remote attack. Passing an object ends it only if that object is
        // the current remote target, so a late end for an old target does nothing.
        if (attackTarget == null || m_remoteAttackTarget == attackTarget)
        {
            m_remoteAttackTarget = null;    
        }
    }

    public void ClearRemoteAttackTarget()
    {
        m_remoteAttackTarget = null;
    }

    public void SetRemoteAttackTarget(AcBattleObject aTarget)
    { 
        m_remoteAttackTarget = aTarget; 
    }

    public void DashAttack()
    {
        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameResultCutting)
        {
            return;
        }

        // The trigger stays set until the state machine clears it. Repeated calls in the meantime
        // do not restart the dash attack animation.
        if (!m_trgDashAttaking)
        {
            m_hero.DashAttack();
        }

        m_trgDashAttaking = true;
    }

    public void DashSkillJump(bool fromRemote, Vector3 from = default, Vector3 to = default, Vector3 speed = default)
    {
        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameResultCutting)
        {
            return;
        }

        if (fromRemote == true)
        {
            // A remote jump takes its speed and facing from the sender, and the facing is the
            // direction from `from` to `to`.
            var rot = to - from;
            
            Hero.SetMove(ref speed);
            Hero.SetRotation(ref rot);
        }

        // スマホ操作だとたまにスティックが途切れたフレーム以降もリモートからDashAttackが複数発生するので抑制する。

        if (!m_trgDashSkillJump)
        {
            m_hero.DashSkillJump();
            // The upward push ignores the state check, so it applies even in states that would
            // normally refuse a push.
            Push(Vector3.up * dashSkillJumpForce, 0f, false, true);
        }

        m_trgDashSkillJump = true;
    }

    public void PrepareSkill(int aSlotNo)
    {
        // 発動定義先が変わる場合、リセットする
        if(m_prepareCardSlot != aSlotNo)
        {
            // `-1` means no slot is prepared. The target search frame restarts only when a
            // different slot is chosen, not when the same slot is prepared again.
            m_skillTargetSearchFrame = 0;
        }

        m_prePrepareCardSlot = m_prepareCardSlot;

        m_prepareCardSlot = aSlotNo;
    }

    public void AbortSkill(int aSlotNo)
    {
        if (m_prepareCardSlot == aSlotNo)
        {
            m_prepareCardSlot = -1;
            m_prePrepareCardSlot = -1;
        }
    }

    public void AbortSkillAll()
    {
        m_prepareCardSlot = -1;
        m_prePrepareCardSlot = -1;
    }

    /// <summary>
    /// Returns false only when a local gate refuses. A remote call skips every gate and always runs
    /// the skill with the random value it was sent.
    /// </summary>
    public bool SkillAttack(int aSlotNo, float remoteRandomValue = 0f)
    {
        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameResultCutting)
        {
            return false;
        }

        if (IsLocalPlayer)
        {
            m_prepareCardSlot = -1;
            m_prePrepareCardSlot = -1;

            // A local skill is allowed in a state without `can_skill` if a skill is already
            // running, so skills can be chained.
            if (!m_curState.can_skill && !m_hero.IsSkillAttacking())
            {
                return false;
            }

            if (m_trgSpecialAttack || m_trgSpecialAttackEnd)
            {
                return false;
            }

            if (m_hero.IsSkillDisabledDebuff())
            {
                return false;
            }

            if (m_hero.IsStanDebuff())
            {
                return false;
            }

            if (m_trgLandCapture)
            {
                return false;
            }

            if (m_trgDashAttaking)
            {
                return false;
            }

            // The random value is rolled here and sent in the packet below, so the remote copy
            // runs the card with the same value.
            syncedRandomValue = UnityEngine.Random.Range(0f, 1f);
        }
        else
        {
            m_prepareCardSlot = -1;
            m_prePrepareCardSlot = -1;

            syncedRandomValue = remoteRandomValue;
        }

        // With nothing requested, nothing queued and no skill running, the slot runs at once.
        // Otherwise it goes into the queue, and the card stock effect shows that it is waiting.
        if (m_requestCardSlot < 0 && m_reservedExecCardSlotQueue.Count <= 0 && !m_hero.IsSkillAttacking())
        {
            // 現在発動中のカードスキルがなく、予約もない場合

            m_requestCardSlot = aSlotNo;
        }
        else
        {
            // 既に発動中のカードスキルがあるか、予約がある場合

            m_reservedExecCardSlotQueue.Enqueue(aSlotNo);
            m_effect.PushCardStock();
        }

        if (IsLocalPlayer)
        {
            var player_action_id = 0;
            var target_type      = (m_targetObj != null) ? m_targetObj.Type : TARGET_TYPE.NONE;
            var target_id        = (m_targetObj != null) ? m_targetObj.Id : 0;
            var pos              = m_hero.trans.position;
            var target_pos       = (m_targetObj != null) ? m_targetObj.trans.position : pos;

            AcNetworkController.SendActionSkillAttack((int)aSlotNo, target_type, target_id, ref pos, ref target_pos, UserId, player_action_id, syncedRandomValue);
        }

        {
            // カード固有方法で発動する

            var card_real = BattlePlayer.CardDeckLink.GetCardReal(aSlotNo);

            // The card system runs, cooldown included, for both immediate and queued slots, using
            // the hero's total cool-time ratio.
            if (card_real != null)
            {
                // 再使用待ち時間を設定
                var ratio = BattlePlayer.BattleHeroReal.TotalCoolTimeRatio;

                // 現状SkillSystemの分岐を分離するのは難しいためスキル種別は考慮しない
                card_real.BattleCardSystem.ExecSkill(this, ratio);
            }
        }

        return true;
    }

    /// <summary>
    /// Besides stopping the running skill, this drops the requested slot and every queued slot.
    /// </summary>
    public void CancelSkill()
    {
        m_hero.CancelSkill();

        m_requestCardSlot = -1;
        m_reservedExecCardSlotQueue.Clear();
    }

    public void EnableCancelSkill(bool aIsEnable)
    {
        m_canSkillCancel = aIsEnable;
    }

    public bool SpecialAttack(float remoteRandomValue = 0f)
    {
        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameResultCutting)
        {
            return false;
        }

        // The local special is stricter than a skill: nothing may be requested, queued or running,
        // and the hero must not be dead or at zero HP.
        if (IsLocalPlayer)
        {
            if (!m_curState.can_skill)
            {
                return false;
            }

            if (m_requestCardSlot >= 0)
            {
                return false;
            }

            if (m_hero.IsSkillAttacking())
            {
                return false;
            }

            if (m_reservedExecCardSlotQueue.Count > 0)
            {
                return false;
            }

            if (m_hero.IsSkillDisabledDebuff())
            {
                return false;
            }

            if (m_hero.IsStanDebuff())
            {
                return false;
            }

            if (m_trgLandCapture)
            {
                return false;
            }

            if (m_trgDashAttaking)
            {
                return false;
            }

            if (IsDead || Hero.IsHpZero())
            {
                // 死んだ直後・HPゼロで必殺技無効
                return false;
            }

            syncedRandomValue = UnityEngine.Random.Range(0f, 1f);
        }
        else
        {
            syncedRandomValue = remoteRandomValue;
        }
        
        m_prepareCardSlot = -1;
        m_prePrepareCardSlot = -1;

        // Any pending mesh-restore timer from the previous special is disposed, so it cannot fire
        // while the new special is running.
        if (m_specialSkillEndSubscription != null)
        {
            m_specialSkillEndSubscription.Dispose();
            m_specialSkillEndSubscription = null;
        }

        m_hero.Special();
        m_trgSpecialAttack = true;

        m_hero.SetMuteki(true);

        return true;
    }

    /// <summary>
    /// Only arms the end timer. The countdown and the call to `EndSpecialSkill` are done by the
    /// per-frame update.
    /// </summary>
    public void SetSpecialAttackEndTime(float aTime, float aRestoreMeshTime)
    {
        m_specialSkillEndTimer = aTime;
        m_specialSkillRestoreMeshTime = aRestoreMeshTime;
        m_isEnableSpecialSkillTimer = true;
    }

    private void EndSpecialSkill()
    {
        m_hero.EndSpecial();

        m_trgSpecialAttackEnd = true;

        if (m_specialSkillEndSubscription != null)
        {
            m_specialSkillEndSubscription.Dispose();
            m_specialSkillEndSubscription = null;
        }

        // A positive restore time puts off the mesh-restore custom event by that many seconds
        // using a UniRx timer. Zero or less sends it at once.
        if (m_specialSkillRestoreMeshTime > 0)
        {
            m_specialSkillEndSubscription = 
                Observable.Timer(System.TimeSpan.FromSeconds(m_specialSkillRestoreMeshTime)).Subscribe(_ => {
                    SendCustom(m_specialSkillMeshChangeCustomEventName, m_specialSkillRestoreMeshName, null, null);
                });
        }
        else
        {
            SendCustom(m_specialSkillMeshChangeCustomEventName, m_specialSkillRestoreMeshName, null, null);
        }

        m_prepareCardSlot = -1;
        m_prePrepareCardSlot = -1;
    }

    public void ChangeEquipCard(EAttributeType aAttr)
    {
        // The change-attribute score goes up by one only when the equipped attribute differs from
        // the previous one. The unleash timer is reset from master data on every call.
        if (m_prevAttribute != aAttr)
        {
            BattlePlayer.BattlePlayerScore.AddChangeAttrCount(1);
        }

        m_prevAttribute = aAttr;

        m_UnleashTimer = AcMasterDataAll.GetById("HR_JUSTHIT").param1;
    }

    public void GameWin(int aRank)
    {
        m_hero.ResetDamage();
        m_hero.GameWin(aRank);
    }

    public void InputBackStep()
    {
        m_trgBackStep = true;
    }

    public void BackStep()
    {
        if (Singleton<AcBattleController>.IsValid && AcBattleController.IsGameResultCutting)
        {
            return;
        }

        m_hero.BackStep();
    }

    public void Dead()
    {
        // Sets both the local and the synced dead flag, then clears this hero's own buffs and
        // debuffs.
        SetDeadState(true);
        m_hero.ClearPersonalBuffDebuff();

        //ベルトコンベアーから離脱したものとする
        m_preBeltConveyorSpeed = Vector3.zero;
        m_isOnBeltConveyor = false;
    }

    /// <summary>
    /// Only the synced flag changes; `m_isDead` is changed only through `SetDeadState`.
    /// </summary>
    public void SyncDeadState(bool aIsDead)
    {
        m_syncDead = aIsDead;
    }

    public void SetDeadState(bool aIsDead)
    {
        m_isDead = m_syncDead = aIsDead;
    }

    public List<AcBattleObject> GetSkillAttackRangeObject(AcSkillParamGrowth aSkillParam, Vector3 forward)
    {
        return GetSkillAttackRangeObject(aSkillParam, forward, (MASTER_CARD_ID)aSkillParam.SkillParamLink.target);
    }
    
    public List<AcBattleObject> GetSkillAttackRangeObject(AcSkillParamGrowth aSkillParam, Vector3 forward, MASTER_CARD_ID target)
    {
        // スキルの範囲で対象を取得。

        var target_list = GetSkillRangeTargetObject(aSkillParam, ref forward, false, target);

        // 範囲の形状により対象を間引く。

        var shape       =                                    aSkillParam.SkillParamLink.area_shape;

        switch (shape)
        {
            // 扇

            case (int)battle.structure.ATTACK_SHAPE.SECTOR:
                {
                    var pos    = m_hero.trans.position;
                    var dir    = forward;
                    // The cosine of half the sector angle is the cut-off. For an `area_param2` of
                    // 90 it is cos 45°, about 0.707, so targets more than 45° off `forward` are
                    // dropped.
                    var cosine = Mathf.Cos(Mathf.Deg2Rad * aSkillParam.SkillParamLink.area_param2 * 0.5f);
                
                    // Looping backwards lets `RemoveAt` run without shifting the entries still to
                    // be checked.
                    for (var i = target_list.Count - 1; 0 <= i; --i)
                    {
                        var vec  = (target_list[i].trans.position - pos);
                            // Height is flattened out so targets above or below are judged only by
                            // horizontal angle.
                            vec.y = 0f;
                            vec.Normalize();

                        if ( Vector3.Dot(dir, vec) < cosine )
                        {
                            target_list.RemoveAt(i);
                        }
                    }
                }
                break;

            // 全員攻撃, 指定範囲攻撃

            case (int)battle.structure.ATTACK_SHAPE.ALL_PLAYERS:
            case (int)battle.structure.ATTACK_SHAPE.SPECIFY:
                {
                    // Null entries and anything that is not a player are removed for these two
                    // shapes. Other shapes keep the unfiltered range list.
                    for (var i = target_list.Count - 1; 0 <= i; --i)
                    {
                        var obj    = target_list[i];

                        if( obj == null || obj.Type != TARGET_TYPE.PLAYER )
                        {
                            target_list.RemoveAt(i);
                        }
                    }
                }
                break;
        }

        return target_list;
    }

    public List<AcBattleObject> GetArroundRangeTargetObject(AcSkillParamGrowth aSkillParam)
    {
        // Uses the hero's current facing and passes true for the range query's flag, where the
        // attack-range variant passes false. No shape filtering is done afterwards.
        var forward = m_hero.trans.forward;
        return GetSkillRangeTargetObject(aSkillParam, ref forward, true, (MASTER_CARD_ID)aSkillParam.SkillParamLink.target);
    }

    public List<AcBattleObject> GetArroundRangeTargetObject(AcSkillParamGrowth aSkillParam, MASTER_CARD_ID target)
    {
        var forward = m_hero.trans.forward;
        return GetSkillRangeTargetObject(aSkillParam, ref forward, true, target);
    }
}
