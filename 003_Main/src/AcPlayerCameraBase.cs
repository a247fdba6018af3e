/*
 * Drives a follow camera that places a Pivot around Target from a hero camera record: offsets,
 * look point, FOV and interpolation rates. SetCameraParam installs a record and derives the mode
 * from its reset value. Each frame, FollowTarget spends drag roll speed, then either follows a
 * Maya-converted animation or eases distance, direction, pivot rotation and FOV toward the record.
 * m_TargetRotation is the root heading, m_offsetRotation the offset's direction, and
 * m_CurrentRotation their eased product. Nothing moves until both a target and a record are set.
 * Shakes are added as components and tracked for removal.
 */
using Reaktion;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// プレイヤーカメラのベースクラス.
/// プレイヤーカメラの基本挙動を定義.
/// 個々の演出は継承先に書いてください
/// </summary>
[ExecuteInEditMode]
public class AcPlayerCameraBase : AcLateUpdateCamera
{
    /// <summary>モード.</summary>
    protected enum Mode
    {
        /// <summary>ドラッグで回頭可能な通常カメラモード.</summary>
        Normal = 0,
        /// <summary>ドラッグで回頭不可能な追従モード.</summary>
        Follow,
        /// <summary>ドラッグで回頭不可能な固定モード.</summary>
        Fix,
        /// <summary>ドラッグで回頭不可能な固定ドラッグモード.</summary>
        FixDrag,
        /// <summary>ドラッグで回頭は不可だが一時的に回頭可能なカメラモード.</summary>
        HalfFix,
        /// <summary>アニメーションを再生するモード.</summary>
        Animation,
    }

    /// <summary>ブレ動作.</summary>
    [SerializeField]
    protected JitterMotion m_shaker;
    /// <summary>軸.</summary>
    [SerializeField]
    protected Transform m_Axis;
    /// <summary>カメラアニメーション変換用.</summary>
    [SerializeField]
    protected MayaCameraConverter m_mayaCameraConverter;
    /// <summary>アニメーションの親.</summary>
    [SerializeField]
    protected Transform m_AnimTrans;

    /// <summary>ドラッグ中か.</summary>
    protected bool m_isDragging;
    /// <summary>真下付近にカメラがいる時フリップダウンして回転.</summary>
    protected bool m_trgFlipDown;
    /// <summary>カメラの回転速度.</summary>
    protected float m_rollSpeed;
    /// <summary>回転慣性.</summary>
    [SerializeField]
    protected float m_RollAccel = 0.25f;
    /// <summary>回転の遅延.</summary>
    [SerializeField]
    protected float m_RollInter = 5.0f;
    /// <summary>AC7ではないカメラ用のNear.</summary>
    [SerializeField]
    protected float m_AnimationClippingPlaneNear = 0.1f;
    /// <summary>AC7ではないカメラ用のFar.</summary>
    [SerializeField]
    protected float m_AnimationClippingPlaneFar = 1500.0f;
    /// <summary>カメラのデータを入れるコンテナ.</summary>
    protected AcMasterDataHeroCameraRecord m_cameraParam;

    #region CameraParam
    /// <summary>対象の位置.</summary>
    protected Vector3 m_targetPosition = Vector3.zero;
    /// <summary>マスターデータを使用して作られたオフセット.</summary>
    protected Quaternion m_offsetRotation = Quaternion.identity;
    /// <summary>ルート回転.</summary>
    protected Quaternion m_TargetRotation = Quaternion.identity;
    /// <summary>現在の回転.</summary>
    protected Quaternion m_CurrentRotation = Quaternion.identity;
    #endregion //CameraParam

    /// <summary>データのコンテナ.</summary>
    protected AcMasterDataHeroCameraRecord m_normalCameraParam;
    /// <summary>追加したカメラパラメータのコンテナ.</summary>
    private List<AcCameraShake> m_cameraShakeList = new List<AcCameraShake>();

    /// <summary>モード.</summary>
    protected Mode m_mode;
    /// <summary>アニメーションのラストで補完するか.</summary>
    protected bool m_isAnimationLastPos;

