/*
 * Receives animation and custom events for a land object. On start it registers itself with the
 * AcBattleHeroAnimation found under it, and keeps the AcStageLand and the "flag" child. Effect
 * events spawn effects through AcBattleFactory relative to a camera transform or to this object.
 * Sounds and voices play at this object's position, and several callbacks do nothing or only log.
 * The "fx_key_break" effect only arms a step machine; Update then waits, hides the flag, spawns
 * the effect tinted with old and new group colours, and pauses the land animator for the invisible
 * duration.
 */
using UnityEngine;

/// <summary>
/// 陣地のイベント受信クラス
/// </summary>
public class AcStageLandEventReceiver : LcMonoBehaviour, AiBattleHeroAnimationEventReceiver, AiBattleHeroCustomEventReceiver
{
    private AcBattleHeroAnimation m_battleHeroAnimationLink;
    private AcStageLand m_stageLandLink;
    /// <summary>
    /// True from the moment SendEffect receives fx_key_break until Update reaches step 3. A new
    /// fx_key_break while one is running restarts from step 0 with fresh timers.
    /// </summary>
    private bool m_isEmitKeyBreak;
    /// <summary>
    /// Remaining invisible time, counted down in step 2. A value of zero or less means the flag is
    /// never hidden and the animator never paused.
    /// </summary>
    private float m_elapsedTimeKeyBreak;
    /// <summary>
    /// Remaining wait before the effect spawns, counted down in step 0 with the game timer.
    /// </summary>
    private float m_delayKeyBreak;
    private GameObject m_goFlag;
    /// <summary>
    /// Key-break steps: 0 waits out the delay and, with a positive duration, hides the flag. 1
    /// emits and tints the effect. 2 waits out the duration, then re-enables the animator and shows
    /// the flag. 3 ends the sequence.
    /// </summary>
    private int m_keyBreakStep;
    // ==================================================================
    // private...
    private Transform m_rootEmitter;

    private int m_shaderPropID_Color;
    private int m_shaderPropID_ColorScale;
    private int m_shaderPropID_AddColor;
    private int m_shaderPropID_AddColorScale;

    /// <summary>
    /// Assigned from outside through FxKeyColorLink. Step 1 calls UpdateColor on it, so it must be
    /// set before a key break reaches that step.
    /// </summary>
    private AcStageLandFxKeyColor m_fxKeyColorLink;
    // ==================================================================
    // properties...
    public AcStageLandFxKeyColor FxKeyColorLink { get { return m_fxKeyColorLink; } set { m_fxKeyColorLink = value; } }
    // ==================================================================
    // unity events...
    protected override void _onDestroy()
    {
        m_stageLandLink = null;
        base._onDestroy();
    }

    protected override void _onAwake()
    {
        base._onAwake();

        m_rootEmitter = transform;

        m_shaderPropID_Color = Shader.PropertyToID("_Color");
        m_shaderPropID_ColorScale = Shader.PropertyToID("_ColorScale");
        m_shaderPropID_AddColor = Shader.PropertyToID("_AddColor");
        m_shaderPropID_AddColorScale = Shader.PropertyToID("_AddColorScale");
    }

    protected override void _onStart()
    {
        base._onStart();
        // Both lookups search this object and its children. If the animation is found, its
        // animation events and custom events come back to this receiver.
        m_battleHeroAnimationLink = gameObject.GetComponentInChildren<AcBattleHeroAnimation>();
        if (m_battleHeroAnimationLink != null)
        {
            m_battleHeroAnimationLink.SetEventReciver(this);
            m_battleHeroAnimationLink.SetCustomReceiver(this);
        }
        m_stageLandLink = gameObject.GetComponentInChildren<AcStageLand>();
        // Found by name; this is the object the key-break sequence hides and shows again.
        m_goFlag = LcUtility.GetGameObjectByName(gameObject, "flag");
    }

