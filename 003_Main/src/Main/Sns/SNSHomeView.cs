/*
 * Runs the home screen: BeforeDisplay loads master and user data, sends the highlight request over
 * the WebSocket, and stores the reply in m_ResGetHighlight. It then calls the Update* methods,
 * which set badges, slot counts, the countdown and the banner list from that reply and from values
 * kept through AcSave. Most members read m_ResGetHighlight, so BeforeDisplay must run first, or
 * its tutorial branch must have put an empty reply in its place. Once the view completes,
 * OnViewComplateProc chains login popups and reward windows one after another, each waiting for
 * its window to close. The chain ends by auto-opening the highlight or by starting the speech
 * balloons.
 */
using System;
using System.Collections.Generic;
using Extensions;
using Main.CacheData;
using Main.Common;
using Main.Common.UI;
using System.Linq;
using Main.View.MemberBelongings;
using Main.Windows;
using Network.WebSocket;
using UIWidgets;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Event = Network.Event;

namespace Main.Sns
{
	/// <summary>
	/// トップ画面.
	/// </summary>
	public class SNSHomeView : MainContentView
	{
		/// <summary>
		/// ホーム以下.
		/// </summary>
		[Serializable]
		public struct Home
		{
			/// <summary>
			/// Where the effects spawned by CreateTimeRewardStart go: each effect is instantiated
			/// from m_EffectPrefab as a child of m_Root.
			/// </summary>
			[Serializable]
			public struct TimeRewardStart
			{
				[SerializeField]
				public GameObject m_Root;
				[SerializeField]
				public UnityEngine.Object m_EffectPrefab;
			}

			/// <summary>
			/// Read only by CreateTimeRewardStart, which UpdateTop calls when saved new-reward
			/// counts are pending.
			/// </summary>
			[SerializeField]
			public TimeRewardStart m_TimeRewardStart;
		}

		/// <summary>
		/// ハイライト.
		/// </summary>
		[Serializable]
		public struct Highlight
		{
			/// <summary>
			/// One speech balloon next to the highlight button; StartBalloonHighlight fills it with
			/// a shortened author and message and replays its tweens.
			/// </summary>
			[Serializable]
			public struct Balloon
			{
				[SerializeField]
				public Image m_Bg;
				[SerializeField]
				public Image m_Icon;
				[SerializeField]
				public Text m_Text;

				/// <summary>
				/// The background image's object serves as the balloon root, so activating or
				/// hiding it shows or hides the whole balloon.
				/// </summary>
				public GameObject m_Root { get { return m_Bg.gameObject; } }

				/// <summary>
				/// Picks which balloons StartBalloonHighlight shows: UPPER means only index 0,
				/// LOWER only index 1, BOTH shows both, NONE hides them all.
				/// </summary>
				public enum ShowType
				{
					NONE,
					UPPER,
					LOWER,
					BOTH,
				}
			}

			/// <summary>
			/// Code clicks this too: banner links and the auto-open step of OnViewComplateProc call
			/// onClick.Invoke, so all paths run the same handler.
			/// </summary>
			[SerializeField]
			public Button m_Button;
			[SerializeField]
			public Image m_Badge;
			/// <summary>
			/// Index 0 is the upper balloon and index 1 the lower one; StartBalloonHighlight
			/// matches these indices against ShowType.
			/// </summary>
			[SerializeField]
			public Balloon[] m_Balloons;

			public GameObject m_Root { get { return m_Button.gameObject; } }
		}

		/// <summary>
		/// タイムリワード.
		/// </summary>
		[Serializable]
		public struct TimeReward
		{
			/// <summary>
			/// Clicking it loads the account, chip and text master data and the time rewards, then
			/// opens TimeRewardWindow (wired in Start).
			/// </summary>
			[SerializeField]
			public Button m_Button;
			[SerializeField]
			public Image m_Badge;
			/// <summary>
			/// Shows how many time rewards are working or completed, that is the length of
			/// m_OrderedTimeRewardList.
			/// </summary>
			[SerializeField]
			public Text m_SlotNumUse;
			/// <summary>
			/// Shows the slot limit that AcMasterDataAccount gives for the current user.
			/// </summary>
			[SerializeField]
			public Text m_SlotNumMax;
			/// <summary>
			/// Fill runs from 0 to 1 as the first reward nears its end; it is 1 when done and 0
			/// when there is no reward.
			/// </summary>
			[SerializeField]
			public Image m_CoundDownBar;
			/// <summary>
			/// Hidden when there is no reward or the first reward has finished; otherwise it shows
			/// the remaining time, refreshed every second from Start.
			/// </summary>
			[SerializeField]
			public Text m_CoundDownText;

			public GameObject m_Root { get { return m_Button.gameObject; } }
		}

		/// <summary>
		/// タイムライン.
		/// </summary>
		[Serializable]
		public struct TimeLine
		{
			/// <summary>
			/// One speech balloon for the timeline button, holding a shortened tweet or reply after
			/// an NG-word check.
			/// </summary>
			[Serializable]
			public struct Balloon
			{
				[SerializeField]
				public Image m_Bg;
				[SerializeField]
				public Text m_Text;

				public GameObject m_Root { get { return m_Bg.gameObject; } }

				/// <summary>
				/// Same meaning as the highlight ShowType: UPPER is index 0, LOWER is index 1.
				/// </summary>
				public enum ShowType
				{
					NONE,
					UPPER,
					LOWER,
					BOTH,
				}
			}

			[SerializeField]
			public Button m_Button;
			/// <summary>
			/// Lights up for new timeline or guild posts, but only while no battle request exists.
			/// </summary>
			[SerializeField]
			public Image m_Badge;
			/// <summary>
			/// Active whenever the highlight reply lists an arena room or a custom room.
			/// </summary>
			[SerializeField]
			public Image m_BadgeBattle;
			[SerializeField]
			public Balloon[] m_Balloons;

			public GameObject m_Root { get { return m_Button.gameObject; } }
		}

		/// <summary>
		/// ミッション.
		/// </summary>
		[Serializable]
		public struct Mission
		{
			/// <summary>
			/// The badge is driven by UpdateMission and is active when either new or achieved
			/// missions are counted.
			/// </summary>
			[SerializeField]
			public Button m_Button;
			[SerializeField]
			public Image m_Badge;

			public GameObject m_Root { get { return m_Button.gameObject; } }
		}

		/// <summary>
		/// コミュ.
		/// </summary>
		[Serializable]
		public struct Community
		{
			/// <summary>
			/// UpdateCommunity always hides this badge.
			/// </summary>
			[SerializeField]
			public Button m_Button;
			[SerializeField]
			public Image m_Badge;

			public GameObject m_Root { get { return m_Button.gameObject; } }
		}

		/// <summary>
		/// プレゼントボックス.
		/// </summary>
		[Serializable]
		public struct RewardBox
		{
			/// <summary>
			/// The badge is active when the reward count given to UpdateRewardBox is above zero.
			/// </summary>
			[SerializeField]
			public Button m_Button;
			[SerializeField]
			public Image m_Badge;

			public GameObject m_Root { get { return m_Button.gameObject; } }
		}

		/// <summary>
		/// ニコニコ
		/// </summary>
		[Serializable]
		public struct NicoNico
		{
			/// <summary>
			/// Wraps the terms dialog; the bool passed to the callback is treated in Start as
			/// whether the user agreed.
			/// </summary>
			[Serializable]
			public struct WindowTerm
			{
				/// <summary>
				/// Shows NicoNicoTermDialog through WindowsManager and hands onNext to it as its
				/// bool result callback.
				/// </summary>
				public void Open(Action<bool> onNext)
				{
					Singleton<WindowsManager>.Instance.Show<NicoNicoTermDialog, bool>(onNext);
				}

				public void Close()
				{
					Singleton<WindowsManager>.Instance.CloseWindow();
				}
			}

			/// <summary>
			/// Wraps the menu dialog; Start opens it directly once agreed, or after agreement in
			/// the terms dialog.
			/// </summary>
			public struct WindowMenu
			{
				/// <summary>
				/// Passes the badge state to the dialog in OpenContext, so the dialog can mark its
				/// watch button.
				/// </summary>
				public void Open(bool isEnableWatchButtonBadge = false)
				{
					var context = new NicoNicoDialog.OpenContext()
					{
						isEnableWatchButtonBadge = isEnableWatchButtonBadge,
					};
					Singleton<WindowsManager>.Instance.Show<NicoNicoDialog, NicoNicoDialog.OpenContext>(context);
				}

				public void Close()
				{
					Singleton<WindowsManager>.Instance.CloseWindow();
				}
			}

			[SerializeField]
			public Button m_Button;
			/// <summary>
			/// Shown by StartBalloonNicoNico only when a new record with text exists; it carries
			/// two scale and two alpha tweens.
			/// </summary>
			[SerializeField]
			public Image m_Balloon;
			[SerializeField]
			public Text m_BalloonText;
			/// <summary>
			/// Set by UpdateNicoNico and hidden before tutorial 3000 is listed; its state is also
			/// passed into WindowMenu.Open.
			/// </summary>
			[SerializeField]
			public Image m_Badge;
			[SerializeField]
			public WindowTerm m_WindowTerm;
			[SerializeField]
			public WindowMenu m_WindowMenu;

