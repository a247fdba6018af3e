/*
 * Lets the player pick one of their guilds to share an invite or post with, then sends the
 * matching request for that guild. The window is opened with a (type, room id text, message)
 * triple. BeforeOpen sets the notice by type and fills the guild list. A tap runs _onTapCallback,
 * which reads the same triple from item. Failed requests go through _requestErrorProc, and Cancel
 * returns to InviteBattleRoom with the unchanged triple.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Debug = UnityEngine.Debug;
using structure;
using Network.WebSocket;
using message;
using Stopwatch = System.Diagnostics.Stopwatch;
using Main.Community.UserGuild;
using Main.CacheData;
using Main.Common;

namespace Main.Windows
{
	/// <summary>
	/// ギルド投稿ウィンドウで一緒に共有するギルドを1つ選択
	/// </summary>
	public class GuildConfirmSelectPost : BaseWindow<UniRx.Tuple<ETweetType, string, string>>
	{
		[SerializeField] private GuildList	m_guildList;
		[SerializeField] private Button m_btnCancel;
		[SerializeField] private Text m_txtNotice;
		/// <summary>
		/// Stays at MinValue until the first successful guild-list fetch; only that value triggers
		/// a fetch, so later openings reuse the cached list.
		/// </summary>
		private DateTime m_lastUpdateGuild	= DateTime.MinValue;

		// ------------------------------------------------
		protected override void Start()
		{
			base.Start();
			Singleton<WindowsManager>.Instance.Add<GuildConfirmSelectPost>(this);

			//キャンセルボタンでダイアログを閉じて投稿ダイアログ起動
			m_btnCancel.OnClickAsObservable()
				.Subscribe(_ =>
				{
					// Blocking is turned on before this window closes and the invite window opens
					// with the same triple.
					Singleton<MainControl>.Instance.SetBlocking(true);
					CloseImmediate();
					Singleton<WindowsManager>.Instance.Show<InviteBattleRoom, UniRx.Tuple<ETweetType, string, string>>(item);
				});

			gameObject.SetActive(false); 
		}

		// 開く前の処理
		protected override void BeforeOpen(UniRx.Tuple<ETweetType, string, string> aInviteInfo)
		{
			// Arena and custom-room invites get one notice text; every other type gets the other.
			if (aInviteInfo.Item1 == ETweetType.InviteArena || aInviteInfo.Item1 == ETweetType.InviteCustom)
			{
				m_txtNotice.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 257403023);
			}
			else
			{
				m_txtNotice.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 257403024);
			}

			Observable.Create<Unit>(
			  observer =>
			  {
				  if (m_lastUpdateGuild == DateTime.MinValue)
				  {
				  	ObservableUserData.GetGuildList()
				  		.Subscribe(_ =>
				  			{
				  				m_lastUpdateGuild = ServerDateTime.Now();
				  				observer.OnNext(Unit.Default);
								observer.OnCompleted();
				  			},
				  			(System.Exception e) =>
				  			{
								// On fetch failure blocking is released here, because the error
								// handler below does nothing and only the success path releases
								// it.
								Singleton<MainControl>.Instance.SetBlocking(false);
								observer.OnError (e);
				  			});
				  }
				  else
				  {
					  observer.OnNext(Unit.Default);
					  observer.OnCompleted();
				  }
				return Disposable.Empty;
			  })
				  .Subscribe(_ =>
				  	{
				  		// The list is built from the cached guilds with _onTapCallback attached to
				  		// each entry, and blocking is released once the list is set.
				  		var userGuildList = GuildUtility.GetGuildList(EGuildComponentType.Post, _onTapCallback);
				  		m_guildList.SetData(userGuildList);
						Singleton<MainControl>.Instance.SetBlocking(false);
				  	},
					(System.Exception e) =>
					{
					});
		}

		private void _onTapCallback(GuildItem aGuildItem)
		{
			int id = 0;
			// Only InviteArena, InviteCustom, Tweet and TweetCompe have cases; for any other type
			// a tap sends nothing and the window stays open.
			switch (item.Item1)
			{
				//対戦
				case ETweetType.InviteArena:
					{
						var req = new ReqInviteArenaRoomGuild();
						req.arenaType = (ArenaType) ArenaType.FREE;
						// The arena type starts as FREE and switches to ENJOY only when the
						// current rank match mode is ENJOY.
						if (Singleton<MainControl>.Instance.Args().RankMatchMode == RankMatchMode.ENJOY)
						{
							req.arenaType = (ArenaType) ArenaType.ENJOY;
						}

						// Item2 carries the room id as text: "105" gives roomId 105, while text
						// that does not parse as an int closes the window without a request.
						if (int.TryParse(item.Item2, out id))
						{
							req.roomId = id;
							req.message = item.Item3;
							req.guildId = aGuildItem.GuildInfo.guildId;

							ObservableSocket.Request(req)
								.Subscribe(res =>
								{
									this.Close();
								},
								(System.Exception e) =>
								{
									_requestErrorProc(aGuildItem, e);
								});
						}
						else
						{
							this.Close();
						}
					}
					break;
				//カスタムルーム
				case ETweetType.InviteCustom:
					{
						var req = new ReqInviteCustomRoomGuild();
						if (int.TryParse(item.Item2, out id))
						{
							req.roomId = id;
							req.message = item.Item3;
							req.guildId = aGuildItem.GuildInfo.guildId;
							ObservableSocket.Request(req)
								.Subscribe(res =>
								{
									this.Close();
								},
								(System.Exception e) =>
								{
									_requestErrorProc(aGuildItem, e);
								});
						}
						else
						{
							this.Close();
						}
					}
					break;
				//ギルド投稿
				case ETweetType.Tweet:
				case ETweetType.TweetCompe:
					{
						var req = new ReqGuildTweet();
						req.message = item.Item3;
						// A post carries no room id, and tweetId is sent as 0.
						req.tweetId = 0;
						req.guildId = aGuildItem.GuildInfo.guildId;
						ObservableSocket.Request(req)
							.Subscribe(res =>
							{
								this.Close();
							},
							(System.Exception e) =>
							{
								_requestErrorProc(aGuildItem, e);
							});
					}
					break;
			}
		
		}

		/// <summary>
		/// The window stays open after any failure. When the error dialog is dismissed, a
		/// not-member result removes that guild from the cached user list and rebuilds the shown
		/// list so another guild can be picked; other errors change nothing.
		/// </summary>
		private void _requestErrorProc(GuildItem aGuildItem, Exception e)
		{
			Singleton<MainControl>.Instance.ShowInfomationDialog(e,
				() =>
				{
					var re = e as ResultException;
					if (re != null)
					{
						if (re.Result() == Result.USER_GUILD_NOT_MEMBER || re.Result() == Result.USER_GUILD_NOT_MEMBER_PROCESSES)
						{
							Guild tmpGuild = ObservableUserData.User.guildList.FirstOrDefault(x => (x.guildId == aGuildItem.GuildInfo.guildId));
							if (tmpGuild != null)
							{
								ObservableUserData.User.guildList.Remove(tmpGuild);
								var userGuildList = GuildUtility.GetGuildList(EGuildComponentType.Post, _onTapCallback);
								m_guildList.SetData(userGuildList);
							}
						}
					}
				});
		}
	}
}