    private void Update()
    {
        // Example with delay 0.5 and duration 1.0: step 0 counts down 0.5 s of game time and hides
        // the flag. On the next frame, step 1 spawns the effect and disables the animator. Step 2
        // waits 1.0 s before restoring both, and step 3 clears the running flag. Each step change
        // takes effect on the following frame.
        if (m_isEmitKeyBreak)
        {
            switch(m_keyBreakStep)
            {
            case 0:
                m_delayKeyBreak -= AcTimer.GetTimer(TIMER.GAME).deltaTime;
                if (m_delayKeyBreak <= 0.0f)
                {
                    if (0.0f < m_elapsedTimeKeyBreak)
                    {
                        LcUtility.SetIsGameObjectActive(m_goFlag, false);
                    }
                    m_keyBreakStep++;
                }
                break;
            case 1:
                // The effect is placed at this object and gets an AutoDestroyMaterials component
                // if it lacks one. It is tinted before it is registered with AcBattle3dRoot, and
                // the key colour is refreshed in the same frame.
                GameObject goCtrl = AcStageLandFxManager.EmitKeyBreak();
                GameObjectExtensions.GetOrAddComponent<AutoDestroyMaterials>(goCtrl);
                goCtrl.transform.position = TransformLink.position;
                _emitKeyBreak(goCtrl);
                AcBattle3dRoot.Regist(goCtrl, true);
                m_fxKeyColorLink.UpdateColor();

                m_keyBreakStep++;
                // With a positive duration, the land's animator stays disabled until step 2
                // finishes counting.
                if (0.0f < m_elapsedTimeKeyBreak)
                {
                    m_stageLandLink.AnimatorLink.enabled = false;
                }
                else
                {
                    // m_elapsedTimeKeyBreakがマイナスの場合は再生と退避を同時に行うため、透明化を行わない。
                    m_keyBreakStep++;
                }
                break;
            case 2:
                m_elapsedTimeKeyBreak -= AcTimer.GetTimer(TIMER.GAME).deltaTime;
                if (m_elapsedTimeKeyBreak <= 0.0f)
                {
                    // The animator resumes and the flag reappears together, undoing what steps 0
                    // and 1 did.
                    m_stageLandLink.AnimatorLink.enabled = true;
                    LcUtility.SetIsGameObjectActive(m_goFlag, true);
                    m_keyBreakStep++;
                }
                break;
            case 3:
                // This step only ends the sequence; later Updates do nothing until another
                // fx_key_break arrives.
                m_isEmitKeyBreak = false;
                break;
            }
        }
    }

    // ==================================================================
    #region コールバック受け入れメソッド
    /// <summary> アニメーションイベントの攻撃判定 </summary>
    /// <param name="aAtkRate"> ダメージ倍率</param>
    /// <param name="aAttr"> 属性 </param>
    public void SendAttack(float aAtkRate, int aAttr)
    {
    }

    /// <summary> スキルを飛ばす </summary>
    /// <param name="aIndex">スキルの種類</param>
    /// <param name="aAtkRate">ダメージ倍率</param>
    /// <param name="aAttr">属性</param>
    public void SendSkill(int aIndex, float aAtkRate, int aAttr)
    {
    }

    /// <summary> 効果音を鳴らす </summary>
    /// <param name="aName">鳴らす音データのキュー名</param>
    public void SendSE(string aName)
    {
        // Only logs the cue name; this overload plays no sound.
        Debug.Log(aName);
    }

    /// <summary> エフェクトを出す </summary>
    /// <param name="aName">出すエフェクトの名前</param>
    public void SendEffect(string aName)
    {
        // Spawns the named effect at this object's position and rotation with unit scale.
        Singleton<AcBattleFactory>.Instance.CreateEffect(aName, TransformLink.position, TransformLink.rotation, Vector3.one, 1.0f);
    }

    /// <summary> パーティクル位置変更 </summary>
    /// <param name="aName">位置座標の名前</param>
    public void SetEmitterPos(string aName)
    {
        Debug.Log(aName);
    }

    /// <summary> 効果音を出す </summary>
    public void SendSE(Transform aBase, string aName, float aPitch, int aGroupId, ref Vector3 aOffset, bool aIsAttach, uint aFlag)
    {
        // Ignores the base transform, pitch, offset, group and attach settings; the sound plays at
        // this object's position.
        AcAudioManager.PlaySe3D(aName, TransformLink.position, 0.0f, 0.0f, false);
    }

    /// <summary> ボイスを出す </summary>
    public void SendVoice(string aName, int aGroupId, uint aFlag)
    {
        // Plays at this object's position, ignoring group and flags.
        AcAudioManager.PlayVoice3D(aName, TransformLink.position, 0.0f, 0.0f);
    }

    /// <summary> 足音効果音を出す </summary>
    public void SendFootStepSE(Transform aBase, ref Vector3 aOffset)
    {
    }

