/*
 * Watches each stage land's owning group during a battle and records the game time of each change.
 * When a land passes to a team, it plays a capture voice. A state table drives the work: WaitSetup
 * waits until the stage is ready and builds one record per land, and Running compares each
 * record's group every frame. A rematch clears the records and returns to WaitSetup. After the
 * battle, callers can get the lands ordered by team and by capture time.
 */
using UnityEngine;
using System.Collections.Generic;

public class AcBattleGuiStageBaseObserver : Singleton<AcBattleGuiStageBaseObserver>
{
	// 内部専用class.
	private class AcBattleGuiStageLandInfo : LcDisposable
	{
		public AcStageLand StageLandLink;
		public int LastGroupId;
		public float LastGroupIdUpdateTime;

		public AcBattleGuiStageLandInfo( AcStageLand aStageLandLink )
		{
			StageLandLink = aStageLandLink;
			LastGroupId = StageLandLink.GroupId;
			// MaxValue marks a land that has never changed hands, so it sorts after every land
			// that was captured.
			LastGroupIdUpdateTime = float.MaxValue;
		}

		protected override void _onDisposeManaged()
		{
			StageLandLink = null;

			base._onDisposeManaged();
		}

		public bool IsChangeGroupId()
		{
			return ( LastGroupId != StageLandLink.GroupId );
		}

		/// <summary>
		/// Must be called once a change is seen, or IsChangeGroupId keeps reporting the same change
		/// every frame.
		/// </summary>
		public void ChangedGroupId( float aTime )
		{
			LastGroupId = StageLandLink.GroupId;
			LastGroupIdUpdateTime = aTime;
		}
	}

	private LcStateTableTask< EState, EEvent> m_stateTableTask;
	private List<AcBattleGuiStageLandInfo> m_baseInfoList;

	// 静的メソッド類
	public static bool Rematch()
	{
		if( !IsValid )
		{
			return false;
		}
		return Instance._rematch();
	}

	public static List< AcStageLand > GetStageLandListResultSorted()
	{
		if ( !IsValid )
		{
			return null;
		}
		return Instance._getStageLandListResultSorted();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		_clearStageBaseInfo();
		m_stateTableTask.Dispose();
	}

	protected override void Awake()
	{
		base.Awake();

		_initializeMember();
	}

	private void _initializeMember()
	{
		m_baseInfoList = new List<AcBattleGuiStageLandInfo>();

        // The two states passed here are not real phases; Ignore is also the target of ToRunning
        // while already Running.
        m_stateTableTask = new LcStateTableTask<EState, EEvent>(EState.Exception, EState.Ignore);

		//----------------------------------------
		// state setup.
		//----------------------------------------
		m_stateTableTask.RegistStateTransition( EState.WaitSetup,
				EEvent.ToRunning, EState.Running,
				EEvent.Rematch, EState.WaitSetup );
		// Rematch from either state returns to WaitSetup, whose enter function clears the records.
		m_stateTableTask.RegistStateTransition( EState.Running,
				EEvent.ToRunning, EState.Ignore,
				EEvent.Rematch, EState.WaitSetup );

		//----------------------------------------
		// state function setup.
		//----------------------------------------
		m_stateTableTask.RegistStateTask( EState.WaitSetup,
			() => // enter-func.
			{
				_clearStageBaseInfo();
			},
			null,
			( aDt) => // update-func.
			{
				if ( !AcBattleController.IsReadyStage() )
				{
					return;
				}
				// This runs each frame until the stage is ready; then it builds the records in one
				// pass and moves to Running, so the build does not repeat.
				List< AcStageLand > allLandList = AcBattleController.GetAllLandPoint();
				if( !LcUtility.IsNullOrEmptyList( allLandList  ) )
				{
					for( int i = 0; i < allLandList.Count; i++ )
					{
						m_baseInfoList.Add( new AcBattleGuiStageLandInfo( allLandList[ i ] ) );
					}
				}
				m_stateTableTask.TransitionState( EEvent.ToRunning );
			},
			null );

		// State::Running
		m_stateTableTask.RegistStateTask( EState.Running,
			null,
			null,
			( aDt ) => // update-func
			{
				// A land that changes twice between frames is seen as a single change to its
				// latest group.
				for ( int i = 0; i < m_baseInfoList.Count; i++ )
				{
					AcBattleGuiStageLandInfo stageLandInfo = m_baseInfoList[ i ];
					if ( stageLandInfo.IsChangeGroupId() )
					{
						// グループIDが変更した時の更新時間を取得.
						stageLandInfo.ChangedGroupId( AcBattleController.GameTimer );
						_playLandCaptureVoice( stageLandInfo );
					}
				}
			},
			null );

		m_stateTableTask.SetInitialState( EState.WaitSetup );
	}

