/*
 * Draws one ally's panel: an HP gauge in team color, the hero icon, brief buff and debuff flashes,
 * a timed heal flash and dead markers. SetPlayer binds a player, or hides the panel on null; it
 * then resets every effect, disposes earlier subscriptions and subscribes to the hero's
 * buff/debuff add and enable streams. While a player is bound, Update polls HP every frame.
 * NotifyHeal restarts the heal flash for the bound player, and ResetPlayer unbinds the player and
 * disposes the subscriptions. Start caches the effect tweeners and deactivates the panel once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uTools;
using UniRx;

public class AcBattleGuiAllyHeroHp : MonoBehaviour
{
    [SerializeField]
    Image m_imgHeroIcon = null;

    [SerializeField]
    Image m_imgGauge = null;

    [SerializeField]
    GameObject m_goBuffEffect = null;
    
    [SerializeField]
    GameObject m_goDebuffEffect = null;
    
    [SerializeField]
    GameObject m_goHealEffect = null;

    [SerializeField]
    GameObject m_goDeadIcon = null;

    [SerializeField]
    GameObject m_goDeadGauge = null;

    [SerializeField]
    float m_dispHealEffectTime = 1.0f;

    private AcBattlePlayer m_battlePlayerLink;
    /// <summary>
    /// Filled in Start with every tweener under the effect objects, inactive ones included. Before
    /// Start they are null, and the show methods then only activate the object.
    /// </summary>
    private uTweener[] m_twBuffEffects;
    private uTweener[] m_twDebuffEffects;
    /// <summary>
    /// Subscriptions for the current player. They are disposed and cleared before each rebind and
    /// in ResetPlayer, so an earlier hero's events can no longer flash this panel.
    /// </summary>
    private List<IDisposable> m_playerBuffDebuffObservables = new List<IDisposable>();

    public void SetPlayer(AcBattlePlayer aPlayer)
    {
        m_battlePlayerLink = aPlayer;

        if (aPlayer == null)
        {
            if(m_imgHeroIcon != null)
            {
                m_imgHeroIcon.sprite = null;
            }
            if(m_imgGauge != null)
            {
                m_imgGauge.fillAmount = 0.0f;
            }
            gameObject.SetActive(false);
        }
        else
        {
            m_battlePlayerLink = aPlayer;

            if(m_imgGauge != null)
            {
                m_imgGauge.fillAmount = m_battlePlayerLink.HeroLink.GetRatioHp();

                Color teamColor = AcBattleUtility.GetTeamColor(m_battlePlayerLink.GroupId);
                m_imgGauge.color = teamColor;
            }
            if(m_imgHeroIcon != null)
            {
                // The icon key is the hero's NameShortcut, an underscore and the costume number
                // passed with 2. The sprite is assigned from a callback, so it may appear after
                // SetPlayer returns.
                string name = (string)(StringBufferTemporary.Sbt.i
                    + m_battlePlayerLink.BattleHeroReal.HeroRecordLink.NameShortcut
                    + "_"
                    + StringBufferTemporary.Sbt.ToStringBuilder(m_battlePlayerLink.PlayerInfoLink.heroInfo.costumeNo, 2));

                AcBattleGuiResourceHolder.GetHeroDeckIcon(name, iconSprite =>
                {
                    m_imgHeroIcon.sprite = iconSprite;
                });
            }
            if(m_goBuffEffect != null)
            {
                m_goBuffEffect.SetActive(false);
            }
            if(m_goDebuffEffect != null)
            {
                m_goDebuffEffect.SetActive(false);
            }
            if (m_goHealEffect != null)
            {
                m_goHealEffect.SetActive(false);
            }
            if (m_goDeadIcon != null)
            {
                m_goDeadIcon.SetActive(false);
            }
            if (m_goDeadGauge != null)
            {
                m_goDeadGauge.SetActive(false);
            }

            // The string form of StopCoroutine stops only coroutines started by name, which is how
            // NotifyHeal starts them; this cuts off a heal flash left from the previous player.
            StopCoroutine("StateShowHealEffect");

            for (int i = 0; i < m_playerBuffDebuffObservables.Count; i++)
            {
                m_playerBuffDebuffObservables[i].Dispose();
            }
            m_playerBuffDebuffObservables.Clear();
            
            Action<AcBattleObjectBuffDebuff> onBuffDebuffReceived = (work) =>
            {
                // Only Attack, Defence and Speed potencies flash. Any other potency, and any
                // BuffOrDebuff value other than Buff or Debuff, is ignored.
                if(work.PotencyType != EBuffDebuffPotencyType.Attack && work.PotencyType != EBuffDebuffPotencyType.Defence && work.PotencyType != EBuffDebuffPotencyType.Speed)
                {
                    return;
                }
                switch (work.BuffOrDebuff)
                {
                    case EBuffOrDebuff.Buff:
                        ShowBuffEffect();
                        break;
                    case EBuffOrDebuff.Debuff:
                        ShowDebuffEffect();
                        break;
                }
            };

            // The add stream and the enable stream feed the same handler, so an effect flashes
            // when it is added and again each time OnBuffDebuffEnabled reports it.
            var subscription = m_battlePlayerLink.HeroLink.OnBuffDebuffAdded
                .Subscribe(onBuffDebuffReceived);
            // Null subscriptions are not stored, so the Dispose loops never meet a null entry.
            if(subscription != null)
            {
                m_playerBuffDebuffObservables.Add(subscription);
            }

            var subscription2 = m_battlePlayerLink.HeroLink.OnBuffDebuffEnabled
                .Subscribe(onBuffDebuffReceived);
            if (subscription2 != null)
            {
                m_playerBuffDebuffObservables.Add(subscription2);
            }
        }
    }

    public void NotifyHeal(AcBattlePlayer aPlayer)
    {
        if (aPlayer == null)
        {
            return;
        }
        // Heals for any other player are ignored, which lets the manager forward every heal to
        // every panel.
        if(m_battlePlayerLink != aPlayer)
        {
            return;
        }
        // Stopping first restarts the timer. Heals 0.5 s apart keep the effect on for a full
        // m_dispHealEffectTime after the last one, and the earlier coroutine never hides it early.
        StopCoroutine("StateShowHealEffect");
        StartCoroutine("StateShowHealEffect", m_goHealEffect);
    }

    public void ResetPlayer()
    {
        StopCoroutine("StateShowHealEffect");
        for (int i = 0; i < m_playerBuffDebuffObservables.Count; i++)
        {
            m_playerBuffDebuffObservables[i].Dispose();
        }
        m_playerBuffDebuffObservables.Clear();
        // Only the link and the subscriptions are cleared. The icon, gauge and active state are
        // left to the caller; AcBattleGuiAllyHeroManager hides the object right after.
        m_battlePlayerLink = null;
    }

    private void ShowBuffEffect()
    {
        GameObject goBuffEffect = m_goBuffEffect;
        if(goBuffEffect.activeSelf == false)
        {
            goBuffEffect.SetActive(true);
        }
        if(m_twBuffEffects != null)
        {
            int sum = m_twBuffEffects.Length;
            for(int i = 0; i < sum; ++i)
            {
                // RePlayCustom(Forward) on every cached tweener restarts the flash even if it was
                // mid-play.
                m_twBuffEffects[i].RePlayCustom(PlayDirection.Forward);
            }
        }
    }

    private void ShowDebuffEffect()
    {
        GameObject goDebuffEffect = m_goDebuffEffect;
        if(goDebuffEffect.activeSelf == false)
        {
            goDebuffEffect.SetActive(true);
        }
        if(m_twDebuffEffects != null)
        {
            int sum = m_twDebuffEffects.Length;
            for(int i = 0; i < sum; ++i)
            {
                m_twDebuffEffects[i].RePlayCustom(PlayDirection.Forward);
            }
        }
    }

    private IEnumerator StateShowHealEffect(GameObject aHealEffect)
    {
        if (aHealEffect == null)
        {
            yield break;
        }
        aHealEffect.SetActive(true);
        yield return new WaitForSeconds(m_dispHealEffectTime);

        // The object is checked again because it may have been destroyed during the wait.
        if (aHealEffect != null)
        {
            aHealEffect.SetActive(false);
        }
    }

    private void Start()
    {
        if(m_goBuffEffect != null)
        {
            m_twBuffEffects = m_goBuffEffect.GetComponentsInChildren<uTweener>(true);
        }
        if(m_goDebuffEffect != null)
        {
            m_twDebuffEffects = m_goDebuffEffect.GetComponentsInChildren<uTweener>(true);
        }

        // The panel starts hidden and is shown by activating its GameObject, as
        // AcBattleGuiAllyHeroManager does before calling SetPlayer.
        this.gameObject.SetActive(false);
    }

    private void Update()
    {
        // An unbound panel skips all polling, so the gauge and markers keep their last values.
        if(m_battlePlayerLink == null)
        {
            return;
        }
        m_imgGauge.fillAmount = m_battlePlayerLink.HeroLink.GetRatioHp();

        // The dead markers follow HP alone (0 or below), with no rebirth-buff check. Comparing
        // with activeSelf avoids calling SetActive every frame.
        bool deadIconActive = (m_battlePlayerLink.HeroLink.Hp <= 0);
        if (deadIconActive != m_goDeadIcon.activeSelf)
        {
            m_goDeadIcon.SetActive(deadIconActive);
        }

        if (deadIconActive != m_goDeadGauge.activeSelf)
        {
            m_goDeadGauge.SetActive(deadIconActive);
        }
    }
}
