/*
 * Sets up the lobby's small action button from the room's competition state. UpdateView stores the
 * latest result response and maps the state to a button type. _setupActionBtn disposes of the
 * previous click subscription, resets interactable and runs a per-type setup that sets the label
 * and, for share and results, subscribes a click handler. Init must run first, because the share
 * handler reads searchId from the state given there, not from the state passed to UpdateView.
 */
using System;
using Main.Windows;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Competition
{
	/// <summary>
	/// コンペロビーの共有ボタン（小ボタン）クラス
	/// </summary>
	public class CompeTopSubButton : MonoBehaviour
	{
		/// <summary>
		/// ボタンの種類
		/// 同様のものが存在するので注意(そちらと統一する必要あり)
		/// </summary>
		private enum EActionButtonType
		{
			Share,			// 共有できる
			InactiveShare,	// 共有していない(状態)
			Watch,			// 見学できる
			InactiveWatch,	// 見学していない(状態)
			PrizeWinner		// 結果発表済み
		}

		[SerializeField]
		private Button		m_btnAction;
		[SerializeField]
		private Text		m_txtBtnAction;

		private CompeTopState		m_state;
		/// <summary>
		/// Holds the current click subscription; it is disposed of before each new setup so
		/// handlers never stack.
		/// </summary>
		private IDisposable			m_actionBtnDisposable;

		/// <summary>
		/// The results click reads this field when clicked, so the response from the latest
		/// UpdateView call is used.
		/// </summary>
		private message.ResGetCompetitionResult m_resCompeResult;

		public void Init(CompeTopState aState)
		{
			m_state = aState;
		}

		/// <summary>
		/// 表示状態を更新
		/// </summary>
		public void UpdateView(CompeTopState aState, message.ResGetCompetitionResult aResCompeResult)
		{
			m_resCompeResult = aResCompeResult;

			// ステートがあるのでステートで状態を判定
			switch (aState.RoomInfo.competitionState)
			{
				case common.CompetitionState.COMPETITION:		// コンペ中

					// 現在コンペ中でボタンには２種類。
					// １つは共有可能ボタン
					// もう１つはコンペに参加していない人向けの共有ボタンだが、
					// ボタンが押せない状態で非表示でもないという中途半端な状態である
					// （誰も共有してはいけない）という状態

					// 自分がオーナーもしくは参加していたら共有可能
					if (aState.RoomInfo.IsOwnerOrJoined())
					{
						_setupActionBtn(EActionButtonType.Share);
					}
					else
					{
						// 誰も共有してはいけない状態
						_setupActionBtn(EActionButtonType.InactiveShare);
					}
					break;

				case common.CompetitionState.VOTING:	// 投票中

					// コンペ見学ボタンが押せる
					_setupActionBtn(EActionButtonType.Watch);
					break;

				case common.CompetitionState.WATCH:		// コンペ見学中

					// 誰も見学してはいけない状態
					_setupActionBtn(EActionButtonType.InactiveWatch);
					break;

				case common.CompetitionState.RESULT:	// 結果発表中

					// 結果(勝者)一覧ボタンが押せる
					_setupActionBtn(EActionButtonType.PrizeWinner);
					break;
			}
		}

		/// <summary>
		/// 右下ボタンの設定
		/// </summary>
		private void _setupActionBtn(EActionButtonType aType)
		{
			if (m_actionBtnDisposable != null)
			{
				m_actionBtnDisposable.Dispose();
			}

			// Reset on every setup because the inactive setups set it to false.
			m_btnAction.interactable = true;

			switch (aType)
			{
				case EActionButtonType.Share:
					_setupActionBtnShare();
					break;

				case EActionButtonType.InactiveShare:
					_setupActionBtnInactiveShare();
					break;

				case EActionButtonType.Watch:
					_setupActionBtnWatch();
					break;

				case EActionButtonType.InactiveWatch:
					_setupActionBtnInactiveWatch();
					break;

				case EActionButtonType.PrizeWinner:
					_setupActionBtnPrizeWinner();
					break;
			}
		}

		/// <summary>
		/// 右下ボタンの設定(共有)
		/// </summary>
		private void _setupActionBtnShare()
		{
			m_txtBtnAction.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1625862776);

			m_actionBtnDisposable = m_btnAction.OnClickAsObservable().Subscribe(_ =>
			{
				// 文言はCompeRoomController.csのCompeAPI_InviteFriend()関数を参考にしています
				string tweetBody = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 186959961);

				// Opens the invite window with the competition tweet type, the room's search id
				// and the text looked up above.
				Singleton<Main.Windows.WindowsManager>.Instance.Show<Main.Windows.InviteBattleRoom, UniRx.Tuple<ETweetType, string, string>>(new UniRx.Tuple<ETweetType, string, string>(ETweetType.TweetCompe, m_state.RoomInfo.searchId, tweetBody));
			});
		}

		/// <summary>
		/// 右下ボタンの設定(共有)（不可）
		/// </summary>
		private void _setupActionBtnInactiveShare()
		{
			m_txtBtnAction.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1625862776);
			m_btnAction.interactable = false;
		}

		/// <summary>
		/// 右下ボタンの設定(見学)
		/// </summary>
		private void _setupActionBtnWatch()
		{
			// Watching and not-watching both reuse the disabled share setup, with the same label
			// and no click handler.
			_setupActionBtnInactiveShare();
		}

		/// <summary>
		/// 右下ボタンの設定(見学)（不可）
		/// </summary>
		private void _setupActionBtnInactiveWatch()
		{
			_setupActionBtnInactiveShare();
		}

		/// <summary>
		/// 右下ボタンの設定(結果)
		/// </summary>
		private void _setupActionBtnPrizeWinner()
		{
			m_txtBtnAction.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -402173845);

			m_actionBtnDisposable = m_btnAction.OnClickAsObservable().Subscribe(_ =>
			{
				Singleton<CompeMenuManager>.Instance.ShowPrizeWinners(true, m_resCompeResult);
			});
		}
	}
}
