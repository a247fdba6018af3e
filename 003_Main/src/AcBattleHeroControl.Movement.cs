/*
 * Computes each frame's movement for a battle hero and decides whether it may start a normal or
 * dash attack. UpdateMove picks one source of movement: a conveyor pull, air motion, hand-driven
 * ground motion, or NavMeshAgent-steered ground motion. It then layers on wall sliding, the
 * out-of-area warps, the discharge push, belt conveyors, timed slides and remote-position
 * reconciliation. Two accumulators carry the result: a velocity handed to m_hero.SetMove, and a
 * per-frame displacement added through AddMove and mirrored into the agent. m_remotePos, m_agent,
 * m_wallList and m_preBeltConveyorSpeed are shared by all the helpers, so the call order inside
 * UpdateMove matters; for example, belts must be added before slides.
 */
using UnityEngine;
using UnityEngine.AI;
using System;
using System.Collections.Generic;
using gs.server;
using UniRx;
using Wizard;

// Heroのコントロール//
public partial class AcBattleHeroControl : MonoBehaviour, AiBattleHeroAnimationEventReceiver, AiBattleHeroCustomEventReceiver {
    #region Hero Movement

    /// <summary>
    /// Runs once per frame. vMoveGround ends up as a velocity in units per second and goes to
    /// m_hero.SetMove. vMovePulling collects ready-made displacements for this frame (pull step,
    /// belt step, slide step, remote catch-up). Those are only applied at the end if one of the
    /// pull, belt, slide or sync flags is set.
    /// </summary>
    private void UpdateMove(float dt)
    {
        Vector3 vMoveGround = Vector3.zero;
        Vector3 vMovePulling = Vector3.zero;

        // コンベアで引き寄せられる状態の時に引き寄せが無効なら解除
        if(m_isPulling && !m_curState.can_pull)
        {
            // A state that forbids pulling cancels any pull already in progress, before the
            // priority check and the move selection below.
            m_isPulling = false;
        }
        
        // コンベアで引き寄せられる状態の時に優先度の低い引き寄せがなければ解除
        int nConveyortListCount = 0;
        int i = 0;
        if (m_isPulling)
        {
            // Any listed conveyor whose priority is strictly higher than the current pull's
            // priority ends the pull. For example, a pull at priority 2 is cancelled by a conveyor
            // at 3 but kept with conveyors at 2 or lower.
            nConveyortListCount = m_beltConveyorList.Count;
            for (i = 0; i < nConveyortListCount; i++)
            {
                if (m_beltConveyorList[i].priority > m_pullPriority)
                {
                    m_isPulling = false;
                    break;
                }
            }
        }
        
        // 移動量の計算 //
        // コンベアで引き寄せ中は他に何も考えない
        if (m_isPulling)
        {
            // While pulling, vMoveGround stays zero. Wall slide and SetMove therefore see no
            // ground motion, apart from any discharge push added later.
            vMovePulling = UpdateMovePulling(dt);
        }
        // 空中移動
        else if (!m_hero.IsGround())
        {
            // The air path is taken whenever the hero is not grounded, whether or not the hero is
            // controlled remotely.
            vMoveGround = UpdateMoveAir(dt);
        }
        // 地上移動
        else
        {
            // On ground, AI heroes, heroes without a BattlePlayer, and replay, spectator or
            // other-user heroes following a target are steered by the NavMeshAgent. Everything
            // else uses the direct velocity model.
            if(IsRemoteControlled())
            {
                if (!m_agent.enabled)
                {
                    // When the agent is re-enabled it is warped to the hero's real position, so
                    // its path starts from where the hero stands rather than from where the agent
                    // was last left.
                    m_agent.enabled = true;
                    m_agent.Warp(m_hero.trans.position);
                }
                vMoveGround = UpdateAgentMoveGround(dt);
            }
            else
            {
                if (m_agent.enabled)
                {
                    // The agent is switched off for direct control, so it no longer moves or
                    // repaths while UpdateMoveGround drives the hero.
                    m_agent.enabled = false;
                }
                vMoveGround = UpdateMoveGround(dt);
            }
        }
        
		// 何かしらのオブジェクトにめり込んだ場合は
		// リモートプレイヤーの位置補正座標をめり込んだ場所に近づける //
        if (vMoveGround.y < -Mathf.Epsilon) {
            Vector3 vSrc = m_hero.trans.position;
            // The step length is taken before normalizing, because the raycast needs a unit
            // direction plus the real distance.
            Vector3 vDst = vMoveGround * dt;
            float fDist = vDst.magnitude;
            vDst.Normalize();

            // めり込んでいた先までの距離を判定 //
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(vSrc, vDst, out hit, fDist, LAYER_MASK_BG)) {
                m_remotePos = hit.point;
            }
        }
        
        // 移動量の補正（移動制限）
        MoveWallSlide(ref vMoveGround, dt);

        // 移動制限ジャスト範囲に入りづらいので、離席判断の挙動を少し変更させる        
        if (IsLocalPlayer)
        {
            // 移動制限圏内か
            if (m_isInWall)
            {
                // 陣外停滞時間加算
                m_inWallTime += AcGameTimer.System.unscaledDeltaTime;
                // The restricted-area timer runs on unscaled time. The first stay longer than 3 s
                // warps the hero to m_safePositionList[1] and arms m_isWarpOutWall. Because the
                // timer is reset to zero, each later second spent still inside triggers the
                // nearest-land warp instead.
                if (!m_isWarpOutWall)
                {
                    if (m_inWallTime > 3f)
                    {
                        // 強制ワープ
                        Warp(m_safePositionList[1], false);
                        m_inWallTime = 0f;
                        m_isWarpOutWall = true;
                    }
                }
                else if (m_inWallTime > 1f)
                {
                    // 最も近い陣の位置にワープ（陣が無ければリスポーン地点）
                    List<AcStageLand> lands = AcBattleController.GetAllLandPoint();

                    // A linear search for the land point closest to the hero. If the list is
                    // empty, land stays null and the respawn point below is used unchanged.
                    float dist = float.MaxValue;
                    AcStageLand land = null;
                    for (int j = 0; j < lands.Count; j++)
                    {
                        float dt1 = Vector3.Distance(m_hero.trans.position, lands[j].trans.position);
                        if (dt1 < dist)
                        {
                            land = lands[j];
                            dist = dt1;
                        }
                    }

                    // This is the destination when no land exists; it is overwritten when a
                    // nearest land was found.
                    var vDist = AcBattleController.GetRespawnPoint(m_hero.GroupId, RespawnPointId).position;
                    if (land != null)
                    {
                        // 居た場所から最も近い陣の座標の中間にワープ
                        // ※Y座標は地面に合わせる
                        vDist = (land.trans.position + m_hero.trans.position) * 0.5f;
                        var h = vDist.y;
                        // The ray is lifted 2 × Height above the midpoint and cast straight down
                        // for 2 × Height. Only ground between those two heights is snapped to;
                        // otherwise the midpoint's own Y is restored.
                        vDist.y = vDist.y + m_hero.Height * 2f;
                        RaycastHit hit;
                        if (Physics.Raycast(vDist, Vector3.down, out hit, m_hero.Height * 2f, LAYER_MASK_BG))
                        {
                            vDist = hit.point;
                        }
                        else
                        {
                            vDist.y = h;
                        }
                    }
                    Warp(vDist, false);
                    m_inWallTime = 0f;
                }
            }
            else
            {
                // Leaving the area clears both the timer and the first-warp flag, so the next
                // entry starts again with the 3-second safe-position warp.
                m_inWallTime = 0f;
                m_isWarpOutWall = false;
            }
        }

