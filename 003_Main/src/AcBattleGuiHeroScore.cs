/*
 * Shows the owner player's battle score as a six-digit counter. During a running battle, Update
 * finds the owner player and the stage land list on the first frames they are available. When the
 * score differs from the last shown value, it sends the difference to a popup. Only when that
 * popup calls back does the counter ease from the old to the new score over m_durationCountUp
 * seconds of game time, drawn yellow and then white. The state cycles Wait, Emit, CountUp, Wait,
 * so score changes made during a count are picked up only once it returns to Wait.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uTools;

public class AcBattleGuiHeroScore : Singleton<AcBattleGuiHeroScore> {
    /// <summary>
    /// Pairs a stage land with the group id last seen on it; LastGroupId starts equal to the land's
    /// Id.
    /// </summary>
    private class AcLandAreaInfo : LcDisposable {

        public int Id;

        public AcStageLand StageLandLink;

        public int LastGroupId;

        public AcLandAreaInfo(AcStageLand aStageLand) {
            Id = aStageLand.Id;
            LastGroupId = Id;
            StageLandLink = aStageLand;
        }

        /// <summary>
        /// Drops the land reference so the disposed entry no longer holds it.
        /// </summary>
        protected override void _onDisposeManaged() {
            StageLandLink = null;

            base._onDisposeManaged();
        }
    }

    /// <summary>
    /// Wait compares scores, Emit waits for the popup callback, and CountUp animates the text.
    /// </summary>
    private enum ECountUpState {
        Wait,
        Emit,
        CountUp,
    }

    [SerializeField]
    private Text m_txtScore;

    [SerializeField]
    private GameObject m_pfbScorePoup;

    [SerializeField]
    private float m_durationCountUp = 0.5f;

    [SerializeField]
    private EaseType m_easeType = EaseType.easeInCirc;

    /// <summary>
    /// Score last fully displayed; it is the start point of the next count and the base for the
    /// popup difference.
    /// </summary>
    private int m_lastScore = 0;

    private AcBattlePlayer m_battlePlayerOwnerLink;

    private List<AcLandAreaInfo> m_landAreaInfoList;

    private List<AcStageLand> m_stageLandListLink;

    private ECountUpState m_countUpState;
    private int m_countUpGoalPoint;
    private int m_countUpStartPoint;

    private float m_elapsedTime;

    private List<AcBattleGuiScorePopup> m_scorePopupList = new List<AcBattleGuiScorePopup>();
    private const int MAX_SCORE_POPUP = 2;
    /// <summary>
    /// Advanced before each use, so the first emit does not necessarily use slot 0.
    /// </summary>
    private int m_scorePupupIndex = 0;

    protected override void OnDestroy() {
        base.OnDestroy();

        this.m_battlePlayerOwnerLink = null;

        // 陣地のスコア情報を順次削除.
        for (int i = 0; i < this.m_landAreaInfoList.Count; ++i) {
            this.m_landAreaInfoList[i].Dispose();
        }
        this.m_landAreaInfoList.Clear();
        this.m_stageLandListLink = null;

        // ポップアップ削除.
        for (int i = 0; i < this.m_scorePopupList.Count; ++i) {
            Destroy(this.m_scorePopupList[i].gameObject);
        }
        this.m_scorePopupList.Clear();

    }

    protected override void Awake() {
        base.Awake();

        // Six zeros match the six-digit width used for every later score text.
        this.m_txtScore.text = "000000";

        // 陣地のスコア情報を作成.
        this.m_landAreaInfoList = new List<AcLandAreaInfo>();

        // スコア表示のポップアップ作成.
        for(int i = 0; i < MAX_SCORE_POPUP; ++i) {
            GameObject iObj = Instantiate(this.m_pfbScorePoup, Vector3.zero, Quaternion.identity);
            // Passing false keeps the popup's local transform values relative to the new parent.
            iObj.transform.SetParent(TransformLink, false);
            AcBattleGuiScorePopup iScorePopup = iObj.GetComponent<AcBattleGuiScorePopup>();
            this.m_scorePopupList.Add(iScorePopup);
        }
        
    }

    private void Update() {
        if (!AcBattleUtility.IsBattleRunning()) {
            // バトルが動いてないので今は動作ナシ.
            return;
        }

        // プレイヤーインスタンスの取得.
        if (null == this.m_battlePlayerOwnerLink) {
            // Retried every frame until the owner exists; nothing below runs without it.
            this.m_battlePlayerOwnerLink = AcBattlePlayerManager.GetBattlePlayerOwner();
            if (null == this.m_battlePlayerOwnerLink) {
                // オーナーのプレイヤーがいない.
                return;
            }
        }

        // 陣地のスコア情報を作成.
        if(null == this.m_stageLandListLink) {
            // Fetched once; the land info list is built from it a single time and is not
            // refreshed.
            this.m_stageLandListLink = AcBattleController.StageManager.GetLandPointList();
            for (int i = 0; i < this.m_stageLandListLink.Count; ++i) {
                AcStageLand iStageLand = this.m_stageLandListLink[i];
                this.m_landAreaInfoList.Add(new AcLandAreaInfo(iStageLand));
            }
        }

        // While the footer is slid out, capture tracking and counting pause, and elapsed time does
        // not advance.
        if (AcBattleGuiFooter.IsSlideOut()) {
            return;
        }

        // 陣地の取得状態の更新.
        this._updateCapturePoint();

        // スコア計算処理.
        if (m_countUpState == ECountUpState.Wait) {
            // Example: last 100, now 250 sends 150 to the popup with a goal of 250.
            int nowPoint = this.m_battlePlayerOwnerLink.BattlePlayerScore.BattleScore;

            if (this.m_lastScore != nowPoint) {
                // 点数に変化があった場合カウントアップ開始.
                this._emitScore(nowPoint - this.m_lastScore, nowPoint);
                // Nothing happens in Emit until the popup's completion callback switches to
                // CountUp.
                m_countUpState = ECountUpState.Emit;
            }
        } else if (m_countUpState == ECountUpState.CountUp) {
            // count up.
            m_elapsedTime += AcTimer.GetTimer(TIMER.GAME).deltaTime;
            if (m_durationCountUp <= m_elapsedTime) {
                this.m_txtScore.text = StringBufferTemporary.Sbt.ToString(this.m_countUpGoalPoint, 6);
                this.m_lastScore = this.m_countUpGoalPoint;
                this.m_elapsedTime = 0f;
                m_countUpState = ECountUpState.Wait;
                this.m_txtScore.color = Color.white;
            } else {
                // The progress is elapsed over duration: with a duration of 0.5 and 0.25 elapsed,
                // it is 0.5, and the eased value is truncated to an int.
                int iCurrentCountUpVal = (int)EaseManager.EasingFromType(
                    this.m_countUpStartPoint,
                    this.m_countUpGoalPoint,
                    this.m_elapsedTime / m_durationCountUp,
                    this.m_easeType
                );
                this.m_txtScore.text = StringBufferTemporary.Sbt.ToString(iCurrentCountUpVal, 6);
                this.m_txtScore.color = Color.yellow;
            }
        }
    }

    private void _updateCapturePoint() {
        for(int i = 0; i < m_landAreaInfoList.Count; ++i) {
            AcLandAreaInfo iLandAreaInfo = m_landAreaInfoList[i];
            // Only the stored group id is refreshed here; no other code in this class reacts to a
            // change.
            int iGroupId = iLandAreaInfo.StageLandLink.GroupId;

            if(iLandAreaInfo.LastGroupId != iGroupId) {
                // 所有勢力に変化あり.
                iLandAreaInfo.LastGroupId = iGroupId;
            }
        }
    }

    /// <summary>
    /// Returns the first entry with a matching Id, or null if none matches.
    /// </summary>
    private AcLandAreaInfo _gatLandAreaInfo(int aId) {
        for (int i = 0; i < m_landAreaInfoList.Count; ++i) {
            if (m_landAreaInfoList[i].Id == aId) {
                return m_landAreaInfoList[i];
            }
        }

        return null;
    }

    #region EffectPopup
    private void _emitScore(int aScore, int aGoalScore) {
        // The index is kept within 0 to MAX_SCORE_POPUP-1 by LcUtility.LimitLoopIndex, so emits
        // spread over the popup pool.
        m_scorePupupIndex = LcUtility.LimitLoopIndex(0, MAX_SCORE_POPUP - 1, m_scorePupupIndex + 1);
       
        AcBattleGuiScorePopup iScorePopup = m_scorePopupList[m_scorePupupIndex];

        // The start point is read when the callback runs; m_lastScore cannot change during Emit,
        // because only a finished count writes it.
        iScorePopup.EmitScore(aScore, (int aCompleteScore) => {
            m_countUpState = ECountUpState.CountUp;
            m_countUpGoalPoint = aGoalScore;
            m_countUpStartPoint = this.m_lastScore;
        });
        
    }
    #endregion
}