    #region Animation
    /// <summary>マヤカメラのアニメーションコンバートをして動かしているか.</summary>
    private bool m_isMayaCameraAnimation;
    #endregion //Animation

    /// <summary>プレ回転.</summary>
    private Quaternion m_preTargetRotation = Quaternion.identity;

    /// <summary>前のパラメータ.</summary>
    private AcMasterDataHeroCameraRecord m_preCameraParam;

    #region Animation
    /// <summary>プレイアニメーション(倍速のため).</summary>
    private AcBattleHeroControl m_targetHeroControl;
    /// <summary>プレイアニメーション(倍速のため).</summary>
    private AnimationState m_playingAnimationState;
    /// <summary>更新するときに時間を取得するか(カメラ).</summary>
    private bool m_isUpdateTimeScale;     
    /// <summary>前の時間(補完中に深緑を使用するのを省くため).</summary>
    private float m_lastTimeScale = 1.0f; 
    #endregion //Animation

    /// <summary>準備していたジターのデフォルトの減衰.</summary>
    private float m_shakerDefaultDecay;
    /// <summary>準備していたジターのデフォルトの強度.</summary>
    private float m_shakerDefaultIntencity;

    /// <summary>ターゲット回頭値(ラープ用のデータ).</summary>
    public Quaternion GetTargetRotation()
    {
        return m_TargetRotation;
    }

    /// <summary>ターゲット回頭値を設定(ラープ用のデータ).</summary>
    public void SetTargetRotation(Quaternion aRot)
    {
        m_TargetRotation = aRot;
    }

    /// <summary>補完の時間取得.</summary>
    public float GetPosInt()
    {
        if (m_cameraParam == null)
        {
            return 1.0f;
        }

        return m_cameraParam.InterPos;
    }

    /// <summary>アニメーションのトランスフォーム.</summary>
    public Transform AnimationTransform
    {
        get { return m_AnimTrans; }
    }

    /// <summary>カメラパラメータのコンテナ取得.</summary>
    public AcMasterDataHeroCameraRecord GetCameraParam()
    {
        return m_cameraParam;
    }

    /// <summary>クリッピング距離.</summary>
    protected float m_OriginalClippingPlaneNear;
    /// <summary>潰す距離.</summary>
    protected float m_OriginalClippingPlaneFar;

    /// <summary>コンテナ設定.</summary>
    public virtual void SetCameraParam(AcMasterDataHeroCameraRecord aRecord)
    {
        // Leaves a running Maya camera animation first, so its axis flip and time-scale tracking
        // do not carry over into the new record.
        if (m_isMayaCameraAnimation)
        {
            ExitCameraAnimation();
        }

        AcMasterDataHeroCameraRecord buff = m_cameraParam;
        m_cameraParam = aRecord;
        // Snaps the camera only when no record was set before; later records are eased into by
        // FollowTarget. A null aRecord leaves the mode and shaker values as they were.
        if (buff == null)
        {
            ResetPos();
        }

        if (m_cameraParam != null)
        {
            m_mode = ConvertCameraResetToMode(m_cameraParam.reset);
        }

        if (m_mode != Mode.Animation)
        {
            m_isAnimationLastPos = false;
        }

        if (aRecord != null)
        {
            m_shaker.positionFrequency = aRecord.ShakePosFreq;
            m_shaker.positionAmount = aRecord.ShakePosAmount;
            m_shaker.rotationFrequency = aRecord.ShakeRotFreq;
            m_shaker.rotationAmount = aRecord.ShakeRotAmount;
        }

        // Remembers the replaced record and the target's current rotation. RevertPreCameraParam
        // reapplies that record, and the Transform overload of SetAnimationLastPos restores the
        // rotation. Reverting twice swaps: after A then B, reverting sets A and remembers B.
        m_preCameraParam = buff;
        m_preTargetRotation = Target == null ? Quaternion.identity : Target.rotation;
    }

