/*
 * Applies a skill's hits to battle objects touching its trigger collider. OnTriggerStay collects
 * visible objects on the BattleObj layer into m_enterdList. Update passes each one through
 * CheckHit, which limits how often and how many times one object can be hit, and sends the
 * accepted objects to AcBattleController.NotifySkillAttack. Setup must run first, because it
 * builds the attack parameters, the hit limit and the layer id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AcBattleSkillBullet : AcBattleObject
{
    struct HitInfo
    {
        public AcBattleObject hitObj;
        public int hitCount;
        public float interval;
    }
    
    [SerializeField]
    Collider m_collider;
    AcSkillParamGrowth m_skillParam;
    AcBattleHeroControl m_owner;
    int m_objId;
    int LAYER_ID_BATTLE_OBJ;

    AttackParam m_attackParam = new AttackParam();
    float m_hitInterval = 1.0f;
    int m_maxHitCount = 1;

    List<HitInfo> m_hitInfoList = new List<HitInfo>();
    List<AcBattleObject> m_enterdList = new List<AcBattleObject>();
    List<AcBattleObject> m_hitList = new List<AcBattleObject>();

    public void Setup(AcBattleHeroControl aOwner, AcSkillParamGrowth aSkillParam, List<HeroSkillTrig> aSelectedSkill, int aObjId)
    {
        m_skillParam = aSkillParam;
        m_owner = aOwner;
        m_objId = aObjId;
        
        m_attackParam = AcBattleUtility.CreateAttackParamFromSkillParam(aOwner, aSkillParam, m_objId, aSelectedSkill);
        // An effect_count below 1 still allows one hit per object.
        m_maxHitCount = Mathf.Max(1, aSkillParam.SkillParamLink.effect_count);
        // For skill ids 5040 and 5170 the attack is marked SPECIAL, a BoxCollider is added if none
        // is assigned, and its x size is set from area_param2 when that value exceeds
        // Mathf.Epsilon.
        switch (aSkillParam.SkillParamLink.id)
        {
            case 5040:
            case 5170: // エレクトラム・アトモス
                m_attackParam.attr |= battle.ATK_ATTR.SPECIAL;
                if (m_collider == null)
                {
                    m_collider = gameObject.AddComponent<BoxCollider>();
                }
                BoxCollider box = m_collider as BoxCollider;
                if (box != null && Mathf.Epsilon < aSkillParam.SkillParamLink.area_param2)
                {
                    Vector3 size = box.size;
                    size.x = aSkillParam.SkillParamLink.area_param2;
                    box.size = size;
                }
                break;
        }
        
        
        LAYER_ID_BATTLE_OBJ = LayerMask.NameToLayer("BattleObj");
    }

    public void Enter(AcBattleObject aObj)
    {
        if (!m_enterdList.Contains(aObj))
        {
            m_enterdList.Add(aObj);
        }
    }

    bool CheckHit(AcBattleObject aObj)
    {
        int numHitInfo = m_hitInfoList.Count;
        
        for (int i = 0; i < numHitInfo; ++i)
        {
            HitInfo hitInfo = m_hitInfoList[i];
            if (hitInfo.hitObj == aObj)
            {
                // An object already recorded is hit again only while hitCount is below
                // m_maxHitCount and at least m_hitInterval seconds have passed. With a limit of 3
                // it is hit at first contact and again after 1 and 2 seconds, then no more.
                if (hitInfo.hitCount < m_maxHitCount && m_hitInterval <= hitInfo.interval)
                {
                    hitInfo.hitCount++;
                    hitInfo.interval = 0.0f;
                    // HitInfo is a struct, so the changed copy must be written back into the list,
                    // or the new count and interval are lost.
                    m_hitInfoList[i] = hitInfo;
                    return true;
                }
                return false;
            }
        }

        // An unrecorded object is always reported as a hit, but only an object outside the owner
        // hero's group gets a record, so only such objects are limited by count and interval.
        if(aObj.GroupId != m_owner.Hero.GroupId)
        {
            HitInfo newHitInfo = new HitInfo();
            newHitInfo.hitObj = aObj;
            newHitInfo.interval = 0.0f;
            newHitInfo.hitCount = 1;
            m_hitInfoList.Add(newHitInfo);
        }

        return true;
    }

    /// <summary>
    /// Each physics step calls FixedUpdate before its trigger callbacks, so every step starts with
    /// an empty list that OnTriggerStay refills before the next Update.
    /// </summary>
    void FixedUpdate()
    {
        m_enterdList.Clear();
    }

    void Update()
    {
        float deltaTime = AcGameTimer.Game.deltaTime;
        int numHit = m_hitInfoList.Count;
        
        for (int i = 0; i < numHit; ++i)
        {
            HitInfo hitInfo = m_hitInfoList[i];
            hitInfo.interval += deltaTime;
            m_hitInfoList[i] = hitInfo;
        }

        m_hitList.Clear();
        int numObj = m_enterdList.Count;
        for (int i = 0; i < numObj; ++i)
        {
            AcBattleObject obj = m_enterdList[i];
            if (CheckHit(obj))
            {
                m_hitList.Add(obj);
            }
        }

        if (0 < m_hitList.Count)
        {
            AcBattleController.NotifySkillAttack(m_owner, ref m_attackParam, m_skillParam, m_hitList, null);
        }
    }

    void OnTriggerStay(Collider aOther)
    {
        int layerId = aOther.gameObject.layer;

        if (layerId == LAYER_ID_BATTLE_OBJ)
        {
            AcBattleObject obj = aOther.gameObject.GetComponent<AcBattleObject>();
            if (obj != null && obj.IsHide() == false)
            {
                Enter(obj);
            }
        }
    }

    /// <summary>
    /// Clearing the records on enable lets a re-enabled bullet hit the same objects again, starting
    /// from a count of zero.
    /// </summary>
    void OnEnable()
    {
        m_hitInfoList.Clear();
    }
}
