/*
 * Asks the player to confirm handing guild master to another member with a long press, then sends
 * the transfer request. The window shows that member's icon, hero, name, last login and battle
 * rank. BeforeOpen takes a (guild, profile) pair and stores both. The long-press finish handler
 * reads them to build the request and to patch the cached guild afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
	/// ギルドマスター委譲確認
	/// </summary>
	public class GuildConfirmMigration : BaseWindow<UniRx.Tuple<Guild, Profile>>
	{
		[SerializeField] private GuildInfo m_guildInfo;

		[SerializeField] private Image m_imgIcon;
		[SerializeField] private Image m_imgHero;
		[SerializeField] private Text m_txtName;
		[SerializeField] private Text m_lastLogin;
		[SerializeField] private Image m_imgRank;

		[SerializeField] private Button m_btnOk;
		[SerializeField] private Button m_btnCancel;

		[SerializeField] private GameObject m_goCountDown;
		[SerializeField] private EventHelperLongPressConfirm m_longPress;

		private Guild m_targetGuild;
		private Profile m_targetProfile;

		// ---------------------------------------------------
		protected override void Start()
		{
			base.Start();
			Singleton<WindowsManager>.Instance.Add<GuildConfirmMigration>(this);
			// Holding the press shows the countdown; letting go before it finishes hides it
			// without sending anything.
			m_longPress.onStartPress.AddListener(() => { m_goCountDown.SetActive(true); });
			m_longPress.onStopPress.AddListener(() => { m_goCountDown.SetActive(false); });
			m_longPress.onFinish.AddListener(() =>
			{
				m_goCountDown.SetActive(false);
				m_btnOk.interactable = false;
				//ギルド委譲リクエスト
				var req = new ReqGuildMasterMigration();
				req.guildId = m_targetGuild.guildId;
				// toGuildMasterId is the user id of the profile passed in when the window was
				// opened.
				req.toGuildMasterId = m_targetProfile.userId;
				ObservableSocket.Request(req)
						.Subscribe(r =>
				{
					// The cached guild is patched in place rather than fetched again: its master
					// becomes the chosen profile, and the main-guild flags are recomputed from the
					// reply's mainGuildId.
					m_targetGuild.guildMaster = m_targetProfile;
					ObservableUserData.User.guildList.ForEach(guild => { guild.isMainGuild = (guild.guildId == r.mainGuildId); });
					var title = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 806808356);
					var desc = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -718719155);
					Singleton<MainControl>.Instance.ShowInfomationDialog(title, desc,
						() =>
						{
							Singleton<MainControl>.Instance.OnClickBackButton();
						}, AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -2090729358));

					Close();
					return;
				},
				(System.Exception e) =>
				{
					//失敗した場合は閉じて戻る
					Singleton<MainControl>.Instance.ShowInfomationDialog(e,
						() =>
						{
							// When the error dialog is dismissed, the chosen profile is dropped
							// from the cached member list, then the window closes and goes back.
							m_targetGuild.members.Remove(m_targetProfile);
							Close();
							Singleton<MainControl>.Instance.OnClickBackButton();
						});
				});
			});

			m_btnCancel.OnClickAsObservable()
				.Subscribe(_ =>
				{
					Close();
				});

			gameObject.SetActive(false);
		}

		// 開く前の処理
		protected override void BeforeOpen(UniRx.Tuple<Guild, Profile> aInfo)
		{
			var guild = aInfo.Item1;
			var profile = aInfo.Item2;

			m_targetGuild = guild;

			m_guildInfo.SetData(guild);

			m_targetProfile = profile;
			// The three sprite loads are asynchronous, so each image updates when its own load
			// completes, possibly after the window is already showing.
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(profile.IconPath(), true)
				.Subscribe(obj => { m_imgIcon.sprite = obj; });
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(profile.HeroMenuPath(), true)
				.Subscribe(obj => { m_imgHero.sprite = obj; });
			m_txtName.text = profile.Name();
			// lastLogin is read as Unix time and converted through ServerDateTime before
			// formatting.
			m_lastLogin.text = ServerDateTime.FromUnixTime(profile.lastLogin).Format03();
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(profile.BattleRankPath(), true)
				.Subscribe(obj => { m_imgRank.sprite = obj; });

			m_btnOk.interactable = true;
			m_goCountDown.SetActive(false);
		}
	}
}