    /// <summary>追従して動く処理.</summary>
    protected override void FollowTarget()
    {
        float dt = AcGameTimer.System.unscaledDeltaTime;

        // Nothing moves when unscaled delta time is zero or negative; roll speed and the flip
        // trigger wait for the next frame in which time passes.
        if (dt <= 0.0f)
        {
            return;
        }

        // Targetがない時か、カメラデータがないときはリターン.
        if (Target == null)
        {
            return;
        }
        if (m_cameraParam == null)
        {
            return;
        }

        // In Animation mode, until a last pose is taken, the root rotation copies the target's
        // rotation directly instead of being eased.
        if (m_mode == Mode.Animation && !m_isAnimationLastPos)
        {
            m_TargetRotation = Target.rotation;
        }

        // The look offset is added in world space and is not rotated with the target.
        m_targetPosition = Target.position + new Vector3(m_cameraParam.look_x, m_cameraParam.look_y, m_cameraParam.look_z);

        // 回頭可能ならカメラ情報を更新.
        if (CanDrag())
        {
            // 真下付近にカメラがいるなら上180にして回転を無くし、
            if (m_trgFlipDown)
            {
                // これから行われる回転を無にして.
                m_TargetRotation = m_TargetRotation * Quaternion.AngleAxis(178, Vector3.up);
                // A flip-down turns the root 178 degrees about up and drops the roll speed. It
                // then rebuilds the current rotation and the pivot rotation directly, so the turn
                // is not interpolated.
                m_rollSpeed = 0.0f;

                // pivotの位置を更新する.
                m_CurrentRotation = m_TargetRotation * m_offsetRotation;

                Vector3 targetpos = new Vector3(m_cameraParam.look_x - m_cameraParam.OffsetX, m_cameraParam.look_y - m_cameraParam.OffsetY, m_cameraParam.look_z - m_cameraParam.OffsetZ);
                targetpos.Normalize();
                Pivot.rotation = m_TargetRotation * Quaternion.LookRotation(targetpos);
            }

            // CalcInterpolation yields what remains of m_rollSpeed after this frame's decay at
            // rate m_RollInter, and the difference is applied as degrees of yaw. Pre-multiplying
            // turns around world up, and applying the same rotation to root, current rotation and
            // pivot keeps the three aligned.
            float buffInter = AcGameUtility.CalcInterpolation(m_rollSpeed, 0.0f, m_RollInter, dt);
            Quaternion rot = Quaternion.AngleAxis(m_rollSpeed - buffInter, Vector3.up);
            m_TargetRotation = rot * m_TargetRotation;
            m_CurrentRotation = rot * m_CurrentRotation;
            Pivot.rotation = rot * Pivot.rotation;
            m_rollSpeed = buffInter;
        }
        else
        {
            // Modes that cannot be dragged drop the accumulated speed, so it does not resume when
            // dragging becomes possible again.
            m_rollSpeed = 0;
        }
        // The flip trigger lasts one frame and is cleared whether or not it was used.
        m_trgFlipDown = false;

        //--- カメラの移動 ---//
        switch (m_mode)
        {
            case Mode.Animation:
            {
                // Animation mode uses its own clip planes (serialized, with defaults 0.1 and
                // 1500); the other modes restore the planes captured in Awake.
                m_Camera.nearClipPlane = m_AnimationClippingPlaneNear;
                m_Camera.farClipPlane = m_AnimationClippingPlaneFar;
               
                // 最後空気読みにしているときは、最後のところにいっぱつ補完しない.
                if (!m_isAnimationLastPos)
                {
                    // カメラのオフセット回転を補完.
                    m_offsetRotation = AcGameUtility.CalcInterpolation(m_offsetRotation, Quaternion.identity, m_cameraParam.InterPos, dt); // InterPos
                
                    // カメラの姿勢を補完.
                    Pivot.localPosition = AcGameUtility.CalcInterpolation(Pivot.localPosition, Vector3.zero, m_cameraParam.InterPos, dt);
                    // The offset rotation and pivot local position ease toward identity and zero
                    // at rate InterPos, and the pivot rotation eases toward the root rotation at
                    // rate InterTarget, so the camera settles on the animated root.
                    Quaternion beforerot = Pivot.rotation;
                    Quaternion aftterrot = m_TargetRotation;
                    Pivot.rotation = AcGameUtility.CalcInterpolation(beforerot, aftterrot, m_cameraParam.InterTarget, dt); // InterTarget
                    // 回転補完はFollow内に書く.
                    // Follow補完を書く必要がない項目は継承先で上書きすることを推奨.

                    UpdateConvertedCameraAnimation();

                    // The camera clip's playback speed follows the hero's local time scale and is
                    // written only when that scale has changed.
                    if (m_isUpdateTimeScale && m_lastTimeScale != m_targetHeroControl.Hero.localTimeScale)
                    {
                        m_playingAnimationState.speed = m_targetHeroControl.Hero.localTimeScale;
                        m_lastTimeScale = m_targetHeroControl.Hero.localTimeScale;
                    }
                }
                
                break;
            }

            default:
            {
                // Non-animation modes restore the clip planes captured in Awake.
                m_Camera.nearClipPlane = m_OriginalClippingPlaneNear;
                m_Camera.farClipPlane = m_OriginalClippingPlaneFar;
                // カメラの姿勢を補完
                float beforePos;
                float afterPos;
                // 離れていく距離の場合はある程度のAFが必要なので、ラープ
                beforePos = Pivot.localPosition.magnitude;
                // Distance and direction are eased separately: distance toward the offset length
                // at InterPos, direction toward root times offset direction at InterTarget.
                // Example: offset (0, 3, -4) gives a target distance of 5 and an offset direction
                // of (0, 0.6, -0.8).
                afterPos = new Vector3(m_cameraParam.OffsetX, m_cameraParam.OffsetY, m_cameraParam.OffsetZ).magnitude;
                Quaternion buff = Quaternion.LookRotation(new Vector3(m_cameraParam.OffsetX, m_cameraParam.OffsetY, m_cameraParam.OffsetZ).normalized);
                m_offsetRotation = buff;

                float buffPos = AcGameUtility.CalcInterpolation(beforePos, afterPos, m_cameraParam.InterPos, dt);

                // カメラの姿勢を補完(Updateに移行)
                m_CurrentRotation = AcGameUtility.CalcInterpolation(m_CurrentRotation, m_TargetRotation * m_offsetRotation, m_cameraParam.InterTarget, dt);
                // The pivot sits along the eased direction at the eased distance, so swinging
                // around the target keeps the radius instead of cutting through it.
                Vector3 buffPos2 = m_CurrentRotation * Vector3.forward * buffPos;
                Pivot.localPosition = buffPos2;

                Quaternion beforerot = Pivot.rotation;
                // The pivot faces along look minus offset, turned by the root rotation. With look
                // (0, 1, 0) and offset (0, 3, -4) that is (0, -2, 4): down and forward toward the
                // look point.
                Vector3 beforepos = new Vector3(m_cameraParam.look_x - m_cameraParam.OffsetX, m_cameraParam.look_y - m_cameraParam.OffsetY, m_cameraParam.look_z - m_cameraParam.OffsetZ);

                beforepos.Normalize();
                // ターゲットの回転を有効にした回転(ターゲットキャンセルしてあげて回す).
                Quaternion aftterrot = m_TargetRotation * Quaternion.LookRotation(beforepos);

                Pivot.rotation = AcGameUtility.CalcInterpolation(beforerot, aftterrot, m_cameraParam.InterTarget, dt); // InterTarget

                // FOVを補完
                UpdateFov(dt);
                break;
            }
        }
    }

