/*
 * Turns animation and custom events for a hero into effects, sound effects, voices with lip sync,
 * and a temporary bone hide. Awake caches the AcBattleHeroAnimation and the Animator. Init must be
 * called after that, with the hero id and the effect prefabs, to build the name lookups for bones,
 * effects and custom commands and to register this object and its face controller as receivers.
 * Attack, trigger and skill events are only logged. LateUpdate watches the most-weighted clip of
 * layer 0 and plays a reserved voice once the expected state is entered.
 */
using System.Collections.Generic;
using UnityEngine;

public class AcHeroHomeTimelineHandler : MonoBehaviour, AiBattleHeroAnimationEventReceiver, AiBattleHeroCustomEventReceiver
{
    private Dictionary<string, Transform> boneTransformDictionary;
    private Dictionary<string, GameObject> effectPrefabDictionary;
    private Dictionary<string, System.Action<string[], int[], float[]>> customEventHandlerDictionary;
    private Transform emitterTransform;
    private Transform defaultEmitterTransform;
    private bool isEffectPrefabReady = false;
    /// <summary>
    /// Starts true and is not changed in this class, so IsReady follows the effect cache alone.
    /// </summary>
    private bool isAudioReady = true;
    /// <summary>
    /// Checked with AcGameDefine.IsInvalidId before any lookup by group id.
    /// </summary>
    private int heroId = 0;

    AcHeroFaceTextureController m_HeroFaceTextureController;

    AcBattleHeroAnimation m_BattleHeroAnimation = null;
    Animator m_Animator = null;

    /// <summary>
    /// Instance id of the last most-weighted clip; starting at -1 makes the first clip seen count
    /// as a change.
    /// </summary>
    int m_LastAnimationClipID = -1;
    int m_reserveVoiceGroupNo = 0;
    string m_reserveVoiceStateName = string.Empty;
    string m_reserveVoiceName = string.Empty;

    public bool IsReady
    {
        get { return isEffectPrefabReady && isAudioReady; }
    }
    /// <summary>
    /// When true, animation state changes keep the current face instead of resetting face 0.
    /// </summary>
    public bool DontClearFaceWhenChangeAnimation
    {
        get;
        set;
    }
    /// <summary>
    /// The emitter fields must be set before any event arrives, and registration relies on Awake
    /// having found AcBattleHeroAnimation.
    /// </summary>
    public void Init(int heroId, IList<GameObject[]> effectsList)
    {
        this.heroId = heroId;
        emitterTransform = defaultEmitterTransform = transform;
        CreateCustomEventHandlers();
        CreateBoneCache();
        CreateEffectPrefabCache(effectsList);
        RegisterSelfToBattleHeroAnimation();

        ResetReserveVoice();
    }

    private void CreateCustomEventHandlers()
    {
        customEventHandlerDictionary = new Dictionary<string, System.Action<string[], int[], float[]>>();
        // Only this one custom command is handled; SendCustom ignores any other.
        customEventHandlerDictionary.Add("InvisibleBone", InvisibleBoneCustomEvent);
    }

    private void CreateBoneCache()
    {
        boneTransformDictionary = new Dictionary<string, Transform>();
        // Includes this transform; the first bone with a given name is kept and later ones with
        // the same name are skipped.
        var boneList = GetComponentsInChildren<Transform>();
        for (int i = 0; i < boneList.Length; ++i)
        {
            var bone = boneList[i];
            if (!boneTransformDictionary.ContainsKey(bone.name))
            {
                boneTransformDictionary.Add(bone.name, bone);
            }
        }
    }

    /// <summary>
    /// Every non-null, non-empty array is merged into one name lookup; Dictionary.Add throws if two
    /// prefabs share a name. Only this overload marks the cache ready.
    /// </summary>
    private void CreateEffectPrefabCache(IList<GameObject[]> effectPrefabsList)
    {
        effectPrefabDictionary = new Dictionary<string, GameObject>();

        foreach (var prefabs in effectPrefabsList)
        {
            if (prefabs != null && prefabs.Length > 0)
            {
                foreach (GameObject prefab in prefabs)
                {
                    if (effectPrefabDictionary != null)
                    {
                        effectPrefabDictionary.Add(prefab.name, prefab);
                    }
                }
            }
        }

        isEffectPrefabReady = true;
    }

    private void CreateEffectPrefabCache(GameObject[] effectPrefabs)
    {
        effectPrefabDictionary = new Dictionary<string, GameObject>();

        if (effectPrefabs != null && effectPrefabs.Length > 0)
        {
            foreach (GameObject prefab in effectPrefabs)
            {
                if (effectPrefabDictionary != null)
                {
                    effectPrefabDictionary.Add(prefab.name, prefab);
                }
            }
        }
    }


