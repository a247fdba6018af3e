/*
 * Shows how many stage lands each team has completed, as digit sprites, and flashes a team's icon
 * when its count is one short of the land total. A state table drives it. Entering Waiting clears
 * the cached land list and starts a coroutine. The coroutine waits for the stage manager and the
 * stage, caches the land list, sets up the team sign, then moves to Running. Running recounts
 * lands every frame. Rematch sends Running back to Waiting, which repeats the whole wait. Update
 * feeds the table the game timer's delta, and the static calls act on the singleton instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// バトルGUIにて基地の破壊数を表示します
/// </summary>
public class AcBattleGuiBaseDestruction : Singleton<AcBattleGuiBaseDestruction> {
  // ---------------------------------------------
  // serialize members

  /// <summary> 青基地アイコンTween group.</summary>
  [SerializeField]
  private AcTweenTarget m_twtgtBlue = null;

  /// <summary> 青基地アイコンThween group.</summary>
  [SerializeField]
  private AcUguiTweenGroup m_twgrpBlue = null;

  /// <summary> 赤基地アイコンTween group.</summary>
  [SerializeField]
  private AcTweenTarget m_twtgtRed = null;

  /// <summary> 赤基地アイコンTween group.</summary>
  [SerializeField]
  private AcUguiTweenGroup m_twgrpRed = null;

  /// <summary> 青チームを示すアイコン.</summary>
  [SerializeField]
  private GameObject m_goTeamSignBlue = null;

  /// <summary> 赤チームを示すアイコン.</summary>
  [SerializeField]
  private GameObject m_goTeamSignRed = null;

  /// <summary>
  /// スコアのイメージ配列(青).
  /// </summary>
  [SerializeField]
  private Image[] m_imgScoreBlueList = null;

  /// <summary>
  /// スコアのイメージ配列(赤).
  /// </summary>
  [SerializeField]
  private Image[] m_imgScoreRedList = null;

  /// <summary>
  /// スコアルート(青).
  /// </summary>
  [SerializeField]
  private RectTransform m_tfScoreBlueRoot = null;
  
  /// <summary>
  /// スコアルート(赤).
  /// </summary>
  [SerializeField]
  private RectTransform m_tfScoreRedRoot = null;

  /// <summary> 表示内容.</summary>
  [SerializeField]
  private GameObject m_goContaintsRoot = null;

  // ---------------------------------------------
  // private members
  /// <summary> ドメインポイントリストのリンク.</summary>
  private List<AcStageLand> m_stageLandListLink = null;

  /// <summary> ステートテーブル.</summary>
  private LcStateTableTask<EState, EEvent> m_stateTable = null;

  /// <summary> コルーチンヘルパ.</summary>
  private AcCoroutineHelper m_coroutineHelper = null;
  /// <summary> 全エリアの合計面積.</summary>
  private float m_totalAreaSize = 0.0f;
  /// <summary> メンバ初期化からの経過時間.</summary>
  private float m_elapsedTime = 0.0f;

  /// <summary>
  /// Start requests the digit sprites for 1 through this value ahead of use; Running still asks for
  /// whatever count it finds.
  /// </summary>
  private const int MAX_BASE_COUNT = 5;

  /// <summary>
  /// Both start at 0 to match the zero sprite Start puts on every image, so only a nonzero count
  /// triggers the first update.
  /// </summary>
  private int m_lastBlueCount = 0;
  private int m_lastRedCount = 0;
  /// <summary>
  /// Set from SetIsFlashEnable as its inverse; while true, digit sprites still update but the flash
  /// tweens are left untouched.
  /// </summary>
  private bool m_isBlockFlash = false;
  /// <summary> サインとスコアルートの位置を入れ替え済みか.</summary>
  private bool m_isTeamPosSwapped = false;

  // ---------------------------------------------
  // enum
  private enum EState
  {
    None = 0,

    // 待ち.
    Waiting,

    // 実行中.
    Running,

    // 無視する.
    Ignore,

    // 例外.
    Exception,
  }

  /// <summary>
  /// イベントが起きた際の大まかな分類.
  /// </summary>
  private enum EEvent
  {
    // 遷移.
    ToRunning,

    // リマッチ.
    Rematch,
  }

  // <summary> 以下インタフェース.
  public static bool Rematch()
  {
    // Returns false only when no instance exists; otherwise _rematch always reports true.
    if (!Singleton<AcBattleGuiBaseDestruction>.IsValid) {
      return false;
    }

    return Singleton<AcBattleGuiBaseDestruction>.Instance._rematch();
  }

  /// <summary>
  /// Returns true and has no other effect.
  /// </summary>
  public static bool PlayGetTowerTween()
  {
    return true;
  }

  public static void RefreshView()
  {
    // Re-reads the land list from the current stage manager. If _setBase fails, the cached list
    // stays as it was.
    Singleton<AcBattleGuiBaseDestruction>.Instance._setBase(AcBattleController.StageManager, ref Singleton<AcBattleGuiBaseDestruction>.Instance.m_stageLandListLink);

    // Turning the content root off and on again makes Unity run the disable and enable callbacks
    // of everything under it.
    LcUtility.SetIsGameObjectActive(Singleton<AcBattleGuiBaseDestruction>.Instance.m_goContaintsRoot, false);
    LcUtility.SetIsGameObjectActive(Singleton<AcBattleGuiBaseDestruction>.Instance.m_goContaintsRoot, true);
  }

  public static void SetIsFlashEnable(bool aIsEnable)
  {
    // Stored inverted, so SetIsFlashEnable(false) blocks the flash logic in Running.
    Singleton<AcBattleGuiBaseDestruction>.Instance.m_isBlockFlash = !aIsEnable;
  }

  // </summary>
  protected override void OnDestroy()
  {
    base.OnDestroy();

    // Drops the reference to the stage's land list so it is not held after this object goes away.
    _clearLink();
  }

  private void _clearLink()
  {
    m_stageLandListLink = null;
  }

  protected override void Awake()
  {
    base.Awake();
    // The state table is built here so Update finds it ready from the first frame.
    _initializeMember();
  }

  private void Start()
  {
    // Every score image starts on the zero sprite. The loop below only requests the sprites for 1
    // to MAX_BASE_COUNT, passing a null callback.
    AcBattleGuiResourceHolder.GetNum(0, delegate(Sprite aSprite) {
      for (var i = 0; i < m_imgScoreBlueList.Length; ++i) {
        m_imgScoreBlueList[i].sprite = aSprite;
      }
      for (var i = 0; i < m_imgScoreRedList.Length; ++i) {
        m_imgScoreRedList[i].sprite = aSprite;
      }
    });
    for (var i = 1; i <= MAX_BASE_COUNT; ++i)
    {
      AcBattleGuiResourceHolder.GetNum(i, null);
    }
  }

  private void Update()
  {
    // Advanced by the GAME timer's delta rather than Unity's frame time.
    m_stateTable.Update(AcTimer.GetTimer(TIMER.GAME).deltaTime);
  }

  private void _initializeMember() {
    m_coroutineHelper = new AcCoroutineHelper(this);
    m_lastBlueCount = 0;
    m_lastRedCount = 0;
    m_twtgtBlue.Initialize(true);
    m_twgrpBlue.Initialize();
    m_twtgtRed.Initialize(true);
    m_twgrpRed.Initialize();

    LcUtility.SetIsGameObjectActive(m_goTeamSignBlue, false);
    LcUtility.SetIsGameObjectActive(m_goTeamSignRed, false);
    
    // Exception and Ignore are given to the table as its two special states; only Waiting and
    // Running get transitions and tasks here.
    m_stateTable = new LcStateTableTask<EState, EEvent>(EState.Exception, EState.Ignore);

    // 遷移指定.
    m_stateTable.RegistStateTransition(EState.Waiting
                                       , EEvent.ToRunning, EState.Running);
    m_stateTable.RegistStateTransition(EState.Running
                                       , EEvent.Rematch, EState.Waiting);
    // 各ステートでのタスク指定
    m_stateTable.RegistStateTask(EState.Waiting
                                 // 初期化タスク.
                                 , () =>
                                 {
                                   // Entering Waiting, including after Rematch, clears the old
                                   // land list before the coroutine fetches a new one.
                                   _clearLink();
                                   m_coroutineHelper.StartCoroutine(_crtnWaitStageLoad());
                                 }
                                 // 終了化タスク.
                                 , null // タスク指定.
                                 , null // 毎フレーム通知
                                 , null);
    m_stateTable.RegistStateTask(EState.Running
                                 // 初期化タスク.
                                 , null
                                 // 終了化タスク.
                                 , null // タスク指定.
                                 // 毎フレーム通知.
                                 , (float aDt) => {
                                   // Counts are rebuilt from scratch each frame rather than
                                   // adjusted incrementally.
                                   int numBlueBase = 0;
                                   int numRedBase = 0;

                                   for (int i = 0; i < m_stageLandListLink.Count; i++) {
                                     var group = m_stageLandListLink[i];
                                     // Group 1 counts as blue and group 2 as red; lands with any
                                     // other CompleteGroupId count for neither team.
                                     if (group.CompleteGroupId == 1) {
                                       ++numBlueBase;
                                     } else if (group.CompleteGroupId == 2) {
                                       ++numRedBase;
                                     }
                                   }

                                   // The flash threshold is one below the land count. Example with
                                   // 5 lands: lastIndex is 4. Blue reaching 4 starts the flash,
                                   // dropping to 3 stops it, and reaching 5 leaves the flash as it
                                   // was.
                                   int lastIndex = m_stageLandListLink.Count - 1;
                                   if(m_lastBlueCount != numBlueBase)
                                   {
                                     // The digit sprite arrives asynchronously and is then put on
                                     // every blue score image.
                                     AcBattleGuiResourceHolder.GetNum(numBlueBase, delegate (Sprite aSprite)
                                     {
                                       for (var i = 0; i < m_imgScoreBlueList.Length; ++i)
                                       {
                                         m_imgScoreBlueList[i].sprite = aSprite;
                                       }
                                     });
                                     // The count is recorded at once, before the sprite arrives,
                                     // so the same change is not requested again next frame.
                                     m_lastBlueCount = numBlueBase;
                                     if (!m_isBlockFlash) {
                                       if (numBlueBase == lastIndex) {
                                         m_twtgtBlue.SetIsTargetActive(true);
                                         m_twgrpBlue.Play(true);
                                       } else if (numBlueBase < lastIndex) {
                                         m_twgrpBlue.Stop();
                                         m_twtgtBlue.SetIsTargetActive(false);
                                       }
                                     }
                                   }
                                   if(m_lastRedCount != numRedBase)
                                   {
                                     // Same handling as blue, applied to the red score images.
                                     AcBattleGuiResourceHolder.GetNum(numRedBase, delegate (Sprite aSprite)
                                     {
                                       for (var i = 0; i < m_imgScoreRedList.Length; ++i)
                                       {
                                         m_imgScoreRedList[i].sprite = aSprite;
                                       }
                                     });
                                     m_lastRedCount = numRedBase;
                                     if (!m_isBlockFlash) {
                                       if (numRedBase == lastIndex) {
                                         m_twtgtRed.SetIsTargetActive(true);
                                         m_twgrpRed.Play(true);
                                       } else if (numRedBase < lastIndex) {
                                         m_twtgtRed.SetIsTargetActive(false);
                                         m_twgrpRed.Stop();
                                       }
                                     }
                                   }
                                 }
                                 , null);
    
    // 初期ステート.
    m_stateTable.SetInitialState(EState.Waiting);
  }

  /// <summary>
  /// ステージの読み込み完了を待ち.
  /// </summary>
  private IEnumerator _crtnWaitStageLoad()
  {
    // ステージマネージャ取得出来るまで待ち.
    AcStageManager stageManager = AcBattleController.StageManager;
    // Polls once per frame until the battle controller exposes a stage manager.
    while (stageManager == null) {
      yield return 0;
      stageManager = AcBattleController.StageManager;
    }

    // ステージの読み込み完了まで待ち.
    while (!stageManager.IsReady()) {
      yield return 0;
    }

    // With no land list the coroutine ends here and the table stays in Waiting until a Rematch
    // restarts it.
    if (!_setBase(stageManager, ref m_stageLandListLink)){
      yield break;
    } 

    for (int i = 0; i < m_stageLandListLink.Count; ++i)
    {
      var stageLand = m_stageLandListLink[i];
      // MaxAreaSize is used as a radius, so each land adds a circle's area; for example, 2 adds
      // about 12.57.
      float radius = stageLand.MaxAreaSize;
      m_totalAreaSize += (radius * radius * Mathf.PI);
    }

    // In replay or spectate mode neither team sign is shown and the layout is not swapped.
    if(AcBattleController.IsReplayOrSpectate())
    {
      LcUtility.SetIsGameObjectActive(m_goTeamSignBlue, false);
      LcUtility.SetIsGameObjectActive(m_goTeamSignRed, false);
    }
    else { 
      // 戦闘プレイヤー取得までまち
      while (!AcBattlePlayerManager.IsBattlePlayerOwnerSetted()) {
        yield return 0;
      }

      if (AcBattlePlayerManager.GetBattlePlayerOwnerGroupId() == 1) {
        LcUtility.SetIsGameObjectActive(m_goTeamSignBlue, true);
      } else if (AcBattlePlayerManager.GetBattlePlayerOwnerGroupId() == 2) {
        // For a group 2 player, the sign world positions and the score roots' anchored positions
        // are swapped. The flag keeps a later pass after a rematch from swapping them back.
        if (!m_isTeamPosSwapped) {
          var tempPos = m_goTeamSignBlue.transform.position;
          m_goTeamSignBlue.transform.position = m_goTeamSignRed.transform.position;
          m_goTeamSignRed.transform.position = tempPos;

          var tempRtPos = m_tfScoreBlueRoot.anchoredPosition;
          m_tfScoreBlueRoot.anchoredPosition = m_tfScoreRedRoot.anchoredPosition;
          m_tfScoreRedRoot.anchoredPosition = tempRtPos;
          m_isTeamPosSwapped = true;
        }
        LcUtility.SetIsGameObjectActive(m_goTeamSignRed, true);
      }
    }

    // Running starts only after the land list is cached, so its per-frame task always has a list
    // to count.
    m_stateTable.TransitionState(EEvent.ToRunning);
  }

  /// <summary>
  /// Returns false, leaving the ref argument untouched, for a null manager or a null or empty land
  /// list.
  /// </summary>
  private bool _setBase(AcStageManager aStageManager, ref List<AcStageLand> aStageLandListLink)
  {
    if (aStageManager == null) {
      return false;
    }

    // ドメインポイント連携.
    var outStageLandListLink = aStageManager.GetLandPointList();
    if (LcUtility.IsNullOrEmptyList(outStageLandListLink)) {
      return false;
    }

    aStageLandListLink = outStageLandListLink;

    return true;
  }

  private bool _rematch()
  {
    // State遷移.
    m_stateTable.TransitionState(EEvent.Rematch);
    // Always true; the table decides whether the Rematch event applies in the current state.
    return true;
  }
}
