/*
 * Spreads a freezing wave forward from the caster. Initialize snaps the start point to the ground,
 * and Update moves a point along the cast direction at a speed that covers the skill's range in
 * Duration seconds. Each time the point reaches the next segment position, Update queues a box
 * collider to be created FreezingDelay seconds later. Each collider lives LifeTime seconds and is
 * then deactivated and pushed onto a pool stack. TryGetNextPosition steps forward by the scaled
 * collider depth and probes down for ground; a segment with no ground gets no collider. Targets
 * reported to OnObjectEnter receive a zero-power skill attack that carries the packed skill
 * parameters.
 */
using System;
using UnityEngine;
using battle;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// スキル「フリージングウェーブ」対応
/// </summary>
public class AcBattleSkillFreezingWave : AcBattleSkillFieldBase<AcBattleHeroControl, bool>, IRecyclable
{
    /// <summary>
    /// Box height before Y scaling; ValidateOrThrow rejects zero or negative values.
    /// </summary>
    public float ColliderHeight = 3.0f;
    public float ColliderDepth = 3.0f;
    /// <summary>
    /// Seconds between queuing a segment and creating its collider; LifeTime may not be smaller.
    /// </summary>
    public float FreezingDelay = 0.3f;
    public float LifeTime = 2.0f;
    /// <summary>
    /// Travel time for the full range, so speed = AreaRange / Duration; for example, a range of 20
    /// over 10 seconds moves 2 units per second.
    /// </summary>
    public float Duration = 10.0f;
    public float StepThreshold = 2.0f;
    /// <summary>
    /// Highest probe above a candidate segment point; with the default step of 2 the probes start
    /// 2, 4 and 6 units above it.
    /// </summary>
    public float PositiveStopHeightThreshold = 6.0f;
    public float PositiveHeightCheckStep = 2.0f;
    public float NegativeStopHeightThreshold = 10.0f;
    public Vector3 InitialPositionOffset = Vector3.zero;
    /// <summary>
    /// The scale curves are evaluated at wave progress 0 to 1, and a null curve counts as 1.
    /// </summary>
    public AnimationCurve ScaleCurveX;
    public AnimationCurve ScaleCurveY;
    public AnimationCurve ScaleCurveZ;
    /// <summary>
    /// Spawned once at the start point and then dragged along with the wave.
    /// </summary>
    public string[] NormalEffects;
    public string[] FinalEffects;

    /// <summary>
    /// When true, the finished wave deactivates itself instead of being destroyed, so Reset and
    /// Initialize can run on it again.
    /// </summary>
    public bool IsCacheEnabled { set { isCacheEnabled = value; } }
    public bool IsActive { get { return gameObject.activeSelf; } }

    /// <summary>
    /// A live collider and the seconds it has left before it goes back to the pool.
    /// </summary>
    public struct ColliderTimer
    {
        public float Time;
        public BoxCollider Collider;
    }

    /// <summary>
    /// A pending collider spawn; Time counts down from FreezingDelay.
    /// </summary>
    public struct InvokeItem
    {
        public Vector3 Position;
        public Vector3 Scale;
        public float Time;
    }

    /// <summary>
    /// Deactivated colliders that CreateCollider reuses before it makes new ones.
    /// </summary>
    private Stack<BoxCollider> colliders = new Stack<BoxCollider>();
    private List<InvokeItem> invokeItems = new List<InvokeItem>();
    private List<ColliderTimer> colliderTimers = new List<ColliderTimer>();
    /// <summary>
    /// Five floats (kind and four params) for each skill slot whose kind is above 0, followed by
    /// the skill id; sent as the attack's param list.
    /// </summary>
    private List<float> paramsBuffer = new List<float>();
    private int targetLayerMask;
    private int bulletLayer;
    private AcBattleHeroControl heroControl;
    private AcSkillParamGrowth skillParamGrowth;
    private Vector3 initialPosition;
    private Quaternion initialRotation;
    private Vector3 advanceDirection;
    private Vector3 currentPosition;
    /// <summary>
    /// Placement of the next collider; its XZ distance from the start is the threshold that
    /// currentPosition must reach.
    /// </summary>
    private Vector3 nextColliderPosition;
    private float maxDistance;
    private float colliderWidth;
    private float speed;
    private List<Transform> effectTransforms = new List<Transform>();
    private List<GameObject> effectGameObjects = new List<GameObject>();
    private bool isWaveEnd;
    private bool isInitialized;
    /// <summary>
    /// Whether ground was found for the segment the wave is on (current) and for the one ahead
    /// (next); segments without ground get no collider.
    /// </summary>
    private bool isCurrentVisible;
    private bool isNextVisible;
    private bool isCacheEnabled;

