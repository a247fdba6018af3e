/*
 * Rows of the competition room list. CompeInfoItem wraps a CompetitionRoom and collects the reward
 * ids of its top prizes. CompeInfoComponent shows the room's name, lock, official mark, owner,
 * member counts, duration, reward slots and a phase countdown, and UpdateTimeLeft can be called
 * again to refresh the countdown. The top button either refuses entry to a room that has already
 * started, or runs the password check and then opens the competition top screen. Server errors
 * that mean the room is gone remove it from the room list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using common;
using Main.Windows;

namespace Main.Competition
{
    [System.Serializable]
    public class CompeInfoItem
    {
        public CompetitionRoom CompeRoomInfo;
        /// <summary>
        /// The constructor does not set these three times, so they keep the default DateTime value.
        /// </summary>
        public DateTime StartData = new DateTime();
        public DateTime EndData = new DateTime();
        public DateTime ResultData = new DateTime();
        public List<int> TopRewardIdList = new List<int>();

        public CompeInfoItem(CompetitionRoom aCompeRoomInfo)
        {
            CompeRoomInfo = aCompeRoomInfo;

            TopRewardIdList.Clear();
            foreach (var reward in aCompeRoomInfo.rewardList)
            {
                var masterCompeReward = Singleton<AcMasterDataCompeReward>.Instance.GetRecordById(reward.id);
                // A reward counts as top only if its master record exists, is a top prize, and has
                // both param01 and param02 equal to 1.
                if (masterCompeReward != null && masterCompeReward.IsTopPrize() &&
                    masterCompeReward.param01 == 1 && masterCompeReward.param02 == 1)
                {
                    // rewardIndex picks which of the master record's reward ids this room grants.
                    int rewardId = masterCompeReward.GetRewardIdByIndex(reward.rewardIndex);
                    TopRewardIdList.Add(rewardId);
                }
            }
        }
    }

    public class CompeInfoComponent : Main.Common.CustomListViewItem<CompeInfoItem>
    {
        [SerializeField] private CompeListView m_compeListView;
        [SerializeField] private CompeInfoList m_compeInfoList;
        [SerializeField] private Button m_btnTop;

        [SerializeField] private Image m_imgDone;
        [SerializeField] private Text m_txtCompeName;
        [SerializeField] private Image m_imgLock;
        [SerializeField] private Text m_txtTimeLeftTitle;
        [SerializeField] private Text m_txtTimeLeft;
        [SerializeField] private Text m_txtLittleTimeLeft;
        [SerializeField] private Text m_txtOwner;
        [SerializeField] private Text m_txtNumMembers;
        [SerializeField] private Text m_txtNumMemberLimit;
        [SerializeField] private Text m_txtOpenTime;
        [SerializeField] private GameObject m_goTime;
        [SerializeField] private GameObject m_goEnd;
        [SerializeField] private RewardUiSetter[] m_reward;
        [SerializeField] private Image m_imgOfficial;

        private IDisposable m_intervalDisposable;

        public override void SetData(CompeInfoItem aItem)
        {
            Item = aItem;

            _setDataCommon(aItem);
        }

        /// <summary>
        /// Counts down to StartData before the start, then to EndData, then to ResultData. The
        /// title text changes to match each phase.
        /// </summary>
        public void UpdateTimeLeft()
        {
            // データセットが終了する可能性がある回避
            if (Item == null)
            {
                return;
            }

            string strTime = string.Empty;
            TimeSpan leftTime = Item.StartData - Network.WebSocket.ServerDateTime.Now();
            if (leftTime.Ticks > 0)
            {
                m_txtTimeLeftTitle.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 943040603);
            }
            else
            {
                leftTime = Item.EndData - Network.WebSocket.ServerDateTime.Now();
                if (leftTime.Ticks > 0)
                {
                    m_txtTimeLeftTitle.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1493703444);
                }
                else
                {
                    leftTime = Item.ResultData - Network.WebSocket.ServerDateTime.Now();
                    m_txtTimeLeftTitle.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1773768094);

                }
            }

            // Once ResultData has passed the span is negative, and it is shown as zeros.
            if (leftTime.Ticks <= 0)
            {
                strTime = "00:00:00";
            }
            else
            {
                // Hours come from TotalHours, so a span of 1 day 2 hours shows 26 in the hour
                // field rather than 2.
                strTime = StringBufferTemporary.Sbt.i + StringBufferTemporary.Sbt.ToString((int)leftTime.TotalHours, 2) + ":"
                    + StringBufferTemporary.Sbt.ToString(leftTime.Minutes, 2) + ":"
                    + StringBufferTemporary.Sbt.ToString(leftTime.Seconds, 2);
            }

            // Five minutes or less uses the separate short-time text. This also covers the zero
            // case, so "00:00:00" appears there.
            var isLittle = leftTime.TotalMinutes <= 5;
            m_txtLittleTimeLeft.gameObject.SetActive(isLittle);
            m_txtTimeLeft.gameObject.SetActive(!isLittle);

            if (isLittle)
            {
                m_txtLittleTimeLeft.text = strTime;
            }
            else
            {
                m_txtTimeLeft.text = strTime;
            }
        }

        /// <summary>
        /// The handler is registered once, but it reads Item when clicked, so a reused row acts on
        /// the data it currently shows.
        /// </summary>
        protected override void Start()
        {
            m_btnTop.OnClickAsObservable().Subscribe(_ =>
            {
                Observable.Create<bool>((UniRx.IObserver<bool> obs) =>
                {
                    //交流ルームで開始しているにもかかわらず、オーナーや参加中以外が参加してくるケースがあるので、チェックをかける
                    if (Item.StartData < Network.WebSocket.ServerDateTime.Now() && !Item.CompeRoomInfo.IsOwnerOrJoined())
                    {
                        string title = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1526539139);
                        string body = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 2067332316);
                        Singleton<MainControl>.Instance.ShowInfomationDialog(title, body,
                                    () =>
                                    {
                                        // The stream completes without a value here, so the
                                        // success handler never opens the top screen.
                                        m_compeInfoList.RemoveData(Item.CompeRoomInfo.roomId);
                                        obs.OnCompleted();
                                    },
                                    null
                                    );
                    }
                    else
                    {
                        // The password step reports true to enter, false to stay, or an error from
                        // the server check.
                        CompeUtility.InputPassword(Item.CompeRoomInfo, obs);
                    }

                    return Disposable.Empty;
                }).Subscribe((bool aResult) =>
                {
                    if (aResult)
                    {
                        // Only a true result, meaning the password was accepted or not needed,
                        // opens the top screen.
                        Singleton<CompeMenuManager>.Instance.ShowTop(true, Item.CompeRoomInfo.roomId, Item.CompeRoomInfo.userStatus);
                    }
                },
                (e) => 
                {
                    Singleton<MainControl>.Instance.ShowInfomationDialog(e, () => 
                    {
                        // e may not be a ResultException, in which case result is null and
                        // IsRoomDeletedError returns false.
                        var result = e as Network.WebSocket.ResultException;
                        if (CompeUtility.IsRoomDeletedError(result))
                        {
                            m_compeListView.RemoveAndUpdate(Item.CompeRoomInfo.roomId);
                        }
                    });
                });
            });
        }

        private void _setDataCommon(CompeInfoItem aItem)
        {
            // Flags are reset first so a reused row does not keep the previous room's marks. With
            // no room info, only these three are cleared and the other fields keep their old
            // values.
            _disablePersonalObjects();

            if (aItem.CompeRoomInfo != null)
            {
                m_imgDone.enabled = aItem.CompeRoomInfo.IsOwnerOrJoined();
                
                m_txtCompeName.text = aItem.CompeRoomInfo.Name();
                m_imgLock.enabled = aItem.CompeRoomInfo.isNeedPassword;

                // A closed room shows the end panel instead of the timer, and the countdown is not
                // computed.
                bool isEnd = aItem.CompeRoomInfo.userStatus == CompeUserStatus.CloseRoomEnterd;
                m_goTime.SetActive(!isEnd);
                m_goEnd.SetActive(isEnd);

                if(!isEnd)
                {
                    UpdateTimeLeft();
                }

                m_txtOwner.text = aItem.CompeRoomInfo.sponsorUserName;
                m_txtNumMembers.text = aItem.CompeRoomInfo.joinedUserNum.ToString();
                m_txtNumMemberLimit.text = aItem.CompeRoomInfo.capacity.ToString();
                // Duration in minutes, followed by a minutes suffix.
                m_txtOpenTime.text = StringBufferTemporary.Sbt.i + aItem.CompeRoomInfo.competitionTermMinutes + "分";

                // Fills slots up to the smaller of slot count and top reward count and hides the
                // rest. For example, 3 slots and 2 rewards sets slots 0 and 1 and hides slot 2.
                for (int i = 0; i < m_reward.Length; ++i)
                {
                    if (aItem.TopRewardIdList.Count <= i)
                    {
                        m_reward[i].gameObject.SetActive(false);
                        continue;
                    }
                    m_reward[i].SetDataNum(aItem.TopRewardIdList[i]);
                }

                m_imgOfficial.enabled = aItem.CompeRoomInfo.isOfficial;
            }
        }

        private void _disablePersonalObjects()
        {
            m_imgDone.enabled = false;
            m_imgLock.enabled = false;
            m_imgOfficial.enabled = false;
        }
    }
}
