/*
 * Shows players who have just joined, while the room is matching, to viewers who neither own nor
 * have joined it. JOIN pushes wait in one queue. Once a second, one is moved into a view queue
 * capped at five entries, the oldest is dropped, and the list widget is refreshed.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Main.Competition
{
	public class CompeTopJustJoinList : MonoBehaviour
	{
		private const int COMPE_JUST_JOIN_DISP_NUM = 5;

		[SerializeField]
		private CompeJustJoinList m_justJoinList;

		private Queue<message.PshMemberListUpdate>  m_queMemberInfoView = new Queue<message.PshMemberListUpdate>();
		private Queue<message.PshMemberListUpdate>  m_queMemberInfoWait = new Queue<message.PshMemberListUpdate>();

		//	========================================

		public void Init()
		{
			m_queMemberInfoView.Clear();
			m_queMemberInfoWait.Clear();
			m_justJoinList.SetData( m_queMemberInfoView );
		}

		public void UpdateView( CompeTopState aState )
		{
			// Visible only during MATCHING, and only when the user is neither owner nor a member
			// of the room.
			gameObject.SetActive(
				aState.RoomInfo.competitionState == common.CompetitionState.MATCHING &&
				!aState.RoomInfo.IsOwnerOrJoined()
			);
		}

		public void UpdateMember( message.PshMemberListUpdate aMemberInfo )
		{
			if( aMemberInfo.eventType ==  message.PshMemberListUpdate.EventType.JOIN )
			{
				m_queMemberInfoWait.Enqueue( aMemberInfo );
			}
		}

		//	========================================

		private void Start()
		{
			// One entry moves per tick. With five already shown and three waiting, the three
			// appear over three seconds, each pushing out the oldest. AddTo ends the timer with
			// this component.
			Observable.Interval( TimeSpan.FromSeconds( 1 ) )
				.Subscribe( _ =>
				{
					if( m_queMemberInfoWait.Count <= 0 ) return;

					message.PshMemberListUpdate t_memberInfo = m_queMemberInfoWait.Dequeue();
					m_queMemberInfoView.Enqueue( t_memberInfo );
					if( m_queMemberInfoView.Count > COMPE_JUST_JOIN_DISP_NUM ) m_queMemberInfoView.Dequeue();

					m_justJoinList.SetData( m_queMemberInfoView );
				} ).AddTo( this );
		}
	}
}
