/*
 * Holds the trigger volume for one skill's buff or debuff area and answers which heroes are inside
 * it. Setup must run first. It stores the owner and the skill data, creates the hero set, picks
 * the layer and adds a box, sphere or capsule trigger sized from the skill data. Heroes enter the
 * shared set only through AddEnterdHero or AddTargetListHero, each filtered by skill type.
 * IsEntered, NotifyAttack and GetTargetHero then read that set, with group and height checks
 * deciding which heroes count.
 */
using System.Collections.Generic;
using UnityEngine;

public class AcBattleBuffDebuffArea : MonoBehaviour
{
    private AcBattleHeroControl m_owner = null;
    private AcSkillParamGrowth m_skillParamGrowth = null;
    private AcSkillParamGrowth.Parameter m_SkillParam;

    private Collider m_collider = null;

    /// <summary>
    /// Created in Setup, so any call made before Setup dereferences null; the set ignores a hero
    /// that is added twice.
    /// </summary>
    private HashSet<AcBattleHeroControl> m_enterdHeroList = null;

    private int SkillType {
        get {
            return m_SkillParam.skillType;
        }
    }

    public void AddEnterdHero(AcBattleHeroControl hero)
    {
        // Only the skill types listed here record the hero; for any other type the call does
        // nothing.
        switch (SkillType)
        {
            case 350:
            case 360:
            case 370:
            case 380:
            case 390:
            case 400:
            case 410:
            case 430:
            case 440:
            case 450:
            case 460:
            case 760:
            case 770:
            case 780:
            case 10010:
            case 10080: // 対象1体用デバフ付与エリア
                m_enterdHeroList.Add(hero);
                break;
        }
    }

    public void ClearEnterdHero()
    {
        m_enterdHeroList.Clear();
    }

    /// <summary>
    /// Records heroes only for the two types that _setLayer also puts on the Attack layer.
    /// </summary>
    public void AddTargetListHero(AcBattleHeroControl hero) {
        switch (SkillType) {
            case 10090: // 対象1体用ターゲット距離最長判定エリア
            case 10210: // 対象1体用ターゲットHP最大判定エリア
                m_enterdHeroList.Add(hero);
                break;
        }
    }

    /// <summary>
    /// Skips heroes in the owner's group and keeps the one with the smallest CalcTargetDist value
    /// that also passes CheckRaycastTarget; returns null when none qualifies, including on an empty
    /// set.
    /// </summary>
    public AcBattleObject GetTargetHero(AcBattleObject aFrom, int aLayerId) {
        AcBattleHeroControl longestDistHero = null;
        float tgtDist = Mathf.Infinity; // 大きく間違ったターゲットは有り得ないので大きな値を代入

        foreach (var hero in m_enterdHeroList) {
            if (hero.Hero.GroupId == m_owner.Hero.GroupId) continue;
            var dist = AcBattleUtility.CalcTargetDist(aFrom.transform.forward, aFrom.transform.position, hero.transform.position); 
            // Since tgtDist starts at infinity, the first hero passing the raycast is taken, and a
            // later one replaces it only with a strictly smaller distance.
            if (tgtDist > dist && AcBattleUtility.CheckRaycastTarget(aFrom, hero.Hero, dist, aLayerId)) {
                longestDistHero = hero;
                tgtDist = dist;
            }
        }

        return longestDistHero != null ? longestDistHero.Hero : null;
    }