    /// <summary>ターゲットセット.</summary>
    public override void SetTarget(Transform newTransform)
    {
        // Only the first assignment, from no target to a target, snaps the camera; switching
        // between targets is eased through FollowTarget.
        Transform oldTransform = Target;

        base.SetTarget(newTransform);

        // 最初にターゲットがセットされてきた場合、リセットをする.
        if (oldTransform == null && newTransform != null)
        {
            ResetPos();
        }
    }

    /// <summary>リセット.</summary>
    public void ResetPos()
    {
        // Without a record nothing is reset. Otherwise the root, offset and current rotations and
        // the pivot pose are set directly, skipping interpolation; a zero offset falls back to an
        // identity offset rotation.
        if (m_cameraParam != null)
        {
            m_TargetRotation = Target == null ? Quaternion.identity : Target.rotation;
            Vector3 offset = new Vector3(m_cameraParam.OffsetX, m_cameraParam.OffsetY, m_cameraParam.OffsetZ);

            Vector3 normal = offset.normalized;
            m_offsetRotation = normal.magnitude > Mathf.Epsilon
                ? Quaternion.LookRotation(normal)
                : Quaternion.identity;

            m_CurrentRotation = m_TargetRotation * m_offsetRotation;

            // The pivot is placed at the full offset turned by the target's rotation, which is
            // where FollowTarget's default mode converges.
            Pivot.localPosition = m_TargetRotation * new Vector3(m_cameraParam.OffsetX, m_cameraParam.OffsetY, m_cameraParam.OffsetZ);

            Vector3 buff = new Vector3(m_cameraParam.look_x - m_cameraParam.OffsetX, m_cameraParam.look_y - m_cameraParam.OffsetY, m_cameraParam.look_z - m_cameraParam.OffsetZ);
            buff.Normalize();
            // ターゲットの回転を有効にした回転(ターゲットキャンセルしてあげて回す).
            Pivot.rotation = m_TargetRotation * Quaternion.LookRotation(buff);
        }
    }

