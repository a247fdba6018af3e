/*
 * Holds references to the competition screens and opens them on request. Each Show method first
 * hands its data to the view through Ready where the view needs it, then calls Show when aIsStack
 * is true and ShowNoStack otherwise. The Debug methods forward to the top view unchanged.
 */
using common;
using Main.Common;
using message;
using Network;
using UniRx;
using UnityEngine;

namespace Main.Competition
{
	/// <summary>
	/// 対戦に関する画面遷移などを行うマネージャ.
	/// </summary>
	public class CompeMenuManager : Singleton<CompeMenuManager>
	{
		//----------------------------------------
		// プロパティ
		//----------------------------------------
		public CompeListView ListView { get { return m_viewList; } }
		public CompeTopView TopView { get { return m_viewTop; } }

		//----------------------------------------
		// メンバー
		//----------------------------------------
		[SerializeField] private CompeListView m_viewList;
		[SerializeField] private CompeTopView m_viewTop;
		[SerializeField] private CompeDetailView m_viewDetail;
		[SerializeField] private CompeCreateView m_viewCreate;
		[SerializeField] private CompePrizeWinnersView m_viewPrizeWinners;

		//----------------------------------------
		// public メソッド
		//----------------------------------------
		public void ShowList(bool aIsStack)
		{
			if ( aIsStack )
			{
				m_viewList.Show();
			}
			else
			{
				m_viewList.ShowNoStack();
			}
		}

		/// <summary>
		/// Ready runs before showing, so the top view already has its target competition and user
		/// status when it is displayed.
		/// </summary>
		public void ShowTop(bool aIsStack, int aTargetCompeId, CompeUserStatus aUserStatus = CompeUserStatus.NONE)
		{
			m_viewTop.Ready(aTargetCompeId, aUserStatus);
			if ( aIsStack )
			{
				m_viewTop.Show();
			}
			else
			{
				m_viewTop.ShowNoStack();
			}
		}

		public void ShowDetail(bool aIsStack, CompetitionRoom aTargetCompe)
		{
			m_viewDetail.Ready(aTargetCompe);
			if ( aIsStack )
			{
				m_viewDetail.Show();
			}
			else
			{
				m_viewDetail.ShowNoStack();
			}
		}

		public void ShowCreate(bool aIsStack)
		{
			if ( aIsStack )
			{
				m_viewCreate.Show();
			}
			else
			{
				m_viewCreate.ShowNoStack();
			}
		}

		/// <summary>
		/// The prize winners view gets the whole competition result response through Ready before
		/// it is shown.
		/// </summary>
		public void ShowPrizeWinners(bool aIsStack, ResGetCompetitionResult aResCompeResult)
		{
			m_viewPrizeWinners.Ready(aResCompeResult);
			if ( aIsStack )
			{
				m_viewPrizeWinners.Show();
			}
			else
			{
				m_viewPrizeWinners.ShowNoStack();
			}
		}

		public void DebugSetActiveTop(bool aEnable)
		{
			m_viewTop.DebugSetActiveTop(aEnable);
		}

		public void DebugPlayResultEffect()
		{
			m_viewTop.DebugPlayResultEffect();
		}

		public void DebugJoinCompe(CompetitionTeam aTeam)
		{
			m_viewTop.DebugJoinCompe(aTeam);
		}
	}
}