    /// <summary>
    /// Scales the collider by param3 only for skill types 350, 360 and 370; every other type
    /// returns before the collider is touched.
    /// </summary>
    public void SetDamageRange()
    {
        int skillType = m_SkillParam.skillType;

        float per = 1.0f;
        switch (skillType)
        {
            //　射程距離ランダム増加
            case 350:
            case 360:
            case 370:
                per = m_SkillParam.param3;
                break;
            default:
                return;
        }

        int areaShape = m_skillParamGrowth.SkillParamLink.area_shape;
        switch (areaShape)
        {
            case 20://squae
                {
                    BoxCollider collider = m_collider as BoxCollider;
                    if (collider == null) break;
                    var size = collider.size;
                    size.z *= per;
                    collider.size = size;
                }
                break;
            case 10:
            case 30:
            case 120:
                {
                    var sphereCollider = m_collider as SphereCollider;
                    if (sphereCollider != null)
                    {
                        sphereCollider.radius *= per;
                    }
                    else
                    {
                        var capsuleCollider = m_collider as CapsuleCollider;
                        if (capsuleCollider != null)
                        {
                            capsuleCollider.radius *= per;
                            // The height stays the same, so the center is recomputed. With height
                            // 4 and radius 1 scaled by 1.5, the center y becomes (4 - 3) / 2 =
                            // 0.5.
                            capsuleCollider.center = Vector3.up * ((capsuleCollider.height - capsuleCollider.radius * 2) / 2f);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// このエリア内に対戦キャラクターがいるか
    /// </summary>
    public bool IsEntered(int aGroupId, bool aOnlyLocalHero = false)
    {
        int groupId = aGroupId;
        // 攻撃エリア内の味方の攻撃力を上げる場合
        if (m_skillParamGrowth.SkillParamLink.target == 20 || // team
            m_skillParamGrowth.SkillParamLink.target == 50 || // team
            m_skillParamGrowth.SkillParamLink.target == 70 || // team
            m_skillParamGrowth.SkillParamLink.target == 80 || // team
            m_skillParamGrowth.SkillParamLink.target == 90)   // all
        {
            // For these target values the group is swapped to its inverse, so the same call then
            // matches heroes of the other group.
            groupId = (int)AcBattleUtility.GetGroupIdInverse((EGroupId)aGroupId);
        }

        // With aOnlyLocalHero only heroes flagged as the local player are tested; either loop
        // returns on the first match.
        if (aOnlyLocalHero)
        {
            foreach (var hero in m_enterdHeroList)
            {
                if (!hero.IsLocalPlayer) continue;
                if (_isEntered(groupId, hero))
                {
                    return true;
                }
            }
        }
        else
        {
            foreach (var hero in m_enterdHeroList)
            {
                if (_isEntered(groupId, hero))
                {
                    return true;
                }
            }
        }

        return false;
    }

    private bool _isEntered(int targetGroupId, AcBattleHeroControl hero)
    {
        if (hero.BattlePlayer.GroupId == targetGroupId && CheckHeight(hero.Hero))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// このエリア内に指定キャラクターがいるか
    /// </summary>
    public bool IsEntered(AcBattleObject obj)
    {
        // Matches by reference on each hero's battle object, with no group or height check.
        foreach (var hero in m_enterdHeroList)
        {
            if (hero.Hero == obj)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 判定時間
    /// </summary>
    public void NotifyAttack(ref AttackParam aAttackParam)
    {
        // Sends a copy of the attack to each qualifying hero. The required group starts as the
        // owner's and is inverted for the target values below, as in IsEntered.
        var groupId = m_owner.BattlePlayer.GroupId;

        int targetGroupId = groupId;
        if (m_skillParamGrowth.SkillParamLink.target == 20 || // team
            m_skillParamGrowth.SkillParamLink.target == 50 || // team
            m_skillParamGrowth.SkillParamLink.target == 70 || // team
            m_skillParamGrowth.SkillParamLink.target == 80 || // team
            m_skillParamGrowth.SkillParamLink.target == 90)   // all
        {
            targetGroupId = (int)AcBattleUtility.GetGroupIdInverse((EGroupId)targetGroupId);
        }

        foreach (var hero in m_enterdHeroList)
        {
            // Heroes outside the owner's group are skipped while IsMuteki is true; heroes in the
            // owner's own group are never skipped here.
            if (hero.BattlePlayer.GroupId != groupId && hero.Hero.IsMuteki())
            {
                continue;
            }
            if (!_isEntered(targetGroupId, hero))
            {
                continue;
            }

            // エリア内の敵にスキル攻撃！
            AttackParam attackParam = AttackParam.Clone(ref aAttackParam);
            // The positions are written on a fresh clone for each hero, not on aAttackParam, so
            // each send carries that hero's own hit and target positions.
            attackParam.hit_pos = AcBattleUtility.CalcAttackHitPosition(attackParam.sender, hero.Hero);
            attackParam.to_pos = hero.Hero.trans.position;
            hero.Hero.SendAttack(ref attackParam);
        }
    }

    /// <summary>
    /// Skill id 5190 skips the height limit. Otherwise the hero's vertical offset from the
    /// collider's transform goes to the hero's own CheckHeight; this transform is used while no
    /// collider exists.
    /// </summary>
    public bool CheckHeight(AcBattleObject obj)
    {
        // 「知’」には高さ制限を適用しない
        switch(m_skillParamGrowth.SkillParamLink.id)
        {
            case 5190:
                return true;
        }

        Vector3 areaPos = m_collider != null ? m_collider.transform.position : transform.position;
        float height = obj.trans.position.y - areaPos.y;

        return obj.CheckHeight(height);
    }

    /// <summary>
    /// このエリアが有効な状態か
    /// </summary>
    public bool IsEnable
    {
        get
        {
            // False before Setup because no collider exists yet; SetEnable switches both flags
            // together.
            return enabled && m_collider != null && m_collider.enabled;
        }
    }

    /// <summary>
    /// このエリアの有効化
    /// 終了時には必ず呼んであげる
    /// </summary>
    public void SetEnable(bool aIsEnable = true)
    {
        if (m_collider != null)
        {
            m_collider.enabled = aIsEnable;
        }

        enabled = aIsEnable;
    }

    /// <summary>
    /// このエリアの破棄
    /// SetEnable(false)と同義
    /// </summary>
    public void SetDisable()
    {
        SetEnable(false);
    }
    
    /// <summary>
    /// 初期化
    /// </summary>
    public void Setup(AcBattleHeroControl aOwner, AcSkillParamGrowth aSkillParamGrowth, AcSkillParamGrowth.Parameter aSkillParam)
    {
        // m_SkillParam must be stored before _setLayer, because SkillType reads it.
        m_owner = aOwner;
        m_skillParamGrowth = aSkillParamGrowth;
        m_SkillParam = aSkillParam;
        m_enterdHeroList = new HashSet<AcBattleHeroControl>();

        _setLayer();

        int areaShape = aSkillParamGrowth.SkillParamLink.area_shape;
        switch (areaShape)
        {
            case 20://square
            case 110:
                {
                    BoxCollider collider = gameObject.AddComponent<BoxCollider>();
                    // The box is area_param2 wide, the owner hero's height tall and AreaRange
                    // deep.
                    collider.size = new Vector3(aSkillParamGrowth.SkillParamLink.area_param2, aOwner.Hero.Height, aSkillParamGrowth.AreaRange);
                    m_collider = collider;
                }
                break;
            case 10:
            case 30:
            case 100:
            case 120:
            default:
                {
                    float height = m_skillParamGrowth.SkillParamLink.area_param2;
                    // A non-positive area_param2 gives a sphere of radius AreaRange instead of a
                    // capsule.
                    if (height <= 0)
                    {
                        SphereCollider collider = gameObject.AddComponent<SphereCollider>();
                        collider.radius = aSkillParamGrowth.AreaRange;
                        m_collider = collider;
                    }
                    else
                    {
                        CapsuleCollider collider = gameObject.AddComponent<CapsuleCollider>();
                        collider.radius = aSkillParamGrowth.AreaRange;
                        // The height is raised to at least the diameter; radius 2 with area_param2
                        // 3 gives height 4.
                        if (height < collider.radius * 2)
                        {
                            height = collider.radius * 2;
                        }
                        collider.height = height;
                        // Moving the center up by height/2 - radius puts the lower hemisphere's
                        // center on the transform. Radius 1 with height 5 gives center y 1.5, so
                        // the capsule spans y -1 to 4.
                        collider.center = Vector3.up * ((collider.height - collider.radius * 2) / 2f);
                        m_collider = collider;
                    }
                }
                break;
        }
        // Every shape becomes a trigger, so the area reports overlaps without pushing heroes.
        m_collider.isTrigger = true;
    }

    private void _setLayer()
    {
        if(SkillType==420)
        {
            gameObject.layer = LayerMask.NameToLayer("BattleObj");
        }
        else if(SkillType == 10090 || SkillType == 10210)
        {
            gameObject.layer = LayerMask.NameToLayer("Attack");
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("BuffDebuffArea");
        }
    }
}