    /// <summary>FOV補完.</summary>
    private void UpdateFov(float dt)
    {
        // Eases the field of view toward the record's FovAngle at rate InterFov. It is called only
        // outside Animation mode, where the Maya converter sets the FOV instead.
        cam.fieldOfView = AcGameUtility.CalcInterpolation(cam.fieldOfView, m_cameraParam.FovAngle, m_cameraParam.InterFov, dt);
    }

    /// <summary>カメラのタイプを変換.</summary>
    protected Mode ConvertCameraResetToMode(int aResetType)
    {
        // Maps the record's reset number to a mode. Unlisted numbers become Normal, and 15 gives
        // HalfFix only when the auto-reset option is on.
        switch (aResetType)
        {
            case 0:
                return Mode.Normal;

            case 1:
            case 2:
            case 6:
            case 7:
            case 17:
                return Mode.Follow;

            case 3:
            case 4:
            case 5:
            case 8:
            case 9:
            case 10:
            case 13:
            case 14:
            case 16:
            case 18:
                return Mode.Fix;

            case 11:
                return Mode.Animation;

            case 12:
                return Mode.FixDrag;

            case 15:
                return AcConfigParam.IsCameraAutoReset ? Mode.HalfFix : Mode.Normal;

            default:
                return Mode.Normal;
        }
    }

    /// <summary>カメラのドラッグ出来るかの是非.</summary>
    protected bool CanDrag()
    {
        // Normal always allows dragging, FixDrag only while no stick input is reported, and
        // HalfFix only while a drag is in progress; Follow, Fix and Animation never allow it.
        if (m_mode == Mode.Normal)
        {
            return true;
        }

        if (m_mode == Mode.FixDrag)
        {
            if (AcBattleController.IsInputStick() == false)
            {
                return true;
            }
        }

        if (m_mode == Mode.HalfFix)
        {
            if (m_isDragging == true)
            {
                return true;
            }
        }

        return false;
    }

    #region Maya
    /// <summary>カメラアニメーション更新.</summary>
    private void UpdateConvertedCameraAnimation()
    {
        // マヤのアニメーションを変換していない場合.
        if (!m_isMayaCameraAnimation)
        {
            // マヤのアニメーションデータに変換できているか.
            if (m_mayaCameraConverter.IsConverted())
            {
                // Until the converter reports converted data the method returns and no animation
                // is applied. On the first converted frame the axis is turned 180 degrees about up
                // once; ExitCameraAnimation undoes this, and the SetAnimationLastPos overloads
                // compensate for it.
                m_Axis.transform.localRotation = Quaternion.Euler(0, 180, 0);
                m_isMayaCameraAnimation = true;
            }
            // まだデータに変換されていないなら、抜ける.
            else
            {
                return;
            }
        }

        // Each frame the converter's parameters are applied, its FOV replaces the camera's, and
        // its scale is forced back to one.
        m_mayaCameraConverter.UpdateParam();
        cam.fieldOfView = m_mayaCameraConverter.Fov;

        m_mayaCameraConverter.transform.localScale = Vector3.one;
    }
    #endregion //Maya

