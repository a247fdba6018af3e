/*
 * Owns a fixed pool of five chat message displays and turns chat events into on-screen remarks.
 * Local calls and network chat callbacks both go through Remark. It parses the text as a chat id,
 * looks up the master record, applies type-specific filtering or rewriting, and hands the result
 * to the next pooled message at a jittered vertical position. A state table waits in Setup until
 * the owning player exists, tints every message with that player's team color, then runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class AcBattleGuiNicoChatMessageManager : Singleton<AcBattleGuiNicoChatMessageManager>
{
	private enum EState
	{
		Exception,

		Setup,
		Running,

		Ignore,
	}

	private enum EEvent
	{
		EndSetup,

		Rematch,

		EndBattle,
	}

	[SerializeField] GameObject		m_pfbChatMessage;

	[SerializeField] float	m_posOffsetYRandom		= 50.000f;
	[SerializeField] float[] m_posOffsetYCenterList;

	LcStateTableTask<EState,EEvent> m_stateTableTask;

	List<AcBattleGuiNicoChatMessage>	m_msgList;
	int									m_msgIndex;
	const int							MAX_MESSAGE_COUNT			= 5;

	int									m_offsetPosIndex;
	/// <summary>
	/// Only y is ever written, so x and z stay zero for every position returned by _getRandomPos.
	/// </summary>
	Vector3								m_randomPos					= Vector3.zero;

	public static bool Rematch()
	{
		// Each static entry point returns false when no manager instance is valid, so callers can
		// tell the event or remark was not handled.
		if( Singleton<AcBattleGuiNicoChatMessageManager>.IsValid == false )
		{
			return false;
		}

		Singleton<AcBattleGuiNicoChatMessageManager>.Instance.m_stateTableTask.TransitionState( EEvent.Rematch );
		return true;
	}

	public static bool EndBattle()
	{
		if( Singleton<AcBattleGuiNicoChatMessageManager>.IsValid == false )
		{
			return false;
		}

		Singleton<AcBattleGuiNicoChatMessageManager>.Instance.m_stateTableTask.TransitionState( EEvent.EndBattle );
		return true;
	}


	public static bool Remark( string aText, bool aIsOwner, int aUserId, string aExMsg = null )
	{
		if( Singleton<AcBattleGuiNicoChatMessageManager>.IsValid == false )
		{
			return false;
		}

		return Singleton<AcBattleGuiNicoChatMessageManager>.Instance._remark( aText, aIsOwner, aUserId, aExMsg );
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();

		for( int i = 0; i < m_msgList.Count; ++i )
		{
			AcBattleGuiNicoChatMessage	comp	= m_msgList[i];
			m_msgList.RemoveAt( i );
			if( comp != null )
			{
				LcUtility.DestroyGameObject( comp.gameObject );
			}
		}
		m_msgList.Clear();

		m_stateTableTask.Dispose();

		AcNetworkController.MltChatCallback -= _cbMltChat;
	}

	protected override void Awake()
	{
		base.Awake();

		_initializeMember();

		// Subscribed after the pool and state table exist; OnDestroy unsubscribes.
		AcNetworkController.MltChatCallback += _cbMltChat;
	}

	void _initializeMember()
	{
		m_msgIndex	= 0;

		m_msgList	= new List<AcBattleGuiNicoChatMessage>();
		for( int i = 0; i < MAX_MESSAGE_COUNT; ++i )
		{
			GameObject	obj		= Instantiate<GameObject>( m_pfbChatMessage );
			AcBattleGuiNicoChatMessage	comp	= obj.GetComponent<AcBattleGuiNicoChatMessage>();

			obj.name	= "Tweet_" + i;

			m_msgList.Add( comp );
			obj.transform.SetParent( this.transform, false );
		}

		m_stateTableTask					= new LcStateTableTask<EState,EEvent>( EState.Exception, EState.Ignore );

		m_stateTableTask.RegistStateTransition( EState.Setup,
												EEvent.EndSetup,	EState.Running,
												EEvent.Rematch,		EState.Exception,
												EEvent.EndBattle,	EState.Exception
												);
		m_stateTableTask.RegistStateTransition( EState.Running,
												EEvent.EndSetup,	EState.Exception,
												EEvent.Rematch,		EState.Ignore,
												EEvent.EndBattle,	EState.Ignore
												);

		// This callback takes a delta time, and Update feeds the table the game timer's delta.
		// While in Setup it waits for the owner player, then colors all pooled messages and moves
		// to Running.
		m_stateTableTask.RegistStateTask( EState.Setup, null, null, ( aDt ) =>
		{
			if( AcBattlePlayerManager.IsBattlePlayerOwnerSetted() == true )
			{
				Color	col	= AcBattlePlayerManager.GetBattlePlayerOwnerTeamColor();

				for( int i = 0; i < m_msgList.Count; ++i )
				{
					m_msgList[i].SetTeamColor( col );
				}

				m_stateTableTask.TransitionState( EEvent.EndSetup );
			}
		});

		m_stateTableTask.RegistStateTask( EState.Running, null, null, null, null );
	}

	void Start()
	{
		m_stateTableTask.SetInitialState( EState.Setup );
	}

	void Update()
	{
		m_stateTableTask.Update( AcTimer.GetTimer(TIMER.GAME).deltaTime );
	}

	bool _remark( string aText, bool aIsOwner, int aUserId, string aExMsg )
	{
		if( string.IsNullOrEmpty( aText ) )
		{
			return false;
		}

		int	chatId;
		// Chat text carries a numeric message id, not free text. Non-numeric text, or an id with
		// no master record, is rejected.
		bool	isSuccess	= int.TryParse( aText, out chatId );
		if( isSuccess == false )
		{
			return false;
		}

		AcMasterDataExItemMessageRecord rec = AcMasterDataExItemMessage.GetRecordById( chatId );
		if( rec == null )
		{
			return false;
		}
		aText	= rec.message();

		string		userName	= AcBattlePlayerManager.GetUserNameByUserId( aUserId );
		EGroupId	groupId		= AcBattlePlayerManager.GetGroupIdByUserId( aUserId );

		switch( rec.type )
		{
		//	協力プレイ時、味方以外のチャット表示しない.
		case 20:
			{
				// Type 20 hides chat from players outside our team, unless the user id is invalid
				// or the battle is a replay or spectate view.
				if( AcGameDefine.IsInvalidId( aUserId ) == false && 
					AcBattleController.IsReplayOrSpectate() == false &&
					AcBattlePlayerManager.IsOurTeamByUserId( aUserId ) == false )
				{
					return false;
				}
			}
			break;
		//	逆転チャットの時は以下を変更する
		case 30:
			{
				 int fromId = 0;

				//	逆転チャット元のユーザ
				if( string.IsNullOrEmpty( aExMsg ) == true )
				{
					return false;
				}
				isSuccess	= int.TryParse( aExMsg, out fromId );
				if( isSuccess == false )
				{
					return false;
				}

				// The line is shown as a system message with group Free, and the source user's
				// name goes in front of the record text.
				userName	= "[SYSTEM]";
				groupId		= EGroupId.Free;

				string	username	= AcBattlePlayerManager.GetUserNameByUserId( fromId );
				aText	= StringBufferTemporary.Sbt.i + username + rec.message();
			}
			break;
		}

		// The slot index advances before use and is kept within 0 to 4. Starting from 0, the first
		// remark lands in slot 1.
		m_msgIndex	= LcUtility.LimitLoopIndex( 0, MAX_MESSAGE_COUNT - 1, m_msgIndex + 1 );

		AcBattleGuiNicoChatMessage	comp	= m_msgList[m_msgIndex];

		comp.SetCommentPos( _getRandomPos() );
		comp.Remark( aText, chatId, aIsOwner, userName, groupId, aExMsg );

		return true;
	}

	Vector3 _getRandomPos()
	{
		m_offsetPosIndex	= LcUtility.LimitLoopIndex( 0, (m_posOffsetYCenterList.Length-1), (m_offsetPosIndex+1) );
		// Example: with a center entry of 100 and the default range of 50, y falls between 50 and
		// 150. Each call moves to the next center entry, kept within the list bounds.
		m_randomPos.y		= m_posOffsetYCenterList[m_offsetPosIndex] + Random.Range( -m_posOffsetYRandom, m_posOffsetYRandom );
		return m_randomPos;
	}

	void _cbMltChat( int aUserId, message.MltChat aData )
	{
		// Received chat is passed with aIsOwner false, so the message is shown but not sent back
		// to the network.
		Remark( aData.chat, false, aUserId, aData.ex_msg );
	}
}