    /// <summary>
    /// Without an AcBattleHeroAnimation nothing is registered and m_HeroFaceTextureController stays
    /// null, which also turns off lip sync and reserved voices.
    /// </summary>
    private void RegisterSelfToBattleHeroAnimation()
    {
        if (m_BattleHeroAnimation != null)
        {
            m_BattleHeroAnimation.SetEventReciver(this);
            m_BattleHeroAnimation.SetCustomReceiver(this);
            m_HeroFaceTextureController = GetComponent<AcHeroFaceTextureController>();
            // Every state change resets face 0 unless DontClearFaceWhenChangeAnimation is set.
            m_BattleHeroAnimation.OnChangeState += (layer,info) => 
            {
                if (DontClearFaceWhenChangeAnimation == false && m_HeroFaceTextureController != null) m_HeroFaceTextureController.ResetFacial(0);
            };

            if (m_HeroFaceTextureController != null)
            {
                m_BattleHeroAnimation.SetFacialReciver(m_HeroFaceTextureController);
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown name. With a parent, aIsLocal true makes aPos and aRot the local
    /// values under aParent, while false keeps the world placement.
    /// </summary>
    private GameObject CreateEffect(string aName, Vector3 aPos, Quaternion aRot, Vector3 aScale, float aParticleScale, Transform aParent = null, bool aIsLocal = false)
    {
        GameObject prefab = null;

        if (!effectPrefabDictionary.TryGetValue(aName, out prefab))
        {
            return null;
        }

        GameObject go = GameObject.Instantiate(prefab, aPos, aRot);

        if (go == null)
        {
            return null;
        }

        if (aParent != null)
        {
            Transform t = go.transform;
            t.SetParent(aParent, !aIsLocal);
        }

        // Set after parenting, so the scale is relative to the parent.
        go.transform.localScale = aScale;

        // The start sizes of child particle systems are scaled only when the factor is not about
        // 1.
        if (!Mathf.Approximately(aParticleScale, 1f))
        {
            var particleSystems = go.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0, count = particleSystems.Length; i < count; ++i)
            {
                var particle = particleSystems[i];
                var main = particle.main;
                main.startSize = main.startSize.Scaled(aParticleScale);
            }
        }
        return go;
    }

    #region AiBattleHeroAnimationEventReceiver method

    public void SendAttack(float aAtkRate, int aAttr)
    {
        //@Animation event.
        Debug.Log("SendAttack is ignored.");
    }

    public void SendTrg(HeroTrgEvent aTrg)
    {
        //@Animation event.
        Debug.Log("SendAttack is ignored.");

    }

    public void SendEffect(string aName)
    {
        Debug.LogWarning("SendEffect(aName) was ignored.");
    }

    /// <summary>
    /// Effects are placed relative to an emitter: aBase itself when it is named Camera, otherwise
    /// this object's own transform rather than the bone chosen by SetEmitterPos. A null aBase falls
    /// back to that emitter.
    /// </summary>
    public void SendEffect(Transform aBase, string aName, ref Vector3 aOffset, ref Vector3 aOffrot, ref Vector3 aOffscale, float aParticleScale, bool aIsAttach, HeroAttachType aAttachType, uint aFlag, int overrideId)
    {
        Transform emitterTf = null;

        if (aBase != null && aBase.name == "Camera")
        {
            emitterTf = aBase;
        }
        else
        {
            emitterTf = defaultEmitterTransform;
        }

        if (aBase == null)
        {
            aBase = emitterTf;
        }

        GameObject go = null;


        switch (aAttachType)
        {
            // None adds the offset to the emitter position without rotating it and never parents
            // the effect.
            case HeroAttachType.None:
                {
                    Quaternion r = emitterTf.rotation * Quaternion.Euler(aOffrot);
                    Vector3 pos = emitterTf.position + aOffset;
                    go = CreateEffect(aName, pos, r, aOffscale, aParticleScale, null, false);
                }
                break;
            // All parents an attached effect to aBase, using the offset and rotation as local
            // values; otherwise it computes the same placement in world space without parenting.
            case HeroAttachType.All:
                {
                    if (aIsAttach)
                    {
                        go = CreateEffect(aName, aOffset, Quaternion.Euler(aOffrot), aOffscale, aParticleScale, aBase, true);
                    }
                    else
                    {
                        Quaternion r = aBase.rotation * Quaternion.Euler(aOffrot);
                        Vector3 pos = aBase.position + aBase.rotation * aOffset;
                        go = CreateEffect(aName, pos, r, aOffscale, aParticleScale, null, false);
                    }
                }
                break;
            // Position rotates the offset by the emitter and follows the emitter's rotation; an
            // attached effect gets an AcAttachPosition that follows aBase and takes its rotation
            // from the emitter.
            case HeroAttachType.Position:
                {
                    Vector3 pos = aBase.position + (emitterTf.rotation * aOffset);
                    Quaternion r = emitterTf.rotation * Quaternion.Euler(aOffrot);

                    if (aIsAttach)
                    {
                        go = CreateEffect(aName, pos, r, aOffscale, aParticleScale, emitterTf, false);
                        if (go != null)
                        {
                            var comp = go.GetOrAddComponent<AcAttachPosition>();
                            comp.enabled = true;
                            comp.RotationTransform = emitterTf;
                            comp.AttachTransform = aBase;
                            comp.OffsetPosition = aOffset;
                            comp.IsAutoDisable = true;
                        }
                    }
                    else
                    {
                        go = CreateEffect(aName, pos, r, aOffscale, aParticleScale, null, false);
                    }
                }
                break;
            // LocalPosition rotates the offset by aBase and uses aBase for both AcAttachPosition
            // transforms. Attach types not listed create nothing.
            case HeroAttachType.LocalPosition:
                {
                    Vector3 pos = aBase.position + (aBase.rotation * aOffset);
                    Quaternion r = emitterTf.rotation * Quaternion.Euler(aOffrot);

                    if (aIsAttach)
                    {
                        go = CreateEffect(aName, pos, r, aOffscale, aParticleScale, emitterTf, false);
                        if (go != null)
                        {
                            var comp = go.GetOrAddComponent<AcAttachPosition>();
                            comp.enabled = true;
                            comp.RotationTransform = aBase;
                            comp.AttachTransform = aBase;
                            comp.OffsetPosition = aOffset;
                            comp.IsAutoDisable = true;
                        }
                    }
                    else
                    {
                        go = CreateEffect(aName, pos, r, aOffscale, aParticleScale, null, false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Plays at emitterTransform, which SetEmitterPos can move to a bone.
    /// </summary>
    public void SendSE(string aName)
    {
        AcAudioManager.PlaySe3D(aName, emitterTransform.position, 0.0f, 0.0f);
    }

    public void SendSE(Transform aBase, string aName, float aPitch, int aGroupId, ref Vector3 aOffset, bool aIsAttach, uint aFlag)
    {
        if (aBase == null)
        {
            aBase = defaultEmitterTransform;
        }

        // An empty name with valid group and hero ids takes the file and pitch range from the
        // hero's SE record; a missing record plays nothing.
        if (string.IsNullOrEmpty(aName) && !AcGameDefine.IsInvalidId(aGroupId) && !AcGameDefine.IsInvalidId(heroId))
        {
            AcMasterDataSoundSeRecord seRecord = AcMasterDataSoundSe.GetRecord(heroId, (int)aGroupId);

            if (seRecord == null)
            {
                return;
            }

            aName = seRecord.file;
            aPitch = seRecord.data00;
        }

        // The offset is added in world space, and the last argument is a random value in [-aPitch,
        // aPitch].
        AcAudioManager.PlaySe3D(aName, aBase.position + aOffset, 0.0f, UnityEngine.Random.Range(-aPitch, aPitch));
    }

    public void SendFootStepSE(Transform aBase, ref Vector3 aOffset)
    {
        // Footsteps always read SE group 10 for this hero; aBase is used as given.
        AcMasterDataSoundSeRecord record = AcMasterDataSoundSe.GetRecord(heroId, 10);

        if (record == null)
        {
            return;
        }

        AcAudioManager.PlaySe3D(record.file, aBase.position + aOffset, 0.0f, UnityEngine.Random.Range(-record.data00, record.data00));
    }

    public void SendSkill(int aIndex, float aAtkRate, int aAttr)
    {
        Debug.Log("SendSkill is ignored.");
    }

    public void SendSkillEffect(Transform aBase, string aName, ref Vector3 aOffset, ref Vector3 aOffrot, ref Vector3 aOffscale, float aParticleScale, bool aIsAttach, HeroAttachType aAttachType, uint aFlag, int overrideId)
    {
        Debug.Log("SendSkillEffect is ignored.");
    }

    /// <summary>
    /// An empty name with valid ids picks a random voice from the group and drives lip sync from
    /// that record; otherwise the named voice plays and lip sync looks its record up by name. Both
    /// play at this object's own transform.
    /// </summary>
    public void SendVoice(string aName, int aGroupId, uint aFlag)
    {
        if (string.IsNullOrEmpty(aName) && !AcGameDefine.IsInvalidId(aGroupId) && !AcGameDefine.IsInvalidId(heroId))
        {
            AcMasterDataSoundVoiceRecord voiceRecord = AcMasterDataSoundVoice.GetRecordRandom(heroId, aGroupId);
            if (voiceRecord == null)
            {
                return;
            }
            aName = voiceRecord.file;
            AcAudioManager.PlayVoice3D(aName, defaultEmitterTransform.position, 0.0f, 0.0f);
            if (m_HeroFaceTextureController != null)
            {
                m_HeroFaceTextureController.PlayLipSync(voiceRecord, 0, 0); //音声の文字からリップシンクをだす
            }
        }
        else
        {
            AcAudioManager.PlayVoice3D(aName, defaultEmitterTransform.position, 0.0f, 0.0f);
            if (m_HeroFaceTextureController != null)
            {
                m_HeroFaceTextureController.PlayLipSync(aName, heroId, 0, 0);
            }
        }
    }


    /// <summary>
    /// Queues a voice for LateUpdate to play once the animator enters state aStateName; a later
    /// call replaces the queued one.
    /// </summary>
    public void SetReserveVoice(string aStateName, string aName, int aGroupId)
    {
        m_reserveVoiceStateName = aStateName;
        m_reserveVoiceName = aName;
        m_reserveVoiceGroupNo = aGroupId;
    }

    public void ResetReserveVoice()
    {
        m_reserveVoiceStateName = string.Empty;
        m_reserveVoiceName = string.Empty;
        m_reserveVoiceGroupNo = 0;
    }

    /// <summary>
    /// TryGetValue writes null on a miss, so the default is restored explicitly; only
    /// SendSE(string) uses this emitter.
    /// </summary>
    public void SetEmitterPos(string aBoneName)
    {
        if (!boneTransformDictionary.TryGetValue(aBoneName, out emitterTransform))
        {
            emitterTransform = defaultEmitterTransform;
        }
    }

    public void SendCustom(string aCommand, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
    {
        if (customEventHandlerDictionary.ContainsKey(aCommand))
        {
            customEventHandlerDictionary[aCommand](aStringParams, aIntParams, aFloatParams);
        }
    }

    /// <summary>
    /// Hides a bone by zeroing its scale and restores the scale it had when the event fired after
    /// floatParams[0] / 30 seconds, so 45 gives 1.5 s. Missing parameters or an unknown bone do
    /// nothing.
    /// </summary>
    private void InvisibleBoneCustomEvent(string[] stringParams, int[] intParams, float[] floatParams)
    {
        if (stringParams == null || stringParams.Length == 0 || floatParams == null || floatParams.Length == 0)
        {
            return;
        }
        string boneName = stringParams[0];
        if (!boneTransformDictionary.ContainsKey(boneName))
        {
            return;
        }
        Transform target = boneTransformDictionary[boneName];
        var defaultScale = target.localScale;
        target.localScale = Vector3.zero;
        this.CallAfterTime(floatParams[0] / 30.0f, () =>
        {
            target.localScale = defaultScale;
        });
        return;
    }
    #endregion

    #region monobehaviour
    /// <summary>
    /// Fields already set are kept; otherwise the components are looked up on this object, and for
    /// the Animator also on its children.
    /// </summary>
    void Awake()
    {
        if (m_BattleHeroAnimation == null)
        {
            m_BattleHeroAnimation = GetComponent<AcBattleHeroAnimation>();
        }
        if (m_Animator == null)
        {
            m_Animator = GetComponentInChildren<Animator>();
        }
    }
    /// <summary>
    /// Drops the lookups and asks Unity to unload assets that are no longer referenced.
    /// </summary>
    private void OnDestroy()
    {
        heroId = 0;
        if (effectPrefabDictionary != null)
        {
            effectPrefabDictionary.Clear();
            effectPrefabDictionary = null;
        }
        if (boneTransformDictionary != null)
        {
            boneTransformDictionary.Clear();
            boneTransformDictionary = null;
        }

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Runs only when both an Animator and a face controller exist. A reserved voice is checked
    /// once, on the first change of the most-weighted layer-0 clip: it plays if the animator is
    /// then in the reserved state, and the reservation is cleared either way. For example, if a
    /// voice is reserved for state Win and the next clip change lands in Run, the voice is dropped.
    /// </summary>
    private void LateUpdate()
    {
        if (m_Animator != null && m_HeroFaceTextureController != null)
        {
            AnimatorClipInfo[] clipInfo = m_Animator.GetCurrentAnimatorClipInfo(0);
            AnimationClip clip = AcBattleHeroAnimation.GetMostWeightAnimationClip(clipInfo);
            if (clip != null)
            {
                int cur_id = clip.GetInstanceID();
                if (m_LastAnimationClipID != cur_id)
                {
                    m_LastAnimationClipID = cur_id;
                    if (string.IsNullOrEmpty(m_reserveVoiceStateName) == false)
                    {
                        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName(m_reserveVoiceStateName))
                        {
                            SendVoice(m_reserveVoiceName, m_reserveVoiceGroupNo, 0);
                        }
                        ResetReserveVoice();
                    }
                }
            }
        }
    }
    #endregion
}
