/*
 * Runs the networked battle each frame and broadcasts locally controlled state to the other
 * clients. _onUpdate reads unscaled delta time and passes it to UpdateBattle, which runs the start
 * countdown and then the host-only end checks, and then to UpdatePlayerSync, which sends hero,
 * buff, skill-object and score messages on staggered timers. It then watches the heartbeat and
 * room-lost state and opens dialogs that lead back to the Main scene. The network handlers are
 * attached in _onStart and detached in _onDestroy. Sync-request pushes only set force flags, which
 * the next update reads and clears.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using FlashyColor;
using message;
using structure;
using Main.Common;

public class AcBattleManager : AcBattleManagerBase
{
    /// <summary>
    /// Seconds since the last hero sync was sent. It is reset to 0 on each send, and the buff and
    /// skill-object timers are reset relative to it. RequestPlayerSync sets it to the full interval
    /// so that the next update sends at once.
    /// </summary>
    private float m_sendPositionTimer;
    /// <summary>
    /// The same value as the in-play interval that SendPositionInterval returns.
    /// </summary>
    private const float SEND_POSITION_INTERVAL = 0.3f;
    private float m_sendScoreSyncTimer;
    private const float SEND_PLAYERSYNC_INTERVAL = 0.6f;
    private const float SEND_SCORESYNC_INTERVAL = 5f;
    /// <summary>
    /// The same value as the pre-start interval that SendPositionInterval returns, used while
    /// neither the game nor the countdown is running.
    /// </summary>
    private const float SEND_POS_INTERVAL_BEFORE_START = 2f;
    private const float SEND_SYNC_INTERVAL_BEFORE_START = 5f;
    /// <summary>
    /// Matches the inline buff limit in _createSyncHeroInfo. A hero with more than 10 buffs has
    /// them sent in the separate buff message instead.
    /// </summary>
    private const int SYNC_HERO_BUFF_LIMIT = 10;
    /// <summary>
    /// Matches the CPU count in UpdatePlayerSync at which every hero's buffs move out of the hero
    /// sync and into the buff message.
    /// </summary>
    private const int SEND_SYNC_HERO_BUFF_CPU_NUM = 3;
    /// <summary>
    /// Starts 0.1s behind the position timer and is later reset to that timer minus 0.1. With a
    /// 0.3s interval, hero sync goes out at 0.3s and buffs at 0.4s, so the two messages land on
    /// different frames.
    /// </summary>
    private float m_sendBuffTimer = -0.1f;
    /// <summary>
    /// Lags the position timer by 0.2s in the same way, so skill objects go out at about 0.5s in
    /// the example above.
    /// </summary>
    private float m_sendSkillObjTimer = -0.2f;
    /// <summary>
    /// Set once the room-lost dialog has been opened. It stops that dialog from opening twice and
    /// blocks the timeout dialog.
    /// </summary>
    private bool m_isGameLost;
    /// <summary>
    /// True while the network timeout dialog is open. StateWaitNetwork clears it when the
    /// connection recovers, the battle exits or game end is received.
    /// </summary>
    private bool m_isNetworkTimeOut;
    /// <summary>
    /// Counts the app pauses that were recorded as suspends. When the game resumes, it is compared
    /// with param3 of the BATTLE_PENALTY record.
    /// </summary>
    private int m_suspendCount;
    /// <summary>
    /// Only ever added to in this class. A second timeout dialog therefore continues the button
    /// countdown where the previous one stopped, rather than starting again.
    /// </summary>
    private float m_WaitNetworkElapsedTime;
    
    /// <summary>
    /// Creates a hero for every entry in aPlayerList except the one with aUserId. Each CreateHero
    /// coroutine is awaited before the next starts, so heroes are created one at a time and in list
    /// order. The callback marks each control as not yet having its first sync or first buff sync,
    /// and adds it to both the other-player list and the all-player list.
    /// </summary>
    private System.Collections.IEnumerator StateCreatePlayers(int aUserId, List<Player> aPlayerList)
    {
        int count = aPlayerList.Count;
        for (int i = 0; i < count; i++)
        {
            Player player = aPlayerList[i];
            if (player.user.userId != aUserId)
            {
                yield return base.StartCoroutine(CreateHero(player, EUserType.Other, delegate(AcBattleHeroControl ctrl)
                {
                    ctrl.IsReceivedFirstSync = false;
                    ctrl.IsReceivedFirstSyncBuff = false;
                    this.m_listOtherPlayer.Add(ctrl);
                    this.m_allPlayerList.Add(ctrl);
                }, null));
            }
        }
        yield break;
    }
    
    /// <summary>
    /// Does nothing with no sync game, after the room is lost, or after exit. Before the start it
    /// only advances the countdown, and only while CheckBattleStartCountDown allows it. After the
    /// start it runs UpdateBattleSync until the game ends, and after the end it does nothing.
    /// </summary>
    private void UpdateBattle(float dt)
    {
        if (this.m_syncGame == null)
        {
            return;
        }
        if (AcBattleController.IsGameLost())
        {
            return;
        }
        if (this.m_isExitBattle)
        {
            return;
        }
        if (!this.m_syncGame.isStarted)
        {
            if (base.CheckBattleStartCountDown())
            {
                base.UpdateBattleStartCountDown(dt);
            }
        }
        else if (!this.m_syncGame.isEnded)
        {
            this.UpdateBattleSync(dt);
        }
    }
    
    /// <summary>
    /// Every client counts down the match clock, but only the host decides that the game has ended
    /// or sends PshSyncGame. The remaining-time countdown uses the game clock's delta, while the
    /// resend timer uses the unscaled dt passed in.
    /// </summary>
    private void UpdateBattleSync(float dt)
    {
        float num = AcGameTimer.Game.deltaTime;
        // The clock stops during freeze time. Mathf.Max clamps it at 0, so the time-up check below
        // sees exactly 0 rather than a negative value.
        if (!Singleton<AcBattleTimeScaleManager>.Instance.IsFreezeTime())
        {
            this.m_syncGame.time = Mathf.Max(this.m_syncGame.time - num, 0f);
        }
        this.m_sendGameSyncTimer += dt;
        this.m_isResultCutting = false;
        if (!AcBattleController.IsHost())
        {
            return;
        }
        // Set by any of the end branches or by the periodic or forced resend. Every ending
        // therefore also pushes the final game state in this same frame.
        bool flag = false;
        // Checked first, so if both groups lose all their lands in the same frame the result is
        // Player1.
        if (AcBattleController.IsAllLandDestroyed(1))
        {
            flag = true;
            this.m_syncGame.isEnded = true;
            AcNetworkController.SetHeaderPlayerState(HeaderPlayerState.GAME_END);
            AcBattleController.NotifyGameEnd(1);
            this.m_syncGame.result = SyncGame.BattleResult.Player1;
            base.StartCoroutine(this.StateGameResult());
        }
        else if (AcBattleController.IsAllLandDestroyed(2))
        {
            flag = true;
            this.m_syncGame.isEnded = true;
            AcNetworkController.SetHeaderPlayerState(HeaderPlayerState.GAME_END);
            AcBattleController.NotifyGameEnd(2);
            this.m_syncGame.result = SyncGame.BattleResult.Player2;
            base.StartCoroutine(this.StateGameResult());
        }
        else if (this.m_syncGame.time < Mathf.Epsilon)
        {
            flag = true;
            this.m_syncGame.isEnded = true;
            AcNetworkController.SetHeaderPlayerState(HeaderPlayerState.GAME_END);
            AcBattleController.NotifyGameEnd(0);
            // Group 1 gives Player1 and group 2 gives Player2. Any other winner id, including 0,
            // is a draw.
            switch (AcBattleController.WinnerGroupId)
            {
                case 1:
                    this.m_syncGame.result = SyncGame.BattleResult.Player1;
                    break;
                case 2:
                    this.m_syncGame.result = SyncGame.BattleResult.Player2;
                    break;
                default:
                    this.m_syncGame.result = SyncGame.BattleResult.Draw;
                    break;
            }
            base.StartCoroutine(this.StateGameResult());
        }
        else if (this.m_forceSendSyncGame || this.m_sendGameSyncTimer > 0.5f)
        {
            flag = true;
        }
        if (flag)
        {
            AcNetworkController.SendPshSyncGame(this.m_pshSyncGame);
            // Resetting both values here means a forced send also restarts the 0.5s period.
            this.m_sendGameSyncTimer = 0f;
            this.m_forceSendSyncGame = false;
        }
    }
    
    /// <summary>
    /// Runs until the game ends and stops after a room loss or exit. Three messages are sent on
    /// staggered timers, and scores are sent every 5s. m_forceSendSyncHeroUserId is read once in
    /// this pass and then cleared at the end.
    /// </summary>
    private void UpdatePlayerSync(float dt)
    {
        if (this.m_player == null)
        {
            return;
        }
        if (AcBattleController.IsGameLost())
        {
            return;
        }
        if (this.m_isExitBattle)
        {
            return;
        }
        if (this.m_syncGame != null && this.m_syncGame.isEnded)
        {
            return;
        }
        float sendPositionInterval = this.SendPositionInterval;
        this.m_sendPositionTimer += dt;
        this.m_sendBuffTimer += dt;
        this.m_sendSkillObjTimer += dt;
        // Counts the non-null skill range objects that belong to the local side and have a
        // non-zero Id. This count goes into the hero sync, and the skill-object send only happens
        // when it is above 0.
        int num = 0;
        for (int i = 0; i < this.m_listSkillRangeObject.Count; i++)
        {
            AcBattleSkillRange acBattleSkillRange = this.m_listSkillRangeObject[i];
            if (!(acBattleSkillRange == null))
            {
                if (acBattleSkillRange.IsLocalPlayer())
                {
                    if (acBattleSkillRange.Id != 0)
                    {
                        num++;
                    }
                }
            }
        }
        // A forced request sends in the same frame regardless of the timer. The message holds the
        // local player and every CPU, and _createSyncHeroInfo returns null for controls that are
        // not local, so those are left out.
        if (this.m_forceSendSyncHeroUserId != 0 || this.m_sendPositionTimer >= sendPositionInterval)
        {
            MltSyncHero mltSyncHero = new MltSyncHero();
            mltSyncHero.syncSkillObjCount = num;
            // Stays true while the requested user has not yet been matched. Only a CPU id clears
            // it in the loop. Any other id sends the search on to the other-player list, and the
            // search stops at the first match.
            bool flag = this.m_forceSendSyncHeroUserId != 0;
            int count = this.m_cpuPlayers.Count;
            // With 3 or more CPUs, every hero's buffs are left out of this message and flagged for
            // the MltSyncHeroBuff send instead. This keeps each hero entry small.
            bool isSendSyncHeroBuff = count >= 3;
            SyncHeroInfo syncHeroInfo = this._createSyncHeroInfo(this.m_player, isSendSyncHeroBuff);
            if (syncHeroInfo != null)
            {
                mltSyncHero.heroes.Add(syncHeroInfo);
            }
            for (int j = 0; j < count; j++)
            {
                syncHeroInfo = this._createSyncHeroInfo(this.m_cpuPlayers[j], isSendSyncHeroBuff);
                if (syncHeroInfo != null)
                {
                    mltSyncHero.heroes.Add(syncHeroInfo);
                }
                if (flag && this.m_cpuPlayers[j].UserId == this.m_forceSendSyncHeroUserId)
                {
                    flag = false;
                }
            }
            if (flag)
            {
                for (int k = 0; k < this.m_listOtherPlayer.Count; k++)
                {
                    if (this.m_listOtherPlayer[k].UserId == this.m_forceSendSyncHeroUserId)
                    {
                        syncHeroInfo = this._createSyncHeroInfo(this.m_listOtherPlayer[k], isSendSyncHeroBuff);
                        if (syncHeroInfo != null)
                        {
                            mltSyncHero.heroes.Add(syncHeroInfo);
                        }
                        flag = false;
                        break;
                    }
                }
            }
            // Sent even when no hero produced an entry. The timer is reset only on a send, so
            // leftover time is dropped.
            AcNetworkController.SendMltSyncHero(mltSyncHero, this.m_player.UserId);
            this.m_sendPositionTimer = 0f;
        }
        // Also triggered by a forced request. In that frame the hero sync above has just set
        // IsSendSyncHeroBuff, and this send consumes it.
        if (this.m_forceSendSyncHeroUserId != 0 || this.m_sendBuffTimer >= sendPositionInterval)
        {
            MltSyncHeroBuff mltSyncHeroBuff = new MltSyncHeroBuff();
            SyncHeroBuffInfo syncHeroBuffInfo = this._createSyncHeroBuffInfo(this.m_player);
            if (syncHeroBuffInfo != null)
            {
                mltSyncHeroBuff.heroBuffs.Add(syncHeroBuffInfo);
            }
            bool flag2 = this.m_forceSendSyncHeroUserId != 0;
            int num2 = this.m_cpuPlayers.Count;
            for (int l = 0; l < num2; l++)
            {
                syncHeroBuffInfo = this._createSyncHeroBuffInfo(this.m_cpuPlayers[l]);
                if (syncHeroBuffInfo != null)
                {
                    mltSyncHeroBuff.heroBuffs.Add(syncHeroBuffInfo);
                }
                if (flag2 && this.m_cpuPlayers[l].UserId == this.m_forceSendSyncHeroUserId)
                {
                    flag2 = false;
                }
            }
            if (flag2)
            {
                for (int m = 0; m < this.m_listOtherPlayer.Count; m++)
                {
                    if (this.m_listOtherPlayer[m].UserId == this.m_forceSendSyncHeroUserId)
                    {
                        syncHeroBuffInfo = this._createSyncHeroBuffInfo(this.m_listOtherPlayer[m]);
                        if (syncHeroBuffInfo != null)
                        {
                            mltSyncHeroBuff.heroBuffs.Add(syncHeroBuffInfo);
                        }
                        flag2 = false;
                        break;
                    }
                }
            }
            // Unlike the hero sync, this message is skipped when no flagged hero produced an
            // entry.
            if (mltSyncHeroBuff.heroBuffs.Count > 0)
            {
                AcNetworkController.SendMltSyncHeroBuff(mltSyncHeroBuff, this.m_player.UserId);
            }
            // Example: if both sends fire in the same frame, the position timer has just been set
            // to 0, so this becomes -0.1. The next buff send then comes 0.1s after the next hero
            // sync.
            this.m_sendBuffTimer = this.m_sendPositionTimer - 0.1f;
        }
        // Not triggered by a forced request. The timer is reset even when there are no objects to
        // send.
        if (this.m_sendSkillObjTimer >= sendPositionInterval)
        {
            if (num > 0)
            {
                MltSyncSkillObject mltSyncSkillObject = new MltSyncSkillObject();
                // The owner list holds the local player plus any other player marked as local,
                // which tells receivers whose objects the list covers.
                if (this.m_player != null && this.m_player.IsLocalPlayer)
                {
                    mltSyncSkillObject.ownerUserIds.Add(this.m_player.UserId);
                }
                for (int n = 0; n < this.m_listOtherPlayer.Count; n++)
                {
                    if (this.m_listOtherPlayer[n].IsLocalPlayer)
                    {
                        mltSyncSkillObject.ownerUserIds.Add(this.m_listOtherPlayer[n].UserId);
                    }
                }
                // Uses the same filter as the count above, minus entries for which
                // _createSyncSkillObjInfo returns null. The objs list can therefore be shorter
                // than syncSkillObjCount.
                for (int num3 = 0; num3 < this.m_listSkillRangeObject.Count; num3++)
                {
                    AcBattleSkillRange acBattleSkillRange = this.m_listSkillRangeObject[num3];
                    if (!(acBattleSkillRange == null))
                    {
                        if (acBattleSkillRange.IsLocalPlayer())
                        {
                            if (acBattleSkillRange.Id != 0)
                            {
                                SyncSkillObjInfo syncSkillObjInfo = this._createSyncSkillObjInfo(acBattleSkillRange);
                                if (syncSkillObjInfo != null)
                                {
                                    mltSyncSkillObject.objs.Add(syncSkillObjInfo);
                                }
                            }
                        }
                    }
                }
                AcNetworkController.SendMltSyncSkillObject(mltSyncSkillObject, this.m_player.UserId);
            }
            this.m_sendSkillObjTimer = this.m_sendPositionTimer - 0.2f;
        }
        // Cleared after one pass whether or not a matching hero was found. A request for an id
        // that matches no local hero is simply dropped.
        this.m_forceSendSyncHeroUserId = 0;
        float num4 = 5f;
        this.m_sendScoreSyncTimer += dt;
        // Each sync sends one score message for the local player and one for every CPU.
        if (this.m_sendScoreSyncTimer >= num4)
        {
            AcNetworkController.SendMltBattleScoreSync(this.m_player);
            int count2 = this.m_cpuPlayers.Count;
            for (int num5 = 0; num5 < count2; num5++)
            {
                AcNetworkController.SendMltBattleScoreSync(this.m_cpuPlayers[num5]);
            }
            this.m_sendScoreSyncTimer = 0f;
        }
    }
    
    /// <summary>
    /// Before the game has started and outside the countdown, syncs go out every 2s. During the
    /// countdown and the game they go out every 0.3s.
    /// </summary>
    private float SendPositionInterval
    {
        get
        {
            return (!this.IsGameStarted && !this.IsCountdown) ? 2f : 0.3f;
        }
    }

    /// <summary>
    /// Sets the timer to the full interval, so the next UpdatePlayerSync adds dt, passes the
    /// threshold and sends hero sync. The buff and skill timers are left unchanged.
    /// </summary>
    public override void RequestPlayerSync()
    {
        this.m_sendPositionTimer = this.SendPositionInterval;
    }
    
    /// <summary>
    /// Returns null for a missing control or one that is not local, so callers can offer every
    /// control. The result is a snapshot of position, targets, status and hero-specific data. It
    /// also has side effects: it drains the owner's stick input buffer and sets or clears
    /// IsSendSyncHeroBuff.
    /// </summary>
    private SyncHeroInfo _createSyncHeroInfo(AcBattleHeroControl ctrl, bool aIsSendSyncHeroBuff)
    {
        if (ctrl == null)
        {
            return null;
        }
        if (!ctrl.IsLocalPlayer)
        {
            return null;
        }
        SyncHeroInfo result = new SyncHeroInfo();
        Vector3 position = ctrl.Hero.trans.position;
        float y = ctrl.Hero.trans.eulerAngles.y;
        Vector3 targetPos = ctrl.TargetPos;
        result.pos = AcNetworkUtility.ConvertVectorToPosition(ref position);
        result.target = AcNetworkUtility.ConvertVectorToPosition(ref targetPos);
        result.targetGenerateCount = ctrl.TargetGenerateCount;
        result.generateCount = ctrl.Hero.GenerateCount;
        result.isDash = ctrl.IsInputDash;
        result.id = AcNetworkUtility.CreateTargetId(ctrl.TargetObj);
        result.rotY = y;
        result.skill_target = AcNetworkUtility.CreateTargetId(ctrl.SkillTargetObj);
        result.isHeroAction = ctrl.Hero.IsHeroAction();
        result.attack_target = AcNetworkUtility.CreateTargetId(ctrl.AttackTargetObj);
        // Only the owner's stick inputs are copied, in order from oldest to newest. The buffer is
        // then reset, so each input is sent in exactly one sync.
        if (ctrl.BattlePlayer.UserType == EUserType.Owner)
        {
            List<Stick> inputList = result.inputList;
            LinkedListNode<Stick> linkedListNode = ctrl.StickInputBuffer.First;
            while (linkedListNode != null)
            {
                inputList.Add(linkedListNode.Value);
                linkedListNode = linkedListNode.Next;
            }
            ctrl.ResetInputBuffer();
        }
        AcBattleHero hero = ctrl.Hero;
        AcBattlePlayer battlePlayer = ctrl.BattlePlayer;
        AcBattleHeroReal battleHeroReal = battlePlayer.BattleHeroReal;
        AcBattlePlayerSkillGauge battlePlayerSkillGauge = battlePlayer.BattlePlayerSkillGauge;
        result.hp = hero.Hp;
        result.equipSlot = battleHeroReal.EquipCardSlotNo;
        result.skillGauge = battlePlayerSkillGauge.CurrentValue;
        result.userId = ctrl.UserId;
        result.continuousKillCount = battlePlayer.ContinuousKillCount;
        result.isJump = (ctrl.Hero.IsJump() || ctrl.Hero.IsDashJump());
        result.isDead = ctrl.IsDead;
        result.isOnBeltConveyor = ctrl.IsOnBeltConveyor;
        result.skillSequenceNo = ctrl.GetSkillSequenceNo();
        result.lastKillerId = AcNetworkUtility.CreateTargetId(this.GetLastKillPlayer(ctrl.UserId));
        List<AcBattleObjectBuffDebuff> buffDebuffList = ctrl.Hero.GetBuffDebuffList();
        int count = buffDebuffList.Count;
        // Buffs go inline only when they are not split out and the hero has at most 10. Otherwise
        // buffDebuffCount -1 marks the entry as carrying no buffs, and the flag queues the hero
        // for the next buff message. Example: 12 buffs with 1 CPU takes the else branch, and the
        // 12 buffs go out in the next MltSyncHeroBuff.
        if (!aIsSendSyncHeroBuff && count <= 10)
        {
            // This count comes from BuffDebufCount, not from the list. buffList can be shorter
            // because _createBattleBuffParam skips some buffs.
            result.buffDebuffCount = ctrl.Hero.BuffDebufCount;
            for (int i = 0; i < count; i++)
            {
                AcBattleObjectBuffDebuff buf = buffDebuffList[i];
                BattleBuffParam battleBuffParam = this._createBattleBuffParam(buf);
                if (battleBuffParam != null)
                {
                    result.buffList.Add(battleBuffParam);
                }
            }
            ctrl.IsSendSyncHeroBuff = false;
        }
        else
        {
            ctrl.IsSendSyncHeroBuff = true;
            result.buffDebuffCount = -1;
        }
        // Every non-null synchronizable component adds its own fields to the same result.
        for (int j = 0; j < ctrl.SynchronizableHeroComponents.Count; j++)
        {
            if (ctrl.SynchronizableHeroComponents[j] != null)
            {
                ctrl.SynchronizableHeroComponents[j].PrepareSync(result);
            }
        }
        // Only hero id 100 gets neetLevel, and it is 0 when the component is missing.
        if (ctrl.BattlePlayer.GetHeroId() == 100)
        {
            AcBattleSkillSuperNeet component = ctrl.gameObject.GetComponent<AcBattleSkillSuperNeet>();
            if (component == null)
            {
                result.neetLevel = 0;
            }
            else
            {
                result.neetLevel = component.GetNeetLevel();
            }
        }
        return result;
    }
    
    /// <summary>
    /// Returns an entry only for a local hero that _createSyncHeroInfo flagged. Clearing the flag
    /// at the end means each flag produces exactly one buff message entry. An empty buff list still
    /// yields an entry with just the user id and count.
    /// </summary>
    private SyncHeroBuffInfo _createSyncHeroBuffInfo(AcBattleHeroControl ctrl)
    {
        if (ctrl == null)
        {
            return null;
        }
        if (!ctrl.IsLocalPlayer)
        {
            return null;
        }
        if (!ctrl.IsSendSyncHeroBuff)
        {
            return null;
        }
        List<AcBattleObjectBuffDebuff> buffDebuffList = ctrl.Hero.GetBuffDebuffList();
        int count = buffDebuffList.Count;
        SyncHeroBuffInfo result = new SyncHeroBuffInfo();
        result.userId = ctrl.UserId;
        result.buffDebuffCount = ctrl.Hero.BuffDebufCount;
        for (int i = 0; i < count; i++)
        {
            AcBattleObjectBuffDebuff buf = buffDebuffList[i];
            BattleBuffParam battleBuffParam = this._createBattleBuffParam(buf);
            if (battleBuffParam != null)
            {
                result.buffList.Add(battleBuffParam);
            }
        }
        ctrl.IsSendSyncHeroBuff = false;
        return result;
    }
    
    /// <summary>
    /// Skips buffs with Id 0 and buffs tied to a link area, so neither is ever synced. The
    /// additional attack parameters are converted only when a sender or owner is set.
    /// </summary>
    private BattleBuffParam _createBattleBuffParam(AcBattleObjectBuffDebuff buf)
    {
        if (buf.Id == 0)
        {
            return null;
        }
        if (buf.LinkArea != null)
        {
            return null;
        }
        BattleBuffParam battleBuffParam = new BattleBuffParam();
        battleBuffParam.id = buf.Id;
        battleBuffParam.lastTime = buf.LastTime;
        battleBuffParam.outsideDelay = buf.OutsideDelay;
        battleBuffParam.isEnable = buf.IsEnable;
        battleBuffParam.userId = buf.UserId;
        battleBuffParam.area = AcNetworkUtility.ConvertBuffAreaType(buf.BuffArea);
        battleBuffParam.skillParam = AcNetworkUtility.ConvertSkillParam(buf.UserId, buf.ParamLink);
        battleBuffParam.param = buf.RawParam;
        battleBuffParam.skillType = buf.SkillParam.skillType;
        battleBuffParam.param1 = buf.SkillParam.param1;
        battleBuffParam.param2 = buf.SkillParam.param2;
        battleBuffParam.param3 = buf.SkillParam.param3;
        battleBuffParam.param4 = buf.SkillParam.param4;
        if (buf.additionalAttackParam.sender != null || buf.additionalAttackParam.owner != null)
        {
            battleBuffParam.additionalAttackParam = AcNetworkUtility.ConvertAttackParam(ref buf.additionalAttackParam);
        }
        return battleBuffParam;
    }
    
    /// <summary>
    /// The base handler always runs. Only the host stores the requested user id, and
    /// UpdatePlayerSync sends that user's hero and buff data in the next pass.
    /// </summary>
    protected override void OnPshRequestSyncHeroCallback(PshRequestSyncHero obj)
    {
        base.OnPshRequestSyncHeroCallback(obj);
        if (!AcNetworkController.IsHostUser())
        {
            return;
        }
        this.m_forceSendSyncHeroUserId = obj.userId;
    }
    
    /// <summary>
    /// After the game has ended, the host answers by resending the game end with the winner instead
    /// of a sync. Otherwise it forces a PshSyncGame on the next UpdateBattleSync.
    /// </summary>
    protected override void OnPshRequestSyncGameCallback(PshRequestSyncGame obj)
    {
        base.OnPshRequestSyncGameCallback(obj);
        if (!AcNetworkController.IsHostUser())
        {
            return;
        }
        if (this.IsGameEnded)
        {
            PshGameEnd obj2 = new PshGameEnd
            {
                winner = AcBattleController.WinnerGroupId
            };
            AcNetworkController.SendPshGameEnd(obj2);
        }
        else
        {
            this.m_forceSendSyncGame = true;
        }
    }
    
    protected override void _onAwake()
    {
        base._onAwake();
    }
    
    /// <summary>
    /// Shows the loading indicator and blacks out the scene, then attaches every network handler.
    /// If the game status holds a battle room, the battle starts from it and an exit from the
    /// config menu returns to Main. Without a room, the loading indicator is simply hidden again.
    /// </summary>
    protected override void _onStart()
    {
        FoxUtility.foxRecord(FoxUtility.FoxFlg.ACCESS);
        Singleton<Network.WebSocket.ObservableSocketUI>.Instance.Loading(true);
        base._onStart();
        Singleton<AcSceneManager>.Instance.SetStateBlackOut();
        // These are static events, so they keep a reference to this object. Each handler added
        // here has a matching removal in _onDestroy, which stops callbacks after the object is
        // destroyed. Any handler added here must also be removed there.
        AcNetworkController.MltPosCallback += this.OnMltPosCallback;
        AcNetworkController.MltActionCallback += this.OnMltActionCallback;
        AcNetworkController.MltDamageCallback += this.OnMltDamageCallback;
        AcNetworkController.PshGameReadyCallback += this.OnPshGameReadyCallback;
        AcNetworkController.PshGameTeamAppearanceCallback += this.OnPshGameTeamAppearanceCallback;
        AcNetworkController.PshGameCountdownCallback += this.OnPshGameCountdownCallback;
        AcNetworkController.PshGameStartCallback += this.OnPshGameStartCallback;
        AcNetworkController.PshSyncGameCallback += this.OnPshSyncGameCallback;
        AcNetworkController.PshGameEndCallback += this.OnPshGameEndCallback;
        AcNetworkController.ReqGameRuleCallback += this.OnReqGameRuleCallback;
        AcNetworkController.ResGameRuleCallback += this.OnResGameRuleCallback;
        AcNetworkController.MltCaptureLandCallback += this.OnMltCaptureLandCallback;
        AcNetworkController.MltDeadCallback += this.OnMltDeadCallback;
        AcNetworkController.MltSyncPlayerCallback += this.OnMltSyncPlayerCallback;
        AcNetworkController.MltPosSkillRangeObjectCallback += this.OnMltPosSkillRangeObjectCallback;
        AcNetworkController.MltSyncSkillObjectCallback += this.OnMltSyncSkillObjectCallback;
        AcNetworkController.MltCreateSkillObjectCallback += this.OnMltCreateSkillObjectCallback;
        AcNetworkController.MltSyncBattleScoreCallback += this.OnMltSyncBattleScoreCallback;
        AcNetworkController.MltSyncHeroCallback += this.OnMltSyncHeroCallback;
        AcNetworkController.MltSyncHeroBuffCallback += this.OnMltSyncHeroBuffCallback;
        AcNetworkController.ResAltPlayerCallback += this.OnResAltPlayerCallback;
        AcNetworkController.PshPlayerTimeOutCallback += this.OnPshPlayerTimeOut;
        AcNetworkController.PshTimeOutCallback += this.OnPshTimeOut;
        AcNetworkController.ReqPlayerReturnCallback += this.OnReqPlayerReturn;
        AcNetworkController.ResPlayerReturnCallback += this.OnResPlayerReturn;
        AcNetworkController.ResChangeHostCompleteCallback += this.OnResChangeHostCompleteCallback;
        AcNetworkController.PshChangeHostCallback += this.OnPshChangeHostCallback;
        AcNetworkController.PshGameLostCallback += this.OnPshGameLostCallback;
        AcNetworkController.PshRequestSyncHeroCallback += this.OnPshRequestSyncHeroCallback;
        AcNetworkController.PshRequestSyncGameCallback += this.OnPshRequestSyncGameCallback;
        AcNetworkController.ResReceivedGameEndCallback += this.OnResReceivedGameEndCallback;
        AcNetworkController.PshAllReceivedGameEndCallback += this.OnPshAllReceivedGameEndCallback;
        AcNetworkController.MltCheckArrivalTimeCallback += this.OnMltCheckArrivalTimeCallback;
        AcNetworkController.NtfReceiveArrivalTimeCallback += this.OnNtfReceiveArrivalTimeCallback;
        AcNetworkController.ReloginCallback += this.OnRelogin;
        if (Singleton<AcGameStatus>.Instance.battleRoom != null)
        {
            this.StartBattleFromLobby(Singleton<AcGameStatus>.Instance.battleRoom);
            Singleton<AcConfigMenueWindow>.Instance.OnExitAsObservable().Subscribe(delegate(Unit _)
            {
                Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionWhite("Main");
            });
        }
        else
        {
            Singleton<Network.WebSocket.ObservableSocketUI>.Instance.Loading(false);
        }
    }
    
    /// <summary>
    /// Removes exactly the handlers added in _onStart, then resets the network controller.
    /// </summary>
    protected override void _onDestroy()
    {
        base._onDestroy();
        AcNetworkController.MltPosCallback -= this.OnMltPosCallback;
        AcNetworkController.MltActionCallback -= this.OnMltActionCallback;
        AcNetworkController.MltDamageCallback -= this.OnMltDamageCallback;
        AcNetworkController.PshGameReadyCallback -= this.OnPshGameReadyCallback;
        AcNetworkController.PshGameTeamAppearanceCallback -= this.OnPshGameTeamAppearanceCallback;
        AcNetworkController.PshGameCountdownCallback -= this.OnPshGameCountdownCallback;
        AcNetworkController.PshGameStartCallback -= this.OnPshGameStartCallback;
        AcNetworkController.PshSyncGameCallback -= this.OnPshSyncGameCallback;
        AcNetworkController.PshGameEndCallback -= this.OnPshGameEndCallback;
        AcNetworkController.ReqGameRuleCallback -= this.OnReqGameRuleCallback;
        AcNetworkController.ResGameRuleCallback -= this.OnResGameRuleCallback;
        AcNetworkController.MltCaptureLandCallback -= this.OnMltCaptureLandCallback;
        AcNetworkController.MltDeadCallback -= this.OnMltDeadCallback;
        AcNetworkController.MltSyncPlayerCallback -= this.OnMltSyncPlayerCallback;
        AcNetworkController.MltPosSkillRangeObjectCallback -= this.OnMltPosSkillRangeObjectCallback;
        AcNetworkController.MltSyncSkillObjectCallback -= this.OnMltSyncSkillObjectCallback;
        AcNetworkController.MltCreateSkillObjectCallback -= this.OnMltCreateSkillObjectCallback;
        AcNetworkController.MltSyncBattleScoreCallback -= this.OnMltSyncBattleScoreCallback;
        AcNetworkController.MltSyncHeroCallback -= this.OnMltSyncHeroCallback;
        AcNetworkController.MltSyncHeroBuffCallback -= this.OnMltSyncHeroBuffCallback;
        AcNetworkController.ResAltPlayerCallback -= this.OnResAltPlayerCallback;
        AcNetworkController.PshPlayerTimeOutCallback -= this.OnPshPlayerTimeOut;
        AcNetworkController.PshTimeOutCallback -= this.OnPshTimeOut;
        AcNetworkController.ReqPlayerReturnCallback -= this.OnReqPlayerReturn;
        AcNetworkController.ResPlayerReturnCallback -= this.OnResPlayerReturn;
        AcNetworkController.ResChangeHostCompleteCallback -= this.OnResChangeHostCompleteCallback;
        AcNetworkController.PshChangeHostCallback -= this.OnPshChangeHostCallback;
        AcNetworkController.PshGameLostCallback -= this.OnPshGameLostCallback;
        AcNetworkController.PshRequestSyncHeroCallback -= this.OnPshRequestSyncHeroCallback;
        AcNetworkController.PshRequestSyncGameCallback -= this.OnPshRequestSyncGameCallback;
        AcNetworkController.ResReceivedGameEndCallback -= this.OnResReceivedGameEndCallback;
        AcNetworkController.PshAllReceivedGameEndCallback -= this.OnPshAllReceivedGameEndCallback;
        AcNetworkController.MltCheckArrivalTimeCallback -= this.OnMltCheckArrivalTimeCallback;
        AcNetworkController.NtfReceiveArrivalTimeCallback -= this.OnNtfReceiveArrivalTimeCallback;
        AcNetworkController.ReloginCallback -= this.OnRelogin;
        AcNetworkController.Reset();
    }
    
    /// <summary>
    /// Uses unscaled time so the sync timers keep running when the time scale changes. The watchdog
    /// below runs only while online, before game end has been received, and once the network texts
    /// and master data are ready.
    /// </summary>
    protected override void _onUpdate()
    {
        base._onUpdate();
        float dt = AcGameTimer.Game.unscaledDeltaTime;
        this.UpdateBattle(dt);
        this.UpdatePlayerSync(dt);
        if (AcNetworkController.IsOnline())
        {
            if (!AcBattleController.IsReceivedGameEnd)
            {
                if (AcMasterDataText.IsTextReady(TEXT_GROUP_INDEX.NETWORK))
                {
                    if (Singleton<AcMasterDataAll>.IsValid)
                    {
                        // The timeout dialog opens once, when the heartbeat is over and no timeout
                        // dialog, room-lost dialog or exit is already in progress. It is skipped
                        // while the load-timeout check is active.
                        if (!this.m_isCheckLoadTimeOut)
                        {
                            if (AcNetworkController.IsHeartbeatOver())
                            {
                                if (!this.m_isNetworkTimeOut)
                                {
                                    if (!this.m_isGameLost)
                                    {
                                        if (!this.m_isExitBattle)
                                        {
                                            this.m_isNetworkTimeOut = true;
                                            string titleText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, TEXT_ID_NETWORK.TX_ERROR_GAME_TIME_OUT);
                                            string bodyText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, TEXT_ID_NETWORK.TX_ERROR_GAME_TIME_OUT_WAIT);
                                            string buttonText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, TEXT_COMMON.BUTTON_FINISH_BATTLE);
                                            // The button starts disabled, and StateWaitNetwork
                                            // enables it after the configured wait. Pressing it
                                            // gives up the battle: it records the suspend and the
                                            // loss with the battle type and returns to Main.
                                            Singleton<CommonDialogManager>.Instance.ShowDialogAsObservable("BATTLE_NETWORK_ERROR_TIME_OUT_RETURN", delegate(CommonDialog dialog)
                                            {
                                                dialog.TitleText = titleText;
                                                dialog.BodyText = bodyText;
                                                dialog.AddButton(buttonText, 0, false);
                                                dialog.SetButtonEnable(false, string.Empty);
                                            }, -1, null).SelectMany(delegate(CommonDialog dialog)
                                            {
                                                // Started by name so that the string StopCoroutine
                                                // in the button handler can stop it.
                                                this.StartCoroutine("StateWaitNetwork", dialog);
                                                return dialog.OnReturnAsObservable();
                                            }).Subscribe(delegate(int ret)
                                            {
                                                if (Singleton<AcMiniGameManager>.IsValid)
                                                {
                                                    Singleton<AcMiniGameManager>.Instance.SetVisible(FadeType.BACKWARD_OUT);
                                                }
                                                this.StopCoroutine("StateWaitNetwork");
                                                AcSave.SaveSuspendBattleAndLost(true);
                                                AcSave.SaveSuspendBattleType(AcNetworkController.GetBattleType());
                                                Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");
                                            });
                                        }
                                    }
                                }
                            }
                        }
                        // This check is separate from the timeout check above. The room-lost
                        // dialog is not opened here while the timeout dialog is open, because
                        // StateWaitNetwork handles a room loss in that case.
                        if (AcBattleController.IsGameLost())
                        {
                            if (!this.m_isNetworkTimeOut)
                            {
                                if (!this.m_isExitBattle)
                                {
                                    if (!this.m_isGameLost)
                                    {
                                        this.m_isGameLost = true;
                                        string titleText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, TEXT_ID_NETWORK.TX_ERROR_TITLE_ROOM_LOST);
                                        string bodyText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, TEXT_ID_NETWORK.TX_ERROR_ROOM_LOST);
                                        string buttonText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, TEXT_COMMON.BUTTON_FINISH_BATTLE);
                                        Singleton<CommonDialogManager>.Instance.ShowDialogAsObservable("BATTLE_NETWORK_ERROR_ROOM_LOST", delegate(CommonDialog d)
                                        {
                                            d.TitleText = titleText;
                                            d.BodyText = bodyText;
                                            d.AddButton(buttonText, 0, false);
                                        }, -1, null).SelectMany(delegate(CommonDialog dialog)
                                        {
                                            this.StartCoroutine("StateGameLost", dialog);
                                            return dialog.OnReturnAsObservable();
                                        }).Subscribe(delegate(int ret)
                                        {
                                            this.StopCoroutine("StateGameLost");
                                            if (Singleton<AcMiniGameManager>.IsValid)
                                            {
                                                Singleton<AcMiniGameManager>.Instance.SetVisible(FadeType.BACKWARD_OUT);
                                            }
                                            // The suspended battle is recorded as lost only when
                                            // the network controller reports at least one suspend.
                                            if (AcNetworkController.GetSuspendCount() > 0)
                                            {
                                                AcSave.SaveSuspendBattleType(AcNetworkController.GetBattleType());
                                                AcSave.SaveSuspendBattleAndLost(true);
                                            }
                                            Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");
                                        });
                                        // Runs right after the dialog is requested, not when its
                                        // button is pressed.
                                        AcNetworkController.Reset();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Keeps the timeout dialog up to date each frame. It counts down the button lock, and it ends
    /// once the heartbeat has stayed healthy for about 1s, the battle exits, or game end arrives.
    /// If the room is lost while it waits, it swaps this dialog for the room-lost dialog and stops.
    /// </summary>
    private System.Collections.IEnumerator StateWaitNetwork(CommonDialog dialog)
    {
        AcMasterDataAllRecord buttonEnableWaitTimeRecord = AcMasterDataAll.GetById("TIMEOUT_LEAVE_BUTTON_PUSHABLE_TIME");
        // Falls back to 30 seconds when the master record is missing.
        float buttonEnableWaitTime = (buttonEnableWaitTimeRecord != null) ? buttonEnableWaitTimeRecord.param1 : 30f;
        float timer = 0f;
        for (;;)
        {
            this.m_WaitNetworkElapsedTime += Time.unscaledDeltaTime;
            // Example: with a 30s wait and 12.4s elapsed, num is 17.6, so the button stays
            // disabled and shows "(17)" in the fallback format, because the value is cut to an
            // int.
            float num = buttonEnableWaitTime - this.m_WaitNetworkElapsedTime;
            bool isEnable = true;
            string timerText = string.Empty;
            if (num > 0f)
            {
                isEnable = false;
                string text = AcMasterDataText.GetText(TEXT_ID_NETWORK.TX_ERROR_GAME_TIME_OUT_WAIT_BUTTON);
                if (string.IsNullOrEmpty(text))
                {
                    text = "({0})";
                }
                timerText = string.Format(text, (int)num);
            }
            dialog.SetButtonEnable(isEnable, timerText);
            // Recovery needs the heartbeat to stay healthy for 1s without a break. Any frame where
            // the heartbeat is over sets the timer back to 0.
            if (!AcNetworkController.IsHeartbeatOver())
            {
                timer += Time.unscaledDeltaTime;
                if (timer > 1f - Mathf.Epsilon)
                {
                    break;
                }
            }
            else
            {
                timer = 0f;
            }
            yield return null;
            // Checked after the yield. Because m_isGameLost was false, _onUpdate had not yet shown
            // its own room-lost dialog.
            if (AcBattleController.IsGameLost())
            {
                if (!this.m_isGameLost)
                {
                    this.m_isGameLost = true;
                    string titleText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, TEXT_ID_NETWORK.TX_ERROR_TITLE_ROOM_LOST);
                    string bodyText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, TEXT_ID_NETWORK.TX_ERROR_ROOM_LOST);
                    string buttonText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, TEXT_COMMON.BUTTON_FINISH_BATTLE);
                    dialog.CloseAsObservable().Subscribe(delegate(Unit _)
                    {
                        Singleton<CommonDialogManager>.Instance.ShowDialogAsObservable("BATTLE_NETWORK_ERROR_ROOM_LOST", delegate(CommonDialog d)
                        {
                            d.TitleText = titleText;
                            d.BodyText = bodyText;
                            d.AddButton(buttonText, 0, false);
                        }, -1, null).SelectMany(delegate(CommonDialog d)
                        {
                            this.StartCoroutine("StateGameLost", d);
                            return d.OnReturnAsObservable();
                        }).Subscribe(delegate(int ret)
                        {
                            this.StopCoroutine("StateGameLost");
                            if (Singleton<AcMiniGameManager>.IsValid)
                            {
                                Singleton<AcMiniGameManager>.Instance.SetVisible(FadeType.BACKWARD_OUT);
                            }
                            // Unlike the room-lost dialog in _onUpdate, this one also records the
                            // loss when GameTimer is below 1.
                            if (AcNetworkController.GetSuspendCount() > 0 || this.GameTimer < 1f)
                            {
                                AcSave.SaveSuspendBattleAndLost(true);
                                AcSave.SaveSuspendBattleType(AcNetworkController.GetBattleType());
                            }
                            Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");
                        });
                        AcNetworkController.Reset();
                    });
                    // Returns without running the tail below, so m_isNetworkTimeOut stays true.
                    // With m_isGameLost also set, _onUpdate opens neither dialog again.
                    yield break;
                }
            }
            
            if (this.m_isExitBattle)
            {
                break;
            }
            if (base.IsReceivedGameEnd)
            {
                break;
            }
        }
        // Clears the timeout state and restarts the heartbeat timer so the dialog can open again
        // on a later timeout, then closes this dialog.
        this.m_isNetworkTimeOut = false;
        AcNetworkController.ResetHeartbeatTimer();
        dialog.CloseAsObservable().Subscribe(delegate(Unit _)
        {
        });
        yield break;
    }
    
    /// <summary>
    /// Keeps the room-lost dialog open until the battle exits, then closes it. The dialog's button
    /// handler stops this coroutine by name.
    /// </summary>
    private System.Collections.IEnumerator StateGameLost(CommonDialog dialog)
    {
        for (;;)
        {
            if (this.m_isExitBattle)
            {
                dialog.CloseAsObservable().Subscribe();
                break;
            }
            yield return null;
        }
        yield break;
    }
    
    /// <summary>
    /// Suspend handling applies only while online, before the result step, and outside custom
    /// battles. A pause records the battle as suspended and lost and counts it. This is skipped
    /// while the load-timeout check is active. Local notifications are registered on every pause
    /// and unregistered on every resume.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (AcNetworkController.IsOnline())
        {
            if (!this.m_isIncreaseResultStep)
            {
                if (!AcGameUtility.IsCustomBattle())
                {
                    if (pause)
                    {
                        if (!this.m_isCheckLoadTimeOut)
                        {
                            AcSave.SaveSuspendBattleAndLost(true);
                            AcSave.SaveSuspendBattleType(AcNetworkController.GetBattleType());
                            this.m_suspendCount++;
                        }
                    }
                    else
                    {
                        // Example: if param3 is 3, the third counted pause makes the resume open
                        // the suspend dialog. When the record is missing, no penalty is applied.
                        AcMasterDataAllRecord byId = AcMasterDataAll.GetById("BATTLE_PENALTY");
                        if (byId != null && this.m_suspendCount >= (int)byId.param3)
                        {
                            if (!this.m_isExitBattle)
                            {
                                string titleText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, TEXT_ID_NETWORK.TX_ERROR_TITLE_SUSPEND);
                                string bodyText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, TEXT_ID_NETWORK.TX_ERROR_CONTENTS_SUSPEND);
                                string buttonText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, TEXT_COMMON.BUTTON_GO_TO_HOME);
                                Singleton<CommonDialogManager>.Instance.ShowDialogAsObservable("BATTLE_NETWORK_ERROR_SUSPEND_RETURN", delegate(CommonDialog d)
                                {
                                    d.TitleText = titleText;
                                    d.BodyText = bodyText;
                                    d.AddButton(buttonText, 0, false);
                                }, -1, null).SelectMany((CommonDialog dialog) => dialog.OnReturnAsObservable()).Subscribe(delegate(int ret)
                                {
                                    if (Singleton<AcMiniGameManager>.IsValid)
                                    {
                                        Singleton<AcMiniGameManager>.Instance.SetVisible(FadeType.BACKWARD_OUT);
                                    }
                                    AcSave.SaveSuspendBattleAndLost(true);
                                    Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");
                                });
                                // Set at once so the battle and sync updates stop and the watchdog
                                // dialogs are not opened. Reset runs before the button is pressed.
                                this.m_isExitBattle = true;
                                AcNetworkController.Reset();
                            }
                        }
                        else
                        {
                            // On a resume below the limit, the flag is set back to false, so an
                            // app that comes back normally is not recorded as a loss.
                            AcSave.SaveSuspendBattleAndLost(false);
                        }
                    }
                }
            }
        }
        if (pause)
        {
            AcLocalNotification.RegisterSystemLocalNotification();
        }
        else
        {
            AcLocalNotification.UnregisterSystemLocalNotification();
        }
    }
    
    /// <summary>
    /// Registers local notifications when the app quits, as it does on pause.
    /// </summary>
    private void OnApplicationQuit()
    {
        AcLocalNotification.RegisterSystemLocalNotification();
    }
}
