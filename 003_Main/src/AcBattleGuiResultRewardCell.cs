/*
 * Shows one mission row in the battle result reward list. SetInfo fills the title, description,
 * reward icon and progress gauge from an AcBattleGuiResultRewardDetail. It then either finishes
 * the row at once or starts a coroutine that animates the gauge from the value before the battle
 * to the new value. The coroutine waits until AcBattleGuiResultRewardInfo reports its window open,
 * and the owner can call Skip to cut the animation short. When the gauge reaches its maximum, the
 * get tween plays and OnMissionGet emits once and completes. m_progressState is shared by SetInfo,
 * the coroutine, StartProgress, Skip and IsComplete, and every path through SetInfo or the
 * coroutine ends at Complete.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UniRx;

public class AcBattleGuiResultRewardCell : LcMonoBehaviour
{
    /// <summary>
    /// ミッション内容
    /// </summary>
    [SerializeField]
    private Text m_txtDetail;
                          
    /// <summary>
    /// うまくかんねん
    /// </summary>
    [SerializeField]
    private AcTweenTarget m_twtgtGet;

    /// <summary>
    /// うまくかんねん
    /// </summary>
    [SerializeField]
    private AcUguiTweenGroup m_twgrpGet;

    /// <summary>
    /// ゲージ
    /// </summary>
    [SerializeField]
    private GameObject m_goGauge;

    /// <summary>
    /// 進捗ゲージ
    /// </summary>
    [SerializeField]
    private Image m_imgGauge;

    /// <summary>
    /// 進捗ゲージ
    /// </summary>
    [SerializeField]
    private Text m_txtValue;

    /// <summary>
    /// 報酬アイコン
    /// </summary>
    [SerializeField]
    private AcUguiImage m_uimgRewardIcon;

    /// <summary>
    /// ミッションタイトル
    /// </summary>
    [SerializeField]
    private Text m_txtMissionTitle;
                            
    /// <summary>
    /// 報酬名親
    /// </summary>
    [SerializeField]
    private GameObject m_goRewardRoot;
          
    /// <summary>
    /// 報酬名
    /// </summary>
    [SerializeField]
    private Text m_txtRewardInfo;

    /// <summary>
    /// 期限
    /// </summary>
    [SerializeField]
    private Text m_txtTimeLimist;

    [SerializeField]
    private Text m_txtTimeLimistPrefix;

    /// <summary>
    /// ミッション上親
    /// </summary>
    [SerializeField]
    private GameObject m_goTitle;

    /// <summary>
    /// ミッションタイトル（デイリー、ウイークリよくわからんやつ）
    /// </summary>
    [SerializeField]
    private Text m_txtMissionType;

    /// <summary>
    /// ミッションの種別
    /// </summary>
    [SerializeField]
    private Image m_imgMissionType;

    /// <summary>
    /// ミッションのリセットタイミング：今だとあまり意味がない
    /// </summary>
    [SerializeField]
    private Text m_txtMissionTerm;

    /// <summary>
    /// スキップフラグ
    /// </summary>
    private bool m_isSkip;

    /// <summary>
    /// ミッションの状態
    /// </summary>
    private EProgressState m_progressState;

    /// <summary>
    /// AsyncSubject sends its value only when it completes, and replays it to subscribers that
    /// arrive later. A row that completes inside SetInfo therefore still reaches a subscription
    /// made after every row has been set up.
    /// </summary>
    private AsyncSubject<Unit> onMissionSubject = new AsyncSubject<Unit>();

    /// <summary>
    /// ミッションの状態
    /// </summary>
    private enum EProgressState
    {
        None,
        WaitStart,
        Running,
        /// <summary>
        /// Complete is the terminal state. StartProgress and Skip leave a row in it untouched, and
        /// IsComplete reports true only for it.
        /// </summary>
        Complete,
        Skip
    }

    /// <summary>
    /// プロパティ
    /// </summary>
    public IObservable<Unit> OnMissionGet { get { return onMissionSubject; } }

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="aRewardDetail">The a reward detail.</param>
    public void SetInfo(AcBattleGuiResultRewardDetail aRewardDetail)
    {
        // The mission-type header (type text, reset note and icon) is shown only on rows flagged
        // IsTop. The result list sets that flag on the first row of each type group.
        LcUtility.SetIsGameObjectActive(m_goTitle, aRewardDetail.IsTop);

        if (aRewardDetail.IsTop == true)
        {
            // 大きいタイトルと注意事項
            m_txtMissionType.text = _getTextMissionType(aRewardDetail.GetRecordType());
            m_txtMissionTerm.text = _getTextMissionTerm(aRewardDetail.GetRecordType());

            // アイコン
            AcBattleGuiResourceHolder.GetMissionTermTypeIcon(aRewardDetail.GetRecordType(),
                (Sprite aSp) => {
                    m_imgMissionType.sprite = aSp;
                });
        }

        
        // ミッションのタイトルやステータス周り
        if (aRewardDetail.MissionRecordLink != null)
        {
            // デイリーとか
            m_txtMissionTitle.text = AcMasterDataMission_Extensions.text_title(aRewardDetail.MissionRecordLink);
            // Whichever master record is linked decides whether the gauge is visible, through its
            // IsShowCount. If no record is linked, the title and gauge keep their prefab state.
            m_goGauge.gameObject.SetActive(aRewardDetail.MissionRecordLink.IsShowCount);
        }
        else if (aRewardDetail.MissionForAllRecordLink != null)
        {
            // ベースDB回した説
            m_txtMissionTitle.text = AcMasterDataMissionForAllRecord_Extensions.text_title(aRewardDetail.MissionForAllRecordLink);
            m_goGauge.gameObject.SetActive(aRewardDetail.MissionForAllRecordLink.IsShowCount);
        }
        else if (aRewardDetail.RandomMissionRecordLink != null)
        {
            // イベントミッション
            m_txtMissionTitle.text = AcMasterDataRandomMissionRecord_Extensions.text_title(aRewardDetail.RandomMissionRecordLink);
            m_goGauge.gameObject.SetActive(aRewardDetail.RandomMissionRecordLink.IsShowCount);
        }

        // 達成情報
        m_txtDetail.text = aRewardDetail.Detail;

        // 報酬
        AcBattleGuiResourceHolder.GetIcon(AcMasterDataUtility.RewardIconDetail(aRewardDetail.RewardRecordLink), (Sprite aSp) => {
            m_uimgRewardIcon.ImageLink.sprite = aSp;
        });
        // A null reward record clears the reward text and hides its root. The icon request above
        // still passes the record to RewardIconDetail.
        _setRewardText(aRewardDetail.RewardRecordLink);

        // 進捗ゲージ
        _setFill(aRewardDetail.CurrentValue, aRewardDetail.MaxValue, aRewardDetail.CurrentValue / aRewardDetail.MaxValue);

        // Only record type 10 shows an end time; _getTextMissionType labels that type as the event
        // type. The time text object is hidden for every other type.
        bool is_timelimit = (aRewardDetail.GetRecordType() == 10);
        LcUtility.SetIsGameObjectActive(m_txtTimeLimist.gameObject, is_timelimit);
        if (is_timelimit)
        {
            m_txtTimeLimist.text = aRewardDetail.GetTimeLimitText();
        }

        // A row already at or above its maximum skips the animation. The get mark is shown with
        // its tween jumped to the end, and OnMissionGet fires immediately.
        if (aRewardDetail.MaxValue <= aRewardDetail.CurrentValue)
        {
            m_twtgtGet.SetIsTargetActive(true);
            m_twgrpGet.PlaySkip(true);

            onMissionSubject.OnNext(Unit.Default);
            onMissionSubject.OnCompleted();

            this.m_progressState = AcBattleGuiResultRewardCell.EProgressState.Complete;
            return;
        }
        else if (aRewardDetail.GetValue <= 0)
        {
            // Nothing was gained in this battle, so the row keeps its current fill without
            // animating and without emitting OnMissionGet.
            this.m_progressState = AcBattleGuiResultRewardCell.EProgressState.Complete;
            return;
        }
        this.m_progressState = AcBattleGuiResultRewardCell.EProgressState.WaitStart;
        // Only rows that have a gain and an unfilled gauge reach this point. They stay in
        // WaitStart until StartProgress or Skip changes the state, or until the coroutine
        // finishes.
        this.StartCoroutine(_crtnUpdate(aRewardDetail.CurrentValue, aRewardDetail.MaxValue, aRewardDetail.GetValue));
    }

    /// <summary>
    /// 開始
    /// </summary>
    public void StartProgress()
    {
        if (m_progressState == EProgressState.Complete)
        {
            // A finished row cannot be moved back to Running.
            return;
        }
        this.m_progressState = AcBattleGuiResultRewardCell.EProgressState.Running;
    }

    /// <summary>
    /// スキップ
    /// </summary>
    public void Skip()
    {
        if (m_progressState == EProgressState.Complete)
        {
            // Ignoring finished rows keeps IsComplete true for them. A row whose coroutine has
            // already ended would otherwise be left in Skip and never report complete again.
            return;
        }
        this.m_progressState = AcBattleGuiResultRewardCell.EProgressState.Skip;
    }

    public bool IsComplete()
    {
        return (m_progressState == AcBattleGuiResultRewardCell.EProgressState.Complete);
    }
    #region private method

    /// <summary>
    /// Awake
    /// </summary>
    protected override void _onAwake()
    {
        base._onAwake();

        // The tweens are initialized here so that SetInfo and the coroutine can later activate
        // them and play or skip them.
        m_twtgtGet.Initialize(true);
        m_twgrpGet.Initialize();

        this.m_progressState = AcBattleGuiResultRewardCell.EProgressState.None;
        // The state starts at None, so IsComplete is false until SetInfo decides the row's path.
        this.m_txtDetail.text = string.Empty;
    }

    /// <summary>
    /// 報酬情報設定
    /// </summary>
    /// <param name="aRecord"></param>
    private void _setRewardText(AcMasterDataRewardRecord aRecord)
    {
        if(aRecord != null)
        {
            m_txtRewardInfo.text = aRecord.Value();
        }else
        {
            m_txtRewardInfo.text = string.Empty;
        }

        // The root is optional. When present, it is hidden whenever the reward text is empty,
        // which includes a null reward record.
        if(m_goRewardRoot != null)
        {
            m_goRewardRoot.SetActive(!string.IsNullOrEmpty(m_txtRewardInfo.text));
        }

    }

    /// <summary>
    /// 進捗を表示するコルーチン
    /// </summary>
    private IEnumerator _crtnUpdate(float aCurrentValue, float aMaxValue, float aGetValue)
    {
         // The coroutine waits one frame and then polls IsOpen. IsOpen also returns true when no
         // result window exists, so the animation cannot stall for that reason.
         yield return 0;

        while (!AcBattleGuiResultRewardInfo.IsOpen())
        {
            yield return 0;
        }

        // 待ち
        WaitForSeconds sWaitSec = new WaitForSeconds(0.5f);
        yield return sWaitSec;

        float fElapsedTime = 0;

        const float TIME_MAX = 1.0f;
        // The target is clamped to the maximum. Current 8, max 10 and gain 5 give 10, which
        // triggers the get tween; current 3 with gain 4 gives 7, which does not.
        float endValue = Mathf.Clamp(aCurrentValue + aGetValue, 0, aMaxValue);

        while (fElapsedTime <= TIME_MAX)
        {
            // Skip leaves the loop early, and the fill then jumps straight to endValue below.
            if (this.m_progressState == EProgressState.Skip)
            {
                break;
            }

            float fRate = fElapsedTime / TIME_MAX;

            // The eased value runs from aCurrentValue to endValue as fRate goes from 0 to 1 over
            // TIME_MAX seconds.
            float fValue = uTools.EaseManager.EasingFromType(aCurrentValue, endValue, fRate, uTools.EaseType.easeOutCubic);

            _setFill(fValue, aMaxValue, fValue / aMaxValue);
            // Time advances with the game timer's deltaTime. The loop condition includes 1.0
            // itself, so the animation lasts about one second of game time.
            fElapsedTime += AcTimer.GetTimer(TIMER.GAME).deltaTime;

            yield return 0;
        }

        _setFill(endValue, aMaxValue, endValue / aMaxValue);

        // Reaching the maximum plays the get tween in full here, unlike the skipped tween in
        // SetInfo, and sends OnMissionGet once.
        if (aMaxValue <= endValue)
        {
            m_twtgtGet.SetIsTargetActive(true);
            m_twgrpGet.Play(true);

            onMissionSubject.OnNext(Unit.Default);
            onMissionSubject.OnCompleted();
        }
        // The state becomes Complete whether the loop finished, was skipped, or stopped short of
        // the maximum.
        this.m_progressState = AcBattleGuiResultRewardCell.EProgressState.Complete;
    }


    /// <summary>
    /// 進捗具合を設定する
    /// </summary>
    private void _setFill(float aCurrentValue, float aMaxValue, float aFillRatio)
    {
        // The value text uses the integer parts of both numbers, truncated toward zero, so 6.7 of
        // 10 reads 6/10.
        m_txtValue.text = StringBufferTemporary.Sbt.i + (int)aCurrentValue + "/" + (int)aMaxValue;
        m_imgGauge.fillAmount = aFillRatio;
    }

    /// <summary>
    /// タイプからミッションのタイプ取得
    /// </summary>
    private string _getTextMissionType(int aType)
    {
        // Types 30 and 50 both map to the daily label, 40 to weekly, 20 to tutorial and 10 to
        // event. Any other type, including the 0 returned for a detail with no record, gives an
        // empty header.
        switch(aType)
        {
            case 30:
                return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_MISSION_TYPE_DAILY);
            case 40:
                return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_MISSION_TYPE_WEEKLY);
            case 20:
                return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_MISSION_TYPE_TUTORIAL);
            case 10:
                return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_MISSION_TYPE_EVENT);
            case 50:
                // ベースDBのやつは確定でデイリー
                return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_MISSION_TYPE_DAILY);
            default:
                return string.Empty;
        }
    }


    /// <summary>
    /// ミッションのタイプからリセットタイミングに乗っている文字
    /// </summary>
    private string  _getTextMissionTerm(int aType)
    {

        // Only types 30, 50 and 40 have a reset note. Types 20 and 10, and any unknown type, leave
        // the note empty.
        switch (aType)
        {
            case 30:
                return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_MISSION_UPDATE_DAILY);
            case 40:
                return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_MISSION_UPDATE_WEEKLY);
            case 20:
                return string.Empty;
            case 10:
                return string.Empty;
            case 50:
                // ベースDBのやつは確定でデイリー
                return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_MISSION_UPDATE_DAILY);
            default:
                return string.Empty;
        }
    }

#endregion
}
