/*
 * Confirms removing a member from a guild with a long press. BeforeOpen stores the guild and the
 * member's profile and shows the guild info. Completing the press disables OK and sends a
 * force-leave request for that guild and user. On success the profile is removed from the guild's
 * member list and an information dialog offers back navigation. On failure an error dialog is
 * shown, and dismissing it also removes the member locally, closes and goes back.
 */
using Log;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Main.Community;
using Main.Community.UserGuild;
using Main.Common;
using Network.WebSocket;
using structure;

namespace Main.Windows
{
	/// <summary>
	/// ギルド強制脱退確認ウィンドウ
	/// </summary>
	public class GuildConfirmForceLeave : BaseWindow<UniRx.Tuple<structure.Guild, structure.Profile>>
	{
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
		/// 脱退するギルド
		/// </summary>
		structure.Guild m_targetGuild;

        /// <summary>
        /// 脱退するユーザ
        /// </summary>
        structure.Profile m_targetProfile;

	    #region Unity Event
		protected override void Start()
		{
			base.Start();

			Singleton<WindowsManager>.Instance.Add<GuildConfirmForceLeave>(this);

			// The countdown object is visible only while the press is held, and stopping early or
			// finishing hides it.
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
				// OK is disabled so the request goes out once per open, and BeforeOpen enables it
				// again.
				m_btnOk.interactable = false;

				var req = new message.ReqForceLeaveGuild();
                req.guildId = m_targetGuild.guildId;
                req.userId = m_targetProfile.userId;
			    
			    req.Request().Subscribe((message.ResForceLeaveGuild r) =>
                {
                    // Only the local member list of the stored guild changes here, and the info
                    // dialog's button then runs the back action.
                    m_targetGuild.members.Remove(m_targetProfile);

                    //--------------------------------------------------------------
                    // Info
                    string title = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, (int)TEXT_ID_MAIN.TX_GUILD_INFO_FORCE_LEAVE_TITLE);
                    string text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, (int)TEXT_ID_MAIN.TX_GUILD_INFO_FORCE_LEAVE_TXT);
                    string buttonText = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, (int)TEXT_ID_MAIN.TX_CARDSELECT_CLOSE);

                    Action act = () => {
                        Singleton<MainControl>.Instance.OnClickBackButton();
                    };

                    Singleton<MainControl>.Instance.ShowInfomationDialog(title, text, act, buttonText);
                    Close();
                },
                (Exception e) => {
                    // Even on failure, the member is dropped from the local list once the error
                    // dialog is dismissed, and the window closes and goes back just as on success.
                    Singleton<MainControl>.Instance.ShowInfomationDialog(e, () => {
                        m_targetGuild.members.Remove(m_targetProfile);
                        Close();
                        Singleton<MainControl>.Instance.OnClickBackButton();
                    });
                }
            );
			});

			m_btnCancel.OnClickAsObservable().Subscribe(_ =>
			{
				Close();
			});

			gameObject.SetActive(false);
		}

		protected override void BeforeOpen(UniRx.Tuple<structure.Guild, structure.Profile> aInfo)
		{
		    m_targetGuild = aInfo.Item1;
            m_targetProfile = aInfo.Item2;
		    
			// ギルドアイコン表示
			m_guildInfo.SetData(m_targetGuild);

			// Reset on each open because a completed press leaves OK disabled and the countdown
			// may still be showing.
			m_btnOk.interactable = true;
			m_goCountDown.SetActive(false);
		}
        #endregion
    }
}