        // ボスのフラグメントバーストによる移動
        if (m_dischargeVec.sqrMagnitude > Mathf.Epsilon)
        {
            // The discharge push lasts a single frame. Its unit direction times m_dischargePower
            // (scaled by timeScale) is added to the velocity, and the agent is shifted by the
            // matching per-frame distance. The vector is then cleared.
            m_dischargeVec.Normalize();
            vMoveGround += m_dischargeVec * m_dischargePower * Time.timeScale;
            if (m_agent.enabled)
            {
                if (m_agent.isOnNavMesh || m_agent.isOnOffMeshLink)
                {
                    m_agent.Move(m_dischargeVec * (m_dischargePower * dt));
                }    
            }
            
            m_dischargeVec = Vector3.zero;
        }
        
        // 移動量の補正 (ベルトコンベア)
        MoveBeltConveyor(ref vMovePulling, dt);

        //移動量の補正(スライド)       
        bool bSlide = false;
        // bSlide is true only when at least one active slide entry contributed and its raycast was
        // not blocked within the hero radius.
        bSlide = MoveSlide(ref vMovePulling, dt);

        // ヒーローに移動量を伝える(地上の場合はレイとの判定があるので、未確定の位置しかわからない)
        m_hero.SetMove(ref vMoveGround);

        // リモートプレイヤー表示位置の更新 //
        m_isSyncPosSlide = false;
        // Only heroes of other clients are reconciled toward the last received position and yaw.
        // The local hero's position is left alone.
        if (!IsLocalPlayer) {
            //相手の座標、角度を「補正する」。滑らかな動きではありません
            Vector3 vDist = m_remotePos - m_hero.trans.position;
            // Yaw gap in degrees between the received rotation and the current target rotation.
            float fDist = m_remoteRotY - m_hero.TargetRotY;

            // 強制ワープ(離れすぎたら現在位置補正)//
            float fAvoidance = Mathf.Abs(vDist.y);
            // The vertical gap is measured separately, and only the horizontal distance is used
            // for the 20-unit and catch-up checks.
            vDist.y = 0.0f;
            // 地上に立脚しているときは割れ対策をしないので、
            // 地形のデコボコに引っかかって階段状に駆動する場合があります。
            float fAvoidanceDistance = vDist.magnitude;
            // A hard warp happens when the hero is more than 20 units away horizontally, or when
            // it is grounded with a vertical gap above Height + |vertical velocity|. For example,
            // with Height 2 and no vertical motion, a 3-unit height difference warps.
            if (fAvoidanceDistance > 20.0f || (m_hero.IsGround() && fAvoidance > (m_hero.Height + Mathf.Abs(vMoveGround.y)))) {
                // 強制補正移動。三人称視点システムを壊さないために自機位置は補正対象から外しています
                m_hero.Warp(m_remotePos);
                m_hero.SetRotation(m_remoteRotY);
                m_agent.Warp(m_remotePos);
            }
            else {
                //相手が立ち止まっている時に自分も立ち止まったようにする。
                //相手が動いている時に自分も動くようにする。

                //遅れが少ない場合の自己判断移動。同じように移動していきます
                float fMoveMaxDist = Mathf.Max(0.01f, vMoveGround.magnitude * dt);
                if (fAvoidanceDistance > Mathf.Epsilon) {
                    if (fAvoidanceDistance > fMoveMaxDist) {
                        // It moves by lag × min(1, dt). With a lag of 2 and dt 0.016 that is 0.032
                        // toward the target. m_remotePos is shifted back by the same amount, so
                        // the stored gap shrinks each frame instead of being applied twice.
                        Vector3 vSpeed = vDist * Mathf.Min(1.0f, dt);
                        vMovePulling += vSpeed;
                        m_remotePos -= vSpeed;
                        //リモートプレイヤーの座標位置補正実行ステータスを設定 Set remote player coordinates position correction execution status、
                        m_isSyncPosSlide = true;
                    }
                }
                // The yaw gap in degrees is compared against this value. Large gaps always rotate
                // toward the received yaw; small gaps rotate only when there is no target to face.
                float fAngleRangeMin = HeroActionTargetPositionOffestLength;
                if (Mathf.Abs(fDist) > fAngleRangeMin) {
                    m_hero.MoveRotation(m_remoteRotY);
                }
                else if (m_targetObj == null) {
                    m_hero.MoveRotation(m_remoteRotY);
                }
            }
        }

