/*
 * Drives per-material shader effects on a hero model in battle: team-tinted base and outline
 * colors, a color pulse when a skill executes, and an aura outline. _onStart runs Initialize,
 * which wraps each child renderer material's known shader properties in controllers held in
 * m_matInfoList. _crtnLoadResource then fires EndInitialize, moving the state table from
 * Initialize to Ready. ExecHeroSkill moves to Running, whose task starts the aura and the
 * _crtnExecHeroSkill fade; that coroutine sends EndSkill back to Ready. SetParam must supply the
 * parameter sets before _onStart, because Initialize dereferences m_currentHeroColor, and quality
 * changes push new defaults through _updateParam.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AcBattleFxHeroExecSkillAura : LcMonoBehaviour, AcConfigParam.IEventReceiver
{
    /// <summary>
    /// Exception and Ignore are the two values handed to the state table's constructor; Initialize,
    /// Ready and Running are the states with registered transition rows.
    /// </summary>
    private enum EState
    {
        Exception = 0,
        Initialize,
        Ready,
        Running,
        Ignore,
    }

    private enum EEvent
    {
        EndInitialize = 0,
        ExecSkill,
        EndSkill,
        Rematch,
        EndBattle,
    }

    /// <summary>
    /// Records whether the aura values are applied, so repeated _startAura or _endAura calls run
    /// their loops only once per switch.
    /// </summary>
    private enum EAuraState
    {
        None = 0,
        Running,
    }

    /// <summary>
    /// One entry per material that exposes at least one handled shader property; each field holds a
    /// controller bound to one property, or null when the material lacks it.
    /// </summary>
    private class AcMaterialInfo
    {
        public AcMaterialColorController HeroColorCtrl = null;
        public AcMaterialColorController AuraColorCtrl = null;
        public AcMaterialPropertyControllerFloat AuraMagCtrl = null;
        public AcMaterialPropertyControllerFloat AuraColorScaleCtrl = null;
        public AcMaterialPropertyControllerFloat AuraWidthCtrl = null;
        public AcMaterialColorController ShadowColorCtrl = null;

        /// <summary>
        /// Disposes each bound controller; used for every entry on destroy and for an entry
        /// Initialize discards.
        /// </summary>
        public void Clear()
        {
            if (HeroColorCtrl != null)
                HeroColorCtrl.Dispose();
            if (AuraColorCtrl != null)
                AuraColorCtrl.Dispose();
            if (AuraMagCtrl != null)
                AuraMagCtrl.Dispose();
            if (AuraColorScaleCtrl != null)
                AuraColorScaleCtrl.Dispose();
            if (AuraWidthCtrl != null)
                AuraWidthCtrl.Dispose();
            if (ShadowColorCtrl != null)
                ShadowColorCtrl.Dispose();
        }

        /// <summary>
        /// True when any controller is bound; Initialize keeps an entry only in that case.
        /// </summary>
        public bool IsValid()
        {
            return (HeroColorCtrl != null || AuraColorCtrl != null || AuraMagCtrl != null || AuraColorScaleCtrl != null || AuraWidthCtrl != null  || ShadowColorCtrl != null);
        }
    }

    private AcBattleFxHeroExecSkillParam    m_heroColorHigh                     = null;
    private AcBattleFxHeroExecSkillParam    m_heroColorLow                      = null;
    private AcBattleFxHeroExecSkillParam    m_heroColorHighNonHdr               = null;
    /// <summary>
    /// The parameter set in use, picked by _setCurrentHeroColor from the three above; Initialize,
    /// the aura methods, the skill coroutine and _updateParam all dereference it.
    /// </summary>
    private AcBattleFxHeroExecSkillParam    m_currentHeroColor                  = null;
    /// <summary>
    /// Quality level of the last selection, compared by _setCurrentHeroColor.
    /// </summary>
    private int                             m_lastLevel                         = 0;
    /// <summary>
    /// Read once in _initializeMember; decides between the HDR and non-HDR high sets.
    /// </summary>
    private bool                            isHdrAvailable                      = false;
    private List<AcMaterialInfo>                               m_matInfoList    = null;
    /// <summary>
    /// Holds the transition rows and per-state tasks; IsReady and _updateParam read its current
    /// state.
    /// </summary>
    private LcStateTableTask<EState, EEvent>                   m_stateTableTask = null; 
    /// <summary>
    /// Handle of the running _crtnExecHeroSkill, kept so a new skill or entry into Ready can stop
    /// it; null when none runs.
    /// </summary>
    private Coroutine                                          m_crtnHandleExecSkill = null;
    private EAuraState                                         m_auraState      = EAuraState.None;
    private bool                            m_isBlueTeam                        = false;
    /// <summary>
    /// Last quality category applied by OnQualityLevelChanged; starting at None means the first
    /// call always applies one.
    /// </summary>
    private EQualityType                    m_qualityType                       = EQualityType.None;

    /// <summary>
    /// Gate for every public effect method: while the state is still Initialize they return false
    /// or do nothing.
    /// </summary>
    public bool IsReady()
    {
        EState state = m_stateTableTask.GetCurrentState();
        return state == EState.Running || state == EState.Ready;
    }

    /// <summary>
    /// Ready and Running both map Rematch, and EndBattle below, to Ready.
    /// </summary>
    public bool Rematch()
    {
        if ( !IsReady() )
            return false;

        m_stateTableTask.TransitionState(EEvent.Rematch);
        return true;
    }

    public bool EndBattle()
    {
        if (!IsReady())
            return false;

        m_stateTableTask.TransitionState(EEvent.EndBattle);
        return true;
    }

    /// <summary>
    /// Applies the color to every hero color controller directly; RevertColor restores the team
    /// default stored by Initialize or _updateParam.
    /// </summary>
    public bool SetHeroColor( Color aColor )
    {
        if ( !IsReady() )
            return false;

        return _setHeroColor(aColor);
    }

    public bool RevertColor()
    {
        if ( !IsReady() )
            return false;

        return _revertHeroColor();
    }

    public bool ExecHeroSkill()
    {
        if ( !IsReady() )
            return false;

        m_stateTableTask.TransitionState(EEvent.ExecSkill);
        return true;
    }

    public void StartAura()
    {
        if ( !IsReady() )
            return;

        _startAura();
    }

    public void EndAura()
    {
        if ( !IsReady() )
            return;

        _endAura();
    }

    /// <summary>
    /// Stores the three sets and selects one at once; without a valid config, 3 is passed as the
    /// level. Selection does not read the team flag, but Initialize and _updateParam do, so it must
    /// be set before _onStart.
    /// </summary>
    public void SetParam( bool aIsLocalPlayer, AcBattleFxHeroExecSkillParam aHeroColorHigh, AcBattleFxHeroExecSkillParam aHeroColorLow, AcBattleFxHeroExecSkillParam aHeroColorHighNonHdr, bool aIsBlueTeam )
    {
        m_heroColorHigh     = aHeroColorHigh;
        m_heroColorLow      = aHeroColorLow;
        m_heroColorHighNonHdr = aHeroColorHighNonHdr;
        _setCurrentHeroColor(AcConfigParam.IsValid ? AcConfigParam.QualityLevel : 3);
        m_isBlueTeam        = aIsBlueTeam;
    }

    /// <summary>
    /// m_matInfoList is created in _onAwake, so it is non-null here; each entry disposes its
    /// controllers before the state table is disposed.
    /// </summary>
    protected override void _onDestroy() 
    {
        for (int i = 0; i < m_matInfoList.Count; ++i)
        {
            m_matInfoList[i].Clear();
        }

        m_stateTableTask.Dispose();

        base._onDestroy();
    }

    protected override void _onAwake()
    {
        base._onAwake();

        _initializeMember();
    }

    private void _initializeMember()
    {
        m_crtnHandleExecSkill = null;

        m_matInfoList           = new List<AcMaterialInfo>();
        m_auraState             = EAuraState.None;

        // Each row lists event then target state; events a state does not expect lead to
        // Exception. Running maps ExecSkill to itself, so a second skill is accepted while one
        // runs.
        m_stateTableTask = new LcStateTableTask<EState,EEvent>( EState.Exception, EState.Ignore);
        m_stateTableTask.RegistStateTransition(EState.Initialize
            , EEvent.EndInitialize, EState.Ready
            , EEvent.ExecSkill, EState.Exception
            , EEvent.EndSkill, EState.Exception
            , EEvent.Rematch, EState.Exception
            , EEvent.EndBattle, EState.Exception
            );
        m_stateTableTask.RegistStateTransition(EState.Ready
            , EEvent.EndInitialize, EState.Exception
            , EEvent.ExecSkill, EState.Running
            , EEvent.EndSkill, EState.Exception
            , EEvent.Rematch, EState.Ready
            , EEvent.EndBattle, EState.Ready
            );
        m_stateTableTask.RegistStateTransition(EState.Running
            , EEvent.EndInitialize, EState.Exception
            , EEvent.ExecSkill, EState.Running
            , EEvent.EndSkill, EState.Ready
            , EEvent.Rematch, EState.Ready
            , EEvent.EndBattle, EState.Ready
            );
        m_stateTableTask.RegistStateTask(EState.Initialize);
        // Ready's task stops any skill coroutine and restores the hero color default; after
        // EndInitialize this is what first applies the team color Initialize stored as a default
        // without applying it.
        m_stateTableTask.RegistStateTask(EState.Ready, () =>
            {
                _stopCoroutineExecSkill();
                _revertHeroColor();
            }
        );
        // The first callback starts the aura, stops any earlier fade and starts a fresh one; the
        // last callback calls _endAura, returning outline color, noise magnitude and color scale
        // to their defaults.
        m_stateTableTask.RegistStateTask(EState.Running,
        () =>
        {
            _startAura();
            _stopCoroutineExecSkill();
            // Started by name, so this string must match the coroutine method's name.
            m_crtnHandleExecSkill = StartCoroutine("_crtnExecHeroSkill");
        }, null, null, () =>
            {
                _endAura();
            }
        );
        m_stateTableTask.SetInitialState(EState.Initialize);

        // Must be set before any selection, since SetParam and OnQualityLevelChanged both read it
        // when picking the high set.
        isHdrAvailable = SystemSpecification.IsHdrSupported;
    }

    /// <summary>
    /// Applies the team aura color plus the special noise magnitude and color scale; outline width
    /// stays at its default. Example: with m_isBlueTeam false the outline takes
    /// SpecialAuraColorRed.
    /// </summary>
    private void _startAura()
    {
        if ( m_auraState == EAuraState.Running )
            return;

        for (int i = 0; i < m_matInfoList.Count; ++i)
        {
            if (m_matInfoList[i].AuraColorCtrl != null)
                m_matInfoList[i].AuraColorCtrl.SetColor(_specialAuraColor());

            if (m_matInfoList[i].AuraMagCtrl != null)
                m_matInfoList[i].AuraMagCtrl.SetValue(m_currentHeroColor.SpecialAuraMagnitude);

            if (m_matInfoList[i].AuraColorScaleCtrl != null)
                m_matInfoList[i].AuraColorScaleCtrl.SetValue(m_currentHeroColor.SpecialAuraColorScale);
        }

        m_auraState = EAuraState.Running;
    }

    /// <summary>
    /// Reverts only the three values _startAura changed: magnitude back to 0 and color scale back
    /// to DefaultOutlineColorScale, the defaults set in Initialize or _updateParam.
    /// </summary>
    private void  _endAura()
    {
        if (m_auraState != EAuraState.Running)
            return;

        for (int i = 0; i < m_matInfoList.Count; ++i)
        {
            if (m_matInfoList[i].AuraColorCtrl != null)
                m_matInfoList[i].AuraColorCtrl.RevertColor();

            if (m_matInfoList[i].AuraMagCtrl != null)
                m_matInfoList[i].AuraMagCtrl.RevertValue();

            if (m_matInfoList[i].AuraColorScaleCtrl != null)
                m_matInfoList[i].AuraColorScaleCtrl.RevertValue();
        }

        m_auraState = EAuraState.None;
    }

    /// <summary>
    /// Clearing the handle keeps a later call from stopping a coroutine already stopped.
    /// </summary>
    private void _stopCoroutineExecSkill()
    {
        if (null == m_crtnHandleExecSkill)
            return;

        StopCoroutine(m_crtnHandleExecSkill);
        m_crtnHandleExecSkill = null;
    }

    /// <summary>
    /// OnQualityLevelChanged runs before Initialize, so m_matInfoList is still empty and only the
    /// parameter set and m_qualityType change; Initialize then builds controllers from those
    /// values.
    /// </summary>
    protected override void _onStart()
    {
        base._onStart();

        if (AcConfigParam.IsValid)
            OnQualityLevelChanged(AcConfigParam.QualityLevel);

        Initialize();
        // Unity runs a started coroutine up to its first yield at once, so EndInitialize and the
        // move to Ready happen during this call.
        StartCoroutine("_crtnLoadResource");
    }

    public void Initialize()
    {
        Renderer[] RendererArray = GetComponentsInChildren<Renderer>();
        if (RendererArray == null)
        {
            StartCoroutine("_crtnLoadResource");
            return;
        }

        // Entries are rebuilt from scratch on each call.
        m_matInfoList.Clear();
        for (int i = 0; i < RendererArray.Length; ++i)
        {
            Renderer render = RendererArray[i];
            // Renderer.materials hands out per-renderer material instances, whose names carry the
            // " (Instance)" suffix stripped below so the last underscore segment can be read.
            for (int mC = 0; mC < render.materials.Length; ++mC)
            {
                Material mat    = render.materials[mC];
                string matName  = mat.name.Replace(" (Instance)", string.Empty);
                string[] split  = matName.Split('_');
                if (LcUtility.IsNullOrEmptyArray(split))
                    continue;

                string type     = split[split.Length - 1];
                int value       = 0;

                // The last underscore segment sets the render queue: "body_02" gives "02", which
                // parses, so 3001; "body_fix" gives "fix", so 3002. Lower queues draw first,
                // putting numbered materials ahead.
                if (int.TryParse(type, out value))
                {
                    mat.renderQueue = 3001;
                }
                else if (type == "_f" || type == "_f2")
                {
                    mat.renderQueue = 3002;
                }
                else
                {
                    mat.renderQueue = 3002;
                }

                AcMaterialInfo matInfo              = new AcMaterialInfo();
                AcMaterialColorController heroCol   = new AcMaterialColorController();

                // Each controller binds to one shader property; SetMaterial returning false means
                // the material lacks it, and that controller is disposed at once.
                if (heroCol.SetMaterial(mat, false, "_AddColor"))
                {
                    heroCol.SetRenderer(render);
                    // Stored as the default only; it reaches the material when Ready's task
                    // reverts hero colors.
                    heroCol.DefaultColor        = _addGroupColor();

                    matInfo.HeroColorCtrl       = heroCol;
                }
                else
                    heroCol.Dispose();

                AcMaterialColorController auraCol   = new AcMaterialColorController();
                if (auraCol.SetMaterial(mat, false, "_OutlineColor"))
                {
                    auraCol.SetRenderer(render);
                    auraCol.DefaultColor                    = _outlineColor();
                    // Reverting here puts the team outline color on the material now, unlike the
                    // hero color above.
                    auraCol.RevertColor();

                    matInfo.AuraColorCtrl                   = auraCol;
                }
                else
                    auraCol.Dispose();

                AcMaterialPropertyControllerFloat auraMag   = new AcMaterialPropertyControllerFloat();
                if (auraMag.SetMaterial(mat, false, "_AuraNoiseMag"))
                {
                    auraMag.SetRenderer(render);
                    // Noise magnitude rests at 0; _startAura raises it and _endAura reverts it to
                    // this 0.
                    auraMag.SetDefaultValue(0f);
                    auraMag.SetValue(0f);
                    matInfo.AuraMagCtrl = auraMag;
                }
                else
                    auraMag.Dispose();

                AcMaterialPropertyControllerFloat colorScale = new AcMaterialPropertyControllerFloat();
                if (colorScale.SetMaterial(mat, false, "_OutlineColorScale"))
                {
                    colorScale.SetDefaultValue(m_currentHeroColor.DefaultOutlineColorScale);
                    colorScale.SetRenderer(render);
                    colorScale.SetValue(m_currentHeroColor.DefaultOutlineColorScale);
                    matInfo.AuraColorScaleCtrl          = colorScale;
                }
                else
                    colorScale.Dispose();

                AcMaterialPropertyControllerFloat outline = new AcMaterialPropertyControllerFloat();
                if (outline.SetMaterial(mat, false, "_Outline"))
                {
                    outline.SetDefaultValue(m_currentHeroColor.OutlineWidth);
                    outline.SetRenderer(render);
                    outline.SetValue(m_currentHeroColor.OutlineWidth);
                    matInfo.AuraWidthCtrl               = outline;
                }
                else
                    outline.Dispose();

                // Materials whose last segment is "fix" never get a shadow controller, so their
                // _SColor keeps its own value.
                if (type != "fix")
                {
                    AcMaterialColorController shadowCol = new AcMaterialColorController();
                    if (shadowCol.SetMaterial(mat, false, "_SColor"))
                    {
                        shadowCol.SetRenderer(render);
                        shadowCol.DefaultColor          = m_currentHeroColor.ShadowColor;
                        shadowCol.RevertColor();
                        matInfo.ShadowColorCtrl         = shadowCol;
                    }
                    else
                        shadowCol.Dispose();
                }

                // An entry with nothing bound is disposed instead of kept, so later loops only
                // visit materials with something to drive.
                if (matInfo.IsValid())
                    m_matInfoList.Add(matInfo);
                else
                    matInfo.Clear();
            }
        }
    }

    /// <summary>
    /// Loading amounts to one EndInitialize transition, moving Initialize to Ready.
    /// </summary>
    private IEnumerator _crtnLoadResource()
    {
        m_stateTableTask.TransitionState(EEvent.EndInitialize);
        yield return 0;
    }

    /// <summary>
    /// Fires the same EndInitialize transition as _crtnLoadResource.
    /// </summary>
    void _errorToEndInitialize(string aErrText)
    {
        m_stateTableTask.TransitionState(EEvent.EndInitialize);
    }

    /// <summary>
    /// Returns true even with no hero color controllers; the public wrapper returns false only
    /// through IsReady.
    /// </summary>
    private bool _setHeroColor(Color aColor)
    {
        for (int i = 0; i < m_matInfoList.Count; ++i)
        {
            if (m_matInfoList[i].HeroColorCtrl == null)
                continue;

            m_matInfoList[i].HeroColorCtrl.SetColor(aColor);
        }
        return true;
    }

    private bool _revertHeroColor()
    {
        for (int i = 0; i < m_matInfoList.Count; ++i)
        {
            if (m_matInfoList[i].HeroColorCtrl == null)
                continue;

            m_matInfoList[i].HeroColorCtrl.RevertColor();
        }
        return true;
    }

    private IEnumerator _crtnExecHeroSkill()
    {
        // Waits one frame before the fade begins.
        yield return 0;

        {
            float duration = m_currentHeroColor.SpecialInDuration;
            float elapsed = 0f;
            Color toColor = m_currentHeroColor.SpecialExecHeroColor;

            while (elapsed <= duration)
            {
                // SetLerpColor gets elapsed/duration toward SpecialExecHeroColor; the loop exits
                // once elapsed passes duration, so the last ratio can be below 1. Example:
                // duration 0.5 with 0.2 frames applies 0, 0.4 and 0.8, then elapsed 0.6 ends it.
                float ratio = elapsed / duration;
                for (int i = 0; i < m_matInfoList.Count; ++i)
                {
                    if (m_matInfoList[i].HeroColorCtrl == null)
                        continue;

                    m_matInfoList[i].HeroColorCtrl.SetLerpColor(ratio, toColor);
                }

                elapsed += Time.deltaTime;
                yield return 0;
            }

            {
                // Holds the tint for SpecialKeepDuration seconds of scaled time.
                var waitForSeconds = new WaitForSeconds(m_currentHeroColor.SpecialKeepDuration);
                yield return waitForSeconds;
            }

            duration = m_currentHeroColor.SpecialOutDuration;
            elapsed = 0f;
            while (elapsed <= duration)
            {
                float ratio = elapsed / duration;
                for (int i = 0; i < m_matInfoList.Count; ++i)
                {
                    if (m_matInfoList[i].HeroColorCtrl == null)
                        continue;

                    // Same sweep over SpecialOutDuration, with false as the third SetLerpColor
                    // argument.
                    m_matInfoList[i].HeroColorCtrl.SetLerpColor(ratio, toColor, false);
                }

                elapsed += Time.deltaTime;
                yield return 0;
            }
        }

        // RevertColor passes IsReady because the state is still Running; the handle is cleared
        // before EndSkill so Ready's task finds nothing to stop and leaves this coroutine to
        // finish.
        RevertColor();
        m_crtnHandleExecSkill = null;
        m_stateTableTask.TransitionState(EEvent.EndSkill);
    }

    /// <summary>
    /// The chosen set depends only on bloom and HDR: bloom off gives the low set, bloom on without
    /// HDR the non-HDR high set, otherwise the high set; aLevel only feeds the early return.
    /// </summary>
    private void _setCurrentHeroColor(int aLevel)
    {
        // A level equal to m_lastLevel keeps the current set once one has been chosen.
        if (aLevel == m_lastLevel && m_currentHeroColor != null)
            return;
        m_lastLevel = aLevel;

        m_currentHeroColor = !AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_BLOOM)
                    ? m_heroColorLow : !isHdrAvailable ? m_heroColorHighNonHdr : m_heroColorHigh;
    }

    /// <summary>
    /// This helper and the next two take the blue variant from the current set when m_isBlueTeam is
    /// set, the red one otherwise.
    /// </summary>
    private Color _specialAuraColor()
    {
        return !m_isBlueTeam ? m_currentHeroColor.SpecialAuraColorRed : m_currentHeroColor.SpecialAuraColorBlue;
    }

    private Color _addGroupColor()
    {
        return !m_isBlueTeam ? m_currentHeroColor.AddGroupColorRed : m_currentHeroColor.AddGroupColorBlue;
    }

    private Color _outlineColor()
    {
        return !m_isBlueTeam ? m_currentHeroColor.GroupRedOutlineColor : m_currentHeroColor.GroupBlueOutlineColor;
    }

    /// <summary>
    /// Maps bloom and HDR to a quality category and returns when that category is already applied;
    /// otherwise it reselects using AcConfigParam.QualityLevel and pushes the new defaults to every
    /// controller.
    /// </summary>
    public void OnQualityLevelChanged(int aLevel)
    {
        if (AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_BLOOM))
        {
            if (isHdrAvailable)
            {
                if (m_qualityType == EQualityType.High)
                    return;

                _setCurrentHeroColor(AcConfigParam.QualityLevel);
                _updateParam();
                m_qualityType = EQualityType.High;
            }
            else
            {
                if (m_qualityType == EQualityType.HighNonHdr)
                    return;

                _setCurrentHeroColor(AcConfigParam.QualityLevel);
                _updateParam();
                m_qualityType = EQualityType.HighNonHdr;
            }
        }
        else
        {
            if (m_qualityType == EQualityType.Low)
                return;

            _setCurrentHeroColor(AcConfigParam.QualityLevel);
            _updateParam();
            m_qualityType = EQualityType.Low;
        }
    }

    /// <summary>
    /// Installs the current set's defaults. Hero color is reapplied only outside Running, and aura
    /// color and scale only while the aura is off, so an active skill or aura keeps its look and
    /// returns to the new defaults when it ends; width and shadow apply at once.
    /// </summary>
    private void _updateParam()
    {
        for (int i = 0; i < m_matInfoList.Count; ++i)
        {
            AcMaterialInfo matInfo = m_matInfoList[i];
            if (matInfo.HeroColorCtrl != null)
            {
                matInfo.HeroColorCtrl.DefaultColor = _addGroupColor();
                if (m_stateTableTask.GetCurrentState() != EState.Running)
                    matInfo.HeroColorCtrl.RevertColor();
            }

            if (matInfo.AuraColorCtrl != null)
            {
                matInfo.AuraColorCtrl.DefaultColor = _outlineColor();
                if (m_auraState != EAuraState.Running)
                    matInfo.AuraColorCtrl.RevertColor();
            }

            if (matInfo.AuraColorScaleCtrl != null)
            {
                matInfo.AuraColorScaleCtrl.SetDefaultValue(m_currentHeroColor.DefaultOutlineColorScale);
                if (m_auraState != EAuraState.Running)
                    matInfo.AuraColorScaleCtrl.SetValue(matInfo.AuraColorScaleCtrl.DefaultValue);
            }

            if (matInfo.AuraWidthCtrl != null)
            {
                matInfo.AuraWidthCtrl.SetDefaultValue(m_currentHeroColor.OutlineWidth);
                matInfo.AuraWidthCtrl.SetValue(matInfo.AuraWidthCtrl.DefaultValue);
            }

            if (matInfo.ShadowColorCtrl != null)
            {
                matInfo.ShadowColorCtrl.DefaultColor = m_currentHeroColor.ShadowColor;
                matInfo.ShadowColorCtrl.RevertColor();
            }
        }
    }
}
