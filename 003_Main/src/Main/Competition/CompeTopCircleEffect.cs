/*
 * Shows the competition result as a circle graph with animated point counts and win/lose effects.
 * Play stores both scores, the winning team and the player's team, waits until the Animator is
 * initialized, then mirrors the result graph images and fires a win trigger for Blue or Red.
 * FixNumPoints writes the final scores and tweens the graph. The effect methods ask the
 * CompeEffectManager singleton for effects chosen by winner and player's team. SetEffectPlayed
 * reports back to the CompeTopView passed to Init, so Init must run first.
 */
using System.Collections;
using common;
using cs;
using Map;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using uTools;
using MathUtil = gs.MathUtil;


namespace Main.Competition
{
    public class CompeTopCircleEffect : MonoBehaviour
    {
        /// <summary>
        /// These serialized values are overwritten by each Play call and read by every later
        /// method.
        /// </summary>
        [SerializeField]
        private int           m_blueTeamPoint;

        [SerializeField]
        private int           m_redTeamPoint;

        [SerializeField]
        private CompetitionTeam m_winTeam;

        [SerializeField]
        private CompetitionTeam m_myTeam;

        [SerializeField]
        private Animator      m_animator;

        [SerializeField]
        private Text[]        m_txtBlueTeamPoint;

        [SerializeField]
        private Text[]        m_txtRedTeamPoint;

        [SerializeField]
        private uTweenValue   m_twDefaultGraphProgram;

        [SerializeField]
        private Image         m_imgDefaultGraphProgram;

        [SerializeField]
        private Image[]       m_imgResultGraph;

        [SerializeField]
        private uTweenText[]  m_twTxtPoint;

        private CompeTopView m_compeTopView;


//--------------------------------------------------
    #region INIT

    public void Init( CompeTopView aCompeTopView )
    {
        m_compeTopView = aCompeTopView;
    }

    public void Play( int aBlueTeamPoint, int aRedTeamPoint, CompetitionTeam aWinTeam, CompetitionTeam aMyTeam )
    {
        m_blueTeamPoint = aBlueTeamPoint;
        m_redTeamPoint = aRedTeamPoint;
        m_winTeam = aWinTeam;
        m_myTeam = aMyTeam;

        // The default graph stays hidden until FixNumPoints turns it back on.
        m_imgDefaultGraphProgram.enabled = false;

        // Point text tweens animate the numbers while the result plays; FixNumPoints disables them
        // again and writes exact values.
        foreach( var it in m_twTxtPoint )
        {
            it.enabled = true;
        }

        // The subscription runs only after the coroutine ends. If the winner is neither Blue nor
        // Red, no trigger fires and the graph rotations are left as they were.
        Observable
            .FromCoroutine( () => WaitAnimatorInitialized() )
            .Subscribe( _ =>
            {
                if( m_winTeam == CompetitionTeam.Blue )
                {
                    foreach( var it in m_imgResultGraph )
                    {
                        it.rectTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
                    }

                    m_animator.SetTrigger("BlueTeamWin");
                }
                else if( m_winTeam == CompetitionTeam.Red )
                {
                    foreach( var it in m_imgResultGraph )
                    {
                        // A 180 degree Y turn mirrors each image, so its fill grows from the other
                        // side for Red.
                        it.rectTransform.localEulerAngles = new Vector3(0f, 180f, 0f);
                    }

                    m_animator.SetTrigger("RedTeamWin");
                }
            } );
    }

    private IEnumerator WaitAnimatorInitialized()
    {
        // WaitUntil checks the condition once per frame.
        yield return new WaitUntil( () => m_animator.isInitialized );
    }

    [ ContextMenu( "DebugPlay" ) ]
    public void DebugPlay()
    {
    }