    /// <summary>ヒット時に(現在は近距離インパクト)呼び出す.</summary>
    public void PlayHit()
    {
        m_shaker.hitZoom = true;
    }

    /// <summary>ダメを受けた時",.</summary>
    public void PlayDamage()
    {
        m_shaker.damageShake = true;
    }

    /// <summary>視線方向から見る(遅れてくる).</summary>
    public void LookDir(ref Vector3 aDir)
    {
        // ドラッグ出来るときは、カメラの操作できる.
        if (CanDrag())
        {
            // While the player can drag, the player owns the heading and the look direction is
            // ignored.
            return;
        }

        Quaternion buff = Quaternion.LookRotation(aDir, Vector3.up);
        float tmp = Singleton<AcBattleParam>.Instance.CAMERA_HERO_LOOK_ROTATION_INTER;
        float dt = AcGameTimer.System.unscaledDeltaTime;

        // Eases the root rotation toward aDir, with world up kept as up, at the battle parameter's
        // look rate, so repeated calls turn it gradually; aDir is read but not changed.
        m_TargetRotation = AcGameUtility.CalcInterpolation(m_TargetRotation, buff, tmp, dt);
    }

    /// <summary>アニメーション終了時に空気を読む(問題点は、元々の位置に戻ってしまう(空気を読む)＆戻る時間が無いとなぜかジタバタする).</summary>
    public void SetAnimationLastPos(Vector3 aPos, Quaternion aRot)
    {
        // Puts the pivot at the animation's final world pose and marks the last pose as taken.
        // From then on, Animation mode stops easing the pivot and FollowTarget stops copying the
        // target rotation. During a Maya animation the pivot gets an extra 180-degree yaw against
        // the axis flip.
        Pivot.position = aPos;
        Pivot.rotation = aRot;

        if (m_isMayaCameraAnimation)
        {
            Pivot.transform.Rotate(new Vector3(0, 180, 0));
        }
        
        Vector3 pos = Pivot.localPosition;
        pos.Normalize();
        // The current rotation is rebuilt from the pivot's local direction, so default-mode easing
        // starts from where the animation left off.
        m_CurrentRotation = Quaternion.LookRotation(pos);

        m_isAnimationLastPos = true;
    }

    /// <summary>アニメーション終了時に空気を読む(Transformから読み込み).</summary>
    public void SetAnimationLastPos(Transform aTrans)
    {
        if (m_isMayaCameraAnimation)
        {
            // Rotates the passed transform itself by -180 degrees before copying it, so the
            // caller's transform is changed.
            aTrans.Rotate(new Vector3(0, -180, 0));
        }

        Pivot.position = aTrans.position;
        Pivot.rotation = aTrans.rotation;

        // Normalizeで使用.
        Vector3 pos = Pivot.localPosition;
        pos.Normalize();
        // A pivot at the local origin has no direction, so identity is used.
        m_CurrentRotation = pos != Vector3.zero ? Quaternion.LookRotation(pos) : Quaternion.identity;

        m_isAnimationLastPos = true;
        // Unlike the other overload, this one returns the root rotation to the value saved at the
        // last SetCameraParam and drops any roll speed.
        m_TargetRotation = m_preTargetRotation;
        m_rollSpeed = 0;
    }

    /// <summary>カメラを回転させる.</summary>
    public void RotateCamera(float aRot)
    {
        // Only Normal and Follow accept rotation. Post-multiplying turns around the root's own up,
        // and Follow becomes Normal so the new heading is kept and dragging is allowed.
        if (m_mode == Mode.Normal || m_mode == Mode.Follow)
        {
            m_TargetRotation *= Quaternion.AngleAxis(aRot, Vector3.up);
            m_mode = Mode.Normal;
        }
    }

