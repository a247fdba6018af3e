/*
 * Drives the competition top screen's main action button from the room state. UpdateView maps the
 * competition state and the owner, joined and matching flags to one of six button modes.
 * _setupActionBtn disposes the previous click subscription, sets the label and handler, and
 * chooses which effects and which of two buttons are shown. The handlers send WebSocket requests
 * or call the matching manager. On success they change the shared state object, the cached user
 * data and the list and top views, and show dialogs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

using WebSocket = Network.WebSocket;

namespace Main.Competition
{
	public class CompeTopMainButton : MonoBehaviour
	{
		private enum EActionButtonType
		{
			Entry,
			CancelEntry,
			Dissolve,
			Matching,
			CancelMatching,
			InactiveMatching,
		}

		[SerializeField]
		private CompeTopPushManager m_pushManager;
		[SerializeField]
		private CompeTopMatchingManager m_matchingManager;
		[SerializeField]
		private CompeTopTabMenu m_tabMenu;
		[SerializeField]
		private CompeTopEntryCircle m_entryCircle;

		[SerializeField]
		private Button m_btnAction;
		[SerializeField]
		private Button m_btnCancelMatching;
		[SerializeField]
		private Text m_txtBtnAction;

		[SerializeField]
		private GameObject[] m_joinBtnEffect;

		/// <summary>
		/// The state last passed to UpdateView. Click handlers read it when clicked and change it
		/// directly, so the tab menu, entry circle and top view see the same object.
		/// </summary>
		private CompeTopState m_state;
		/// <summary>
		/// Only one click subscription exists at a time. Disposing it on every setup stops an
		/// earlier mode's handler from firing. InactiveMatching subscribes nothing new.
		/// </summary>
		private IDisposable m_actionBtnDisposable;

		//	========================================

		public void UpdateView( CompeTopState aState )
		{
			m_state = aState;

			// For example, in MATCHING the owner gets Dissolve, a joined member gets CancelEntry
			// and anyone else gets Entry. In BATTLE_UPDATE a joined member who is not
			// IsOwnerAndDontBattle gets CancelMatching or Matching, depending on whether matching
			// is shown. Any other user gets InactiveMatching.
			switch( aState.RoomInfo.competitionState )
			{
				case common.CompetitionState.MATCHING:
					if( aState.RoomInfo.IsOwner() )
					{
						_setupActionBtn( EActionButtonType.Dissolve );
					}
					else
					if( aState.RoomInfo.isJoined )
					{
						_setupActionBtn( EActionButtonType.CancelEntry );
					}
					else
					{
						_setupActionBtn( EActionButtonType.Entry );
					}
					break;

				case common.CompetitionState.BATTLE_UPDATE:
					if( aState.RoomInfo.isJoined && !aState.RoomInfo.IsOwnerAndDontBattle() )
					{
						if( m_matchingManager.IsDisplayMatching() )
						{
							_setupActionBtn( EActionButtonType.CancelMatching );
						}
						else
						{
							_setupActionBtn( EActionButtonType.Matching );
						}
					}
					else
					{
						_setupActionBtn( EActionButtonType.InactiveMatching );
					}
					break;

				case common.CompetitionState.BATTLE_END:
				case common.CompetitionState.CLOSED:
					_setupActionBtn( EActionButtonType.InactiveMatching );
					break;

				// Any other state leaves the button as it was.
				default:
					break;
			}
		}

		public void DebugJoinCompe( common.CompetitionTeam aTeam )
		{
		}

		//	========================================

		private void _setupActionBtn( EActionButtonType aType )
		{
			if( m_actionBtnDisposable != null ) m_actionBtnDisposable.Dispose();

			// Reset on every setup because InactiveMatching turns it off and no other mode turns
			// it back on.
			m_btnAction.interactable = true;
			switch( aType )
			{
				case EActionButtonType.Entry:
					_setupActionBtnEntry();
					break;

				case EActionButtonType.CancelEntry:
					_setupActionBtnCancelEntry();
					break;

				case EActionButtonType.Dissolve:
					_setupActionBtnDissolve();
					break;

				case EActionButtonType.Matching:
					_setupActionBtnMatching();
					break;

				case EActionButtonType.CancelMatching:
					_setupActionBtnCancelMatching();
					break;

				case EActionButtonType.InactiveMatching:
					_setupActionBtnInactiveMatching();
					break;

				default:
					break;
			}

			// The join effects show only in Entry mode.
			for( int i = 0 ; i < m_joinBtnEffect.Length ; i++ )
			{
				m_joinBtnEffect[i].SetActive( aType == EActionButtonType.Entry );
			}

			// CancelMatching hides the main button and shows the separate cancel button, which its
			// handler is subscribed to.
			m_btnAction.gameObject.SetActive( aType != EActionButtonType.CancelMatching );
			m_btnCancelMatching.gameObject.SetActive( aType == EActionButtonType.CancelMatching );
		}

		private void _setupActionBtnEntry()
		{
			m_txtBtnAction.text = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 1298895721 );

			m_actionBtnDisposable = m_btnAction.OnClickAsObservable().Subscribe( _ =>
			{
				message.ReqJoinCompetition t_request = new message.ReqJoinCompetition();

				t_request.roomId = m_state.RoomInfo.roomId;
				t_request.password = m_state.RoomInfo.password;

				WebSocket.ObservableSocket.Request( t_request ).Subscribe
				( r =>
				{
					string t_title = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 1193370260 );
					string t_message = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, -1668368708 );
					MainControl.Instance.ShowInfomationDialog( t_title, t_message );

					// The server's chat and member lists replace the state before the tab menu and
					// entry circle read it. isJoined is set before TopView.UpdateView so the
					// refreshed view sees the room as joined.
					m_state.Chat = r.recentChatList;
					m_state.Member = r.memberList;

					m_tabMenu.JoinCompe( m_state );
					m_entryCircle.Init( m_state );
					m_state.RoomInfo.isJoined = true;
					CompeMenuManager.Instance.TopView.UpdateView();
					CacheData.ObservableUserData.UpdateJoinCompe( m_state.RoomInfo );
					CompeMenuManager.Instance.ListView.ChangeJoinState( m_state.RoomInfo.roomId, true );
				}
				, e =>
				{
					// Already-joined user or team errors, and deleted rooms, show the error and
					// leave through ShowInformationAndRemoveAndBack. Any other failure only shows
					// a dialog.
					var t_resultException = e as WebSocket.ResultException;
					if
					( t_resultException != null &&
					  (
					  	t_resultException.Result() == message.RetCode.ALREADY_USER_ERR ||
					  	t_resultException.Result() == message.RetCode.ALREADY_TEAM_ERR ||
					  	t_resultException.IsRoomDeletedError()
					  )
					)
					{
						CompeMenuManager.Instance.TopView.ShowInformationAndRemoveAndBack( e );
					}
					else
					{
						MainControl.Instance.ShowInfomationDialog( e );
					}
				});
			} );
		}

		private void _setupActionBtnCancelEntry()
		{
			m_txtBtnAction.text = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, -2049674064 );

			m_actionBtnDisposable = m_btnAction.OnClickAsObservable().Subscribe( _ =>
			{
				message.ReqJoinCancelCompetition t_request = new message.ReqJoinCancelCompetition();
				t_request.roomId = m_state.RoomInfo.roomId;
				WebSocket.ObservableSocket.Request( t_request ).Subscribe
				( r =>
				{
					string t_title = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 1193370260 );
					string t_message = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 1670814405 );
					MainControl.Instance.ShowInfomationDialog( t_title, t_message );

					m_state.RoomInfo.isJoined = false;
					// Local state is updated without waiting for a server push. The user is
					// removed from the members, then a CANCEL_JOIN push is built with team counts
					// from the remaining members and given to the push manager. For example, 3
					// blue and 2 red remaining gives sizes 3 and 2.
					m_state.RemoveMember( CacheData.ObservableUserData.User.userId );
					CompeMenuManager.Instance.TopView.UpdateView();
					message.PshMemberListUpdate t_memberInfo = new message.PshMemberListUpdate();
					t_memberInfo.eventType = message.PshMemberListUpdate.EventType.CANCEL_JOIN;
					t_memberInfo.blueMemberSize = m_state.Member.Count(x => x.team == common.CompetitionTeam.BLUE);
					t_memberInfo.redMemberSize = m_state.Member.Count(x => x.team == common.CompetitionTeam.RED);
					t_memberInfo.memberInfo = new common.CompeMemberProfile { userId = CacheData.ObservableUserData.User.userId };
					m_pushManager.UpdateMember( t_memberInfo );
					CacheData.ObservableUserData.RemoveJoinCompe( m_state.RoomInfo.roomId );
					CompeMenuManager.Instance.ListView.ChangeJoinState( m_state.RoomInfo.roomId, false );
				}
				, e =>
				{
					var t_resultException = e as WebSocket.ResultException;
					if( t_resultException.IsRoomDeletedError() )
					{
						CompeMenuManager.Instance.TopView.ShowInformationAndRemoveAndBack( e );
					}
					else
					{
						MainControl.Instance.ShowInfomationDialog( e );
					}
				});
			} );
		}

		private void _setupActionBtnDissolve()
		{
			m_txtBtnAction.text = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 570508080 );

			m_actionBtnDisposable = m_btnAction.OnClickAsObservable().Subscribe( _ =>
			{
				string t_title = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 1193370260 );
				string t_message = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 293830942 );
				// The dissolve request is sent only from the confirm callback of the dialog.
				MainControl.Instance.ShowConfirmCancelDialog
				( t_title, t_message, () =>
				{
					message.ReqDissolveCompetition t_request = new message.ReqDissolveCompetition();
					t_request.roomId = m_state.RoomInfo.roomId;
					WebSocket.ObservableSocket.Request( t_request ).Subscribe
					( r =>
					{
						// Copies the money values from the response to the cached user before the
						// screen is left.
						CacheData.ObservableUserData.User.moneyCharge = r.moneyCharge;
						CacheData.ObservableUserData.User.moneyFree   = r.moneyFree;

						t_title = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 1193370260 );
						t_message = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, -1633861629 );
						CompeMenuManager.Instance.TopView.ShowInformationAndRemoveAndBack( t_title, t_message );
					}
					, e =>
					{
						MainControl.Instance.ShowInfomationDialog( e );
					}
					);
				}
				, AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 570508080 )
				, AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, -1308269175 )
				);
			} );
		}

		private void _setupActionBtnMatching()
		{
			m_txtBtnAction.text = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, -318595097 );

			m_actionBtnDisposable = m_btnAction.OnClickAsObservable().Subscribe( _ =>
			{
				// Entry emits whether matching started. The dialog appears only when it is true,
				// and errors are ignored here.
				m_matchingManager.Entry( m_state.RoomInfo.roomId )
					.Subscribe
					( aIsMatchingStart =>
					{
						if
						( aIsMatchingStart == true )
						{
							string t_title = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 1193370260 );
							string t_message = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, -1397633298 );
							MainControl.Instance.ShowInfomationDialog( t_title, t_message, () => { }, null );
						}
					}
					, e =>
					{
					} );
			} );
		}

		private void _setupActionBtnCancelMatching()
		{
			m_txtBtnAction.text = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, -1286513593 );

			m_actionBtnDisposable = m_btnCancelMatching.OnClickAsObservable().Subscribe( _ =>
			{
				// The confirmation dialog appears when Stop emits. Errors are ignored here.
				m_matchingManager.Stop( m_state.RoomInfo.roomId, false )
					.Subscribe
					( __ =>
					{
						string t_title = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 1193370260 );
						string t_message = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 1894578134 );
						MainControl.Instance.ShowInfomationDialog( t_title, t_message );
					}
					, e =>
					{
					} );

			} );
		}

		/// <summary>
		/// Same label as Matching, but the button cannot be clicked and has no handler.
		/// </summary>
		private void _setupActionBtnInactiveMatching()
		{
			m_txtBtnAction.text = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, -318595097 );
			m_btnAction.interactable = false;
		}
	}
}