    //終了時に, ポイント数を確定しておく
    public void FixNumPoints()
    {
        foreach( var it in m_twTxtPoint )
        {
            it.enabled = false;
        }

        foreach( var it in m_txtBlueTeamPoint )
        {
            it.text = m_blueTeamPoint.ToString();
        }

        foreach( var it in m_txtRedTeamPoint )
        {
            it.text = m_redTeamPoint.ToString();
        }


        // Example: Blue 30 and Red 10 give 40 in total, so the tween runs from 0.5 to 0.75. With
        // both at 0 the target stays 0.5, which avoids dividing by zero.
        int totalPoints = m_blueTeamPoint + m_redTeamPoint;

        m_imgDefaultGraphProgram.enabled = true;
        m_imgDefaultGraphProgram.fillAmount = 0.5f;
        m_twDefaultGraphProgram.value = 0.5f;
        m_twDefaultGraphProgram.from = 0.5f;
        m_twDefaultGraphProgram.to = ((totalPoints > 0) ? (float)m_blueTeamPoint / (float)totalPoints : 0.5f);
        m_twDefaultGraphProgram.RePlayForward();
        foreach( var it in m_imgResultGraph )
        {
            // The result graphs restart at half and then follow the tween through the Awake
            // subscription.
            it.fillAmount = 0.5f;
        }
    }

    public void PlayEffectKeyWinLose()
    {
        if( m_winTeam == CompetitionTeam.Blue )
        {
            Singleton<CompeEffectManager>.Instance.PlayEffectKeyBlueWin();
            Singleton<CompeEffectManager>.Instance.PlayEffectKeyRedLose();
        }
        else if( m_winTeam == CompetitionTeam.Red )
        {
            Singleton<CompeEffectManager>.Instance.PlayEffectKeyBlueLose();
            Singleton<CompeEffectManager>.Instance.PlayEffectKeyRedWin();
        }
    }

    public void PlayEffectTextWinLose()
    {
        // A player on neither team gets no win or lose text.
        if( m_myTeam != CompetitionTeam.Blue
            && m_myTeam != CompetitionTeam.Red )
        {
            return;
        }

        // Any result other than the player's team winning, including a winner that is neither
        // team, shows the lose text.
        if( m_winTeam == m_myTeam )
        {
            Singleton<CompeEffectManager>.Instance.PlayEffectTextWin();
        }
        else
        {
            Singleton<CompeEffectManager>.Instance.PlayEffectTextLose();
        }
    }

    //どちらかのチームに入ってるなら,　勝利時のみ
    public void PlayEffectSnowstorm()
    {
        if( m_myTeam != CompetitionTeam.Blue
            && m_myTeam != CompetitionTeam.Red )
        {
            return;
        }

        // The snowstorm plays only when the player's own team has won, in that team's colour.
        if( m_winTeam == m_myTeam )
        {
            if( m_winTeam == CompetitionTeam.Blue )
            {
                Singleton<CompeEffectManager>.Instance.PlayEffectSnowstormBlue();
            }
            else if( m_winTeam == CompetitionTeam.Red )
            {
                Singleton<CompeEffectManager>.Instance.PlayEffectSnowstormRed();
            }
        }
    }

    public void SetEffectPlayed()
    {
        // This throws if Init was never called, because m_compeTopView would be null.
        m_compeTopView.OnFinishResultEffect();
    }
    #endregion
//--------------------------------------------------

//----------------------------------------
    #region MONOBEHAVIOUR_METHOD

    private void Awake()
    {
        // The tween's value is polled every frame, and each change moves all graph fills together.
        m_twDefaultGraphProgram
            .ObserveEveryValueChanged( x => x.value )
            .Subscribe( value =>
            {
                m_imgDefaultGraphProgram.fillAmount = value;

                foreach( var it in m_imgResultGraph )
                {
                    // With Red as winner the fill is inverted: a value of 0.75 gives 0.25, Red's
                    // share, drawn mirrored by the 180 degree turn.
                    it.fillAmount = ( m_winTeam == CompetitionTeam.Blue ? value : 1f - value );
                }
            } );
    }
    #endregion
//----------------------------------------
    }
} //namespace Main.Competition
