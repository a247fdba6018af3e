/*
 * Asks the player to confirm leaving a guild with a long press, then sends the leave request and
 * brings the cached guild list in line with the reply. Start wires the handlers once and hides the
 * window. BeforeOpen stores the target guild and resets the OK button and countdown on each
 * opening. The long-press finish handler reads that stored guild, so BeforeOpen must have run
 * before a press can finish.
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
	/// ギルド脱退確認
	/// </summary>
	public class GuildConfirmLeave : BaseWindow<Guild>
	{
		[SerializeField] private GuildInfo m_guildInfo;

		[SerializeField] private Button m_btnOk;
		[SerializeField] private Button m_btnCancel;

		[SerializeField] private GameObject m_goCountDown;
		[SerializeField] private EventHelperLongPressConfirm m_longPress;

		private Guild m_targetGuild;

		// ---------------------------------------------------

		protected override void Start()
		{
			base.Start();
			Singleton<WindowsManager>.Instance.Add<GuildConfirmLeave>(this);
			// The countdown object is visible only while the press is held; releasing early hides
			// it and sends nothing.
			m_longPress.onStartPress.AddListener(() => { m_goCountDown.SetActive(true); });
			m_longPress.onStopPress.AddListener(() => { m_goCountDown.SetActive(false); });
			m_longPress.onFinish.AddListener(() =>
			{
				m_goCountDown.SetActive(false);
				// The OK button is disabled once the press completes, and only BeforeOpen enables
				// it again.
				m_btnOk.interactable = false;
				//ギルド脱退リクエスト
				var req = new ReqLeaveGuild();
				req.guildId = m_targetGuild.guildId;
				ObservableSocket.Request(req)
						.Subscribe(r =>
				{
					ObservableUserData.User.guildList.Remove(m_targetGuild);
					// The reply names the main guild: with mainGuildId 7, the remaining guild with
					// id 7 gets isMainGuild true and every other one gets false.
					ObservableUserData.User.guildList.ForEach(guild => { guild.isMainGuild = (guild.guildId == r.mainGuildId); });
					//ゆーざーのギルドのソート更新
					GuildUtility.SortMyGuildList();

					//ギルドを脱退しました。のダイアログ
					var title = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1266178355);
					var desc = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -2034841290);
					Singleton<MainControl>.Instance.ShowInfomationDialog(title, desc,
						() =>
						{
							Singleton<MainControl>.Instance.OnClickBackButton();
						}, AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -2090729358));
					Close();
				},
				(System.Exception e) =>
				{
					//失敗したら戻す
					Singleton<MainControl>.Instance.ShowInfomationDialog(e,
						() =>
						{
							// When the error dialog is dismissed, the window closes and the guild
							// list is fetched again before going back; if that fetch fails, its
							// error is dropped and back is not triggered.
							Close();
							//更新してから戻る
							ObservableUserData.GetGuildList()
								.Subscribe(_ =>
								{
									Singleton<MainControl>.Instance.OnClickBackButton();
								},
								(System.Exception e2) =>
								{
								});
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
		protected override void BeforeOpen(Guild aGuild)
		{
			m_targetGuild = aGuild;

			m_guildInfo.SetData(aGuild);

			m_btnOk.interactable = true;
			m_goCountDown.SetActive(false);
		}
	}
}