    /// <summary>カメラアニメーションの再生.</summary>
    public void PlayCameraAnimation(AcBattleHeroControl aTargetHeroControl, Animation aPlayingAnimation, string aClipName)
    {
        // Clears the last-pose flag so Animation mode eases the pivot again.
        m_isAnimationLastPos = false;
        SetAnimationTimeSclae(aTargetHeroControl, aPlayingAnimation, aClipName);
    }

    /// <summary>カメラの監視時間をセットする.</summary>
    private void SetAnimationTimeSclae(AcBattleHeroControl aTargetHeroControl, Animation aPlayingAnimation, string aClipName)
    {
        // Any missing argument clears the time-scale tracking. Otherwise the named clip's state is
        // taken and its speed is set at once to the hero's local time scale, which FollowTarget
        // keeps in step afterwards.
        if (aTargetHeroControl == null || aPlayingAnimation == null || string.IsNullOrEmpty(aClipName))
        {
            m_targetHeroControl = null;
            m_playingAnimationState = null;
            m_isUpdateTimeScale = false;
            m_lastTimeScale = 1.0f;
        }
        else
        {
            m_targetHeroControl = aTargetHeroControl;
            m_playingAnimationState = aPlayingAnimation[aClipName];

            m_isUpdateTimeScale = true;
            m_lastTimeScale = m_targetHeroControl.Hero.localTimeScale;
            m_playingAnimationState.speed = m_lastTimeScale;
        }
    }

    /// <summary>カメラのアニメーション終了.</summary>
    public void ExitCameraAnimation()
    {
        // Undoes the axis flip, resets the converter and stops time-scale tracking, so
        // UpdateConvertedCameraAnimation waits for freshly converted data next time.
        m_Axis.transform.localRotation = Quaternion.identity;
        m_mayaCameraConverter.Reset();
        m_isMayaCameraAnimation = false;
        SetAnimationTimeSclae(null, null, string.Empty);
    }

    /// <summary>対象の方向へ即座に向く.</summary>
    public void LookAtTargetPlayerCameraImmediate(Transform aTarget)
    {
        if (aTarget == null)
        {
            return;
        }

        // Turns the followed object itself, not the camera, to face aTarget on the horizontal
        // plane at its own height, then snaps the camera behind it with ResetPos.
        Target.transform.LookAt(new Vector3(aTarget.position.x, Target.transform.position.y, aTarget.position.z)); 
        ResetPos();
    }

    /// <summary>前のやつに設定.</summary>
    public void RevertPreCameraParam()
    {
        // Reapplies the record replaced by the last SetCameraParam, which may be null.
        SetCameraParam(m_preCameraParam);
    }

    /// <summary>ブレ情報(外からデータをいじるために、博打).</summary>
    public JitterMotion GetJitterMotion()
    {
        // Returns the shaker itself, so callers' changes act directly on this camera's shake;
        // RevertCameraJitterMotionShakeDefaultParam restores decay and intensity.
        return m_shaker;
    }

    /// <summary>カメラの振動機能を初期値に戻す.</summary>
    public void RevertCameraJitterMotionShakeDefaultParam()
    {
        // Restores the values captured in Awake.
        m_shaker.shakeDecay = m_shakerDefaultDecay;
        m_shaker.coefShakeIntensity = m_shakerDefaultIntencity;
    }

    /// <summary>カメラを振動させる.</summary>
    public void PlayCameraShake(float aDelay, float aDuration, float aFadeOutDuration, float aPower, bool aIsAutoDeath)
    {
        // Each shake is a new component on the shaker's GameObject, tracked in the list so it can
        // be destroyed on its own or together with the rest.
        AcCameraShake cameraShake = m_shaker.gameObject.AddComponent<AcCameraShake>();
        cameraShake.Play(aDelay, aDuration, aFadeOutDuration, aPower, aIsAutoDeath);

        m_cameraShakeList.Add(cameraShake);
    }