			public GameObject m_Root { get { return m_Button.gameObject; } }
		}

		/// <summary>
		/// バナー.
		/// </summary>
		[Serializable]
		public struct Banner
		{
			/// <summary>
			/// Per-banner references kept in m_BannerContents; UpdateBanner fills only the Web
			/// image, Web button and layout.
			/// </summary>
			[Serializable]
			public struct Content
			{
				[SerializeField]
				public Image m_Image;
				[SerializeField]
				public Button m_Button;

				[SerializeField]
				public RawImage m_ImageWeb;
				[SerializeField]
				public Button m_ButtonWeb;
				/// <summary>
				/// Its preferred width and height form the box the loaded texture is fitted into
				/// with its aspect ratio kept.
				/// </summary>
				[SerializeField]
				public LayoutElement m_Layout;
			}

			[SerializeField]
			public GameObject m_Root;
			/// <summary>
			/// Start advances it once more than five seconds have gone by without a page selection;
			/// OnEnable nudges it to re-apply its current page.
			/// </summary>
			[SerializeField]
			public ScrollRectPaginator m_ScrollRectPaginator;
			[SerializeField]
			public ScrollRectPage m_PrevScrollRectPage;
			[SerializeField]
			public ScrollRectPage m_NextScrollRectPage;
			/// <summary>
			/// Both arrows are shown only when two or more banners were created.
			/// </summary>
			[SerializeField]
			public Button m_ArrowLeft;
			[SerializeField]
			public Button m_ArrowRight;
			[SerializeField]
			public GameObject m_BannerImageRoot;
			[SerializeField]
			public GameObject m_PageIconRoot;
			/// <summary>
			/// Instantiated once per visible banner record; it needs a Button and a LayoutElement
			/// on its root and a RawImage in its children.
			/// </summary>
			[SerializeField]
			public UnityEngine.Object m_BannerImagePrefab;
			[SerializeField]
			public Image m_PageIconActivePrefab;
			[SerializeField]
			public Image m_PageIconInactivePrefab;
		}

		/// <summary>
		/// バッテリーステータス.
		/// </summary>
		[SerializeField]
		private BatteryStatus m_BatteryStatus;
		/// <summary>
		/// 各画面から戻ってきたときに再生する再生.
		/// サーバから戻ってくるボイスのIDではないので注意.
		/// </summary>
		public int PlayVoiceGroupId { get; set; }
		/// <summary>
		/// Holds the time-reward start effect settings used by UpdateTop.
		/// </summary>
		[SerializeField]
		public Home m_Home;
		[SerializeField]
		public Highlight m_Highlight;
		/// <summary>
		/// Latest highlight reply. It is null until BeforeDisplay stores a reply or creates an
		/// empty one for the tutorial path; UpdateMission and UpdateRewardBox also write counts
		/// back into it.
		/// </summary>
		private message.ResGetHighlight m_ResGetHighlight;
		/// <summary>
		/// ミッション報酬受け取り最終時間.
		/// </summary>
		private DateTime m_GetfollowMissionTime;
		/// <summary>
		/// Working and completed time rewards, soonest end first; the first entry alone drives the
		/// countdown text, bar and badge.
		/// </summary>
		private List<structure.TimeReward> m_OrderedTimeRewardList = new List<structure.TimeReward>();
		[SerializeField]
		public TimeReward m_TimeReward;
		[SerializeField]
		public TimeLine m_TimeLine;
		[SerializeField]
		public Mission m_Mission;
		[SerializeField]
		public Community m_Community;
		[SerializeField]
		public RewardBox m_RewardBox;
		/// <summary>
		/// リストを取得したか?
		/// ログイン直後に取得.
		/// </summary>
		private bool m_IsGetJoinCompeList = false;

		[SerializeField]
		public NicoNico m_NicoNico;

		/// <summary>
		/// バナーのキャッシュ.
		/// </summary>
		private List<Banner.Content> m_BannerContents = new List<Banner.Content>();
		[SerializeField]
		public Banner m_Banner;

		/// <summary>
		/// ログインポップアップの既読記録.
		/// key: ポップアップID
		/// value: 前回表記日
		/// </summary>
		private Dictionary<int, long> m_loginPopupRead = null;

		/// <summary>
		/// 報酬がもらえる数.
		/// </summary>
		public int RewardNum { get { return m_ResGetHighlight != null ? m_ResGetHighlight.rewardCnt : 0; } }

		/// <summary>
		/// While true, every step in OnViewComplateProc returns false without opening a window; the
		/// final subscriber sets it back to false.
		/// </summary>
		public bool IgnoreOnViewComplete
		{
			get;
			set;
		}

		/// <summary>
		/// 一番先頭のタイムリワードを返す.
		/// </summary>
		public structure.TimeReward FirstTimeReward {  get { return m_OrderedTimeRewardList.FirstOrDefault (); } }

		/// <summary>
		/// 変化しうるすべてを同期する.
		/// </summary>
		public void UpdateTop()
		{
			// The saved count of new time rewards is consumed here: it is reset to zero before the
			// effects spawn, so each count plays once.
			var homeNewTimeRewardNum = AcSave.LoadHomeValue<int>(ESaveId.HomeNewTimeRewardNum);
			if (homeNewTimeRewardNum > 0)
			{
				AcSave.SaveHomeValue<int>(ESaveId.HomeNewTimeRewardNum, 0);
				// Capped at six effects; a saved count of 9 gives 6 effects started at 0, 0.5,
				// 1.0, 1.5, 2.0 and 2.5 seconds.
				this.CreateTimeRewardStart(Mathf.Min(homeNewTimeRewardNum, 6));
			}
		}

		/// <summary>
		/// バルーンを開始する.
		/// </summary>
		public void StartBalloonHighlight()
		{
			// Starts from BOTH, and NONE is used while tutorials lacks 3000; the record count
			// below may still replace either choice.
			var showType = Highlight.Balloon.ShowType.BOTH;
			if (!Singleton<AcGameStatus>.Instance.tutorials.Contains(3000))
			{
				showType = Highlight.Balloon.ShowType.NONE;
			}

			// long.MinValue as default means that on first use every visible record is newer than
			// the saved start.
			var homeLastDateBalloonHighlight = AcSave.LoadHomeValue<long>(ESaveId.HomeLastDateBalloonHighlight, long.MinValue);
			List<AcMasterDataInfomationRecord> informations = Singleton<AcMasterDataInfomation>.Instance.GetVisibleList();
			// At most the two newest visible records with a start after the last one shown, newest
			// first.
			List<AcMasterDataInfomationRecord> balloonInformations = informations
				.Where(i => i.start > homeLastDateBalloonHighlight)
				.OrderByDescending(i => i.start)
				.Take(2)
				.ToList();

			// No new record hides both balloons, and exactly one shows only the upper balloon.
			if (balloonInformations.Count == 0)
			{
				showType = Highlight.Balloon.ShowType.NONE;
			}
			else if (balloonInformations.Count == 1)
			{
				showType = Highlight.Balloon.ShowType.UPPER;
			}

			// Moves forward only for balloons that are shown, so the newest record always goes to
			// the first shown balloon.
			int recordIndex = 0;
			m_Highlight.m_Balloons.ForEachIdx((balloon, i) =>
			{
				bool show = showType == Highlight.Balloon.ShowType.BOTH
					|| (showType == Highlight.Balloon.ShowType.UPPER && i == 0)
					|| (showType == Highlight.Balloon.ShowType.LOWER && i == 1);
				balloon.m_Root.SetActive(show);
				if (show)
				{
					var record = balloonInformations[recordIndex];
					// Every shown balloon loads the same fixed profile icon path; the sprite is
					// assigned when the load emits.
					ObservableExtensions.Subscribe<UnityEngine.Sprite>(LcAssetBundleLoaderEx.LoadAssetAsObservable<UnityEngine.Sprite>("Profile/Icon/ui_pro_icon000", true), (UnityEngine.Sprite spr) => {
						balloon.m_Icon.sprite = spr;
					});
					string auther = record.Auther;
					string message = record.Message;
					// Each part is cut to 8 characters, with "..." added only when cut: author
					// "ABCDEFGHIJ" and message "Hi" give "ABCDEFGH..." then a newline then "Hi".
					string txt = auther.Substring(0, Mathf.Min(8, auther.Length)) + (auther.Length <= 8 ? string.Empty : @"...") + '\n' + message.Substring(0, Mathf.Min(8, message.Length)) + (message.Length <= 8 ? string.Empty : @"...");
					balloon.m_Text.text = txt;
					// Expects at least two uTweenScale and two uTweenAlpha components on the
					// balloon root; both pairs are replayed forward.
					var uTweenScaleBalloon = balloon.m_Root.GetComponents<uTools.uTweenScale>();
					var uTweenAlphaBalloon = balloon.m_Root.GetComponents<uTools.uTweenAlpha>();
					uTweenScaleBalloon[0].RePlayCustom(uTools.PlayDirection.Forward);
					uTweenAlphaBalloon[0].RePlayCustom(uTools.PlayDirection.Forward);
					uTweenScaleBalloon[1].RePlayCustom(uTools.PlayDirection.Forward);
					uTweenAlphaBalloon[1].RePlayCustom(uTools.PlayDirection.Forward);
					// Only the newest record's start is saved, so the next call shows only records
					// that started after it.
					if (recordIndex == 0)
					{
						AcSave.SaveHomeValue<long>(ESaveId.HomeLastDateBalloonHighlight, record.start);
					}
					++recordIndex;
				}
			});
		}

