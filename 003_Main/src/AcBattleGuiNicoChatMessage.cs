/*
 * Shows one floating chat message: the text and a team-colored sender name appear, a tween plays,
 * and the message hides again when the first tween group finishes. A small state table drives it.
 * Setup initializes the tweens and moves straight to Wait, Remark starts the display, and the
 * tween-end callback returns Remark to Wait. The manager calls Remark on pooled instances, while
 * Rematch and EndBattle only change state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AcBattleGuiNicoChatMessage : LcMonoBehaviour
{
	private enum EState
	{
		Exception,

		Setup,
		Wait,
		Remark,

		Ignore,
	}

	private enum EEvent
	{
		EndSetup,

		Remark,

		EndRemark,

		Rematch,

		EndBattle,
	}

	[SerializeField] AcTweenTarget				m_twTarget;
	[SerializeField] AcUguiTweenGroupList		m_twGroupList;
	[SerializeField] Text						m_txtMessage;
	[SerializeField] Text						m_txtName;
	[SerializeField] RectTransform				m_rtransRoot;

	LcStateTableTask<EState,EEvent> m_stateTableTask;

	/// <summary>
	/// リマッチ.
	/// </summary>
	public void Rematch()
	{
		// From Wait this leads to Ignore. During Remark it falls back to Wait, which hides the
		// message.
		m_stateTableTask.TransitionState( EEvent.Rematch );
	}

	/// <summary>
	/// EndBattle.
	/// </summary>
	public void EndBattle()
	{
		m_stateTableTask.TransitionState( EEvent.EndBattle );
	}

	/// <summary>
	/// Remark.
	/// </summary>
	public void Remark( string aText, int aChatId, bool aIsOwner, string aName, EGroupId aGroupId, string aExMsg )
	{
		// Empty text is dropped before any field or state changes, so the displayed message and
		// state stay as they were.
		if( string.IsNullOrEmpty( aText ) )
		{
			return;
		}

		m_txtMessage.text	= aText;

		// Remark maps to Remark from both Wait and Remark, so a new message restarts the display
		// on an instance that is already showing one.
		m_stateTableTask.TransitionState( EEvent.Remark );

		m_txtName.text	= aName;
		// The group's team color replaces the owner team color that the manager applied to every
		// message during its Setup state.
		m_txtName.color	= AcBattleUtility.GetTeamColor( (int)aGroupId );

		if( aIsOwner == true )
		{
			// Only the sender's own remark is forwarded, as the chat id string plus aExMsg. The
			// manager passes false for received messages, so they are not sent again.
			AcNetworkController.SendChat( StringBufferTemporary.Sbt.ToString( aChatId ), 0, aExMsg );
		}
	}

	/// <summary>
	/// IsRemarking.
	/// </summary>
	public bool IsRemarking()
	{
		return ( m_stateTableTask.GetCurrentState() == EState.Remark );
	}

	public void SetCommentPos( Vector3 aPos )
	{
		m_rtransRoot.localPosition	= aPos;
	}

	public void SetTeamColor( Color aTeamColor )
	{
		m_txtName.color	= aTeamColor;
	}


	protected override void _onAwake()
	{
		base._onAwake();

		_initializeMember();
	}

	void _initializeMember()
	{
		// The end of the first tween group's list drives _cbTweenEnd, which ends the Remark state.
		AcGameUtility.RegistTweenListEndCallback( m_twGroupList.TweenGroupList[0].TweenList, _cbTweenEnd );

		m_stateTableTask					= new LcStateTableTask<EState,EEvent>( EState.Exception, EState.Ignore );

		m_stateTableTask.RegistStateTransition( EState.Setup,
												EEvent.EndSetup,	EState.Wait );
		m_stateTableTask.RegistStateTransition( EState.Wait,
												EEvent.Remark,		EState.Remark,
												EEvent.Rematch,		EState.Ignore,
												EEvent.EndBattle,	EState.Ignore
												);
		m_stateTableTask.RegistStateTransition( EState.Remark,
												EEvent.Remark,		EState.Remark,
												EEvent.EndRemark,	EState.Wait,
												EEvent.Rematch,		EState.Wait,
												EEvent.EndBattle,	EState.Wait
												);

		m_stateTableTask.RegistStateTask( EState.Setup, () =>
		{
			m_twTarget.Initialize( false );
			m_twGroupList.Initialize();

			m_twTarget.SetIsTargetActive( false );

			m_stateTableTask.TransitionState( EEvent.EndSetup );
		});
		m_stateTableTask.RegistStateTask( EState.Wait, () =>
		{
			m_twTarget.Initialize( false );
			m_twGroupList.Initialize();

			m_twTarget.SetIsTargetActive( false );
		});

		m_stateTableTask.RegistStateTask( EState.Remark, () =>
		{
			m_twGroupList.Initialize();
			m_twGroupList.Play( 1, true );

			m_twTarget.SetIsTargetActive( true );
		});

		m_stateTableTask.SetInitialState( EState.Setup );
	}

	void _cbTweenEnd()
	{
		EState		state	= m_stateTableTask.GetCurrentState();

		switch( state )
		{
		case EState.Remark:
			{
				m_stateTableTask.TransitionState( EEvent.EndRemark );
			}
			break;
		}
	}
}