    /// <summary>
    /// リセットする。
    /// </summary>
    public void Reset()
    {
        // Sends every live collider back to the pool and drops the effect references without
        // destroying the effect objects.
        ClearActiveTimers();
        ClearEffects();
        isWaveEnd = false;
        isInitialized = false;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 初期化を行う。
    /// 「初期化されている状態」は「攻撃が展開されている状態」の意味。
    /// </summary>
    public void Initialize(AcBattleHeroControl heroControl, AcSkillParamGrowth skillParamGrowth)
    {
        // Validation runs first, so bad settings throw before any state is changed.
        ValidateOrThrow(skillParamGrowth);
        InitializeParams(skillParamGrowth);
        targetLayerMask = LayerMask.GetMask("Default");
        bulletLayer = LayerMask.NameToLayer("BulletObj");
        this.heroControl = heroControl;
        this.skillParamGrowth = skillParamGrowth;
        isWaveEnd = false;
        // InitialPositionOffset is read in the hero's local space.
        initialPosition = heroControl.Hero.trans.TransformPoint(InitialPositionOffset);

        // If the start point is not inside geometry, cast down from half the hero's height above
        // it, up to 1000 units, and snap to the hit; otherwise the point is kept as it is.
        if (!Physics.CheckSphere(initialPosition, 0.001f, targetLayerMask))
        {
            RaycastHit hitRayInfo;

            if (Physics.Raycast(initialPosition + new Vector3(0, heroControl.Hero.Height * 0.5f, 0), -Vector3.up, out hitRayInfo, 1000.0f, targetLayerMask))
            {
                initialPosition = hitRayInfo.point;
            }
        }

        initialRotation = heroControl.Hero.trans.rotation;
        // The direction is fixed at cast time, so later turns of the hero do not steer the wave.
        advanceDirection = initialRotation * Vector3.forward;
        currentPosition = initialPosition;
        // Starting the next position at the current one makes the first Update queue a collider
        // right at the start, because 0 >= 0.
        nextColliderPosition = currentPosition;
        InitializeEffects(currentPosition);
        maxDistance = skillParamGrowth.AreaRange;
        colliderWidth = skillParamGrowth.SkillParamLink.area_param2;
        speed = maxDistance / Duration;
        isCurrentVisible = true;
        isNextVisible = true;
        isInitialized = true;
    }

    /// <summary>
    /// スキルパラメータを初期化する。
    /// </summary>
    private void InitializeParams(AcSkillParamGrowth skillParamGrowth)
    {
        // Cleared so that a repeated Initialize does not append a second set of parameters.
        paramsBuffer.Clear();

        // パラメータ种类
        for (int i = 0; i < 3; i++)
        {
            int skill_kind = 0;
            float skill_param1f = 0;
            float skill_param2f = 0;
            float skill_param3f = 0;
            float skill_param4f = 0;

            skillParamGrowth.GetSkillParam(i, ref skill_kind, ref skill_param1f, ref skill_param2f, ref skill_param3f, ref skill_param4f);

            // Empty slots are skipped; for example, if only slots 0 and 2 are filled, the buffer
            // holds 10 values plus the id.
            if (skill_kind > 0)
            {
                paramsBuffer.Add((float)skill_kind);
                paramsBuffer.Add(skill_param1f);
                paramsBuffer.Add(skill_param2f);
                paramsBuffer.Add(skill_param3f);
                paramsBuffer.Add(skill_param4f);
            }
        }

        paramsBuffer.Add(skillParamGrowth.SkillParamLink.id);
    }

    /// <summary>
    /// エフェクトを初期化する。
    /// </summary>
    private void InitializeEffects(Vector3 effectPosition)
    {
        if (NormalEffects != null)
        {
            for (int i = 0; i < NormalEffects.Length; i++)
            {
                // Created unparented at the cast rotation; MoveEffects and SetEffectEnabled later
                // reach them through these lists.
                GameObject effect = AcBattleFactory.Instance.CreateEffect(NormalEffects[i], effectPosition, initialRotation, Vector3.one, 1.0f, null, false, false);
                effectTransforms.Add(effect.transform);
                effectGameObjects.Add(effect);
            }
        }
    }

    /// <summary>
    /// エフェクトを移動する。
    /// </summary>
    private void MoveEffects(Vector3 position)
    {
        for (int i = 0; i < effectTransforms.Count; i++)
        {
            Transform transform = effectTransforms[i];

            if (transform != null)
            {
                transform.position = position;
            }
        }
    }

    /// <summary>
    /// エフェクトのアクティブ状態を管理する。
    /// </summary>
    private void SetEffectEnabled(bool value)
    {
        for (int i = 0; i < effectGameObjects.Count; i++)
        {
            GameObject effectGameObject = effectGameObjects[i];

            // Only active effects are messaged, and the toggle changes particle emission through
            // IParticleSystemHandler instead of deactivating the objects.
            if (effectGameObject != null && effectGameObject.activeInHierarchy)
            {
                if (value)
                {
                    ExecuteEvents.Execute<IParticleSystemHandler>(effectGameObject, null, (handler, args) => { handler.SetEmissionModuleEnabled(true); });
                }
                else
                {
                    ExecuteEvents.Execute<IParticleSystemHandler>(effectGameObject, null, (handler, args) => { handler.SetEmissionModuleEnabled(false); });
                }
            }
        }
    }

    /// <summary>
    /// 未破棄のタイマを破棄する。
    /// </summary>
    private void ClearActiveTimers()
    {
        // Walks backward so that RemoveAt does not shift entries that are still unvisited.
        for (int i = colliderTimers.Count - 1; i >= 0; i--)
        {
            ColliderTimer timer = colliderTimers[i];

            if (timer.Collider != null)
            {
                timer.Collider.gameObject.SetActive(false);
                colliders.Push(timer.Collider);
            }

            colliderTimers.RemoveAt(i);
        }
    }

    /// <summary>
    /// 生成済みのエフェクトを破棄する。
    /// </summary>
    private void ClearEffects()
    {
        effectTransforms.Clear();
        effectGameObjects.Clear();
    }

    private void ValidateOrThrow(AcSkillParamGrowth skillParamGrowth)
    {
        // Duration is the divisor for speed, and the depth and height size every box.
        if (ColliderDepth <= 0 || ColliderHeight <= 0 || Duration <= 0)
        {
            throw new Exception("Invalid parameter.");
        }
        
        // This component only accepts skills whose area shape is the freeze wave.
        if (skillParamGrowth.SkillParamLink.area_shape != (int)EAreaType.FREEZE_WAVE)
        {
            throw new Exception("Invalid area type.");
        }

        if (LifeTime < FreezingDelay)
        {
            throw new Exception("LifeTime must be greater than FreezingDelay.");
        }
    }
    
    protected override void Update()
    {
        // The base update runs even before Initialize, while the wave logic below waits for it.
        base.Update();

        if (!isInitialized)
        {
            return;
        }

        float deltaTime = AcGameTimer.Obj.deltaTime;

        // 起動要求上げられたアイテムを処理する。
        for (int i = invokeItems.Count - 1; i >= 0; i--)
        {
            // The list indexer returns a copy of the struct, so the decremented time is written
            // back at the else branch.
            var item = invokeItems[i];
            item.Time -= deltaTime;

            if (item.Time <= 0)
            {
                // A queued item's Time starts at FreezingDelay, so its collider is created once
                // that delay has passed.
                CreateCollider(item.Position, item.Scale, LifeTime);
                invokeItems.RemoveAt(i);
            }
            else
            {
                invokeItems[i] = item;
            }
        }

        // 生成済みのコライダを破棄する。
        for (int i = colliderTimers.Count - 1; i >= 0; i--)
        {
            // Same copy and write-back pattern as the spawn queue.
            ColliderTimer timer = colliderTimers[i];
            timer.Time -= deltaTime;

            if (timer.Time <= 0)
            {
                if (timer.Collider != null)
                {
                    // Expired colliders are hidden and pooled instead of destroyed.
                    timer.Collider.gameObject.SetActive(false);
                    colliders.Push(timer.Collider);
                }
                
                colliderTimers.RemoveAt(i);
            }
            else
            {
                colliderTimers[i] = timer;
            }
        }

        // ウェーブの展開が未完了であれば継続する。
        if (!isWaveEnd)
        {
            // Both distances ignore height, so slopes do not slow progress or shift segment
            // spacing.
            float distance = GetXzDistance(initialPosition, nextColliderPosition);
            float advancedDistance = GetXzDistance(currentPosition, initialPosition);

            // After the full range is covered, no more colliders are queued, but queued and live
            // ones still run out.
            if (advancedDistance >= maxDistance)
            {
                isWaveEnd = true;
            }

            // The segment being entered inherits the ground result that the previous lookahead
            // found.
            isCurrentVisible = isNextVisible;

            // 次のコライダ位置に到達する度にコライダのインスタンス化の予約を追加する。
            while (advancedDistance >= distance && !isWaveEnd)
            {
                // The wave's height follows the ground of the segment it has just reached.
                currentPosition.y = nextColliderPosition.y;
                // Progress clamped to 0..1; for example, 5 of 20 units gives a rate of 0.25 for
                // the scale curves.
                float rate = Mathf.Min(1.0f, Mathf.Max(0, advancedDistance / maxDistance));

                Vector3 scale = new Vector3(
                    ScaleCurveX == null ? 1 : ScaleCurveX.Evaluate(rate),
                    ScaleCurveY == null ? 1 : ScaleCurveY.Evaluate(rate),
                    ScaleCurveZ == null ? 1 : ScaleCurveZ.Evaluate(rate));

                // A zero depth step would leave the next position at the same XZ distance, and
                // this loop would never exit.
                if (scale.z <= 0.001f)
                {
                    throw new Exception("Z-scale must be greater than 0.");
                }

                // コライダの生成を予約する。
                if (isCurrentVisible)
                {
                    var item = new InvokeItem()
                    {
                        Position = nextColliderPosition,
                        Scale = scale,
                        Time = FreezingDelay
                    };

                    invokeItems.Add(item);
                }

                Vector3 nextPosition;
                // When no ground is found, nextPosition stays at the unadjusted forward point, so
                // spacing continues on the same height.
                isNextVisible = TryGetNextPosition(nextColliderPosition, scale, out nextPosition);
                nextColliderPosition = nextPosition;
                distance = GetXzDistance(initialPosition, nextColliderPosition);
            }

            // 進行方向に沿ってエフェクトとウェーブ本体を移動する。
            MoveEffects(currentPosition);
            // Emission is hidden over segments without ground and once the wave has ended.
            SetEffectEnabled(isCurrentVisible && !isWaveEnd);
            // Moves after this frame's checks, so the new position is tested on the next Update.
            currentPosition += advanceDirection * speed * AcGameTimer.Obj.deltaTime;
        }
        else if (invokeItems.Count == 0 && colliderTimers.Count == 0)
        {
            if (isCacheEnabled)
            {
                gameObject.SetActive(false);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    private bool TryGetNextPosition(Vector3 position, Vector3 scale, out Vector3 nextPosition)
    {
        // The step equals the scaled box depth; each box spans from its position to position +
        // depth, so consecutive boxes meet end to end.
        float colliderDepth = ColliderDepth * scale.z;

        // 次の曲がる位置を取得する。
        nextPosition = position + initialRotation * new Vector3(0, 0, colliderDepth);
        float heightCheckValue = PositiveHeightCheckStep;

        // The first probe point that is not inside geometry casts down heightCheckValue +
        // threshold; with the defaults, the 2-unit probe casts 8 units and reaches 6 below the
        // candidate.
        while (heightCheckValue <= PositiveStopHeightThreshold)
        {
            var beginPosition = nextPosition + new Vector3(0, heightCheckValue, 0);

            // ヒット位置を割り出して高さを調整する。
            // 地面が見つかったら高さをそっちに合わせる。
            if (!Physics.CheckSphere(beginPosition, 0.001f, targetLayerMask))
            {
                RaycastHit hitRayInfo;
                float rayDistance = heightCheckValue + PositiveStopHeightThreshold;

                if (Physics.Raycast(beginPosition, -Vector3.up, out hitRayInfo, rayDistance, targetLayerMask))
                {
                    nextPosition = hitRayInfo.point;
                    return true;
                }
            }

            heightCheckValue += PositiveHeightCheckStep;
        }

        // No ground was found within the probe range.
        return false;
    }

    private void CreateCollider(Vector3 position, Vector3 scale, float lifeTime)
    {
        BoxCollider collider = null;

        if (colliders.Count > 0)
        {
            collider = colliders.Pop();
            collider.gameObject.SetActive(true);
        }

        // A new collider is made when the pool is empty: a trigger child on the bullet layer, so
        // it is removed along with this object.
        if (collider == null)
        {
            var go = new GameObject("BoxCollider");
            go.transform.SetParent(gameObject.transform);
            go.layer = bulletLayer;
            collider = go.AddComponent<BoxCollider>();
            collider.isTrigger = true;
        }

        collider.transform.rotation = initialRotation;
        collider.transform.position = position;
        // For example, a width of 4, scale (1, 0.5, 2), height 3 and depth 3 give a box of 4 x 1.5
        // x 6.
        collider.size = new Vector3(colliderWidth * scale.x, ColliderHeight * scale.y, ColliderDepth * scale.z);
        // The offset center makes the box rest on the ground point and extend forward, spanning
        // local y 0..height and z 0..depth.
        collider.center = new Vector3(0.0f, collider.size.y * 0.5f, collider.size.z * 0.5f);
        colliderTimers.Add(new ColliderTimer() { Collider = collider, Time = lifeTime });
    }

    private void CreateEffect(string[] names, Vector3 position, Vector3 scale)
    {
        if (names == null || !AcBattleFactory.IsValid)
        {
            return;
        }

        for (int i = 0; i < names.Length; i++)
        {
            string name = names[i];

            if (!string.IsNullOrEmpty(name))
            {
                // Places each effect at the middle of the box's depth.
                var fixPosition = position + initialRotation * new Vector3(0, 0, ColliderDepth * scale.z * 0.5f);
                GameObject effect = AcBattleFactory.Instance.CreateEffect(name, fixPosition, initialRotation, scale, 1.0f, null, false, false);

                if (effect != null)
                {
                    var fxInOutEffect = effect.GetComponent<AcBattleFxInOutEffect>();

                    if (fxInOutEffect != null && fxInOutEffect.OutTimer != null)
                    {
                        fxInOutEffect.OutTimer.IsEnabled = false;
                    }
                }
            }
        }
    }

    protected override bool IsValidTarget(AcBattleHeroControl targetHeroControl)
    {
        // Dead targets, null targets and targets whose IsMuteki returns true are never hit.
        if (targetHeroControl == null || targetHeroControl.IsDead || targetHeroControl.Hero.IsMuteki())
        {
            return false;
        }
        
        // FRIEND keeps only the caster's user; ENEMY only other groups; GROUP only the caster's
        // group; ETARGET_MY excludes the caster's user. Any other target value accepts everyone.
        switch (skillParamGrowth.SkillParamLink.target)
        {
            case (int)ETarget.FRIEND:
                {
                    if (heroControl.UserId != targetHeroControl.UserId)
                    {
                        return false;
                    }
                    break;
                }

            case (int)ETarget.ENEMY:
                {
                    if (heroControl.Hero.GroupId == targetHeroControl.Hero.GroupId)
                    {
                        return false;
                    }
                    break;
                }

            case (int)ETarget.GROUP:
                {
                    if (heroControl.Hero.GroupId != targetHeroControl.Hero.GroupId)
                    {
                        return false;
                    }
                    break;
                }

            case (int)AcBattleConstant.ETARGET_MY:
                {
                    if (heroControl.UserId == targetHeroControl.UserId)
                    {
                        return false;
                    }
                    break;
                }
        }

        return true;
    }

    protected override void OnObjectEnter(AcBattleHeroControl targetObject)
    {
        base.OnObjectEnter(targetObject);

        battle.AttackParam param;
        param = new battle.AttackParam();
        // The damage is zero; the effect is carried by the SKILL attribute and the parameter list.
        param.power = 0;
        param.owner = heroControl.Hero;
        param.sender = heroControl.Hero;
        param.attr |= battle.ATK_ATTR.SKILL;

        param.hit_pos = targetObject.Hero.GetHitPosition();
        // Assigns the shared buffer list itself, the same instance on every hit.
        param.param = paramsBuffer;
        AcBattleController.NotifyAttack(heroControl, targetObject.Hero, ref param, null);
    }

    /// <summary>
    /// Horizontal distance only; for example, (0,5,0) and (3,0,4) are 5 apart.
    /// </summary>
    private float GetXzDistance(Vector3 a, Vector3 b)
    {
        var dir = a - b;
        dir.y = 0;
        return dir.magnitude;
    }
}