		/// <summary>
		/// Keeps a saved list of unread highlight ids: it drops ids no longer visible and adds
		/// visible ids whose StartDate is later than the saved check date, skipping any already
		/// listed.
		/// </summary>
		public void UpdateHighlight()
		{
			List<AcMasterDataInfomationRecord> informations = Singleton<AcMasterDataInfomation>.Instance.GetVisibleList();
			List<int> unreadInformations = AcSave.LoadHomeValues<int>(ESaveId.HomeUnreadHighlight);
			// Prunes ids whose record is no longer in the visible list, for example records whose
			// display period ended.
			int removedCount = unreadInformations.RemoveAll(i => !informations.Any(info => info.id == i));

			int addedCount = 0;
			if (informations.Any())
			{
				// The check date is stored as DateTime.ToBinary; the MinValue default makes every
				// record count as new on first use.
				var homeLastCheckDateHighlight = System.DateTime.FromBinary(AcSave.LoadHomeValue<long>(ESaveId.HomeLastCheckDateHighlight, System.DateTime.MinValue.ToBinary()));
				var unreadFromLastTime = informations.Where(i => i.StartDate > homeLastCheckDateHighlight && !unreadInformations.Contains(i.id)).Select(i => i.id);
				addedCount = unreadFromLastTime.Count();
				unreadInformations.AddRange(unreadFromLastTime);
			}

			// Writes back only when ids were removed or added, so a call that changes nothing
			// saves nothing.
			if (removedCount > 0 || addedCount > 0)
			{
				AcSave.SaveHomeValues(ESaveId.HomeUnreadHighlight, unreadInformations);
			}

			bool anyUnread = unreadInformations.Any();
			m_Highlight.m_Badge.gameObject.SetActive(anyUnread);
		}

		/// <summary>
		/// With isUpdateList true, rebuilds the ordered list from cached user data; with false, it
		/// keeps the list and refreshes only the texts and countdown.
		/// </summary>
		public void UpdateTimeReward(bool isUpdateList = false)
		{
			if (isUpdateList)
			{
				var list = ObservableUserData.TimeReward.List();
				// Sorts by completion time minus now in ascending order, so rewards already past
				// due (negative) come first, then the one ending soonest.
				m_OrderedTimeRewardList = list
					.Where(i => i.state == structure.TimeReward.State.Working || i.state == structure.TimeReward.State.Completed)
					.OrderBy(i => ServerDateTime.FromString(i.completedDate) - ServerDateTime.Now()).ToList();
			}

			// 目に見える部分のテキストを更新.
			int currentSlot = m_OrderedTimeRewardList.Count;
			// The slot limit depends on the user object passed to the account master data, so it
			// changes with the user's state.
			int maxSlot = Singleton<AcMasterDataAccount>.Instance.TimeRewardSlot(Main.CacheData.ObservableUserData.User); ;
			m_TimeReward.m_SlotNumUse.text = currentSlot.ToString();
			m_TimeReward.m_SlotNumMax.text = maxSlot.ToString();
			this.UpdateTimeRewardCountDown();
		}

