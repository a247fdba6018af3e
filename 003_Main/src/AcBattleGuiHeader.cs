/*
 * Drives the battle header's slide animation through a small state table. Start sets the state to
 * Setup, whose task resets the tween targets and groups and then fires EndSetup itself to reach
 * Ready, whose task plays the slide-in. The static EndBattle and Rematch forward events to the
 * singleton's table: Ready goes to Empty on EndBattle, and Empty goes back to Setup on Rematch.
 * SlideIn and SlideOut act only while the state is Ready. Update, once master data is ready, moves
 * the targets vertically whenever the configured top-menu offset level changes.
 */
using UnityEngine;

public class AcBattleGuiHeader : Singleton<AcBattleGuiHeader> {
    enum EState {
        Exception,
        Empty,
        Setup,
        Ready,

        Ignore,
    }

    enum EEvent {
        EndSetup,
        EndBattle,
        Rematch,
    }

    [SerializeField]
    private AcTweenTarget[] m_twTargetList;
    [SerializeField]
    private AcUguiTweenGroupList m_twGroupList;

    private LcStateTableTask<EState, EEvent> m_stateTableTask;

    /// <summary>
    /// Last TopMenuOffsetLevel applied; it starts at 0, so a level of 0 at launch triggers no
    /// adjustment until the level changes.
    /// </summary>
    private int m_preTopUIOffset;

    /// <summary>
    /// Returns false only when no instance exists; true means the event was sent, not that it was
    /// accepted, since from Setup or Empty it leads to Exception.
    /// </summary>
    public static bool EndBattle() {
        if(false == IsValid) {
            return false;
        }

        Instance.m_stateTableTask.TransitionState(EEvent.EndBattle);
        return true;
    }

    /// <summary>
    /// Rematch is mapped to a real state only from Empty, where it restarts the Setup-to-Ready
    /// chain and so replays the slide-in.
    /// </summary>
    public static bool Rematch() {
        if (false == IsValid) {
            return false;
        }

        Instance.m_stateTableTask.TransitionState(EEvent.Rematch);
        return true;
    }

    public static bool SlideIn() {
        if (false == IsValid) {
            return false;
        }

        return Instance._slideIn();
    }

    public static bool SlideOut() {
        if (false == IsValid) {
            return false;
        }

        return Instance._slideOut();
    }

    private void _initializeMember() {
        // Exception and Ignore are handed to the table as its two special states; neither gets
        // transitions or a task below.
        m_stateTableTask = new LcStateTableTask<EState, EEvent>(EState.Exception, EState.Ignore);

        m_stateTableTask.RegistStateTransition(EState.Empty,
            EEvent.EndSetup, EState.Exception,
            EEvent.EndBattle, EState.Exception,
            EEvent.Rematch, EState.Setup
        );

        m_stateTableTask.RegistStateTransition(EState.Setup,
            EEvent.EndSetup, EState.Ready,
            EEvent.EndBattle, EState.Exception,
            EEvent.Rematch, EState.Exception
        );

        m_stateTableTask.RegistStateTransition(EState.Ready,
            EEvent.EndSetup, EState.Exception,
            EEvent.EndBattle, EState.Empty,
            EEvent.Rematch, EState.Exception
        );

        // Empty resets the tweens to their initial pose after a battle without playing anything.
        m_stateTableTask.RegistStateTask(EState.Empty, () => {
            _initializeTargetList();
            m_twGroupList.Initialize();
            return;
        });

        m_stateTableTask.RegistStateTask(EState.Setup, () => {
            _initializeTargetList();
            m_twGroupList.Initialize();
            // Fired from inside the Setup task, so Setup passes straight on to Ready once the
            // reset is done.
            m_stateTableTask.TransitionState(EEvent.EndSetup);
            return;
        });

        // SlideIn refuses unless the table already reports Ready, so this plays only if the state
        // is current when the task runs.
        m_stateTableTask.RegistStateTask(EState.Ready, () => {

            // タイトル表示.
            AcBattleGuiHeader.SlideIn();

            return;
        });
    }

    private void _initializeTargetList() {
        for (int i = 0; i < m_twTargetList.Length; ++i) {
            m_twTargetList[i].Initialize(false);
        }
    }

    protected override void Awake() {
        base.Awake();
        // Built in Awake so that the static calls and Update find a table before Start sets the
        // initial state.
        _initializeMember();
    }

    private void Start() {
        m_stateTableTask.SetInitialState(EState.Setup);
    }

    private void Update() {
        if (false == Singleton<AcMasterDataAll>.IsValid || (false == Singleton<AcMasterDataAll>.Instance.IsReady())) {
            // 未準備.
            return;
        }

        // トップメニュー表示のオフセット調整.
        if (this.m_preTopUIOffset != AcConfigParam.TopMenuOffsetLevel) {
            // Only y is rewritten, to the negated offset: a value of 40 puts y at -40.
            float iTopOffsetValue = AcConfigParam.TopMenuOffsetValue;
            for (int i = 0, imax = this.m_twTargetList.Length; i < imax; ++i) {
                AcTweenTarget iTw = this.m_twTargetList[i];
                if(null == iTw) { continue; }

                if(null != iTw.m_twInitialPosition) {
                    Vector3 iToV3 = iTw.m_twInitialPosition.to;
                    iToV3.y = -iTopOffsetValue;
                    iTw.m_twInitialPosition.to = iToV3;
                }
                if(null != iTw.m_twInitialAnchoredPosition) {
                    Vector3 iToV3 = iTw.m_twInitialAnchoredPosition.to;
                    iToV3.y = -iTopOffsetValue;
                    iTw.m_twInitialAnchoredPosition.to = iToV3;
                }

                // Live rect transforms are moved only in Ready; in other states only the tween
                // destinations change.
                if(
                    (this.m_stateTableTask.GetCurrentState() == EState.Ready) &&
                    (null != iTw.m_goTarget)
                ) {
                    RectTransform rt = iTw.GetTargetRectTransform();
                    Vector3 iPos = rt.anchoredPosition;
                    iPos.y = -iTopOffsetValue;
                    rt.anchoredPosition = iPos;
                }
            }
            // Recorded after the loop so each level change is applied once.
            this.m_preTopUIOffset = AcConfigParam.TopMenuOffsetLevel;
        }
    }

    private bool _slideIn() {
        if (m_stateTableTask.GetCurrentState() != EState.Ready) {
            return false;
        }
        
        // Replay or spectate uses PlaySkip on group 0 instead of Play.
        if (AcBattleController.IsReplayOrSpectate()) {
            this.m_twGroupList.PlaySkip(0, true);
        } else {
            this.m_twGroupList.Play(0, true);
        }

        

        return true;
    }

    private bool _slideOut() {
        if (m_stateTableTask.GetCurrentState() != EState.Ready) {
            return false;
        }

        // Slide-out plays the same group 0 as the slide-in, with the flag reversed.
        this.m_twGroupList.Play(0, false);
        return true;
    }

}
