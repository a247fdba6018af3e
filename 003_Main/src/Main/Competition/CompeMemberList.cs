/*
 * Lists the members of a competition, ranked by MVP count and then by join date. CompeMemberItem
 * snapshots a member's profile and whether the local user follows them, together with callbacks
 * for moving to and returning from the guild view. CompeMemberList re-sorts its rows after every
 * SetData or AddData. CompeMemberComponent draws each row and, when it is tapped, fetches that
 * member's deck and opens the follow window.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;
using System.Collections.Generic;
using System.Linq;

using UniRx;
using UIWidgets;

namespace Main.Competition {
	[Serializable]
	public class CompeMemberItem {
		public structure.Profile Profile;
		public int BestPlayerCount;
		public int CompeJoinDate;
		public common.CompetitionTeam Team;
		public bool Follow;
		public Func<UniRx.IObservable<Unit>> OnMoveToGuildView;
		public Func<UniRx.IObservable<Unit>> OnReturnFromGuildView;

		public CompeMemberItem(common.CompeMemberProfile aCompeProfile, Func<UniRx.IObservable<Unit>> aOnMoveToGuildView, Func<UniRx.IObservable<Unit>> aOnReturnFromGuildView) {
			Profile = aCompeProfile.ToProfile();
			BestPlayerCount = aCompeProfile.bestPlayerCount;
			CompeJoinDate = aCompeProfile.compeJoinDate;
			Team = aCompeProfile.team;
			// Follow is read once here from the cached user data; after that only the follow
			// window's callback flips it.
			Follow = CacheData.ObservableUserData.User.IsFollow(aCompeProfile.userId);

			OnMoveToGuildView = aOnMoveToGuildView;
			OnReturnFromGuildView = aOnReturnFromGuildView;
		}
	}

	/// <summary>
	/// Row view for one member. SetData stores the item before drawing, so the click handler set up
	/// in Start always reads whichever item the row shows now.
	/// </summary>
	public class CompeMemberComponent : Main.Common.CustomListViewItem<CompeMemberItem> {
		[SerializeField]
		private Image m_imgIcon;
		[SerializeField]
		private Image m_imgRank;
		[SerializeField]
		private Text m_txtName;
		[SerializeField]
		private Image m_imgHero;
		[SerializeField]
		private Button m_btnTop;
		[SerializeField]
		private Image m_imgTeam;
		[SerializeField]
		private Color m_colBlueTeam;
		[SerializeField]
		private Color m_colRedTeam;
		[SerializeField]
		private GameObject m_goSelf;

		public CompeMemberComponent() {
		}

		public override void SetData(CompeMemberItem aItem) {
			Item = aItem;
			_setDataCommon(aItem);
		}

		protected override void Start() {
			if (m_btnTop != null) {
				// Tapping your own row does nothing; _setDataCommon also makes the button
				// non-interactable for that row.
				m_btnTop.OnClickAsObservable().Subscribe(_ => {
					if (Item.Profile.userId == CacheData.ObservableUserData.User.userId) {
						return;
					}

					// The request names only the tapped user, and the response's deck list is
					// searched for that user's entry.
					message.ReqGetFriendDeck req = new message.ReqGetFriendDeck();
					req.followUserId.Add(Item.Profile.userId);
					Network.WebSocket.ObservableSocket.Request<message.ResGetFriendDeck>(req)
						.Subscribe(resDeck => {
							structure.FriendDeckInfo deck = resDeck.deckList.First(i => i.user.userId == Item.Profile.userId);
                            List<structure.CardInfo> cardInfoList = new List<structure.CardInfo>() {
								deck.deckInfo.card1,
								deck.deckInfo.card2,
								deck.deckInfo.card3,
								deck.deckInfo.card4
							};

							// The window opens in Follow mode when the member is followed now and
							// in UnFollow mode otherwise. It receives the deck's four cards and
							// the guild-view callbacks.
							Main.Windows.FollowWindow.OpenContext context = new Main.Windows.FollowWindow.OpenContext() {
								type = Item.Follow ? Main.Windows.FollowWindow.OpenContext.Type.Follow : Main.Windows.FollowWindow.OpenContext.Type.UnFollow,
								user2 = Item.Profile,
                                cardInfoList = cardInfoList,
								onMoveToOtherView = Item.OnMoveToGuildView,
								onReturnAndCloseWindow = Item.OnReturnFromGuildView
							};

							Singleton<Main.Windows.WindowsManager>.Instance.Show<Main.Windows.FollowWindow, Main.Windows.FollowWindow.OpenContext, structure.Profile>(context, user => {
								// Flipping the cached flag makes the next tap open the window in
								// the opposite mode.
								Item.Follow = !Item.Follow;
							});
						}, e => {
							// エラーUI受け取るためここでは何もしない
						});
				});
			}
		}

		private void _setDataCommon(CompeMemberItem aItem) {
			// Members who belong to neither team get a transparent team image.
			if (aItem.Team == common.CompetitionTeam.TEAM_BLUE) {
				m_imgTeam.color = m_colBlueTeam;
			}
			else if (aItem.Team == common.CompetitionTeam.TEAM_RED) {
				m_imgTeam.color = m_colRedTeam;
			}
			else {
				m_imgTeam.color = Color.clear;
			}

			// The three sprites load asynchronously, and each is assigned when its load completes,
			// after the name text is already set.
			aItem.Profile.IconPath()
				.LoadAssetAsObservable<Sprite>(true)
				.Subscribe(obj => {
					m_imgIcon.sprite = obj;
				});
			aItem.Profile.HeroMenuPath()
				.LoadAssetAsObservable<Sprite>(true)
				.Subscribe(obj => {
					m_imgHero.sprite = obj;
				});
			m_txtName.text = aItem.Profile.Name();
			aItem.Profile.BattleRankPath()
				.LoadAssetAsObservable<Sprite>(true)
				.Subscribe(obj => {
					m_imgRank.sprite = obj;
				});

			// The self marker and the button state come from the same comparison with the cached
			// user id.
			bool isSelf = aItem.Profile.userId == CacheData.ObservableUserData.User.userId;
			m_goSelf.SetActive(isSelf);
			m_btnTop.interactable = !isSelf;
		}
	}

	public class CompeMemberList : Main.Common.CustomListView<CompeMemberComponent, CompeMemberItem> {
		[SerializeField]
		private CompeTopBtnExpansion m_btnExpansion;
		public CompeMemberList() : base() {
		}

		protected override void SetData(CompeMemberComponent component, CompeMemberItem item) {
			component.SetData(item);
		}

		/// <summary>
		/// 可変サイズ用の9-sliceを表示しきれなくならないよう修正
		/// </summary>
		protected override void CalculateMaxVisibleItems() {
			// Example: a MaxScrollHeight of 500 with an itemHeight of 120 gives ceil(4.17)=5.
			// Clamped to at least 1 and then one spare row added, that makes 6.
			maxVisibleItems = Mathf.CeilToInt(m_btnExpansion.MaxScrollHeight / itemHeight);
			maxVisibleItems = Mathf.Max(maxVisibleItems, 1) + 1;
		}

		public void SetData(List<CompeMemberItem> itemList) {
			DataSource.BeginUpdate();

			DataSource.Clear();
			DataSource.AddRange(itemList);

            // ランキング順に並び変え
            DataSource.Sort(_compareMvpAndDate);

			DataSource.EndUpdate();
		}

		/// <summary>
		/// Re-sorts the whole list after each single add, so a new member lands at its ranked place
		/// rather than at the end.
		/// </summary>
		public void AddData(CompeMemberItem item) {
			DataSource.BeginUpdate();

			DataSource.Add(item);

			// ランキング順に並び変え
			DataSource.Sort(_compareMvpAndDate);

			DataSource.EndUpdate();
		}

		public void RemoveData(int userId) {
			DataSource.BeginUpdate();

			// Every row with this user id is removed together; an id that is not present leaves
			// the list unchanged.
			DataSource.RemoveAll(x => x.Profile.userId == userId);

			DataSource.EndUpdate();
		}

        /// <summary>
        /// Comparer: the higher BestPlayerCount goes first, and among equal counts the smaller
        /// CompeJoinDate goes first. Example: x with 3 MVPs and y with 5 gives 5-3=2, which is
        /// positive, so y sorts ahead of x.
        /// </summary>
        private int _compareMvpAndDate(CompeMemberItem x, CompeMemberItem y) {
            // MVP回数で降順
            var result = y.BestPlayerCount - x.BestPlayerCount;

            if (result == 0) {
                // 加入日付で昇順
                result = x.CompeJoinDate - y.CompeJoinDate;
            }

            return result;
        }
    }
}