		/// <summary>
		/// リストのTimeRewardを見てCountDownだけ更新.
		/// </summary>
		private void UpdateTimeRewardCountDown()
		{
			// An empty list hides the badge and the countdown text and empties the bar.
			if(m_OrderedTimeRewardList.IsNullOrEmpty())
			{
				// 何もなければ
				m_TimeReward.m_Badge.gameObject.SetActive(false);
				m_TimeReward.m_CoundDownText.gameObject.SetActive(false);
				m_TimeReward.m_CoundDownBar.fillAmount = 0f;
			}
			else
			{
				var first = m_OrderedTimeRewardList.First();

				// StartDate and EndDate come from the reward itself and set the bar's full length.
				var startDate = first.StartDate();
				var endDate = first.EndDate();

				// 全体時間
				var allTime = endDate - startDate;

				// まだ終わりとでは無い時間
				var tmpTime = endDate - ServerDateTime.Now();

				// A Completed state or no time left counts as finished: the badge shows and the
				// bar is full.
				if (first.state == structure.TimeReward.State.Completed
					|| tmpTime.Ticks <= 0)
				{
					// もう終わり
					m_TimeReward.m_Badge.gameObject.SetActive(true);
					m_TimeReward.m_CoundDownText.gameObject.SetActive(false);
					m_TimeReward.m_CoundDownBar.fillAmount = 1f;
				}
				else
				{
					// 表示更新だけ行う
					m_TimeReward.m_Badge.gameObject.SetActive(false);
					m_TimeReward.m_CoundDownText.gameObject.SetActive(true);
					// Format is chosen by size: 1 day 3 h gives the day-hour format (1, 3); 2 h 5
					// m gives hour-minute (2, 5); 4 m 30 s gives minute-second (4, 30).
					m_TimeReward.m_CoundDownText.text = tmpTime.Days < 1
						? (tmpTime.Hours < 1
							? string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_TIMEREWARD_LEFT_MS_FORMAT), tmpTime.Minutes, tmpTime.Seconds)
							: string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_TIMEREWARD_LEFT_HM_FORMAT), tmpTime.Hours, tmpTime.Minutes))
						: string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_TIMEREWARD_LEFT_DH_FORMAT), tmpTime.Days, tmpTime.Hours);

					// Fraction elapsed: with 600 s in total and 150 s left, 1 - 150/600 = 0.75;
					// Clamp01 keeps the result between 0 and 1.
					float clampValue = Mathf.Clamp01(1f - (float)((tmpTime.TotalSeconds) / (allTime.TotalSeconds)));
					m_TimeReward.m_CoundDownBar.fillAmount = clampValue;
				}
			}
		}

		/// <summary>
		/// Removes the entry whose index field equals id, then refreshes texts and countdown
		/// without rebuilding from cached data.
		/// </summary>
		public void RemoveTimeRewardItemById(int id)
		{
			structure.TimeReward removed = this.m_OrderedTimeRewardList.Find(i => i.index == id);
			bool remove = this.m_OrderedTimeRewardList.Remove(removed);
			if (remove)
			{
				this.UpdateTimeReward();
			}
		}

		/// <summary>
		/// タイムラインのバルーンを開始する.
		/// </summary>
		public void StartBalloonTimeLine()
		{
			var showType = TimeLine.Balloon.ShowType.BOTH;
			if (!Singleton<AcGameStatus>.Instance.tutorials.Contains(3000))
			{
				showType = TimeLine.Balloon.ShowType.NONE;
			}

			// Timeline dates are ints, unlike the long start times used for highlight balloons;
			// int.MinValue lets everything count as new at first.
			var homeLastDateBalloonTimeLine = AcSave.LoadHomeValue<int>(ESaveId.HomeLastDateBalloonTimeLine, int.MinValue);
			// Merges top-level tweets with all their replies into one list of (date, message)
			// pairs; m_ResGetHighlight must be set beforehand.
			List<TweetListBalloonData<int, string>> balloonData =
				m_ResGetHighlight.tweetInfo.Select(i => new TweetListBalloonData<int, string>(i.date, i.Message()))
				.ToList();

			foreach(var tweet in m_ResGetHighlight.tweetInfo)
			{
				balloonData.AddRange(tweet.reply.Select(r => new TweetListBalloonData<int, string>(r.date, r.Message())).ToList());
			}

			// Newest first, so the two taken are the most recent posts newer than the last one
			// shown.
			List<TweetListBalloonData<int, string>> balloonOrderedData = balloonData.OrderByDescending(t => t.date).ToList();
			List<TweetListBalloonData<int, string>> balloonInformations = balloonOrderedData
				.Where(i => i.date > homeLastDateBalloonTimeLine)
				.Take(2)
				.ToList();

			if (balloonInformations.Count == 0)
			{
				showType = TimeLine.Balloon.ShowType.NONE;
			}
			else if (balloonInformations.Count == 1)
			{
				showType = TimeLine.Balloon.ShowType.UPPER;
			}

			int recordIndex = 0;
			m_TimeLine.m_Balloons.ForEachIdx((balloon, i) =>
			{
				bool show = showType == TimeLine.Balloon.ShowType.BOTH
					|| (showType == TimeLine.Balloon.ShowType.UPPER && i == 0)
					|| (showType == TimeLine.Balloon.ShowType.LOWER && i == 1);
				balloon.m_Root.SetActive(show);
				if (show)
				{
					var record = balloonInformations[recordIndex];
					var txt = record.message;
					// The NG-word check rewrites txt by reference before it is cut to 8 characters
					// plus "...".
					Singleton<AcMasterDataNgword>.Instance.CheckWord(ref txt);
					txt = txt.Substring(0, Mathf.Min(8, txt.Length)) + (txt.Length <= 8 ? string.Empty : @"...");
					balloon.m_Text.text = txt;
					var uTweenScaleBalloon = balloon.m_Root.GetComponents<uTools.uTweenScale>();
					var uTweenAlphaBalloon = balloon.m_Root.GetComponents<uTools.uTweenAlpha>();
					uTweenScaleBalloon[0].RePlayCustom(uTools.PlayDirection.Forward);
					uTweenAlphaBalloon[0].RePlayCustom(uTools.PlayDirection.Forward);
					uTweenScaleBalloon[1].RePlayCustom(uTools.PlayDirection.Forward);
					uTweenAlphaBalloon[1].RePlayCustom(uTools.PlayDirection.Forward);
					if (recordIndex == 0)
					{
						// Saves the newest shown date so the same posts are not shown in balloons
						// again.
						AcSave.SaveHomeValue<int>(ESaveId.HomeLastDateBalloonTimeLine, record.date);
					}

					++recordIndex;
				}
			});
		}

		/// <summary>
		/// タイムラインタブが表示される時に呼ぶ.
		/// </summary>
		public void UpdateTimeLine()
		{
			// Builds the same merged tweet and reply list as StartBalloonTimeLine to find the
			// newest post date; it sets badges but saves no check date itself.
			var balloonData =
				m_ResGetHighlight.tweetInfo.Select(i => new TweetListBalloonData<int, string>(i.date, i.Message()))
				.ToList();

			foreach (var tweet in m_ResGetHighlight.tweetInfo)
			{
				balloonData.AddRange(tweet.reply.Select(r => new TweetListBalloonData<int, string>(r.date, r.Message())).ToList());
			}

			List<TweetListBalloonData<int, string>> balloonOrderedData = balloonData.OrderByDescending(t => t.date).ToList();

			{
				//---------------------------------------------------------
				// 赤バッチ処理
				// ①対戦依頼アラートの処理
				// ②TLの最新投稿日時アラートの処理
				// ➂TLのギルドタブにギルド毎の最新投稿アラートの処理
				//---------------------------------------------------------

				// 対戦依頼が存在するかチェック
				bool isChallenge = m_ResGetHighlight.arenaRoom.Any() || m_ResGetHighlight.customRoom.Any();	

				// 対戦依頼アラートをチェック
				m_TimeLine.m_BadgeBattle.gameObject.SetActive(isChallenge);

				bool isBadge = false;

				// While a battle request exists, the new-post badge stays off and only the battle
				// badge shows.
				if (!isChallenge)
				{
					// 最新投稿日時アラート
					if (balloonOrderedData.Any())
					{
						// 最新投稿の時間
						int latestTimesTamp = balloonOrderedData[0].date;

						// 前回確認済みの時間
						int checkedTimesTamp = AcSave.LoadHomeValue<int>(ESaveId.HomeLastCheckDateTimeLine, int.MinValue);

						// 最新投稿が前回チェック済みの入りグアイなら
						if (checkedTimesTamp < latestTimesTamp)
						{
							isBadge = true;
						}
					}

					// もし赤バッチがない場合はギルドの投稿をチェック
					if (!isBadge)
					{
						// ギルドの投稿に対するTLの最終確認を取得
						if (m_ResGetHighlight.guildTweetInfo != null)
						{
							// Maps guild id to the last timestamp checked for that guild's
							// timeline.
							Dictionary<int, int> dic = AcSave.LoadHomeLastCheckDateGuildTimeLineAll();

							foreach (var d in m_ResGetHighlight.guildTweetInfo)
							{
								// ギルドに属するツイートの最新タイムスタンプを取る
								List<int> timestamps = d.reply.Select(x => x.date).ToList();
								timestamps.Add(d.date);

								int tweetCheckedDate = 0;

								// ギルド毎の投稿確認日時取得
								if (!dic.ContainsKey(d.guildId))
								{
									// 一件も見つからなかったら、一回も見てないと判断して、
									tweetCheckedDate = int.MaxValue;
								}
								else
								{
									// 過去に確認している時間を取得
									tweetCheckedDate = dic[d.guildId];
								}

								// 確認済み時間より新しい投稿がないかチェック
								if (timestamps.Any(x => x > tweetCheckedDate))
								{
									isBadge = true;
									break;
								}
							}
						}
					}
				}

				// バッチ（ﾟ∀ﾟ）ｳﾏｰ
				m_TimeLine.m_Badge.gameObject.SetActive(isBadge);
			}
		}

		/// <summary>
		/// ミッション未受取有無を更新.
		/// </summary>
		/// <param name="newMissionNum"></param>
		/// <param name="achievedMissionNum"></param>
		public void UpdateMission(int newMissionNum, int achievedMissionNum)
		{
			// Counts are written back into the reply so AlreadyReadMission can keep the achieved
			// count while clearing the new one.
			m_ResGetHighlight.newMissionCnt = newMissionNum;
			m_ResGetHighlight.achievedMissionCnt = achievedMissionNum;

			var shouldJump = newMissionNum > 0 || achievedMissionNum > 0;
			m_Mission.m_Badge.gameObject.SetActive(shouldJump);
		}

		/// <summary>
		/// ミッション確認済み.
		/// </summary>
		public void AlreadyReadMission()
		{
			// Clears only the new-mission count; the badge stays on while achieved missions
			// remain.
			this.UpdateMission(0, m_ResGetHighlight.achievedMissionCnt);
		}

		/// <summary>
		/// コミュ未受取有無を更新.
		/// </summary>
		public void UpdateCommunity()
		{
			m_Community.m_Badge.gameObject.SetActive(false);
		}

		/// <summary>
		/// プレゼントボックス未受取有無を更新.
		/// </summary>
		public void UpdateRewardBox(int rewardNum)
		{
			// Storing the count in the reply keeps RewardNum in sync with the badge.
			m_ResGetHighlight.rewardCnt = rewardNum;
			m_RewardBox.m_Badge.gameObject.SetActive(rewardNum > 0 ? true : false);
		}

		/// <summary>
		/// バルーンを開始.
		/// </summary>
		public void StartBalloonNicoNico()
		{
			// チュートリアル済み
			if (Singleton<AcGameStatus>.Instance.tutorials.Contains(3000))
			{
				// Runs only when tutorials contains 3000; a null record list leaves the balloon as
				// it was.
				List<AcMasterDataNiconicoRecord> niconico = AcMasterDataNiconico.GetValidRecords();
				if (niconico != null)
				{
					// バルーン表示するのは最新のテキスト、ただし前回表示済みの時刻より新しいもので、textがあるのみ
					var lastDatebinary = AcSave.LoadHomeValue<long>(ESaveId.HomeLastDateBalloonNicoNico, 0);
					// A saved 0 means nothing stored yet, so DateTime.MinValue lets every record
					// qualify.
					var lastDate = (lastDatebinary != 0) ? DateTime.FromBinary(lastDatebinary) : DateTime.MinValue;
					// Picks the newest record that has a nonzero text field and started after the
					// saved date; with none, the balloon is hidden.
					AcMasterDataNiconicoRecord record =
						niconico.Where(i => i.text != 0 && i.StartDate > lastDate).OrderByDescending(i => i.StartDate).FirstOrDefault();

					bool activeBalloon = record != null;
					m_NicoNico.m_Balloon.gameObject.SetActive(activeBalloon);
					if (activeBalloon)
					{
						string message = record.Text;
						m_NicoNico.m_BalloonText.text = message;
						// Expects two scale and two alpha tweens on the balloon, replayed forward
						// like the other balloons.
						var uTweenScaleRecommend = m_NicoNico.m_Balloon.gameObject.GetComponents<uTools.uTweenScale>();
						var uTweenAlphaRecommend = m_NicoNico.m_Balloon.gameObject.GetComponents<uTools.uTweenAlpha>();
						uTweenScaleRecommend[0].RePlayCustom(uTools.PlayDirection.Forward);
						uTweenAlphaRecommend[0].RePlayCustom(uTools.PlayDirection.Forward);
						uTweenScaleRecommend[1].RePlayCustom(uTools.PlayDirection.Forward);
						uTweenAlphaRecommend[1].RePlayCustom(uTools.PlayDirection.Forward);
						// Saves record.start under the same key the date above was read from.
						AcSave.SaveHomeValue<long>(ESaveId.HomeLastDateBalloonNicoNico, record.start);
					}
				}
			}
		}

		/// <summary>
		/// ニコニコ情報を更新
		/// </summary>
		public void UpdateNicoNico()
		{
			// チュートリアル済み
			if (Singleton<AcGameStatus>.Instance.tutorials.Contains(3000))
			{
				// The badge is active while any record with text started after the saved check
				// date; this method only reads that date.
				List<AcMasterDataNiconicoRecord> niconico = AcMasterDataNiconico.GetValidRecords();
				if (niconico != null)
				{
					// バッジが明滅するのは最新のテキスト、ただし前回チェック時点より新しいもので、textがあるのみ
					var lastDatebinary = AcSave.LoadHomeValue<long>(ESaveId.HomeLastCheckDateNicoNico, 0);
					var lastDate = (lastDatebinary != 0) ? DateTime.FromBinary(lastDatebinary) : DateTime.MinValue;
					var newAnnounceRecord = niconico.Where(i => i.text != 0 && i.StartDate > lastDate);
					m_NicoNico.m_Badge.gameObject.SetActive(newAnnounceRecord.Any());
				}
			}
			else
			{
				m_NicoNico.m_Badge.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// BeforeDisplay shows banners after the highlight request and hides them on the tutorial
		/// path.
		/// </summary>
		public void SetVisibleBanner(bool visible)
		{
			m_Banner.m_Root.SetActive(visible);
		}

		/// <summary>
		/// バナー情報を更新.
		/// </summary>
		public void UpdateBanner()
		{
			// Destroys the objects made by the last call before rebuilding, so calling this again
			// does not stack duplicate banners.
			foreach (var content in m_BannerContents)
			{
				GameObject.Destroy(content.m_ButtonWeb.gameObject);
			}

			m_BannerContents.Clear();

			var banners = Singleton<AcMasterDataRotationBanner>.Instance.GetVisibleRecords();
			if (banners.Any())
			{
				banners.ForEachIdx((record, i) =>
				{
					// The prefab is instantiated under the banner image root; the cast assumes the
					// prefab is a GameObject.
					GameObject bannerImageGo = GameObject.Instantiate(m_Banner.m_BannerImagePrefab, m_Banner.m_BannerImageRoot.transform) as GameObject;
					// Content is a struct: the copy in the list and the one the closures capture
					// share the same component references.
					Banner.Content content = default(Banner.Content);
					content.m_ImageWeb = bannerImageGo.GetComponentInChildren<RawImage>();
					content.m_ImageWeb.enabled = true;
					content.m_ButtonWeb = bannerImageGo.GetComponent<Button>();
					content.m_Layout = bannerImageGo.GetComponent<LayoutElement>();
					m_BannerContents.Add(content);

					// Each banner gets its own click subscription that branches on the record's
					// link type; unknown types do nothing.
					content.m_ButtonWeb.OnClickAsObservable().Subscribe(_ =>
					{
						switch (record.LinkType)
						{
						default:
							break;
						// Opens the record's URL outside the app, only when it is not empty.
						case MASTER_INFOMATION_ID.AREA_JP:
							{
								if (!string.IsNullOrEmpty(record.URL))
								{
									Singleton<MainControl>.Instance.HomeUtil.SE_UI_OK00();
									Application.OpenURL(record.URL);
								}
							}
							break;
						// Opens the URL in the in-app HTML window instead of outside the app.
						case MASTER_INFOMATION_ID.LINK_WEBVIEW:
							{
								if (!string.IsNullOrEmpty(record.URL))
								{
									Singleton<MainControl>.Instance.HomeUtil.SE_UI_OK00();
									Singleton<MainControl>.Instance.SimpleHtmlWindow.OpenBannerView(record.URL);
								}
							}
							break;
						// The battle, gacha and shop links go through FooterMenu with different
						// flag sets; the shop uses the gacha menu with all three flags true.
						case MASTER_INFOMATION_ID.LINK_BATTLE:
							{
								Singleton<MainControl>.Instance.HomeUtil.SE_UI_OK00();
								Singleton<FooterMenu>.Instance.ShowBattleMenu(true, false, false);
							}
							break;
						case MASTER_INFOMATION_ID.LINK_CARDGACHA:
							{
								Singleton<MainControl>.Instance.HomeUtil.SE_UI_OK00();
								Singleton<FooterMenu>.Instance.ShowGachaMenu(true, true, false);
							}
							break;
						case MASTER_INFOMATION_ID.LINK_HEROGACHA:
							{
								Singleton<MainControl>.Instance.HomeUtil.SE_UI_OK00();
								Singleton<FooterMenu>.Instance.ShowGachaMenu(true, false, false);
							}
							break;
						case MASTER_INFOMATION_ID.LINK_SHOP:
							{
								Singleton<MainControl>.Instance.HomeUtil.SE_UI_OK00();
								Singleton<FooterMenu>.Instance.ShowGachaMenu(true, true, true);
							}
							break;
						// These links click the matching home button, so they run the same
						// handlers as a tap.
						case MASTER_INFOMATION_ID.LINK_HIGHLIGHT:
							{
								m_Highlight.m_Button.onClick.Invoke();
							}
							break;
						case MASTER_INFOMATION_ID.LINK_TIMELINE:
							{
								m_TimeLine.m_Button.onClick.Invoke();
							}
							break;
						case MASTER_INFOMATION_ID.LINK_MISSION:
							{
								m_Mission.m_Button.onClick.Invoke();
							}
							break;
						case MASTER_INFOMATION_ID.LINK_PRESENT:
							{
								m_RewardBox.m_Button.onClick.Invoke();
							}
							break;
						case MASTER_INFOMATION_ID.LINK_NICONICO:
							{
								m_NicoNico.m_Button.onClick.Invoke();
							}
							break;
						case MASTER_INFOMATION_ID.LINK_FRIEND:
							{
								// The friend link clicks the invite button on the SNS view's
								// community part.
								Singleton<MainControl>.Instance.SNSViewControl.Community.m_ButtonFriendInvite.onClick.Invoke();
							}
							break;
						}
					});

					// Loads the banner image from the web texture cache when a path is set;
					// otherwise the image is hidden.
					var imageUrl = record.WebImagePath;
					if (!string.IsNullOrEmpty(imageUrl))
					{
						// 画像を読み込んでレイアウトを調整する.
						Singleton<WebTextureCache>.Instance.LoadTextureAsObservable(imageUrl, false).Subscribe(tex =>
						{
							// もしこの時点で読み込み失敗しているようだと、表示に多少の不備ができるが、レイアウト的に死なないように.
							if (tex == null)
							{
								content.m_ImageWeb.gameObject.SetActive(false);
								return;
							}
							else
							{
								content.m_ImageWeb.gameObject.SetActive(true);
							}

							content.m_ImageWeb.texture = tex;
							// オブジェクト作成時にはnullだがここでテクスチャを読み込むので.
							content.m_ImageWeb.enabled = true;
							// Fits the texture inside the preferred size with its aspect ratio
							// kept.
							content.m_ImageWeb.rectTransform.sizeDelta = MainUtility.GetPreserveAspect(
								content.m_Layout.preferredWidth,
								content.m_Layout.preferredHeight,
								tex.width,
								tex.height);
						}, e =>
						{
							// ここではなにもしない.
							return;
						});
					}
					else
					{
						content.m_ImageWeb.gameObject.SetActive(false);
					}

				});

				this.m_Banner.m_Root.gameObject.SetActive(true);
			}
			else
			{
				this.m_Banner.m_Root.gameObject.SetActive(false);
			}
			// Arrows appear only for two or more banners; with one or none, paging makes no sense.
			this.m_Banner.m_ArrowLeft.gameObject.SetActive(m_BannerContents.Count >= 2);
			this.m_Banner.m_ArrowRight.gameObject.SetActive(m_BannerContents.Count >= 2);
		}

		/// <summary>
		/// Spawns effectNum effect objects at once, activates each with a 0.5 s stagger, and
		/// destroys each once it finishes.
		/// </summary>
		private void CreateTimeRewardStart(int effectNum)
		{
			for (int i = 0; i < effectNum; ++i)
			{
				GameObject rewardStart = GameObject.Instantiate(m_Home.m_TimeRewardStart.m_EffectPrefab, m_Home.m_TimeRewardStart.m_Root.transform) as GameObject;
				var animator = rewardStart.GetComponent<Animator>();
				// 再生速度が早いのでタイミングをずらして発動.
				var second = 0.5d * i;
				// Activation is delayed by 0.5 s × i: with 3 effects, they start at 0, 0.5 and 1.0
				// s.
				Observable.Delay(Observable.Return(animator), TimeSpan.FromSeconds(second)).Subscribe(_animator =>
				{
					_animator.gameObject.SetActive(true);
					// Polls each frame and ends when the animator is destroyed, inactive, or in
					// the "Finish" state on layer 0.
					Observable.EveryUpdate().Where(_ =>
					{
						// 何かの拍子でDestroyしていたら終了.
						if (_animator == null)
						{
							return true;
						}

						// 何かの拍子でInactiveになっていたら終了.
						if(!_animator.gameObject.activeInHierarchy)
						{
							return true;
						}

						// Finish中なら
						if(_animator.GetCurrentAnimatorStateInfo(0).IsName("Finish"))
						{
							return true;
						}

						return false;
					}).Subscribe(_ =>
					{
						// 終了したので破棄する.
						if (_animator != null)
						{
							GameObject.Destroy(_animator.gameObject);
							_animator = null;
						}
					}).AddTo(_animator.gameObject);
				});
			}
		}

		/// <summary>
		/// 各方向から戻ってきた時に再生するボイスを選択.
		/// </summary>
		private void SelectAndPlayVoice()
		{
			// Plays the queued voice group once: 0 means nothing is queued, and the value is reset
			// to 0 before playing.
			if (this.PlayVoiceGroupId == 0)
			{
				return;
			}

			int playVoiceGroupId = this.PlayVoiceGroupId;
			this.PlayVoiceGroupId = 0;

			// 特殊.
			if (playVoiceGroupId == 80)
			{
				bool isMostRankUp = false;
				bool isMostRankDown = false;
				if (AcGameStatus.Instance.rankBattleResult != null)
				{
					isMostRankUp = AcGameStatus.Instance.rankBattleResult.isMostRankUp
						|| AcGameStatus.Instance.rankBattleResult.isMostSeasonRankUp;
					isMostRankDown = AcGameStatus.Instance.rankBattleResult.isRankDown;
				}

				// 破壊力ランキングのランキング1位更新.
				if (isMostRankUp)
				{
					playVoiceGroupId = 86;
				}
				// 手軽にバトルでランキング1位から陥落.
				else if (isMostRankDown)
				{
					playVoiceGroupId = 87;
				}
				// ミッション受取.
				else if (m_Mission.m_Badge.gameObject.activeSelf)
				{
					playVoiceGroupId = 88;
				}
				// 特別報酬
				else if (m_RewardBox.m_Badge.gameObject.activeSelf)
				{
					playVoiceGroupId = 89;
				}
				// ハイライト.
				else if (m_Highlight.m_Badge.gameObject.activeSelf)
				{
					playVoiceGroupId = 90;
				}
			}
			Singleton<Main.World.HeroManager>.Instance.PlayVoice(playVoiceGroupId);
		}

		protected override void Start()
		{
			// SelectMany waits for all loads and the time-reward fetch to finish before the window
			// opens, once per click.
			this.m_TimeReward.m_Button.OnClickAsObservable().SelectMany(u =>
			{
				return Observable.WhenAll(
				Main.CacheData.ObservableMasterData.Load<AcMasterDataAccount>(),
				Main.CacheData.ObservableMasterData.Load<AcMasterDataChip>(),
				Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
				Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.GACHATEXT),
				Main.CacheData.ObservableUserData.GetTimeReward(true));
			})
				.Subscribe(u =>
				{
					Singleton<WindowsManager>.Instance.Show<TimeRewardWindow>();
				});

			// カウントダウン更新.
			UniRx.Observable.Interval(TimeSpan.FromSeconds(1f))
				.Subscribe(c =>
				{
					this.UpdateTimeRewardCountDown();
				}).AddTo(this);

			// ニコニコ.
			this.m_NicoNico.m_Button.OnClickAsObservable().Subscribe(u =>
			{
				// Once agreed, the menu opens directly; otherwise the terms dialog opens first and
				// the menu follows only if the user agrees.
				if (CreatableSingleton<AcNicoNicoManager>.Instance.IsNicoNicoAgreed)
				{
					this.m_NicoNico.m_WindowMenu.Open(m_NicoNico.m_Badge.gameObject.activeSelf);
				}
				else
				{
					m_NicoNico.m_WindowTerm.Open(agree =>
					{
						if (agree)
						{
							this.m_NicoNico.m_WindowMenu.Open(m_NicoNico.m_Badge.gameObject.activeSelf);
						}
					});
				}
			});

			// Local counter shared by the per-frame closure and the page-select listener below.
			float bannerAutoScrollElapsedSecond = 0.0f;
			this.UpdateAsObservable().Subscribe(_ =>
			{
				bannerAutoScrollElapsedSecond += Time.deltaTime;
				// After more than 5 s, asks for the next page; the counter is set back to zero
				// only by the OnPageSelect listener.
				if (bannerAutoScrollElapsedSecond > 5f)
				{
					m_Banner.m_ScrollRectPaginator.Next();
				}
			});

			// UIWidgets.ScrollRectPaginatorのスクロールが明示的に成功したらタイマーを初期化するようにしたい.
			Observable.NextFrame(FrameCountType.Update).Subscribe(_ =>
			{
				m_Banner.m_ScrollRectPaginator.OnPageSelect.AddListener((page) =>
				{
					bannerAutoScrollElapsedSecond = 0f;
				});
			}).AddTo(this);

			// OnViewComplateProc runs the popup chain whenever the view finishes displaying.
			this.OnViewComplate.AddListener(this.OnViewComplateProc);

			// ミッション情報取得最終時間を初期化.
			m_GetfollowMissionTime = DateTime.MinValue;

			base.Start();
		}

		/// <summary>
		/// Chains the post-display popups. Each step returns a one-value bool observable; steps
		/// that open a window emit only from its close callback, so windows appear one at a time. A
		/// competition room in progress skips the whole chain.
		/// </summary>
		private void OnViewComplateProc()
		{
			if (Singleton<AcGameStatus>.Instance.compeRoom != null)
			{
				return;
			}

			bool isTutorial = !Singleton<AcGameStatus>.Instance.tutorials.Contains(3000);
			// Read here because the rank-up step later sets rankBattleResult to null.
			bool isMostRankUpForReview = (Singleton<AcGameStatus>.Instance.rankBattleResult != null)
				&& (Singleton<AcGameStatus>.Instance.rankBattleResult.isMostRankUp
				|| Singleton<AcGameStatus>.Instance.rankBattleResult.isMostSeasonRankUp);

			bool isOpenedHighlight = false;
			bool isJumpedToShopMenu = false; // ショップメニューの案内で、所属ギルドを表示をした

			Observable.ReturnUnit()
				.SelectMany(_ =>
				{
					if (isTutorial)
					{
						return Observable.Return(false);
					}
					if (IgnoreOnViewComplete)
					{
						return Observable.Return(false);
					}
					else
					{
						#region ログインポップアップ

						// ログインポップアップ.
						if (m_loginPopupRead == null)
						{
							m_loginPopupRead = AcSave.LoadHomeMap<int, long>(ESaveId.HomeLoginPopupRead);
						}

						// With no login popups in the reply, the stored read records are cleared
						// and saved.
						if (m_ResGetHighlight.loginPopup.IsNullOrEmpty())
						{
							if (m_loginPopupRead.Count > 0)
							{
								m_loginPopupRead.Clear();
								AcSave.SaveHomeMap<int, long>(ESaveId.HomeLoginPopupRead, m_loginPopupRead);
							}

							return Observable.Return(false);
						}

						// 無効になったIDなら人知れず消す.
						List<int> delIdList = new List<int>();
						foreach (var tmpid in m_loginPopupRead.Keys)
						{
							if (!m_ResGetHighlight.loginPopup.Any(lp => lp.id == tmpid))
							{
								delIdList.Add(tmpid);
							}
						}

						delIdList.ForEach(delId =>
						{
							m_loginPopupRead.Remove(delId);
						});

						List<message.ResGetHighlight.LoginPopupInfo> items = new List<message.ResGetHighlight.LoginPopupInfo>();

						foreach (var info in m_ResGetHighlight.loginPopup)
						{
							// IsPopup decides from the last shown time whether to show again; a
							// shown popup gets the current server Unix time.
							var readTime = HashMap.Get<int, long>(m_loginPopupRead, info.id);
							if (info.IsPopup(readTime))
							{
								HashMap.Put(m_loginPopupRead, info.id, ServerDateTime.Now().ToUnixTime());
								items.Add(info);
							}
						}

						// With nothing to show, the map is saved only if stale ids were removed.
						if (items.IsNullOrEmpty())
						{
							if (!delIdList.IsNullOrEmpty())
							{
								AcSave.SaveHomeMap<int, long>(ESaveId.HomeLoginPopupRead, m_loginPopupRead);
							}

							return Observable.Return(false);
						}

						// Popups are shown in ascending order value.
						items.Sort((l, r) => l.order.CompareTo(r.order));

						return Observable.Create<bool>(obs =>
						{
							// The updated map is saved only when the popup window closes, and that
							// close lets the chain continue.
							Singleton<WindowsManager>.Instance.Show<LoginBannerPopup, List<message.ResGetHighlight.LoginPopupInfo>>(items, () =>
							{
								AcSave.SaveHomeMap<int, long>(ESaveId.HomeLoginPopupRead, m_loginPopupRead);
								obs.OnNext(true);
								obs.OnCompleted();
							});
							return Disposable.Empty;
						});

						#endregion
					}
				})
				.SelectMany(_ =>
				{
					#region ログインボーナス

					if (isTutorial)
					{
						return Observable.Return(false);
					}
					if (IgnoreOnViewComplete)
					{
						return Observable.Return(false);
					}
					// Shown when the reply has a login reward id, any login reward ids, or a
					// streak entry marked as today.
					if (m_ResGetHighlight.loginRewardId != 0 || m_ResGetHighlight.rewardLoginIdList.Any() || m_ResGetHighlight.rewardLoginStraightList.Any(i => i.isToday))
					{
						return Observable.Create<bool>(obs =>
						{
							Singleton<WindowsManager>.Instance.Show<LoginRewardGet, message.ResGetHighlight>(m_ResGetHighlight, () =>
							{
								obs.OnNext(true);
								obs.OnCompleted();
							});
							return Disposable.Empty;
						});
					}
					else
					{
						return Observable.Return(false);
					}

					#endregion
				})
				.SelectMany(_ =>
				{
					#region ログインシリアル報酬

					if (isTutorial)
					{
						return Observable.Return(false);
					}
					if (IgnoreOnViewComplete)
					{
						return Observable.Return(false);
					}
					if (m_ResGetHighlight.rewardLoginSerial.Count == 0)
					{
						return Observable.Return(false);
					}

					return Observable.Create<bool>(obs =>
					{
						// Closing the serial reward window also saves the login popup read map.
						Singleton<WindowsManager>.Instance.Show<LoginRewardSerial, List<message.ResGetHighlight.RewardLoginSerial>>(m_ResGetHighlight.rewardLoginSerial, () =>
						{
							AcSave.SaveHomeMap<int, long>(ESaveId.HomeLoginPopupRead, m_loginPopupRead);
							obs.OnNext(true);
							obs.OnCompleted();
						});
						return Disposable.Empty;
					});

					#endregion
				})
				.SelectMany(_ =>
				{
					#region ランクアップ

					if (isTutorial)
					{
						return Observable.Return(false);
					}
					if (IgnoreOnViewComplete)
					{
						return Observable.Return(false);
					}

					bool isMostRankUp = false;
					bool isMostSeasonRankUp = false;
					if (AcGameStatus.Instance.rankBattleResult != null)
					{
						isMostRankUp = AcGameStatus.Instance.rankBattleResult.isMostRankUp;
						isMostSeasonRankUp = AcGameStatus.Instance.rankBattleResult.isMostSeasonRankUp;
						// Cleared here so the rank-up window shows once per result.
						AcGameStatus.Instance.rankBattleResult = null;
					}

					if (isMostRankUp || isMostSeasonRankUp)
					{
						return Observable.Create<bool>(obs =>
						{
							// Passes the current battle rank and whether it was an overall best
							// rank (not only a season best).
							var rankup = new UniRx.Tuple<structure.BattleRank, bool>(CacheData.ObservableUserData.User.battleRank, isMostRankUp);
							Singleton<WindowsManager>.Instance.Show<BattleRankUp, UniRx.Tuple<structure.BattleRank, bool>>(rankup, () =>
							{
								obs.OnNext(true);
								obs.OnCompleted();
							});
							if (isMostRankUp)
							{
								Singleton<FooterMenu>.Instance.SetRedrawFlgViewCard();
							}
							return Disposable.Empty;
						});
					}
					else
					{
						return Observable.Return(false);
					}

					#endregion
				})
				.SelectMany(v =>
				{
					#region 破壊力ランキングレビュー

					if (isTutorial)
					{
						return Observable.Return(false);
					}
					if (IgnoreOnViewComplete)
					{
						return Observable.Return(false);
					}
					if (!isMostRankUpForReview)
					{
						return Observable.Return(false);
					}

					// Shows the review reminder when battle rank is at least the threshold's
					// param1 and the user has never reviewed, or a reset version applies. Example:
					// reset 120, app 125, reviewFlg 100 shows it; reviewFlg 120 does not.
					bool show = true;

					int versionNumber = MainUtility.BundleVersionToNumber();
					int resetVersion = 0;

					resetVersion = (int)AcMasterDataAll.GetById("HOME_REVIEW_REMINDER_ANDROID_RESET_VER").param1;

					if (show)
					{
						var param = AcMasterDataAll.GetById("HOME_REVIEW_REMINDER_RANK");
						if (param != null
							&& (int)CacheData.ObservableUserData.User.battleRank >= (int)param.param1)
						{
							if (CacheData.ObservableUserData.User.reviewFlg <= 0
								|| (resetVersion > 0 && resetVersion <= versionNumber && resetVersion > CacheData.ObservableUserData.User.reviewFlg))
							{
								return Observable.Create<bool>(obs =>
								{
									Singleton<WindowsManager>.Instance.Show<ReviewReminder, bool>((b) =>
									{
										obs.OnNext(true);
										obs.OnCompleted();
									});
									return Disposable.Empty;
								});
							}
						}
					}
					return Observable.Return(false);

					#endregion
				})
				.SelectMany(v =>
				{
					#region フォロワー上限表示

					if (isTutorial)
					{
						return Observable.Return(false);
					}
					if (IgnoreOnViewComplete)
					{
						return Observable.Return(false);
					}

					int maxFollowNum = 0;
					// Saves the current follower count each time, so the popup shows only when the
					// follow limit tier rose since the previously saved count.
					Func<bool> checkMaxFollowNum = () =>
					{
						int followerNum = m_ResGetHighlight.followerNum;
						int preFollowerNum = AcSave.LoadHomeValue<int>(ESaveId.HomePreFolowerNum, 0);

						maxFollowNum = Singleton<AcMasterDataAll>.Instance.GetMaxFollowNum(followerNum);
						int prevMaxFollowNum = Singleton<AcMasterDataAll>.Instance.GetMaxFollowNum(preFollowerNum);
						AcSave.SaveHomeValue(ESaveId.HomePreFolowerNum, followerNum);

						// Example: if the saved count maps to a limit of 100 and the current one
						// to 150, FollowLimitUp opens with 150.
						return maxFollowNum > prevMaxFollowNum;
					};

					if (checkMaxFollowNum())
					{
						return Observable.Create<bool>(obs =>
						{
							Singleton<WindowsManager>.Instance.Show<FollowLimitUp, int>(maxFollowNum, () =>
							{
								obs.OnNext(true);
								obs.OnCompleted();
							});
							return Disposable.Empty;
						});
					}
					else
					{
						return Observable.Return(false);
					}

					#endregion
				})
				.SelectMany(v =>
				{
					#region ランキング報酬受け取り

					if (isTutorial)
					{
						return Observable.Return(false);
					}
					if (IgnoreOnViewComplete)
					{
						return Observable.Return(false);
					}
					if (m_ResGetHighlight.rankingRewardList.Count <= 0)
					{
						return Observable.Return(false);
					}

					return Observable.Create<bool>(obs =>
					{
						// The ranking reward list is wrapped in a SimpleRewardGet item; closing
						// the window continues the chain.
						Singleton<WindowsManager>.Instance.Show<SimpleRewardGet, SimpleRewardGet.Item, bool>(SimpleRewardGet.Item.Create(m_ResGetHighlight.rankingRewardList, false), (b) =>
						{
							obs.OnNext(true);
							obs.OnCompleted();
						});
						return Disposable.Empty;
					});

					#endregion
				})
				.SelectMany(v =>
				{
					#region プライム制ダイアログ

					if (isTutorial)
					{
						return Observable.Return(false);
					}
					if (IgnoreOnViewComplete)
					{
						return Observable.Return(false);
					}
					// The bool this observable emits is read by the next step as whether the user
					// was taken to the shop menu.
					return Singleton<WindowsManager>.Instance.Get<PrimeReminder>().CheckAndOpenAsObservable();

					#endregion
				})
				.SelectMany(v =>
				{
					#region ハイライト

					// If the prime reminder took the user elsewhere, the highlight is not
					// auto-opened.
					isJumpedToShopMenu = v;
					if (isJumpedToShopMenu)
					{
						return Observable.Return(false);
					}
					if (isTutorial)
					{
						return Observable.Return(false);
					}
					if (IgnoreOnViewComplete)
					{
						return Observable.Return(false);
					}
					// Auto-opens the highlight only for unread ids not auto-opened before, and
					// records them so each id opens it once.
					List<int> unreadInformations = AcSave.LoadHomeValues<int>(ESaveId.HomeUnreadHighlight);
					if (unreadInformations.Any())
					{
						List<int> prevUnreadInformations = AcSave.LoadHomeValues<int>(ESaveId.HomeAlreadyAutoOpenUnreadHighlight);

						foreach(var b in prevUnreadInformations)
						{
							unreadInformations.Remove(b);
						}

						if(unreadInformations.Any())
						{
							prevUnreadInformations.AddRange(unreadInformations);
							AcSave.SaveHomeValues(ESaveId.HomeAlreadyAutoOpenUnreadHighlight, prevUnreadInformations);

							m_Highlight.m_Button.onClick.Invoke();
							return Observable.Return(true);
						}
					}
					else
					{
						// With no unread ids, the auto-open record is cleared so later unread ids
						// can open it again.
						AcSave.SaveHomeValues(ESaveId.HomeAlreadyAutoOpenUnreadHighlight, new List<int>());
					}
					return Observable.Return(false);

					#endregion
				})
				.Subscribe(v =>
				{
					// v is true only when the highlight step clicked the highlight button.
					isOpenedHighlight = v;

					IgnoreOnViewComplete = false;

					bool jumped = isOpenedHighlight || isJumpedToShopMenu;
					// Balloons start only when the user stayed on the home screen.
					if (!jumped)
					{
						Debug.Log("SNSHomeView StartBalloon.");
						StartBalloonHighlight();
						StartBalloonTimeLine();
						StartBalloonNicoNico();
					}
					Debug.Log("SNSHomeView OnViewComplateProc Finished. Is jumped = " + jumped);
				}).AddTo(this);
		}

		/// <summary>
		/// With two or more pages, sets the paginator to a different page and then back, which
		/// makes it re-apply its current page. Example: page 0 of 3 goes to 2 and then back to 0;
		/// page 1 goes to 0 and then back to 1.
		/// </summary>
		private void OnEnable()
		{
			// Y軸 0 位置が初期位置なのでそこから動かした時に.
			// スクロールが初期位置となるようにする.
			int currentPage = m_Banner.m_ScrollRectPaginator.CurrentPage;
			if (m_Banner.m_ScrollRectPaginator.Pages >= 2)
			{
				int fallbackIndex = (m_Banner.m_ScrollRectPaginator.CurrentPage != 0) ? 0 : m_Banner.m_ScrollRectPaginator.Pages - 1;
				m_Banner.m_ScrollRectPaginator.CurrentPage = fallbackIndex;
				m_Banner.m_ScrollRectPaginator.CurrentPage = currentPage;
			}
		}

		/// <summary>
		/// Emits true when the home screen may be shown, or false when in maintenance or when any
		/// step errors; the view content is refreshed along the way.
		/// </summary>
		public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
		{
			m_BatteryStatus.SetBatteryStatus();
			return Observable.Create<bool>(obs =>
			{
				bool isMostRankUp = false;
				if (AcGameStatus.Instance.rankBattleResult != null)
				{
					isMostRankUp = AcGameStatus.Instance.rankBattleResult.isMostRankUp
						|| AcGameStatus.Instance.rankBattleResult.isMostSeasonRankUp;
				}

				// The card master is loaded only after a best-rank result; the other loads always
				// run in parallel before the highlight request.
				Observable.WhenAll(
					// こちらはイベント無しでも更新しておいたほうがLCRDとかが良い.
					!isMostRankUp ? Observable.ReturnUnit() : Main.CacheData.ObservableMasterData.Load<AcMasterDataCard>(),
					// キャラ情報とかもかな.
					Main.CacheData.ObservableMasterData.Load<AcMasterDataAccount>(),
					// TLの更新とかであるよ.
					Main.CacheData.ObservableMasterData.Load<AcMasterDataNgword>(),
					// 変動報告を確認したいかも.
					Main.CacheData.ObservableMasterData.Load<AcMasterDataCardExp>(),
					// ニコニコ生放送情報.
					Main.CacheData.ObservableMasterData.Load<AcMasterDataNiconico>(),
					Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.COMMON),
					Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.INFOMATION),
					Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.NETWORK),
					// ミッション受取は現在は通信にかかってる(遅くても進めるように投げる順番変える.)
					Main.CacheData.ObservableUserData.GetFollow(true),
					// ハイライトで単独でつかうことはないけど今後ありうるかなと.
					Main.CacheData.ObservableUserData.GetTimeReward(true)
				)
					.SelectMany(_ =>
				{
					// チュートリアル終了が条件.
					bool isTutorial = !Singleton<AcGameStatus>.Instance.tutorials.Contains(3000);
					if (!isTutorial)
					{
						// ハイライトにミッション情報も乗っている.
						message.ReqGetHighlight requestHighlight = new message.ReqGetHighlight();
						requestHighlight.lastUpdateDate = Main.CacheData.ObservableUserData.LastUpdateInfomation;
						// Asks the server to skip follow missions when the last fetch was under
						// two hours ago.
						requestHighlight.ignoreFollowMission = (ServerDateTime.Now() - m_GetfollowMissionTime).TotalHours < 2;
						requestHighlight.isSuspendBattleAndLost = AcSave.LoadSuspendBattleAndLost();
						requestHighlight.suspendBattleType = AcSave.LoadSuspendBattleType();
						// ハイライトはここで通信する.
						return Network.WebSocket.ObservableSocket.Request(requestHighlight).SelectMany(res =>
						{
							// Stored first because every Update* call and later step reads it.
							m_ResGetHighlight = res;

							// 最新化した時間を記録.
							m_GetfollowMissionTime = ServerDateTime.Now();

							Main.CacheData.ObservableUserData.Highlight = res;
							if (res.infomation != null)
							{
								CacheData.ObservableUserData.LastUpdateInfomation = res.infomation.lastUpdate;
							}

							// バトル中断されていない記録をクリア.
							if (requestHighlight.isSuspendBattleAndLost)
							{
								// The suspend flag was sent with this request, so it is cleared
								// once the reply arrives.
								AcSave.SaveSuspendBattleAndLost(false);
							}

							// メンテ中ならここまで.
							if (m_ResGetHighlight.isMaintenance)
							{
								// In maintenance no view update runs; the final subscriber opens
								// the maintenance dialog.
								return Observable.ReturnUnit();
							}

							// ここから非同期更新処理置いていく.
							return Main.CacheData.ObservableMasterData.LoadInformation().SelectMany(__ =>
							{
								// ホーム画面は公開されてる事が前提で.
								SetVisibleBanner(true);
								// おしらせ日時取得時はAll情報を通信する前になので.
								// 予め手動でロードしています.
								UpdateTop();
								UpdateHighlight();

								// true rebuilds the time-reward list from fresh data;
								// SelectAndPlayVoice is called last because it reads the badges
								// set here.
								UpdateTimeReward(true);
								UpdateTimeLine();
								UpdateMission(res.newMissionCnt, res.achievedMissionCnt);
								UpdateCommunity();
								UpdateRewardBox(res.rewardCnt);
								UpdateNicoNico();
								UpdateBanner();
								SelectAndPlayVoice();
								return Observable.ReturnUnit();
							}).SelectMany(__ =>
							{
								// The joined competition list is fetched once per view instance;
								// the flag stops later displays from fetching it again.
								if (m_IsGetJoinCompeList)
								{
									return Observable.ReturnUnit();
								}
								else
								{
									// 参加中の大会のリストを取得しておく
									return CacheData.ObservableUserData.GetJoinCompeList().SelectMany(___ =>
									{
										m_IsGetJoinCompeList = true;
										return Observable.ReturnUnit();
									});
								}
							});
						});
					}
					else
					{
						// なにもしないから.
						m_ResGetHighlight = new message.ResGetHighlight();

						// ホーム画面は公開されてる事が前提で.
						SetVisibleBanner(false);
						// おしらせ日時取得時はAll情報を通信する前になので.
						// 予め手動でロードしています.
						UpdateTop();
						UpdateHighlight();
						UpdateTimeReward(true);
						UpdateTimeLine();
						UpdateMission(0, 0);
						UpdateCommunity();
						UpdateRewardBox(0);
						SelectAndPlayVoice();
						return Observable.ReturnUnit();
					}
				})

					.SelectMany(_ =>
					{
						// On a penalty, battle rank and points from the reply are copied into both
						// user objects and the player info is redrawn before the dialog opens.
						if (m_ResGetHighlight.penaltyState != message.ResGetHighlight.PenaltyState.None)
						{
							if (Singleton<AcGameStatus>.Instance.user != null)
							{
								Singleton<AcGameStatus>.Instance.user.battleRank = m_ResGetHighlight.battleRank;
								Singleton<AcGameStatus>.Instance.user.battlePoint = m_ResGetHighlight.battlePoint;
							}
							if (CacheData.ObservableUserData.User != null)
							{
								CacheData.ObservableUserData.User.battleRank = m_ResGetHighlight.battleRank;
								CacheData.ObservableUserData.User.battlePoint = m_ResGetHighlight.battlePoint;
							}
							Singleton<MainControl>.Instance.PlayerInfo().UpdateView();

							Subject<Unit> okSub = new Subject<Unit>();
							string title = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 112710471);
							string messageText = string.Empty;
							// Penalty15 and Penalty30 get their own message; any other state
							// leaves the message empty.
							switch (m_ResGetHighlight.penaltyState)
							{
								default:
									break;
								case message.ResGetHighlight.PenaltyState.Penalty15:
									messageText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1520075534);
									break;
								case message.ResGetHighlight.PenaltyState.Penalty30:
									messageText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1520075535);
									break;
							}
							string okButton = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1500737167);
							Singleton<MainControl>.Instance.ShowInfomationDialog(title, messageText, () =>
								{
										okSub.OnNext(Unit.Default);
										okSub.OnCompleted();
								}, okButton);

							// The chain waits on this subject until the dialog's OK callback
							// fires.
							return okSub;
						}

						return Observable.ReturnUnit();
					}).Subscribe(_ =>
					{
						// Maintenance opens the maintenance dialog and reports false, so the view
						// does not proceed.
						if (m_ResGetHighlight.isMaintenance)
						{
							Singleton<WindowsManager>.Instance.Get<MaintenanceDialog>().Open();
							obs.OnNext(false);
							obs.OnCompleted();
						}
						else
						{
							obs.OnNext(true);
							obs.OnCompleted();
						}
					}, e =>
					{
						// Any error in the chain is turned into false instead of being passed on.
						obs.OnNext(false);
						obs.OnCompleted();
					});

				return Disposable.Create(() =>
				{

				});
			});
		}
		/// <summary>
		/// Runs on return without a network request: it reuses the stored reply and keeps the
		/// current time-reward order.
		/// </summary>
		public override void BeforeDisplayOnBack(MainContentView preview)
		{
			// 黒塗りしているトップ画面.
			this.UpdateTop();
			// 最強を目指せの下の日時.
			this.UpdateHighlight();
			// TLでつくってるので.
			this.UpdateTimeLine();

			this.UpdateTimeReward(false);
		}
	}
}