	private void Update()
	{
		m_stateTableTask.Update( AcTimer.GetTimer( TIMER.GAME).deltaTime );
	}

	private bool _rematch()
	{
		// Clearing here empties the records whether or not the transition re-runs the WaitSetup
		// enter function.
		_clearStageBaseInfo();
		m_stateTableTask.TransitionState( EEvent.Rematch );
		return true;
	}

	private void _clearStageBaseInfo()
	{
		if( LcUtility.IsNullOrEmptyList( m_baseInfoList ) )
		{
			return;
		}

		for ( int i = 0; i < m_baseInfoList.Count; i++ )
		{
			m_baseInfoList[ i ].Dispose();
		}
		m_baseInfoList.Clear();
	}

	/// <summary>
	/// ゲーム開始から所有拠点を変更した時間が古い順にソートした拠点情報のコンポーネントを取得する.
	/// </summary>
	/// <returns>拠点情報</returns>
	private List< AcStageLand > _getStageLandListResultSorted()
	{
		List< AcBattleGuiStageLandInfo > moreList = new List< AcBattleGuiStageLandInfo >();		// 青組の拠点のリスト.
		List< AcBattleGuiStageLandInfo > otherList = new List< AcBattleGuiStageLandInfo >();	// 赤組と中立の拠点のリスト.
		List< AcBattleGuiStageLandInfo > moreAddList = new List< AcBattleGuiStageLandInfo >();	// 追加する拠点のリスト.

		// 組ごとに拠点を振り分ける.
		for ( int i = 0; i < m_baseInfoList.Count; i++ )
		{
			AcBattleGuiStageLandInfo Info = m_baseInfoList[ i ];
			if ( Info.LastGroupId == 1 )
			{
				// 青組.
				moreList.Add( Info );
			}
			else if ( Info.LastGroupId == 2 )
			{
				// 赤組.
				otherList.Add( Info );
			}
			else if ( Info.LastGroupId == 11 )
			{
				// 中立.
				otherList.Add( Info );
			}
		}

		_sortTime( ref moreList );
		_sortTime( ref otherList );

		List< AcStageLand > RetList = new List< AcStageLand >();
		_addStageLand( ref RetList, moreList );
		_addStageLand( ref RetList, moreAddList );
		_addStageLand( ref RetList, otherList );

		return RetList;
	}

	/// <summary>
	/// Exchange sort in place, ascending by the time of the last group change.
	/// </summary>
	private void _sortTime( ref List< AcBattleGuiStageLandInfo > aList )
	{
		if ( aList.Count <= 0 )
		{
			return;
        }

		AcBattleGuiStageLandInfo temp = null;
		for ( int i = 0; i < aList.Count - 1; i++ )
		{
			for ( int j = i + 1; j < aList.Count; j++ )
			{
				if( aList[ i ].LastGroupIdUpdateTime > aList[ j ].LastGroupIdUpdateTime )
				{
					temp = aList[ i ];
					aList[ i ] = aList[ j ];
					aList[ j ] = temp;
				}
			}
		}
	}

