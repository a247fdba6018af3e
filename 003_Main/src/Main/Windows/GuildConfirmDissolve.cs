/*
 * Confirms disbanding a guild with a long press instead of a tap. The countdown object is shown
 * while the press is held. When the press completes, the OK button is disabled and a close-guild
 * request is sent. On success the guild is removed from the player's cached guild list, the
 * main-guild flags are reset from the server's answer, an information dialog offers back
 * navigation and the window closes; on failure only an error dialog is shown.
 */
using Log;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Main.CacheData;
using Main.Community;
using Main.Community.UserGuild;
using Main.Common;
using Network.WebSocket;
using structure;

namespace Main.Windows
{
	/// <summary>
	/// ギルド解散確認ウィンドウ
	/// </summary>
	public class GuildConfirmDissolve : BaseWindow<structure.Guild>
	{
		/// <summary>
		/// 解散を確認するテキスト
		/// </summary>
		[SerializeField] Text m_txtNotice;

		/// <summary>
		/// ギルドの情報
		/// </summary>
		[SerializeField] GuildInfo m_guildInfo;

		/// <summary>
		/// OKボタン
		/// </summary>
		[SerializeField] Button m_btnOk;

		/// <summary>
		/// Cancelボタン
		/// </summary>
		[SerializeField] Button m_btnCancel;

		/// <summary>
		/// 長押しでOKを押すイベントを発生させ、リザルトに渡すクラス
		/// </summary>
		[SerializeField] EventHelperLongPressConfirm m_longPress;

		/// <summary>
		/// 長押し中にボタン上に出現する秒数のオブジェクト
		/// </summary>
		[SerializeField] GameObject m_goCountDown;

		/// <summary>
		/// 解散するギルド
		/// </summary>
		structure.Guild m_targetGuild;

		#region Unity Event
		protected override void Start()
		{
			base.Start();

			Singleton<WindowsManager>.Instance.Add<GuildConfirmDissolve>(this);

			m_longPress.onStartPress.AddListener(() =>
			{
				m_goCountDown.SetActive(true);
			});

			m_longPress.onStopPress.AddListener(() =>
			{
				m_goCountDown.SetActive(false);
			});

			m_longPress.onFinish.AddListener(() =>
			{
				m_goCountDown.SetActive(false);
				// Disabling OK keeps a second completed press from sending another request, and
				// only BeforeOpen enables it again.
				m_btnOk.interactable = false;

				var req = new message.ReqCloseGuild();
				req.guildId = m_targetGuild.guildId;
			    
			    req.Request().Subscribe((message.ResCloseGuild r) =>
                {
                    ObservableUserData.User.guildList.Remove(m_targetGuild);
                    ObservableUserData.User.guildList.ForEach(guild => {
                        // Each remaining guild's main flag follows the mainGuildId in the
                        // response, and the list is re-sorted afterwards.
                        guild.isMainGuild = guild.guildId == r.mainGuildId;
                    });
                    GuildUtility.SortMyGuildList();
                    
                    //--------------------------------------------------------------
                    // Info
                    string title = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, (int)TEXT_ID_MAIN.TX_GUILD_INFO_DISOLVE_TITLE);
                    string text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, (int)TEXT_ID_MAIN.TX_GUILD_INFO_DISOLVE_TXT);
                    string buttonText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, (int)TEXT_ID_MAIN.TX_CARDSELECT_CLOSE);

                    Action act = () => {
                        // The dialog's button runs the main back-button action.
                        Singleton<MainControl>.Instance.OnClickBackButton();
                    };

                    Singleton<MainControl>.Instance.ShowInfomationDialog(title, text, act, buttonText);
                    Close();
                },
                (Exception e) => {
                    // On failure the window stays open with OK still disabled until it is opened
                    // again.
                    Singleton<MainControl>.Instance.ShowInfomationDialog(e);
                }
            );
			});

			m_btnCancel.OnClickAsObservable().Subscribe(_ =>
			{
				Close();
			});

			gameObject.SetActive(false);
		}

		protected override void BeforeOpen(structure.Guild aGuild)
		{
		    // 解散確認テキストの更新
			var text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, (int)TEXT_ID_MAIN.TX_GUILD_DISSOLVE_CONFIRMATION);
			// The guild's member count is the only format argument of the confirmation text.
			m_txtNotice.text = string.Format(text, aGuild.MemberNum());

            m_targetGuild = aGuild;

			// ギルドアイコン表示
			m_guildInfo.SetData(aGuild);

			// Both are reset on each open because a finished press leaves OK disabled and the
			// countdown may still be showing.
			m_btnOk.interactable = true;
			m_goCountDown.SetActive(false);
		}
		#endregion
	}
}
