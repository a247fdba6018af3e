/*
 * Routes allied players to two HP panels. RegistPlayer keeps only players for which IsGroupId
 * matches the owner's group, and assigns them in registration order: the first to m_allyPlayer1,
 * the second to m_allyPlayer2. ResetAll unbinds and hides the active panels and restarts the
 * order. NotifyHeal forwards a heal to every active panel, and each panel ignores players it does
 * not show.
 */
using UnityEngine;

public class AcBattleGuiAllyHeroManager : Singleton<AcBattleGuiAllyHeroManager>
{
    [SerializeField]
    AcBattleGuiAllyHeroHp m_allyPlayer1 = null;

    [SerializeField]
    AcBattleGuiAllyHeroHp m_allyPlayer2 = null;

    private int m_registCount = 0;

    /// <summary>
    /// プレイヤーを登録
    /// </summary>
    /// <param name="aPlayer">登録するプレイヤー情報</param>
    /// <param name="aOwnerGroupId">自身のグループID</param>
    public static void RegistPlayer(AcBattlePlayer aPlayer, int aOwnerGroupId)
    {
        if(IsValid == false)
        {
            return;
        }
        Instance._registPlayer(aPlayer, aOwnerGroupId);
    }

    public static void ResetAll()
    {
        if (IsValid == false)
        {
            return;
        }
        Instance._resetAll();
    }

    public static void NotifyHeal(AcBattlePlayer aPlayer)
    {
        if(IsValid == false)
        {
            return;
        }
        Instance._notifyHealPlayer(aPlayer);
    }

    private void _registPlayer(AcBattlePlayer aPlayer, int aOwnerGroupId)
    {
        if(aPlayer == null)
        {
            return;
        }
        if(aPlayer.IsGroupId(aOwnerGroupId) == false)
        {
            return;
        }

        // The counter chooses the slot. A third or later ally only increments it and gets no
        // panel, so ResetAll must run before a new set of registrations to start again from the
        // first slot.
        switch (m_registCount)
        {
            case 0:
            {
                if(m_allyPlayer1 != null)
                {
                    m_allyPlayer1.gameObject.SetActive(true);
                    m_allyPlayer1.SetPlayer(aPlayer);
                }
                break;
            }
            case 1:
            {
                if (m_allyPlayer2 != null)
                {
                    m_allyPlayer2.gameObject.SetActive(true);
                    m_allyPlayer2.SetPlayer(aPlayer);
                }
                break;
            }
        }
        // The counter is incremented even when the slot field is unset, so the next ally still
        // goes to the following slot.
        ++m_registCount;
    }

    private void _resetAll()
    {
        m_registCount = 0;

        // Only active panels are reset and hidden; a panel already inactive, including one hidden
        // by SetPlayer(null), is skipped.
        if(m_allyPlayer1.gameObject.activeSelf == true)
        {
            m_allyPlayer1.ResetPlayer();
            m_allyPlayer1.gameObject.SetActive(false);
        }

        if (m_allyPlayer2.gameObject.activeSelf == true)
        {
            m_allyPlayer2.ResetPlayer();
            m_allyPlayer2.gameObject.SetActive(false);
        }
    }

    private void _notifyHealPlayer(AcBattlePlayer aPlayer)
    {
        if(m_allyPlayer1.gameObject.activeSelf == true)
        {
            m_allyPlayer1.NotifyHeal(aPlayer);
        }

        if (m_allyPlayer2.gameObject.activeSelf == true)
        {
            m_allyPlayer2.NotifyHeal(aPlayer);
        }
    }
}
