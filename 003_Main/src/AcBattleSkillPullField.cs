/*
 * Turns this object into a timed pull zone. The first Begin reads the skill parameters and sets up
 * a capsule trigger and an AcBeltConveyor that moves toward the center. Every Begin then restarts
 * the timer, sizes the capsule to the hero, targets the opposite group and places the zone on the
 * hero. Update counts down and deactivates the zone when the timer reaches zero.
 */
using battle;
using UnityEngine;

/// <summary>
/// 引き寄せの力発生エリアクラス.
/// </summary>
public class AcBattleSkillPullField : MonoBehaviour
{
    private GameObject  m_FieldObject;
    private CapsuleCollider m_Collider;
    private AcBeltConveyor	m_BeltConveyor;

    private float   m_TimerCount;
    private float   m_TimerCountLimit;

    /// <summary>
    /// 引き寄せの力を展開開始.
    /// </summary>
    public void Begin(AcBattleHeroControl battleHeroControl, AcSkillParamGrowth skillParamGrowth)
    {
        // Setup runs once; later calls reuse the duration, radius and speed read on the first
        // call.
        if (m_FieldObject == null)
        {
            AcSkillParamGrowth.Parameter parameter = new AcSkillParamGrowth.Parameter();

            //パラメータ0から群衆力.
            for (int skill_param = 0; skill_param < 3; ++skill_param)
            {
                int skillId = skillParamGrowth.GetSkillId(skill_param);
                // Parameters are taken from the first slot whose skill id is 10180.
                if (skillId == 10180)
                {
                    skillParamGrowth.GetSkillParam(skill_param, ref parameter);
                    break;
                }
            }

            m_TimerCountLimit = parameter.param1;
            float radius = parameter.param2;
            float speed = parameter.param3;

            //フィールド生成.
            m_FieldObject = gameObject;
            m_FieldObject.tag = "BeltConveyor";
            m_Collider = m_FieldObject.GetOrAddComponent<CapsuleCollider>();
            m_Collider.isTrigger = true;
            m_Collider.center = Vector3.zero;
            m_Collider.radius = radius;

            m_BeltConveyor = m_FieldObject.GetOrAddComponent<AcBeltConveyor>();
            m_BeltConveyor.m_scrollDirection = AcBeltConveyor.ScrollDirection.Center;
            m_BeltConveyor.m_moveSpeed = speed;
            m_BeltConveyor.SetPrioity(PULL_PRIORITY.HERO_SKILL);
        }

        m_TimerCount = m_TimerCountLimit;

        float height = battleHeroControl.Hero.Height * 2;
        m_Collider.height = height;
        // Pulls only the group opposite the caster's.
        m_BeltConveyor.targetGroupId = AcBattleUtility.GetGroupIdInverse((EGroupId)battleHeroControl.Hero.GroupId);

        m_FieldObject.transform.position = battleHeroControl.Hero.trans.position;
        m_FieldObject.SetActive(true);
        base.enabled = true;
    }

    void Update()
    {
        //有効時間が過ぎたら終了.
        m_TimerCount -= AcGameTimer.Game.deltaTime;
        if (m_TimerCount <= 0.0f)
        {
            if (m_FieldObject != null)
            {
                // The field object is this object, so deactivating it also stops this Update.
                m_FieldObject.SetActive(false);
            }
            base.enabled = false;
        }
    }

    void OnDestroy()
    {
        // Because m_FieldObject is this object's own GameObject, this destroys the whole object.
        if (m_FieldObject != null)
        {
            Destroy(m_FieldObject);
            m_FieldObject = null;
        }
    }
}