        // ベルトコンベア・スライド・引き寄せは Agentで補正して移動。
        if (m_isOnBeltConveyor || bSlide || m_isPulling || m_isSyncPosSlide) {
            // These displacements bypass SetMove's ground handling and are added directly. The
            // agent, when it is on a mesh or link, is moved the same amount so it stays with the
            // hero.
            m_hero.AddMove(ref vMovePulling);
            if (m_agent.enabled)
            {
                if (m_agent.isOnNavMesh || m_agent.isOnOffMeshLink)
                {
                    m_agent.Move(vMovePulling);
                }
            }
            // m_remotePos moves along too, so the reconciliation does not pull the hero back
            // against belt, slide or pull motion.
            m_remotePos += vMovePulling;
        }
    }

    /// <summary>
    /// Decides whether ground movement is steered by the NavMeshAgent (true) or by the direct
    /// velocity model (false). Replay, spectator and other-user heroes use the agent only while
    /// they have a target, the skill target is absent or the same, and no hero action or its
    /// aftermath is playing.
    /// </summary>
    private bool IsRemoteControlled()
    {
        if (IsEnableAI())
            return true;
        if (BattlePlayer == null)
            return true;

        if (AcBattleController.IsReplayOrSpectate() || BattlePlayer.UserType == EUserType.Other)
        {
            if (m_targetObj != null)
            {
                if (m_skillTarget == null || m_skillTarget == m_targetObj)
                {
                    if (!Hero.IsHeroAction() && !Hero.IsHeroActionAfter())
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// コンベアによる引き寄せ中の移動計算
    /// UpdateMove内から引っ張ってきた。
    /// </summary>
    /// <param name="dt">前フレームからの経過時間</param>
    /// <returns>移動量</returns>
    Vector3 UpdateMovePulling(float dt)
    {
        // 引き寄せ制限時間を更新 //
        m_pullTimer += dt;

        // 移動先座標を算出 //
        Vector3 vSrcPos = m_hero.trans.position;
        // The pull aims at the fixed m_pullPos. Each frame moves the hero part of the way there,
        // using the HERO_PULL_POS_INTER interpolation rate.
        Vector3 vDstPos = m_pullPos;

        // 実際に移動する位置を算出//
        Vector3 vInterPos = AcGameUtility.CalcInterpolation(vSrcPos,
                vDstPos, Singleton<AcBattleParam>.Instance.HERO_PULL_POS_INTER, dt);
        // 引き寄せ必要量が一定以下になったら終了 //
        if (Vector3.Distance(vInterPos, m_pullPos) < 0.1f || m_pullTimer > 5.0f) {
            // The pull ends once the interpolated point is within 0.1 of the target, or once the
            // accumulated pull time exceeds 5 s. The step computed this frame is still returned.
            m_isPulling = false;
        }

        // 引き寄せ移動量を返す//
        Vector3 vPull = vInterPos - vSrcPos;
        // This is a displacement for this frame, not a velocity. It is why it travels in
        // vMovePulling rather than vMoveGround.
        return vPull;
    }

    /// <summary>
    /// 空中にいるときの移動計算
    /// UpdateMove内から引っ張ってきた。
    /// </summary>
    /// <param name="dt">	前フレームからの経過時間</param>
    /// <returns></returns>
    Vector3 UpdateMoveAir(float dt)
    {
        // 相手が動いてない時の予測計算誤差が大きく出る対策。
        // 空中から地上に戻ってくる時のみ地上用の計算を呼ぶので、
        // 放置しても危険は無い。
        if (m_agent.enabled)
        {
            // While airborne the agent is kept snapped to the hero, so that on landing its path
            // starts from the landing point.
            if (m_agent.isOnNavMesh || m_agent.isOnOffMeshLink)
            {
                // Warp is only attempted while the agent is on the NavMesh or an off-mesh link.
                m_agent.Warp(m_hero.trans.position);
            }    
        }
        // 落下時の動きの処理.(速度 ＋ コンベアの速度)
        Vector3 vSpeed = m_hero.Speed;
        // When no belt is currently listed, the last belt velocity is added as momentum. With
        // belts present, MoveBeltConveyor applies them separately and this would double them.
        if (m_beltConveyorList.Count <= 0)
        {
            vSpeed += m_preBeltConveyorSpeed;
        }

        // 着陸地点の傾きがわからないので、空中最後の速度を維持。
        // 注意 : vSpeedYを０にしても、空中の最後のベクトルに重力が加わった方向に飛びます。
        Vector3 vSpeedXZ = vSpeed;
        // Only the horizontal part is tested for being too slow; the vertical speed is kept as it
        // is.
        vSpeedXZ.y = 0.0f;

        const float ZERO_MOVE_SPEED = 1.0f;
        // A squared speed below 1 means a horizontal speed under 1 unit per second. The horizontal
        // velocity is then replaced by the chosen direction times 1: the input direction, else the
        // combined wall normal, else the hero's backward vector.
        if (vSpeedXZ.sqrMagnitude < ZERO_MOVE_SPEED) {
            // 低速時には入力角度に向くように角度に留める
            Vector3 vNorm = Vector3.zero;
            if (m_isInputMove) {
                vNorm = m_moveDir;
            }
            else if (!GetWallNormal(ref vNorm)) {
                vNorm = -m_hero.trans.forward;
            }
            vSpeedXZ = vNorm * ZERO_MOVE_SPEED;
            vSpeed.x = vSpeedXZ.x;
            vSpeed.z = vSpeedXZ.z;
        }

        //リモートプレイヤーの最終座標位置を更新 //
        m_remotePos += vSpeed * dt;

        // 移動量を返す //
        return vSpeed;
    }

    /// <summary>
    /// 壁法線を取得する
    /// 壁法線は複数の場合があるので全部足して１つの法線に変換する
    /// </summary>
    /// <param name="oNorm">壁法線</param>
    /// <returns>壁法線を取得できたらTrue</returns>
    private bool GetWallNormal(ref Vector3 oNorm)
    {
        // Sums every stored wall normal and normalizes the sum. If the normals cancel out, Unity's
        // Normalize yields a zero vector, yet the method still returns true.
        if (m_wallList.Count > 0)
        {
            oNorm = Vector3.zero;
            int nWall = m_wallList.Count;
            for (int i = 0; i < nWall; i++)
            {
                oNorm += m_wallList[i];
            }
            oNorm.Normalize();

            return true;
        }

        return false;
    }

    /// <summary>
    /// 地上で行動中の自機の移動量を計算して返す
    /// 移動量==スカラー(速度)+ベクトル(方向)。つまり、速度を返すということ。
    /// </summary>
    /// <param name="dt">前フレームからのdeltaTime</param>
    /// <returns>自機の移動量</returns>
    Vector3 UpdateMoveGround(float dt)
    {
        // With no movement parameters, or while frozen, the velocity is zero and the hero's
        // rotation is not updated this frame.
        if (m_curMove == null || m_hero.IsFreezeDebuff())
        {
            return Vector3.zero;
        }

        // fSpeed is the top speed: move_max times the total speed ratio, adjusted by Speed-type
        // buffs and debuffs. It is also copied to the agent.
        float fSpeed = AcBattleUtility.CalcBuffDebuffParam(m_curMove.move_max * HeroReal.TotalSpeedRatio,
                Hero.GetBuffDebuffList(), EBuffDebuffPotencyType.Speed);
        m_agent.speed = fSpeed;
        float acc = m_curMove.move_acc;
        float brake = m_curMove.move_brake;
        float rotMax = m_curMove.rot_max;
        
        // Move
        Vector3 vMove = m_hero.Speed;
        // Same belt momentum carry as in the air. It only applies when no belt is under the hero
        // this frame.
        if (m_beltConveyorList.Count <= 0)
        {
            vMove += m_preBeltConveyorSpeed;
        }

        // The current travel direction is taken from the velocity. The hero's forward vector is
        // used when it is standing still.
        float speed = vMove.magnitude;
        Vector3 vMoveDir = m_hero.trans.forward;
        float rotAxYNow = m_hero.RotY;
        if (speed > Mathf.Epsilon) {
            vMoveDir = vMove / speed;
        }

        //リモートプレイヤーの最終座標位置を更新 //
        m_remotePos += vMove * dt;
        
        //プレイヤーの移動ベクトルsに加速度と時間を乗算して足しています.
        //ベクトルは大きさ(スカラー)と方向を同時に表す値なので、
        //速度(スカラー)に時間を乗算し、方向を考慮した値を足していることになります。
        if (CanMove && (m_isInputMove || m_isInputDash))
        {
            // 移動方向
            Vector3 vMoveDirInput = m_moveDir;

            // An AI dash runs along the hero's forward direction. Otherwise the AI follows
            // m_moveDir.
            if (IsEnableAI())
            {
                if (m_isInputDash)
                {
                    vMoveDirInput = m_hero.trans.forward;
                }
            }
            else
            {
                // A player dash steers m_dashDir toward the input direction at a limited turn
                // rate. The dash velocity then follows m_dashDir.
                if (m_hero.IsDashing())   // Dash
                {
                    vMoveDirInput = m_dashDir;

                    float fDashMoveRotAngle = Vector3.Angle(m_dashDir, m_moveDir);
                    if (fDashMoveRotAngle > Mathf.Epsilon)
                    {
                        float rotAcc = BattlePlayer.BattleHeroReal.HeroRecordLink.dash_rot_acc;
                        float rotMaxDash = BattlePlayer.BattleHeroReal.HeroRecordLink.dash_rot_max;
                        // The interpolated turn step is capped at dash_rot_max × dt degrees. For
                        // example, 360 deg/s at dt 0.02 allows at most 7.2° per frame.
                        float fDashMoveRot = AcGameUtility.CalcInterpolation(0.0f, fDashMoveRotAngle, rotAcc, dt);
                        // 回転角制限 //
                        if (Mathf.Abs(fDashMoveRot) > rotMaxDash * dt)
                        {
                            if (fDashMoveRot > 0.0f)
                            {
                                fDashMoveRot = (rotMaxDash * dt);
                            }
                            else
                            {
                                fDashMoveRot = -(rotMaxDash * dt);
                            }
                        }
                        // 移動方向調整 //
                        m_dashDir = Vector3.Slerp(m_dashDir, m_moveDir, fDashMoveRot / fDashMoveRotAngle);
                    }
                }
                else if (m_hero.IsHeroAction())   //Hero Action
                {
                    // During a hero action, m_dashDir only turns when the gap exceeds the
                    // threshold. vMoveDirInput itself stays m_moveDir in this branch.
                    float fMoveAngle = Vector3.Angle(m_dashDir, m_moveDir);
                    if (fMoveAngle > HeroActionTargetPositionOffestLength)
                    {
                        float rotAcc = BattlePlayer.BattleHeroReal.HeroRecordLink.dash_rot_acc;
                        float rotMaxDash = BattlePlayer.BattleHeroReal.HeroRecordLink.dash_rot_max;
                        float fDashMoveRot = AcGameUtility.CalcInterpolation(0.0f, fMoveAngle, rotAcc, dt);
                        // 回転角制限 //
                        if (Mathf.Abs(fDashMoveRot) > rotMaxDash * dt)
                        {
                            if (fDashMoveRot > 0.0f)
                            {
                                fDashMoveRot = (rotMaxDash * dt);
                            }
                            else
                            {
                                fDashMoveRot = -(rotMaxDash * dt);
                            }
                        }

                        // 移動方向調整 //
                        m_dashDir = Vector3.Slerp(m_dashDir, m_moveDir, fDashMoveRot / fMoveAngle);
                    }
                }
            }

            // プレイヤー用の移動計算 //

            // 傾斜面だったら傾きに合わせて方向修正する
            Quaternion rot = Quaternion.FromToRotation(Vector3.up, m_hero.GetGroundNormal());
            // The input direction is tilted onto the ground slope, so that acceleration follows
            // the surface.
            vMoveDirInput = rot * vMoveDirInput;
            // The dot product with the current travel direction tells whether the input pushes
            // forward (≥ 0) or against the motion (< 0).
            float fDot = Vector3.Dot(vMoveDir, vMoveDirInput);
            if (fDot < 0)
            {
                // 逆方向への入力時は制動力を加速に加える //                    
                acc -= brake * fDot;
                // Against the motion, braking is added to acceleration in proportion to how
                // opposed the input is. For example, acc 10, brake 20 and fDot −1 give 30.
                vMove += (vMoveDirInput * (acc * dt));
            }
            else
            {
                // 入力で加速計算         
                vMove += (vMoveDirInput * (acc * dt));

                // 速度オーバーの場合徐々に減速させる //
                if (speed > fSpeed + Mathf.Epsilon)
                {
                    // If the hero was already over top speed before accelerating, it loses brake ×
                    // dt per frame but never drops below fSpeed. The direction comes from the new
                    // velocity.
                    speed = Mathf.Max(fSpeed, speed - (brake * dt));
                    vMove = vMove.normalized * speed;
                }
                else
                {
                    // Otherwise the accelerated velocity is clamped to fSpeed when it overshoots.
                    speed = vMove.magnitude;
                    // 速度オーバー確認
                    if (speed > fSpeed + Mathf.Epsilon)
                    {
                        vMove = vMove.normalized * fSpeed;
                    }
                }
            }

            // 向きの計算 //
            if (AcBattleController.IsManualPlayer(this) && AcBattleController.IsPlayerCameraOwner(this) && m_curState.rot_to_cam && AcConfigParam.IsCameraAutoReset && !m_hero.IsHeroAction())
            {
                // The hero faces the camera's horizontal forward yaw: the player owns the camera,
                // the state turns toward the camera, and camera auto-reset is on.
                var camRoot = AcBattleController.GetBattleCameraTargetRotation();
                Vector3 vCamDir = camRoot * Vector3.forward;
                vCamDir.y = 0.0f;
                vCamDir.Normalize();
                rotAxYNow = Mathf.Atan2(vCamDir.x, vCamDir.z) * Mathf.Rad2Deg;
            }
            else
            {
                // 方向入力がある場合は入力方向を基準に向きを決める
                if (m_moveDir.sqrMagnitude > Mathf.Epsilon)
                {
                    // ヒーローのカメラ方向ベース移動 //
                    float dirCameraY = AcBattleController.GetBattleCameraTransform().eulerAngles.y;
                    // For non-manual heroes the received yaw stands in for the camera yaw.
                    // rotAxYNow stays as it was in that branch.
                    if (!AcBattleController.IsManualPlayer(this))
                    {
                        dirCameraY = m_remoteRotY;
                    }
                    else
                    {
                        if ((m_isInputDash && !IsEnableAI()) || m_hero.IsHeroAction())     // プレイヤーのダッシュ入力「or」キャラがヒーローアクション
                        {
                            // While dashing or during a hero action, the facing follows the dash
                            // direction rather than the raw input.
                            rotAxYNow = Mathf.Atan2(m_dashDir.x, m_dashDir.z) * Mathf.Rad2Deg;
                        }
                        else
                        {
                            rotAxYNow = Mathf.Atan2(m_moveDir.x, m_moveDir.z) * Mathf.Rad2Deg;
                            // カメラとの角度差が一定以上なら逆向きにする
                            var angleDif = dirCameraY - rotAxYNow;
                            // The camera-to-input difference is wrapped into −180..180 before
                            // comparing it with the backward threshold.
                            if (angleDif < -180.0f)
                            {
                                angleDif += 360.0f;
                            }
                            else if (angleDif > 180.0f)
                            {
                                angleDif -= 360.0f;
                            }

                            // An input far enough behind the camera flips the facing by 180°. For
                            // example, with the camera at 0 and input at 170, the gap is −170;
                            // with a 135° threshold the facing becomes −10, so the hero moves
                            // backward while still facing the camera.
                            if (Mathf.Abs(angleDif) >= Singleton<AcBattleParam>.Instance.HERO_BACKWARD_MOVE_ANGLE && AcConfigParam.IsCameraAutoReset)
                            {
                                if (rotAxYNow > 0.0f)
                                {
                                    rotAxYNow -= 180.0f;
                                }
                                else
                                {
                                    rotAxYNow += 180.0f;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no move direction set, the facing comes from the slope-adjusted input
                    // vector chosen above.
                    rotAxYNow = Mathf.Atan2(vMoveDirInput.x, vMoveDirInput.z) * Mathf.Rad2Deg;
                }
            }
        }
        else
        {
            // 入力が無い時・行動不能時の挙動

            // 入力できない時にエージェントが残らないように現在位置へ合わせる。
            m_agent.Warp(m_hero.trans.position);

            // 減速移動 Deceleration Movement
            speed = Mathf.Max(0.0f, speed - (brake * dt));
            // Without input, the velocity's length shrinks by up to brake × dt each frame. For
            // example, speed 5, brake 20 and dt 0.05 give 4.
            vMove = Vector3.RotateTowards(vMove, Vector3.zero, rotMax * dt, brake * dt);

            // 最終角度計算 //
            if (!m_hero.IsHeroAction())
            {
                // Even without input, the hero keeps facing the camera in camera-driven states.
                if (AcBattleController.IsManualPlayer(this) && AcBattleController.IsPlayerCameraOwner(this) && m_curState.rot_to_cam && AcConfigParam.IsCameraAutoReset)
                {
                    var camRoot = AcBattleController.GetBattleCameraTargetRotation();
                    Vector3 vCamDir = camRoot * Vector3.forward;
                    vCamDir.y = 0.0f;
                    vCamDir.Normalize();
                    rotAxYNow = Mathf.Atan2(vCamDir.x, vCamDir.z) * Mathf.Rad2Deg;
                }
                else if (m_targetObj != null)
                {
                    // ターゲットの方向から表示方向を求める。
                    Vector3 vTargetDir = (m_targetPos - m_hero.trans.position);
                    // The facing toward the target is computed on the horizontal plane only.
                    Vector3 vTrgDirXZ = vTargetDir.normalized;
                    vTrgDirXZ.y = 0.0f;
                    vTrgDirXZ.Normalize();
                    // A target straight above or below flattens to zero, so the current forward
                    // direction is kept instead.
                    if (vTrgDirXZ == Vector3.zero)
                    {
                        vTrgDirXZ = m_hero.trans.forward;
                        vTrgDirXZ.y = 0.0f;
                        vTrgDirXZ.Normalize();
                    }

                    rotAxYNow = Mathf.Atan2(vTrgDirXZ.x, vTrgDirXZ.z) * Mathf.Rad2Deg;
                }
            }
        }

        // 計算した角度は-180度~+180度に入るように補正する。//
        float fMoveDir = rotAxYNow - m_hero.RotY;

        // 指定角度以上の場合逆回りになるので Reverse rotation becomes than the specified angle
        if (AcBattleController.IsPlayerCameraOwner(this) && m_curState.rot_to_cam && AcConfigParam.IsCameraAutoReset)
        {

            // In camera-driven states, the target camera yaw is compared with the camera's current
            // yaw, both in −180..180.
            Quaternion cameraRotaion = AcBattleController.GetBattleCameraTargetRotation();
            Vector3 cameraEuler = cameraRotaion.eulerAngles;
            float targetCameraRotAxPrec = cameraEuler.y;
            if (targetCameraRotAxPrec > 180)
            {
                targetCameraRotAxPrec -= 360;
            }
            else if (targetCameraRotAxPrec < -180)
            {
                targetCameraRotAxPrec += 360;
            }

            float dif = targetCameraRotAxPrec - AcBattleController.GetBattleCameraTransform().eulerAngles.y;
            if (dif > 180)
            {
                dif -= 360;
            }
            else if (dif < -180)
            {
                dif += 360;
            }
            // While the camera is more than 89° from its target yaw, the facing is shifted by
            // ±360° whenever the turn direction opposes the camera's. The hero then turns the same
            // way as the camera instead of the shorter way.
            if (Mathf.Abs(dif) > 89f)
            {
                if (dif * fMoveDir < 0f)    // モーション反転の瞬間にモーションの向きを修正する
                {
                    if (rotAxYNow < 0.0f)
                    {
                        rotAxYNow = rotAxYNow + 360.0f;
                    }
                    else
                    {
                        rotAxYNow = rotAxYNow - 360.0f;
                    }
                }
            }
            else
            {
                // Otherwise the target is shifted so the turn is the shorter one. For example,
                // RotY 170 and target −170 give a difference of −340, so the target becomes 190
                // and the turn is +20.
                if (fMoveDir <= -180.0f)
                {
                    rotAxYNow = rotAxYNow + 360.0f;
                }
                else if (fMoveDir > 180.0f)
                {
                    rotAxYNow = rotAxYNow - 360.0f;
                }
            }
        }
        else
        {
            // The same shortest-turn wrap applies outside camera-driven states. Only one ±360 step
            // is applied, so both angles are assumed to be within one turn of each other.
            if (Mathf.Abs(fMoveDir) > 180.0f)
            {
                if (fMoveDir <= -180.0f)
                {
                    rotAxYNow = rotAxYNow + 360.0f;
                }
                else
                {
                    rotAxYNow = rotAxYNow - 360.0f;
                }
            }
        }

        // The chosen yaw is handed to MoveRotation, which performs the actual turn toward it.
        m_hero.MoveRotation(rotAxYNow);

        // Returns a velocity, not a displacement; UpdateMove multiplies it by dt where it needs a
        // distance.
        return vMove;
    }

    /// <summary>
    /// ナビメッシュ上で移動を行う
    /// </summary>
    /// <param name="dt">経過時間</param>
    /// <returns></returns>
    private Vector3 UpdateAgentMoveGround(float dt)
    {
        // Same early exit as the direct model: zero velocity and no rotation while frozen or
        // without movement parameters.
        if (m_curMove == null || m_hero.IsFreezeDebuff())
        {
            return Vector3.zero;
        }

        float fSpeed = AcBattleUtility.CalcBuffDebuffParam(m_curMove.move_max * HeroReal.TotalSpeedRatio,
                Hero.GetBuffDebuffList(), EBuffDebuffPotencyType.Speed);
        m_agent.speed = fSpeed;
        float acc = m_curMove.move_acc;
        float brake = m_curMove.move_brake;
        float rotMax = m_curMove.rot_max;

		// Under berserk, f is the Speed buff multiplier applied to 1, floored at 1. acc and rotMax
		// scale by f and brake by f². For example, f = 1.5 gives ×1.5 and ×2.25.
		if (Hero.IsBerserkDebuff()) {
			float f = Mathf.Max(1.0f, AcBattleUtility.CalcBuffDebuffParam(1.0f, 
					Hero.GetBuffDebuffList(), EBuffDebuffPotencyType.Speed));
			acc *= f;
			brake *= f * f;
			rotMax *= f;
		}

        // Move
        Vector3 vMove = m_hero.Speed;
        // The belt momentum carry is the same as in the other ground and air paths.
        if (m_beltConveyorList.Count <= 0)
        {
            vMove += m_preBeltConveyorSpeed;
        }

        float speed = vMove.magnitude;
        Vector3 vMoveDir = m_hero.trans.forward;
        if (speed > Mathf.Epsilon) {
            vMoveDir = vMove / speed;
        }

        //リモートプレイヤーの最終座標位置を更新 //
        m_remotePos += vMove * dt;

		// エージェント更新
		if (CanMove) {
			// 途中で行動停止しても慣性で進む時間
			float slideBreakTime = 0.0f;
			// slideBreakTime is the time needed to stop from the current speed under constant
			// braking. It stays 0 when brake is zero.
			if (brake > Mathf.Epsilon) {
				slideBreakTime = speed / brake;
			}
			Vector3 selfPos = m_hero.trans.position;
			Vector3 destpos = m_targetPos;
            Vector3 target = destpos - selfPos;

            // Yによる許容差を独自に追加
            if (Mathf.Abs(selfPos.y - destpos.y) < 1f)
            {
                // Height differences under 1 unit are ignored, so fDistance becomes a horizontal
                // distance on gentle slopes and steps.
                selfPos.y = destpos.y;
            }
            // 目標位置までの距離
            float fDistance = Vector3.Distance(selfPos, destpos);
            target.y = 0.0f;
            // target starts as the flat unit direction to the destination. Path corners may
            // replace it below.
            target.Normalize();
			float remainDistacnt = fDistance;
			float radius = 0.0f;
			if (m_targetObj != null) {
				// Default stop radius: the target's discharge radius plus the hero's, plus 0.1.
				radius = m_targetObj.DischargeRadius + Hero.DischargeRadius + 0.1f;
				var land = m_targetObj as AcStageLand;
				if (m_targetObj.Type == battle.TARGET_TYPE.LAND &&
					m_targetObj.GroupId == m_hero.GroupId) {
					if (land != null) {
						// At a friendly land, the hero stops at its own radius plus the smaller of
						// the land's area size and m_stopDistanceAtFriendLand.
						radius = m_hero.DischargeRadius + Mathf.Min(land.AreaSize, m_stopDistanceAtFriendLand);
					}
				}
				else if (m_targetObj.Type == battle.TARGET_TYPE.PLAYER) {
					// Against a player, the stop radius is at least m_stopDistanceAtHero.
					radius = Mathf.Max(m_stopDistanceAtHero, radius);
				}
			}
			else {
				// 目標なしはありえないけど念のため
				radius = Hero.DischargeRadius;
			}

			// This is the distance still to travel before reaching the stop radius; it becomes
			// zero or negative once inside.
			remainDistacnt -= radius;
			if (m_targetObj != null && m_targetObj.Type == battle.TARGET_TYPE.LAND) {
				// 陣取りオブジェクトにこちらから近づく場合には、
				// 一定距離以上手前で停止する。
				m_agent.stoppingDistance = Mathf.Max(radius, m_ignoreAgentDist);
			}
			else {
				// For land targets the agent's stopping distance is at least m_ignoreAgentDist;
				// for everything else it equals the stop radius.
				m_agent.stoppingDistance = radius;
			}
            // パスのコーナーに沿って移動方向を補正する。
            NavMeshPath path = m_agent.path;
			// Path correction needs a valid path with at least two corners; otherwise the plain
			// destination direction is used.
			if (path != null && path.status != NavMeshPathStatus.PathInvalid && path.corners.Length > 1) {
				var next1 = path.corners[0];
				var next2 = path.corners[1];
				float remainDistToCon = 0.0f;
                // While clearly outside the stopping distance (by more than 1.5 agent radii), the
                // agent's desired velocity, flattened, replaces the straight-line direction.
                if (fDistance - m_agent.radius * 1.5f > m_agent.stoppingDistance)
                {
                    Vector3 desired = m_agent.desiredVelocity;
                    if (desired.sqrMagnitude > Mathf.Epsilon)
                    {
                        desired.y = 0.0f;
                        desired.Normalize();
                        target = desired;
                    }
                }
				// 現在位置 == パス位置間
				Vector3 dirPos1ToPos2 = next1 - selfPos;
				dirPos1ToPos2.y = 0.0f;
				// 次のコーナーまでの距離
				remainDistToCon = dirPos1ToPos2.magnitude;
				// 方向正規化
				dirPos1ToPos2 /= remainDistToCon;
				Vector3 path2Dest = next2 - next1;
				path2Dest.y = 0.0f;
				path2Dest.Normalize();
				// The dot product measures how well the current steering matches the first path
				// segment's direction.
				float dot = Vector3.Dot(target, path2Dest);

				// The distance to the corner is weighted by that alignment: a perpendicular
				// segment counts as 0, a parallel one in full.
				remainDistToCon *= Mathf.Abs(dot);
                // This branch is taken when the steering does not point along the path, or when
                // the hero is already inside the stopping distance.
                if(dot < Mathf.Epsilon || fDistance < m_agent.stoppingDistance)
                {
                    // 駄目な位置に出ているからすぐ戻れって。
                    if (fDistance < m_agent.stoppingDistance)
                    {
                        // 目標位置に到達
                        m_agent.Warp(m_hero.trans.position);
                    }
                    else if (dot < Mathf.Cos(2.0f * Mathf.PI / 3.0f))
                    {
                        // 目標方向とパス方向が120度以上開いているので次のコーナーの方向へ移動
                        if (m_agent.enabled)
                        {
                            if (m_agent.isOnNavMesh || m_agent.isOnOffMeshLink)
                            {
                                // The dot is below cos(120°) = −0.5, meaning more than 120° apart.
                                // The agent is pushed along the path segment by the weighted
                                // corner distance plus at least 0.5, and the hero is redirected
                                // toward the second corner.
                                m_agent.Move(path2Dest * (remainDistToCon + Mathf.Max(0.5f, speed * dt)));
                            }    
                        }
                        
                        target = next2 - selfPos;
                        target.y = 0.0f;
                        target.Normalize();
                    }
                }
				else if (remainDistToCon > 3.0f && !m_agent.isOnOffMeshLink) {
					// コーナーから大きく離れている場合は
					// エージェントを現在位置へワープ。
					m_agent.Warp(selfPos);
				}
                else if (remainDistToCon > 0.5f && m_agent.enabled)
                {
                    if (m_agent.isOnNavMesh || m_agent.isOnOffMeshLink)
                    {
                        // For a moderate offset (0.5 to 3), the agent is moved half of the
                        // weighted corner distance, opposite to the hero-to-corner direction.
                        m_agent.Move(-dirPos1ToPos2 * (remainDistToCon * 0.5f));    
                    }                    
                }	
			}

            // プレイヤーがいてる地面の法線で傾きを調整

            Quaternion rotNormal = Quaternion.FromToRotation(Vector3.up, m_hero.GetGroundNormal());
            // The steering direction is tilted onto the ground slope, as in the direct model.
            target = rotNormal * target;

            // 目的位置に到達が必要な場合、
            if (remainDistacnt < Mathf.Epsilon || remainDistacnt < speed * slideBreakTime - brake * slideBreakTime * slideBreakTime) {
                // 制動開始
                // 今までの慣性を制動力で徐々に減らす。
                float fDecSpeed = Mathf.Max(0.0f, speed - (brake * dt));
                // While braking, the direction of travel is kept and the speed is reduced by brake
                // × dt.
                vMove = vMoveDir * fDecSpeed;

                if (remainDistacnt > Mathf.Epsilon)
                {
                    Vector3 vTrgDirXZ = destpos - selfPos;
                    vTrgDirXZ.y = 0.0f;
                    vTrgDirXZ.Normalize();
                    // Before arrival the hero faces the flat destination direction; once inside
                    // the radius it faces the target object instead.
                    m_hero.MoveRotation(ref vTrgDirXZ);
                }
                else if (m_targetObj != null)
                {
                    Vector3 vTrgDirXZ = (m_targetPos - m_hero.trans.position).normalized;
                    m_hero.MoveRotation(ref vTrgDirXZ);
                }

                if (fDecSpeed <= Mathf.Epsilon)
                {
                    // Once fully stopped, the agent is snapped to the hero so it does not drift
                    // away while idle.
                    m_agent.Warp(m_hero.trans.position);
                }

				// この状態だと、目的位置を通り過ぎたりちょっとじれったく止まります。
			}
			else {
				// 目的方向へ加速する
				float dot = Vector3.Dot(vMoveDir, target);
                // 次のコーナーへの線形補間 //
                if (dot < 0.0f)
				{
					// 逆方向への移動時は制動力を加速に加える //
					acc -= brake * dot;
					// Against the current motion, braking is added to acceleration, exactly as in
					// the direct model.
					vMove += (target * (acc * dt));
				}
				else {
					// 移動速度ベクトルに、目的方向の単位ベクトルに加速度と時間を積算した
					// スカラーを乗算して移動計算。
					// ベクトル==スカラー+ベクトルなので。
					vMove += (target * (acc * dt));
					// 速度オーバー時に徐々に漸減。
					if (speed > fSpeed + Mathf.Epsilon) {
						// Over-speed decays by brake × dt per frame, not below fSpeed; a fresh
						// overshoot is clamped to fSpeed.
						speed = Mathf.Max(fSpeed, speed - (brake * dt));
						vMove = vMove.normalized * speed;
					}
					else {
						speed = vMove.magnitude;
						// 速度オーバーチェック
						if (speed > fSpeed + Mathf.Epsilon)
						{
							vMove = vMove.normalized * fSpeed;
						}
					}
				}
				// 移動を考えた方向に回転
				m_hero.MoveRotation(ref target);
			}
		}
		else {
            // 入力ストップ Input Stop
			// 入力できない時にエージェントが残らないように現在位置へ合わせる。
			m_agent.Warp(m_hero.trans.position);

			// 減速移動
			speed = Mathf.Max(0.0f, speed - (brake * dt));
			// When the hero cannot move, its velocity shrinks by brake × dt per frame, and it
			// keeps facing its target if it has one.
			vMove = Vector3.RotateTowards(vMove, Vector3.zero, rotMax * dt, brake * dt);

            if (m_targetObj != null)
            {
				Vector3 targetVec = (m_targetPos - m_hero.trans.position).normalized;
                m_hero.MoveRotation(ref targetVec);
            }

        }
        // Returns a velocity in units per second, like UpdateMoveGround.
        return vMove;
    }

    /// <summary>
    /// Adds the distance covered since the previous call to the player's score. This only happens
    /// while the hero is alive and running or dashing. The last position is updated on every call,
    /// so idle frames do not build up distance.
    /// </summary>
    private void UpdateMovingDistance()
    {
        if (m_hero.Hp > 0)
        {
            //走っている時とダッシュ中のみ
            if (m_hero.IsMoving() || m_hero.IsDashing())
            {
                Vector3 vPos = m_hero.trans.position - m_lastPosition;
                float fLength = vPos.magnitude;
                BattlePlayer.BattlePlayerScore.AddMovingDistance(fLength);
            }
        }

        m_lastPosition = m_hero.trans.position;
    }

    /// <summary>
    /// 移動制限によるスライド処理
    /// 制限区域の法線ベクトルから現在速度に対するスライド量を計算し、
    /// 現在速度に加算する。
    /// </summary>
    /// <param name="move">現在速度</param>
    private void MoveWallSlide(ref Vector3 move, float dt)
    {
        // Only walls whose normal faces against the movement (dot < −epsilon) are considered.
        // Their normals are summed and normalized into one normal.
        if (move.sqrMagnitude > Mathf.Epsilon & m_wallList.Count > 0)
        {
            Vector3 moveNorm = move.normalized;
            Vector3 slide = Vector3.zero;

            int NumWall = m_wallList.Count;
            Vector3 vNorm = Vector3.zero;
            int nWall = 0;
            for (int i = 0; i < NumWall; i++)
            {
                Vector3 wall = m_wallList[i];
                if (Vector3.Dot(wall, moveNorm) > -Mathf.Epsilon)
                {
                    continue;
                }
                vNorm += wall;
                nWall++;
            }
            // １フレーム中の処理を、壁の全部の法線の合計値について処理する。
            if (nWall > 0)
            {
                vNorm.Normalize();
                // slide is the velocity's component along the combined normal, negated. For
                // example, a move of (0,0,5) against a normal of (0,0,−1) gives a slide of
                // (0,0,−5), so that axis is cancelled.
                slide -= vNorm * Vector3.Dot(move, vNorm);

                if (!m_hero.IsGround())
                {
                    // In the air, the vertical part of the correction is dropped, so a wall does
                    // not stop the hero falling.
                    slide.y = 0f;
                }

                move = move + slide;
                if (m_agent.enabled)
                {
                    if (m_agent.isOnNavMesh || m_agent.isOnOffMeshLink)
                    {
                        // The agent receives the same correction as a per-frame distance, so it
                        // stays lined up with the hero.
                        m_agent.Move(slide * dt);
                    }    

                }
                
            }
        }
    }
    /// <summary>
    /// Adds one fixed-timestep belt displacement to slide, and stores the belt velocity in
    /// m_preBeltConveyorSpeed for the air and ground paths to use as momentum. Remote heroes that
    /// are not on a belt only clear that stored velocity.
    /// </summary>
    private void MoveBeltConveyor(ref Vector3 slide, float notUsed)
    {
        // リモートでベルトコンベアに乗っていない場合は何もしない
        if (!IsLocalPlayer && !m_isOnBeltConveyor)
        {
            m_preBeltConveyorSpeed = Vector3.zero;
            return;
        }

        // ベルトの移動量
        Vector3 vBeltMove = Vector3.zero;

        // Dead heroes get no belt movement, and the stored momentum is cleared in the else branch.
        if (!m_isDead)
        {
            int nConveyorCount = 0;
            int nConveyortListCount = m_beltConveyorList.Count;
            for (int i = 0; i < nConveyortListCount; i++)
            {
                AcBeltConveyor scrollConveyor = m_beltConveyorList[i];
                // 引き寄せ中の優先度チェック
                if (m_isPulling && scrollConveyor.priority < m_pullPriority)
                {
                    // While pulling, belts with a lower priority than the pull are ignored.
                    continue;
                }
                // 操作不能状態では引き寄せ回避系アクションの引き寄せ効果を無視する
                if (scrollConveyor.priority == battle.PULL_PRIORITY.HERO_SKILL && !m_curState.can_pull)
                {
                    // HERO_SKILL belts are skipped whenever the current state does not allow
                    // pulling.
                    continue;
                }
                // Every remaining belt's scroll vector at the hero's position is summed.
                vBeltMove += scrollConveyor.GetScrollVec(transform.position);
                nConveyorCount++;
            }

            // レイキャストで位置補正 //
            Vector3 vSrc = m_hero.trans.position;
            // The ray starts 0.5 above the hero's feet. Its length is one fixed step plus the hero
            // radius.
            vSrc.y += 0.5f;
            Vector3 vBeltMoveFrame = vBeltMove * Time.fixedDeltaTime;
            float fMoveLength = vBeltMoveFrame.magnitude;
            vBeltMoveFrame.Normalize();

            RaycastHit hitInfo = new RaycastHit();
            if (Physics.Raycast(vSrc, vBeltMoveFrame, out hitInfo,
                    fMoveLength + m_hero.Radius, LAYER_MASK_BG))
            {
                if (hitInfo.distance > m_hero.Radius - Mathf.Epsilon)
                {
                    // When geometry is hit beyond the radius, the belt motion is cut so the hero
                    // stops one radius short of it. The result is converted back to a per-second
                    // velocity.
                    vBeltMove = vBeltMoveFrame * (hitInfo.distance - m_hero.Radius);
                    vBeltMove /= Time.fixedDeltaTime;
                }
                else
                {
                    // Geometry already within the radius cancels belt motion completely.
                    vBeltMove = Vector3.zero;
                }
            }

            // ベルトコンベアに乗った際に値を設定 //
            if (IsLocalPlayer)
            {
                // Only the local player sets the on-belt flag from the belt count. Remote heroes
                // keep the value they already have.
                m_isOnBeltConveyor = nConveyorCount > 0;
            }
            m_preBeltConveyorSpeed = vBeltMove;
            // The stored velocity stays per second; the value added to slide is per fixed
            // timestep.
            vBeltMove *= Time.fixedDeltaTime;

        }
        else
        {
            // ベルトコンベアを外す //
            m_preBeltConveyorSpeed = Vector3.zero;
            if (IsLocalPlayer)
            {
                m_isOnBeltConveyor = false;
            }
        }

        slide = slide + vBeltMove;
    }

    /// <summary>
    /// スライド情報による移動量を加算する
    /// </summary>
    /// <param name="slide"></param>
    private bool MoveSlide(ref Vector3 slide, float dt)
    {
        // Adds the sum of active slide velocities times dt to slide. It returns true when at least
        // one entry was active and the path was not blocked.
        bool bSlide = false;
        Vector3 vSlideMove = Vector3.zero;

        if (!m_isDead && m_MoveSlideInfos.Count > 0)
        {
            // The loop runs backward, so RemoveAt does not skip the entry that follows a removed
            // one.
            for (int i = m_MoveSlideInfos.Count - 1; i >= 0; i--)
            {
                var slideInfo = m_MoveSlideInfos[i];

                if (slideInfo.useTimer)
                {
                    slideInfo.timer -= dt;
                    // A timed entry that runs out is removed, and its speed is not added on that
                    // frame. Untimed entries stay until something else removes them.
                    if (slideInfo.timer <= 0f)
                    {
                        m_MoveSlideInfos.RemoveAt(i);
                        continue;
                    }
                }

                vSlideMove += slideInfo.speed;
                bSlide = true;
            }

            vSlideMove *= dt;

            if (bSlide)
            {
                // The ray starts from the position already shifted by the belt step, 0.5 above the
                // feet, and reaches the slide distance plus the radius.
                Vector3 vSrc = m_hero.trans.position + slide;
				vSrc.y += 0.5f;
                Vector3 vSlideMoveDir = vSlideMove.normalized;

                float fMoveLength = vSlideMove.magnitude + m_hero.Radius;

                RaycastHit hitInfo = new RaycastHit();
                if (Physics.Raycast(vSrc, vSlideMoveDir, out hitInfo, fMoveLength, LAYER_MASK_BG))
                {
                    if (hitInfo.distance > m_hero.Radius - Mathf.Epsilon)
                    {
                        // Geometry hit beyond the radius shortens the slide so the hero stops one
                        // radius from it.
                        vSlideMove = vSlideMoveDir * (hitInfo.distance - m_hero.Radius);
                    }
                    else
                    {
                        // Geometry already within the radius marks the slide as inactive for this
                        // frame.
                        bSlide = false;
                    }
                }
            }
        }

        slide = slide + vSlideMove;
        return bSlide;
    }
    /// <summary>
    /// Decides whether the hero may attack now. It checks, in order: remote heroes, AI heroes with
    /// hero actions, the attack-rigid lock, player movement input, and the explicit attack target.
    /// </summary>
    private bool CheckAttack()
    {
        // リモートの場合は受信した攻撃対象の有無で判定
        if (!IsLocalPlayer)
        {
            // Remote heroes attack exactly when a received attack target exists; none of the local
            // checks below apply.
            return m_remoteAttackTarget != null;
        }

        if(IsEnableAI() && IsHeroActionEnabled)
            return false;

        if(m_isAttackRigid)
        {
            // During attack rigidity, attacking continues regardless of input or target.
            return true;
        }

        // プレイヤーが移動入力中は攻撃しない
        if(!IsEnableAI() && m_curState.can_move)
        {
            if (m_isInputMove || m_isInputDash)
            {
                // Player movement input cancels the attack and clears the attack trigger, so it
                // does not fire once input stops.
                m_trigAttacked = false;
                return false;
            }    
        }

        // 攻撃対象がある場合はロックオン対象以外攻撃禁止
        if (m_attackTarget != null)
        {
            // An explicit attack target is only allowed when it is the same object as the lock-on
            // target.
            if (m_attackTarget != m_targetObj)
            {
                return false;
            }
            return CheckAttack(m_attackTarget);
        }
        return CheckAttack(m_targetObj);
    }

    /// <summary>
    /// 攻撃可能か
    /// CheckAttackから現在のターゲットに攻撃できるかどうかを判定する処理を切り出して作成
    /// </summary>
    /// <param name="aTarget">ターゲットオブジェクト</param>
    /// <returns>攻撃可能か</returns>
    private bool CheckAttack(AcBattleObject aTarget)
    {
        // Only living, visible enemy players qualify, and only in a state that allows attacking.
        if (aTarget != null) {
            if (m_curState != null && m_curState.can_attack &&
                Hero.GroupId != aTarget.GroupId &&
                aTarget.Type == battle.TARGET_TYPE.PLAYER &&
                !aTarget.IsHide() && aTarget.Hp > 0)
            {
                var dist = Vector3.Distance(aTarget.trans.position, m_hero.trans.position);

                float dist_h;
                dist_h = aTarget.trans.position.y - m_hero.trans.position.y;
                if(HeroReal.HeroRecordLink.AttackRangeType != 30)    // 30のときは高さ無制限
                {
                    // Yで引いて同じ高さかどうか判定。
                    // 相手の高さ分下から自分の高さ分上まで攻撃可能。
                    if (!(-aTarget.Height <= dist_h && dist_h <= m_hero.Height)) {
                        return false;
                    }
                }

                // Targets already in m_attackTargetList skip the range check and only need a clear
                // line.
                if (m_attackTargetList.Contains(aTarget))
                {
                    return CheckRaycastTarget(aTarget, dist);
                }

                // Starting an attack needs the range times AttackBeginRangeRatio; an attack
                // already running uses the full range. For example, a range of 10 with a ratio of
                // 0.8 means starting within 8 and continuing up to 10.
                float fAttackRange = HeroReal.TotalAttackRangeRatio;
                if(!m_isAttacking)
                {
                    // 攻撃開始可能範囲
                    fAttackRange *= HeroReal.HeroRecordLink.AttackBeginRangeRatio;
                }
                if (dist <= fAttackRange + Mathf.Epsilon) {
                    return CheckRaycastTarget(aTarget, dist);
                }
            }
        }
        return false;

    }

    /// <summary>
    /// 指定した対象に向かってレイを飛ばして移動を防ぐ壁、自分、他プレイヤーが含まれていないならtrue
    /// </summary>
    /// <param name="aTarget">対象のオブジェクト</param>
    /// <param name="aRange">選択可能範囲</param>
    /// <returns></returns>
    public bool CheckRaycastTarget(AcBattleObject aTarget, float aRange)
    {
        // Passes the hero, the target and the distance to the shared raycast check on the default
        // layer.
        return AcBattleUtility.CheckRaycastTarget(m_hero, aTarget, aRange, LAYER_ID_DEFAULT);
    }

    /// <summary>
    /// ダッシュ攻撃を行うか
    /// </summary>
    /// <returns></returns>
    bool CheckDashAttack()
    {
        // 攻撃対象 //
        if (m_targetObj != null) {
            // A dash attack needs: a dashing hero, a living enemy player as the target, no pending
            // special attack, and no requested card slot.
            if (m_hero.IsDashing() &&
                    Hero.GroupId != m_targetObj.GroupId && 
                    m_targetObj.Type == battle.TARGET_TYPE.PLAYER && m_targetObj.Hp > 0 && !m_trgSpecialAttack && m_requestCardSlot <= 0)
            {
                if (!CheckDashAttackThreshhold()) return false;

                var dist = Vector3.Distance(m_targetObj.trans.position, m_hero.trans.position);

                var range = HeroReal.HeroRecordLink.DashAttackRange;
                if (dist <= range + Mathf.Epsilon) {
                    // ターゲットに射線が通っているか
                    Vector3 v0 = m_hero.HeroAnimation.HeadTransform.position;
                    // The line of sight runs from the hero's head to the target's mid height.
                    Vector3 v1 = m_targetObj.trans.position;
                    v1.y += m_targetObj.Height * 0.5f;
                    Vector3 vRay = v1 - v0;
                    int layerMask = 1 << LAYER_ID_DEFAULT;
                    // Any hit on the default layer along that line blocks the dash attack.
                    if (!Physics.Raycast(v0, vRay.normalized, vRay.magnitude,
                            layerMask)) {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    #endregion
}