    /// <summary> エフェクトを出す </summary>
    public void SendEffect(
        Transform aBase,
        string aName, 
        ref Vector3 aOffset, 
        ref Vector3 aOffrot, 
        ref Vector3 aOffscale, 
        float aParticleScale, 
        bool aIsAttach, 
        HeroAttachType aAttachType, 
        uint aFlag, 
        int overrideId)
    {
        // リプレイ時は陣地が存在しないので、カメラをベースにする
        Transform trnBase = null;

        // Only a base named exactly "Camera" is used as the effect base. Any other base, or null,
        // falls back to this object's transform.
        if ((aBase != null) && (aBase.name == "Camera"))
        {
            trnBase = aBase;
        }
        else
        {
            trnBase = m_rootEmitter;
        }

        // fx_key_break is not spawned here. This branch only loads the delay and duration from
        // AcStageLandFxManager and arms the step machine, so the offsets and attach arguments go
        // unused.
        if (aName == "fx_key_break")
        {
            m_delayKeyBreak = AcStageLandFxManager.GetKeyBreakInvisibleDelay();
            m_elapsedTimeKeyBreak = AcStageLandFxManager.GetKeyBreakInvisibleDuration();
            // With no delay and a positive duration, the flag is hidden at once instead of a frame
            // later in step 0.
            if ((0.0f < m_elapsedTimeKeyBreak) && (m_delayKeyBreak <= 0.0f))
            {
                LcUtility.SetIsGameObjectActive(m_goFlag, false);
            }
            m_keyBreakStep = 0;
            m_isEmitKeyBreak = true;
        }
        else
        {
            GameObject outAction;
            switch (aAttachType)
            {
            case HeroAttachType.None:
                {
                    // None: the offset is added in world space without rotation, and the rotation
                    // offset is applied on top of the base's rotation.
                    Quaternion rotSet = trnBase.rotation * Quaternion.Euler(aOffrot);
                    Vector3 vecPos = trnBase.position + aOffset;
                    outAction = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, vecPos, rotSet, aOffscale, aParticleScale);
                }
                break;
            case HeroAttachType.All:
                {
                    // Attached effects get the raw offset and Euler rotation plus aBase, leaving
                    // placement to the factory. Unattached ones are placed once from aBase's world
                    // pose.
                    if (aIsAttach)
                    {//フレーム追従型
                        outAction = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, aOffset, Quaternion.Euler(aOffrot), aOffscale, aParticleScale, aBase, true);
                    }
                    else
                    {//カメラ追従型
                        Quaternion rotSet = aBase.rotation * Quaternion.Euler(aOffrot);
                        Vector3 vecPos = aBase.position + aOffset;
                        outAction = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, vecPos, rotSet, aOffscale, aParticleScale);
                    }
                }
                break;
            case HeroAttachType.Position:
                {
                    // Position: the offset is turned by trnBase's rotation and added at aBase. For
                    // example, offset (0,0,1) with trnBase yawed 90 degrees lands one unit along
                    // +X from aBase.
                    Vector3 vecWorldPos = aBase.position + ((trnBase.rotation * aOffset));
                    Quaternion quatWorldRot = trnBase.rotation * Quaternion.Euler(aOffrot);
                
                    if (aIsAttach)
                    {
                        outAction = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, vecWorldPos, quatWorldRot, aOffscale, aParticleScale, trnBase, false, true);

                        if (outAction != null)
                        {
                            // The attached effect gets an AcAttachPosition that tracks aBase with
                            // the same offset, rotated by trnBase, with IsAutoDisable set.
                            AcAttachPosition cAttach = outAction.GetOrAddComponent<AcAttachPosition>();
                            cAttach.enabled = true;
                            cAttach.RotationTransform = trnBase;
                            cAttach.AttachTransform = aBase;
                            cAttach.OffsetPosition = aOffset;
                            cAttach.IsAutoDisable = true;
                        }
                    }
                    else
                    {
                        outAction = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, vecWorldPos, quatWorldRot, aOffscale, aParticleScale);
                    }
                }
                break;
            case HeroAttachType.LocalPosition:
                {
                    // LocalPosition turns the offset by aBase's own rotation instead, so the
                    // offset follows the attach point's orientation. The effect's rotation still
                    // comes from trnBase.
                    Vector3 vecWorldPos = aBase.position + ((aBase.rotation * aOffset));
                    Quaternion quatWorldRot = trnBase.rotation * Quaternion.Euler(aOffrot);

                    if (aIsAttach)
                    {
                        // The attached variant passes trnBase to the factory and uses aBase as
                        // both the rotation and the attach transform.
                        outAction = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, vecWorldPos, quatWorldRot, aOffscale, aParticleScale, trnBase);

                        if (outAction != null)
                        {
                            AcAttachPosition cAttach = outAction.GetOrAddComponent<AcAttachPosition>();
                            cAttach.enabled = true;
                            cAttach.RotationTransform = aBase;
                            cAttach.AttachTransform = aBase;
                            cAttach.OffsetPosition = aOffset;
                            cAttach.IsAutoDisable = true;
                        }
                    }
                    else
                    {
                        outAction = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, vecWorldPos, quatWorldRot, aOffscale, aParticleScale);
                    }
                }
                break;
            }
        }
    }

    private void _emitKeyBreak(GameObject aGo)
    {
        // A missing effect, land, renderer set or key colour param skips the tint entirely,
        // leaving the effect with its authored colours.
        if (aGo == null)
        {
            return;
        }

        if (m_stageLandLink == null)
        {
            return;
        }

        // Includes inactive children, so parts not yet shown are tinted too.
        Renderer[] aRenderers = aGo.GetComponentsInChildren<Renderer>(true);
        if (LcUtility.IsNullOrEmptyArray(aRenderers))
        {
            return;
        }

        AcStageLandFxKeyColorParam aKeyParam = AcStageLandFxManager.GetKeyBreakColorParam();
        if (aKeyParam == null)
        {
            return;
        }

        // Renderers whose name contains pt_voxel_before take the land's previous group colours,
        // and pt_voxel_after the current group's. Other renderers are left alone, and a name
        // holding both matches "before".
        EGroupId iLastGroupId = (EGroupId)m_stageLandLink.LastGroupId;
        EGroupId iGroupId = (EGroupId)m_stageLandLink.GroupId;

        for (int iRendererIndex = 0; iRendererIndex < aRenderers.Length; iRendererIndex++)
        {
            Renderer aRenderer = aRenderers[iRendererIndex];
            if (aRenderer.gameObject.name.Contains("pt_voxel_before"))
            {
                // Reading materials gives this renderer its own material instances, so the tint
                // does not touch the shared material assets.
                Material[] aMaterials = aRenderer.materials;
                if (LcUtility.IsNullOrEmptyArray(aMaterials))
                {
                    continue;
                }

                for (int iMaterialIndex = 0; iMaterialIndex < aMaterials.Length; iMaterialIndex++)
                {
                    Material aMaterial = aMaterials[iMaterialIndex];

                    // Each property is set only if the shader declares it; the same order is used
                    // for the after-group branch.
                    if (aMaterial.HasProperty(m_shaderPropID_Color))
                    {
                        aMaterial.SetColor(m_shaderPropID_Color, aKeyParam.GetMainColor(iLastGroupId));
                    }
                    if (aMaterial.HasProperty(m_shaderPropID_AddColor))
                    {
                        aMaterial.SetColor(m_shaderPropID_AddColor, aKeyParam.GetAddColor(iLastGroupId));
                    }
                    if (aMaterial.HasProperty(m_shaderPropID_ColorScale))
                    {
                        aMaterial.SetFloat(m_shaderPropID_ColorScale, aKeyParam.GetMainColorScale(iLastGroupId));
                    }
                    if (aMaterial.HasProperty(m_shaderPropID_AddColorScale))
                    {
                        aMaterial.SetFloat(m_shaderPropID_AddColorScale, aKeyParam.GetAddColorScale(iLastGroupId));
                    }
                }
            }
            else if (aRenderer.gameObject.name.Contains("pt_voxel_after"))
            {
                Material[] aMaterials = aRenderer.materials;
                if (LcUtility.IsNullOrEmptyArray(aMaterials))
                {
                    continue;
                }

                for (int iMaterialIndex = 0; iMaterialIndex < aMaterials.Length; iMaterialIndex++)
                {
                    Material aMaterial = aMaterials[iMaterialIndex];

                    if (aMaterial.HasProperty(m_shaderPropID_Color))
                    {
                        aMaterial.SetColor(m_shaderPropID_Color, aKeyParam.GetMainColor(iGroupId));
                    }
                    if (aMaterial.HasProperty(m_shaderPropID_AddColor))
                    {
                        aMaterial.SetColor(m_shaderPropID_AddColor, aKeyParam.GetAddColor(iGroupId));
                    }
                    if (aMaterial.HasProperty(m_shaderPropID_ColorScale))
                    {
                        aMaterial.SetFloat(m_shaderPropID_ColorScale, aKeyParam.GetMainColorScale(iGroupId));
                    }
                    if (aMaterial.HasProperty(m_shaderPropID_AddColorScale))
                    {
                        aMaterial.SetFloat(m_shaderPropID_AddColorScale, aKeyParam.GetAddColorScale(iGroupId));
                    }
                }
            }
        }
    }

    /// <summary> エフェクトを出す </summary>
    public void SendSkillEffect(
        Transform aBase,
        string aName,
        ref Vector3 aOffset,
        ref Vector3 aOffrot,
        ref Vector3 aOffscale,
        float aParticleScale,
        bool aIsAttach,
        HeroAttachType aAttachType,
        uint aFlag,
        int overrideId)
    {
    }

    /// <summary> カスタムイベント受け取り </summary>
    public void SendCustom(string aCommand, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
    {
    }

    /// <summary>
    /// 状態変化命令から呼ばれるイベント。
    /// </summary>
    public void SendTrg(HeroTrgEvent aTrg)
    {
    }

    #endregion
    // ==================================================================
}