    /// <summary>カメラを設定したものだけ削除.</summary>
    public void DestroyCameraShake(AcCameraShake aCameraShake)
    {
        if (LcUtility.IsNullOrEmptyList<AcCameraShake>(m_cameraShakeList))
        {
            return;
        }

        // Searches from the end and removes and destroys only the first match found; a shake that
        // is not in the list is left alone.
        for (int i = m_cameraShakeList.Count - 1; 0 <= i; --i)
        {
            AcCameraShake chechShake = m_cameraShakeList[i];
            if (m_cameraShakeList[i] == aCameraShake)
            {
                m_cameraShakeList.RemoveAt(i);
                Destroy(chechShake);
                break;
            }
        }
    }

    /// <summary>カメラの振動をすべて削除.</summary>
    public void DestroyCameraShakeAll()
    {
        if (LcUtility.IsNullOrEmptyList<AcCameraShake>(m_cameraShakeList))
        {
            return;
        }
        
        // Removing from the end keeps the remaining indices valid. After every shake is destroyed,
        // the shaker's decay and intensity return to their Awake values; with an empty list the
        // method returns before that restore.
        for (int i = m_cameraShakeList.Count - 1; 0 <= i; --i)
        {
            AcCameraShake chechShake = m_cameraShakeList[i];
            m_cameraShakeList.RemoveAt(i);
            Destroy(chechShake);
        }

        m_cameraShakeList.Clear();
        RevertCameraJitterMotionShakeDefaultParam();
    }

    /// <summary>マヤカメラのアニメーションが流れているか.</summary>
    public bool IsMayaCameraAnimation()
    {
        // Reports a Maya animation only in Animation mode, even if the flag is still set after the
        // mode has changed.
        if (m_mode != Mode.Animation)
        {
            return false;
        }
        return m_isMayaCameraAnimation;
    }

    /// <summary>カメラオプション説明を適応.</summary>
    protected override void Awake()
    {
        // Captures the shaker defaults and the camera's clip planes after base setup;
        // non-animation modes restore these planes every frame.
        base.Awake();
        m_shakerDefaultDecay = m_shaker.shakeDecay;
        m_shakerDefaultIntencity = m_shaker.coefShakeIntensity;

        m_OriginalClippingPlaneNear = m_Camera.nearClipPlane;
        m_OriginalClippingPlaneFar = m_Camera.farClipPlane;
    }

    /// <summary>カメラを有効化.</summary>
    protected virtual void OnEnable()
    {
        // Re-enabling turns the shaker back on and rebuilds the rotation state from the record and
        // the pivot's current pose, so easing resumes from where the pivot actually is.
        m_shaker.enabled = true;

        // コンテナが入っている状態で、再開した場合はオフセットを計算しなおす.
        if (m_cameraParam != null)
        {
            Vector3 offsetBuff = new Vector3(m_cameraParam.OffsetX, m_cameraParam.OffsetY, m_cameraParam.OffsetZ);
            // The offset direction is recomputed from the record's offsets.
            m_offsetRotation = Quaternion.LookRotation(offsetBuff.normalized);
        }

        // ターゲット回頭も計算しなおす.
        if (Pivot != null)
        {
            // Normalizeで使用.
            Vector3 pos = Pivot.localPosition.normalized;
            m_CurrentRotation = pos.magnitude > Mathf.Epsilon
                ? Quaternion.LookRotation(pos)
                : Quaternion.identity;

            // このカメラが追従するターゲットがnull.
            if (Target == null)
            {
                Vector3 normalUp = Pivot.up;
                Vector3 normalFwd = Pivot.forward;
                // With no target, the heading comes from the pivot: whichever of its up and
                // forward axes is closer to horizontal is flattened to y = 0 and used as yaw.
                // Pitched 80 degrees down, forward has y of about -0.98 and up about 0.17, so up
                // is chosen.
                Vector3 normal = Mathf.Abs(normalUp.y) < Mathf.Abs(normalFwd.y) ? normalUp : normalFwd;
                normal.y = 0.0f;
                normal.Normalize();
                m_TargetRotation = Quaternion.LookRotation(normal);
            }
            // このカメラが追従するターゲットがnull以外.
            else
            {
                m_TargetRotation = Target.rotation;
            }
        }
    }

    /// <summary>カメラを無効化.</summary>
    private void OnDisable()
    {
        // Disabling the camera also stops the shaker; OnEnable turns it back on.
        m_shaker.enabled = false;
    }
}
