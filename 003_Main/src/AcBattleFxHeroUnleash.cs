/*
 * Shows an unleash particle effect on a player's hero each time the hero enters unleash. SetParam
 * spawns the effect, hidden, under the hero's transform, and Update ticks the state table with the
 * game timer's delta. The table starts in Setup, waits there until the player and its hero
 * controller are linked, then polls in Wait for IsInUnleash. On entry into unleash the effect is
 * recolored and shown, and Running waits for unleash to end before returning to Wait. EndBattle
 * sends Wait or Running to Empty, and Rematch brings Empty back to Setup.
 */
using UnityEngine;

public class AcBattleFxHeroUnleash : LcMonoBehaviour
{
    private enum EMainState
    {
        Exception = 0,
        Empty,
        Setup,
        Wait,
        Running,
        Ignore,
    }

    private enum EMainStateEvent
    {
        Rematch = 0,
        EndSetup,
        StartUnleash,
        EndUnleash,
        EndBattle,
    }

    private LcStateTableTask<EMainState, EMainStateEvent>   m_mainStateTableTask        = null;
    private AcBattlePlayer                                  m_battlePlayerLink          = null;
    private GameObject                                      m_goEffect                  = null;

    public void Rematch()
    {
        m_mainStateTableTask.TransitionState(EMainStateEvent.Rematch);
    }
    public void EndBattle()
    {
        m_mainStateTableTask.TransitionState(EMainStateEvent.EndBattle);
    }

    public void SetParam( AcBattlePlayer aBattlePlayer, GameObject aPfbUnleash )
    {
        m_battlePlayerLink = aBattlePlayer;
        m_goEffect = Instantiate<GameObject>(aPfbUnleash);
        // Zero position, unit scale and identity rotation place the effect at the hero's origin.
        m_goEffect.transform.SetParent(m_battlePlayerLink.HeroLink.trans);
        m_goEffect.transform.localPosition  = Vector3.zero;
        m_goEffect.transform.localScale     = Vector3.one;
        m_goEffect.transform.localRotation  = Quaternion.identity;
        m_goEffect.SetActive(false);
    }

    protected override void _onDestroy()
    {
        m_battlePlayerLink = null;
        m_mainStateTableTask.Dispose();

        base._onDestroy();
    }

    private void _initializeMember()
    {
        m_mainStateTableTask = new LcStateTableTask<EMainState, EMainStateEvent>(EMainState.Exception, EMainState.Ignore);
        m_mainStateTableTask.RegistStateTransition(EMainState.Empty
            , EMainStateEvent.Rematch, EMainState.Setup
            );
        m_mainStateTableTask.RegistStateTransition(EMainState.Setup
            , EMainStateEvent.EndSetup, EMainState.Wait
            );
        m_mainStateTableTask.RegistStateTransition(EMainState.Wait
            , EMainStateEvent.StartUnleash, EMainState.Running
            , EMainStateEvent.EndBattle, EMainState.Empty
            );
        m_mainStateTableTask.RegistStateTransition(EMainState.Running
            , EMainStateEvent.EndUnleash, EMainState.Wait
            , EMainStateEvent.EndBattle, EMainState.Empty);

        // Only the third callback of each task is given, and it receives the frame's delta as aDt.
        m_mainStateTableTask.RegistStateTask(EMainState.Setup, null, null, (aDt) =>
            {
                // The null check lets Setup tick before SetParam; Wait and Running dereference the
                // link and the effect without checks, so SetParam must have run by then.
                if (m_battlePlayerLink != null && m_battlePlayerLink.IsHeroControllerLinked())
                    m_mainStateTableTask.TransitionState(EMainStateEvent.EndSetup);
            });

        m_mainStateTableTask.RegistStateTask(EMainState.Wait, null, null, (aDt) =>
            {
                if (m_battlePlayerLink.HeroControlLink.IsInUnleash)
                {
                    // Particles take the player's current equipped attribute color each time
                    // unleash starts.
                    LcUtility.SetParticleColor( m_goEffect, m_battlePlayerLink.GetCurrentEquipAttributeColor() );
                    if ( !m_goEffect.activeSelf )
                        m_goEffect.SetActive(true);

                    // Hides the effect after a delay of 2 via CallAfterTime; Unity's null
                    // comparison also treats a destroyed effect as null, so the callback skips it.
                    this.CallAfterTime(2f, () =>
                    {
                        if ( m_goEffect != null )
                            m_goEffect.SetActive(false);
                    });

                    // Moving to Running stops this check from firing again until unleash ends and
                    // Wait resumes polling.
                    m_mainStateTableTask.TransitionState(EMainStateEvent.StartUnleash);
                }
            });

        m_mainStateTableTask.RegistStateTask(EMainState.Running, null, null, (aDt) =>
            {
                if (!m_battlePlayerLink.HeroControlLink.IsInUnleash)
                    m_mainStateTableTask.TransitionState(EMainStateEvent.EndUnleash);
            });

        m_mainStateTableTask.SetInitialState(EMainState.Setup);
    }

    protected override void _onAwake()
    {
        base._onAwake();

        _initializeMember();
    }

    private void Update()
    {
        // Ticks with the GAME timer's delta rather than Unity's frame delta.
        m_mainStateTableTask.Update(AcTimer.GetTimer(TIMER.GAME).deltaTime);
    }
}
