/*
 * Shows a countdown caption and the remaining time for the current competition phase. Init derives
 * the start, end and result times from the room info. UpdateView picks the caption and shows or
 * hides the object. A one-second interval started in Start calls _updateCount, which computes the
 * time left to that phase's target. When the time left reaches zero, _updateCount writes "0:00",
 * stops counting and invokes the finish callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SerializeField = UnityEngine.SerializeField;
using UniRx;
using message;
using common;
using Network.WebSocket;

namespace Main.Competition
{
    public class CompeTopCountdown : MonoBehaviour
    {
        [SerializeField] private Text       m_txtCaption;           //!< 待機時間キャプション
        [SerializeField] private Text       m_txtCountdown;         //!< 待機時間カウント
        [SerializeField] private uTools.uTweenColor m_twJustBefore; //!< カウントテキストの色変化

        [SerializeField] private Color  m_colNormal;            //!< 通常色
        [SerializeField] private Color  m_colAggregate;         //!< 集計色
        
        /// <summary>
        /// Start comes from the room's Unix start time, and the end is the start plus
        /// competitionTermMinutes.
        /// </summary>
        private DateTime         m_startTime;    //!< 開始時刻
        private DateTime         m_endTime;      //!< 終話
        /// <summary>
        /// End time plus the aggregate minutes from master data, or the explicit time given to the
        /// second Init overload.
        /// </summary>
        private DateTime         m_resultTime;   //!< 結果集計時
        private CompeTopState    m_state;        //!< 状態
        private Action           m_onFinishCount;//!< カウントが終わった時に実行する関数
        /// <summary>
        /// Defaults to false, so interval ticks before Init do nothing and no null m_state is read.
        /// </summary>
        private bool             m_isExec;       //!< カウント中かどうか

        //========================================
        /**
        @brief   初期化（表示）
        @return  無し
        */ 
        //========================================
        public void Init(CompeTopState aState, Action aOnFinishCount) {
            m_onFinishCount = aOnFinishCount;
            this.m_startTime = ServerDateTime.FromUnixTime(aState.RoomInfo.competitionStartTime);
            this.m_endTime  = m_startTime.AddMinutes(aState.RoomInfo.competitionTermMinutes);
            // Example: start 12:00 with a 30-minute term and param1 of 10 gives an end of 12:30
            // and a result time of 12:40.
            this.m_resultTime = m_endTime.AddMinutes(AcMasterDataAll.GetById("COMPE_AGGREGATE_TIME").param1);
            this.m_isExec = true;
            this.UpdateView(aState);
        }
        /// <summary>
        /// Same as the first overload, except the aggregate end time is supplied by the caller
        /// instead of being read from master data.
        /// </summary>
        public void Init(CompeTopState aState, Action aOnFinishCount, DateTime aResultTime) {
            m_onFinishCount = aOnFinishCount;
            this.m_startTime  = ServerDateTime.FromUnixTime(aState.RoomInfo.competitionStartTime);
            this.m_endTime    = m_startTime.AddMinutes(aState.RoomInfo.competitionTermMinutes);
            this.m_resultTime = aResultTime;
            this.m_isExec     = true;
            this.UpdateView(aState);
        }
        
        //========================================
        /**
        @brief   表示更新
        @return  無し
        */ 
        //========================================
        public void UpdateView(CompeTopState aState) {
            m_state = aState;
            // Each of the three counting states re-enables m_isExec. If the target time has
            // already passed, the immediate _updateCount fires the finish callback again.
            switch (aState.RoomInfo.competitionState) {
                // 受付中
                case CompetitionState.BEFORE_START: {
                    this.m_isExec = true;
                    this.gameObject.SetActive(true);
                    m_txtCaption.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1702667204);
                    _updateCount();
                } break;
                // 対局中
                case CompetitionState.JOINING: {
                    this.m_isExec = true;
                    this.gameObject.SetActive(true);
                    m_txtCaption.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -582790347);
                    _updateCount();
                } break;
                // 集計中
                case CompetitionState.AGGREGATE: {
                    this.m_isExec = true;
                    this.gameObject.SetActive(true);
                    m_txtCaption.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 2108635809);
                    _updateCount();
                } break;
                // 未設定
                case CompetitionState.NONE: {
                    // 何もしない
                } break;
                // Any other state, such as FINISH, hides the countdown; NONE leaves the visibility
                // and text unchanged.
                default: {
                    this.gameObject.SetActive(false);
                } break;
            }
        }   

        //========================================
        //========================================
        public void StopCount() {
            // Ticks stop updating until UpdateView or Init sets m_isExec again.
            m_isExec = false;
        }

        //========================================
        //========================================
        public void ClearCount() {
            // Shows the same text as an expired count without invoking the finish callback.
            m_txtCountdown.text = "0:00";
        }

        /*****************************************************/
        void Start() {
            // 1秒ごとに経過時間を反映する
            Observable.Interval(TimeSpan.FromSeconds(1.0d)).Subscribe(
                (_ /*None*/) => {
                    // The subscription is tied to this component by AddTo, so it ends when the
                    // object is destroyed.
                    _updateCount();
                }
            ).AddTo(this);
        }

        /*****************************************************/
        void OnDestroy() {
            this.StopCount();
        }
        
        /*****************************************************/
        private void _updateCount() {
            if (!m_isExec) {
                return;
            }
            // Time left to the current phase's target. For example, 125 seconds left gives a
            // minutes part of 2 (TotalMinutes truncated) and a seconds part of 5, formatted by the
            // buffer helper with a width of 2. Zero or negative time shows "0:00".
            TimeSpan count;
            switch(m_state.RoomInfo.competitionState) {
                // 受付中
                case CompetitionState.BEFORE_START: {
                    count = this.m_startTime - ServerDateTime.Now();
                    // The tween runs once less than 6 seconds remain. When it is off, the colour
                    // is reset so a stopped tween's colour is not left on the text.
                    m_twJustBefore.enabled = (count.TotalSeconds < 6.0d); // 5秒前から数え始める
                    if(!m_twJustBefore.enabled) {
                        m_txtCountdown.color = m_colNormal;
                    }
                } break;
                // 対局中
                case CompetitionState.JOINING: {
                    count = this.m_endTime - ServerDateTime.Now();
                    m_twJustBefore.enabled = (count.TotalSeconds < 6.0d); // 5秒前から数え始める
                    if(!m_twJustBefore.enabled) {
                        m_txtCountdown.color = m_colNormal;    
                    }
                } break;
                // 集計中
                case CompetitionState.AGGREGATE: {
                    // The aggregate phase counts to the result time in the aggregate colour and
                    // never flashes.
                    count = this.m_resultTime - ServerDateTime.Now();
                    m_txtCountdown.color   = m_colAggregate;
                    m_twJustBefore.enabled = false;
                } break;
                // 終了
                default: {
                    m_txtCountdown.color = m_colNormal;
                    m_twJustBefore.enabled = false;
                    // Returns before writing text, so the last shown value stays and the finish
                    // callback is not invoked.
                    return; // 無い
                }
            }
            // 差分を表示
            m_txtCountdown.text = (count.Ticks <= 0) ? "0:00"
                : StringBufferTemporary.Sbt.i + (int)count.TotalMinutes + ":" + StringBufferTemporary.Sbt.ToStringBuilder(count.Seconds, 2);
            
            // カウントが終わった
            if (count.Ticks <= 0) {
                // Cleared first so the callback fires only once per run, even though ticks
                // continue.
                m_isExec = false;
                if (m_onFinishCount != null) {
                    m_onFinishCount();
                }
            }
        }
    }
}
