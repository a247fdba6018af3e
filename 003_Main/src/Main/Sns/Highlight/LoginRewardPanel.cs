/*
 * Shows the next login-streak reward and a countdown to when it can be changed. SetData keeps the
 * response entries not marked as today, and SetReserve draws the first of them from master data,
 * or hides the panel when there is nothing to show. SetReserve also sets resetTime, which
 * ReReserve reads. The change button therefore opens the change window only after SetReserve has
 * run and only before resetTime. The window's callback stores the chosen reward id and calls
 * SetReserve again to redraw.
 */
using message;
using structure;
using System;
using System.Collections.Generic;
using System.Linq;
using Network.WebSocket;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Sns.Highlight
{
    /// <summary>
    /// ログイン連続ボーナスの報酬受け取り状態のスライドUI
    /// </summary>
    public class LoginRewardPanel : MonoBehaviour
    {
        // ----------
        [SerializeField]
        private Image imgReward; // 見た目
        [SerializeField]
        private Text txtRewardName; // 名称
        [SerializeField]
        private Text txtLeftToDo; // 残り日数
        [SerializeField]
        private Button btnChange; // 変更ボタン
        // ----------

        /// <summary>
        /// リロール可能になる日時
        /// </summary>
        private DateTime resetTime = DateTime.MinValue;

        /// <summary>
        /// 予約対象
        /// </summary>
        private List<RewardLoginStraight> tommorow = new List<RewardLoginStraight>();

        /// <summary>
        /// 起動時
        /// </summary>
        private void Start()
        {
            // 変更ボタンを押したとき
            btnChange.OnClickAsObservable().Subscribe(_ => 
            {
                // The handler does nothing while tommorow is empty or resetTime has already
                // passed.
                ReReserve();
            });
        }

        /// <summary>
        /// サーバからの受領データからUIを初期化する
        /// </summary>
        public void SetData(ResGetHighlight resGetHighlight)
        {
            // Only entries not flagged isToday are kept. If every entry is today's, the list is
            // empty and SetReserve hides the panel. If several remain, the server's order decides
            // which one is shown, because only element 0 is read.
            tommorow = resGetHighlight.rewardLoginStraightList.Where(i => !(i.isToday)).ToList();

            SetReserve();
        }

        /// <summary>
        /// 報酬予約の表示を更新
        /// </summary>
        public void SetReserve()
        {
            if (tommorow != null && tommorow.Count > 0)
            {
                // The streak record is needed for its start time, which sets the reset moment.
                // Without it the panel is hidden.
                var rewardLoginStraightRecord = Singleton<AcMasterDataRewardLoginStraight>.Instance.GetRecordById(tommorow[0].rewardLoginStraightId);
                if(rewardLoginStraightRecord != null)
                {
                    // The panel becomes visible once the streak record exists. A missing reward
                    // record below still leaves it visible, with a blank name and icon.
                    gameObject.SetActive(true);
                    var rewardRecord = Singleton<AcMasterDataReward>.Instance.GetRecordById(tommorow[0].reserveRewardId);
                    if (rewardRecord != null)
                    {
                        txtRewardName.text = rewardRecord.Value();
                        // The parent container of the name is hidden whenever the reward has an
                        // empty name text.
                        this.txtRewardName.transform.parent.gameObject.SetActive(! (txtRewardName.text.Length == 0));

                        // The icon loads asynchronously and the sprite is set when the load emits.
                        // The size is set right away from the reward type.
                        AcMasterDataUtility.RewardIconDetail(rewardRecord).LoadAssetAsObservable<Sprite>(true)
                        .Subscribe(obj =>
                        {
                            this.imgReward.sprite = obj;
                        });

                        this.imgReward.rectTransform.sizeDelta = AcMasterDataUtility.RewardIconDetailSize(rewardRecord.type);
                    }
                    else
                    {
                        Debug.LogError(string.Format("Reserve reward data not found. id = {0}.", tommorow[0].reserveRewardId));
                        txtRewardName.text = string.Empty;
                        imgReward.sprite = null;
                        // The size for type 0 is used as the fallback when the reward record is
                        // missing.
                        this.imgReward.rectTransform.sizeDelta = AcMasterDataUtility.RewardIconDetailSize(0);
                    }

                    DateTime nowTime = ServerDateTime.Now();
                    DateTime serverTime = ServerDateTime.FromUnixTimeTicks(rewardLoginStraightRecord.start);
                    // Only the hour, minute and second of start are used, combined with today's
                    // date. For example, if it is 14:30 now and start is at 05:00, resetTime is
                    // 05:00 today, which has passed, so it moves to 05:00 tomorrow and the span is
                    // 14h30m. At 04:00 it stays 05:00 today, with 1h left.
                    resetTime = ServerDateTime.FromDateYMDHMS(nowTime.Year, nowTime.Month, nowTime.Day, serverTime.Hour, serverTime.Minute, serverTime.Second);
                    // The comparison is strictly greater, so at exactly the reset moment the span
                    // is zero and the day is not advanced.
                    if (nowTime.CompareTo(resetTime) > 0)
                    {
                        resetTime = resetTime.AddDays(1);
                    }
                    var span = resetTime - nowTime;
                    txtLeftToDo.text = ServerDateTime.SNSViewTimeLeft(span);
                }
                else
                {
                    Debug.LogError(string.Format("Reward login straight data not found. id = {0}.", tommorow[0].rewardLoginStraightId));
                    gameObject.SetActive(false);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 報酬リロール
        /// </summary>
        public void ReReserve()
        {
            if (tommorow != null && tommorow.Count > 0)
            {
                var nowTime = ServerDateTime.Now();
                // Changing is allowed only before resetTime. Once that moment passes, clicks are
                // ignored until SetReserve computes a new one.
                if (nowTime.CompareTo(resetTime) < 0)
                {
                    RewardLoginStraight rls = tommorow[0];
                    // The change window receives the first reserved entry and returns an int. That
                    // int is taken as the new reserved reward id.
                    Singleton<Main.Windows.WindowsManager>.Instance
                        .Show<Main.Windows.LoginRewardChange, RewardLoginStraight, int>(
                            rls, (x) =>
                            {
                                rls.reserveRewardId = x;
                                // Redraws the name, icon and countdown with the new reward id.
                                SetReserve();
                            })
                        ;
                }
            }
        }
    }
}