	private void _addStageLand( ref List< AcStageLand > aRetList, List< AcBattleGuiStageLandInfo > aAddList )
	{
		if ( aAddList.Count <= 0 )
		{
			return;
		}

		for ( int i = 0; i < aAddList.Count; i++ )
		{
			aRetList.Add(  aAddList[ i ].StageLandLink );
		}
	}

	/// <summary>
	/// Neutral captures and a missing owner player produce no voice. During replay or spectating,
	/// only groups 1 and 2 have voices.
	/// </summary>
	private void _playLandCaptureVoice( AcBattleGuiStageBaseObserver.AcBattleGuiStageLandInfo aStageLandInfo )
	{
		// 移行した拠点が中立なら何もしない.
		if ( aStageLandInfo.StageLandLink.GroupId == 11 )
		{
			return;
		}

		if ( AcBattlePlayerManager.GetBattlePlayerOwner() == null )
		{
			return;
		}

		//	拠点番号を取得.
		int baseCount = AcBattleUtility.GetLandIndexId( aStageLandInfo.StageLandLink );

		// 取得した人が自分の組み.
		bool myGetList = ( aStageLandInfo.StageLandLink.GroupId == AcBattlePlayerManager.GetBattlePlayerOwnerGroupId() );

		// 拠点確保が増えたら音声.
		EAudioVoice BaseVoice = EAudioVoice.None;
		if ( AcBattleController.IsReplayOrSpectate() )
		{
			if ( aStageLandInfo.StageLandLink.GroupId == 1 )
			{
				// リプレイは拠点を取った陣営のボイスを再生する.
				BaseVoice = EAudioVoice.vo_sys_replay_blue_base00;
			}
			else if ( aStageLandInfo.StageLandLink.GroupId == 2 )
			{
				BaseVoice = EAudioVoice.vo_sys_replay_red_base00;
			}
		}
		else
		{
			// In live play the land index 1 to 5 picks the voice, with separate enemy and ally
			// variants; other indexes leave the voice at None.
			switch ( baseCount )
			{
				case 1:	// 拠点１.
					BaseVoice = ( myGetList == false )
						? EAudioVoice.vo_sys_guide_base00 	// 相手の拠点１を押さえる.
						: EAudioVoice.vo_sys_guide_base10;	// 味方が拠点１を押さえる.
					break;
				case 2:	// 拠点２.
					BaseVoice = ( myGetList == false )
						? EAudioVoice.vo_sys_guide_base01	// 相手の拠点２を押さえる.
						: EAudioVoice.vo_sys_guide_base11;	// 味方が拠点２を押さえる.
					break;
				case 3:	// 拠点３.
					BaseVoice = ( myGetList == false )
						? EAudioVoice.vo_sys_guide_base02	// 相手の拠点３を押さえる.
						: EAudioVoice.vo_sys_guide_base12;	// 味方が拠点３を押さえる.
					break;
				case 4:	// 拠点４.
					BaseVoice = ( myGetList == false )
						? EAudioVoice.vo_sys_guide_base03	// 相手の拠点４を押さえる.
						: EAudioVoice.vo_sys_guide_base13;	// 味方が拠点４を押さえる.
					break;
				case 5:	// 拠点５.
					BaseVoice = ( myGetList == false )
						? EAudioVoice.vo_sys_guide_base04	// 相手の拠点５を押さえる.
						: EAudioVoice.vo_sys_guide_base14;	// 味方が拠点５を押さえる.
					break;
			}
		}
		if ( BaseVoice == EAudioVoice.None )
		{
			return;
		}

		// The voice is passed to the audio manager by its enum member name.
		AcAudioManager.PlaySystemVoice( BaseVoice.ToString() );
	}

	private enum EState
	{
		WaitSetup,
		Running,
		Ignore,
		Exception,
	}

	private enum EEvent
	{
		ToRunning,
		Rematch
	}
}
