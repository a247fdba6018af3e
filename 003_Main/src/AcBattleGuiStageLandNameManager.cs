/*
 * Creates one stage-land label per stage land as a child of this singleton and keeps them in
 * m_guiStageLandNameList. Start waits frame by frame until the stage is ready, skips tutorials,
 * waits for the stage camera, then registers each land the stage manager lists. RegistStageLand
 * registers lands later and ignores a land that already has a label. Each registered label is also
 * registered with AcBattleGuiNameSorter; ClearAllLandNames unregisters, destroys and forgets them.
 * The static entry points do nothing, or return false or null, when no instance exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AcBattleGuiStageLandNameManager
	: Singleton<AcBattleGuiStageLandNameManager>
{
	//=========================================================================
	// パブリック static メソッド
	//=========================================================================

	public static bool
	EndBattle()
	{
		// Returns false when there is no instance, so callers can tell nothing was cleared.
		if( Singleton<AcBattleGuiStageLandNameManager>.IsValid == false )
		{
			return false;
		}
		Singleton<AcBattleGuiStageLandNameManager>.Instance._Clear();

		return true;
	}

	public static void
	SetIsVisible( bool aIsVisible )
	{
		if( Singleton<AcBattleGuiStageLandNameManager>.IsValid == false )
		{
			return;
		}
		Singleton<AcBattleGuiStageLandNameManager>.Instance._setIsVisible( aIsVisible );
	}

	public static void
	SetIsVisibleId( bool aIsVisible , EStageLandId aLandId )
	{
		if( Singleton<AcBattleGuiStageLandNameManager>.IsValid == false )
		{
			return;
		}
		Singleton<AcBattleGuiStageLandNameManager>.Instance._setIsVisibleId( aIsVisible , aLandId );
	}

	public static RectTransform
	GetLandIconRectTransform( EStageLandId aLandId )
	{
		if( Singleton<AcBattleGuiStageLandNameManager>.IsValid == false )
		{
			return null;
		}
		// Returns the content root of the first label whose land has this id, or null when no
		// label matches.
		return Singleton<AcBattleGuiStageLandNameManager>.Instance._getLandIconRectTransform( aLandId );
	}
	
	public static void
	RegistStageLand(AcStageLand aStageLand)
	{
		if (aStageLand == null)
		{
			return;
		}
		if( Singleton<AcBattleGuiStageLandNameManager>.IsValid == false )
		{
			return;
		}

		// Duplicates are found by land reference, not by id.
		for (int i = 0; i < Singleton<AcBattleGuiStageLandNameManager>.Instance.m_guiStageLandNameList.Count; i++)
		{

			if (Singleton<AcBattleGuiStageLandNameManager>.Instance.m_guiStageLandNameList[i].StageLandLink == aStageLand)
			{
				//すでに存在する場合は、登録しない
				return;
			}
		}

		// The stage camera may be null here, in which case the label projects with the battle
		// camera from the start.
		var stageCamera = AcBattleController.StageManager.GetStageCamera();
		Singleton<AcBattleGuiStageLandNameManager>.Instance._registStageLand(aStageLand,stageCamera);
	}

	//=========================================================================
	// @name プライベート メソッド
	//=========================================================================

	protected override void
	OnDestroy()
	{
		// Labels are destroyed together with the manager.
		this._Clear();

		base.OnDestroy();
	}

	private void
	_Clear()
	{
		ClearAllLandNames();
	}

	protected override void
	Awake()
	{
		base.Awake();

		// The list exists only from Awake on; the instance methods rely on it.
		m_guiStageLandNameList	= new List<AcBattleGuiStageLandName>();
	}

	IEnumerator
	Start()
	{
		// yield return 0 waits one frame before the first readiness check.
		yield return 0;
		while( AcBattleController.IsReadyStage() == false )
		{
			yield return 0;
		}

		// No land labels are created in a tutorial battle.
		if (AcBattleController.IsTutorial())
		{
			yield break;
		}

		var stageCamera = AcBattleController.StageManager.GetStageCamera();
		// Polls once per frame until the stage camera exists, since labels project with it first.
		while( stageCamera == null )
		{
			yield return 0;
			stageCamera	= AcBattleController.StageManager.GetStageCamera();
		}


		List<AcStageLand>	stageLandList	= AcBattleController.StageManager.GetLandPointList();
		if( LcUtility.IsNullOrEmptyList( stageLandList ) == true )
		{
			yield break;
		}

		for( int i = 0 ; i < stageLandList.Count ; i ++ )
		{
			_registStageLand( stageLandList[ i ], stageCamera );
		}
	}
	
	bool
	_registStageLand( AcStageLand aStageLand,Camera aStageCamera )
	{
		if( aStageLand == null )
		{
			return false;
		}

		// m_pfbStageLandName must be set, and the prefab must carry AcBattleGuiStageLandName.
		GameObject	go	= Instantiate( m_pfbStageLandName ) as GameObject;
		if( go == null )
		{
			return false;
		}
		// Appending the land Id gives each instance a distinct name.
		go.name	+= aStageLand.Id;

		AcBattleGuiStageLandName	stageLandGui	= go.GetComponent<AcBattleGuiStageLandName>();
		if( stageLandGui == null )
		{
			Destroy( go );
			return false;
		}

		// With worldPositionStays false, the prefab keeps its local layout; this transform becomes
		// the parent the label reads as its reference rect.
		go.transform.SetParent( this.gameObject.transform , false );

		// The sprite index is GetLandIndexId minus 1, so land index ids start at 1; for example,
		// index 1 uses m_spriteList[0].
		if( stageLandGui.SetupStageLand( aStageLand,
		                                 this.m_nameMinScale,
		                                 this.m_nameScalingThreshold,
		                                 this.m_invisibleAll,
		                                 m_spriteList[ AcBattleUtility.GetLandIndexId( aStageLand ) - 1 ],
		                                 this.m_posOffsetPlayer,
		                                 this.m_posOffsetOverhead,
		                                 this.m_scaleOverhead,
		                                 this.m_gameCamera,
		                                 aStageCamera) == false )
		{
			// A label whose setup fails is destroyed and never listed or sorted.
			Destroy( go );
			return false;
		}

		// The label enters the list and the sorter only after setup has succeeded.
		this.m_guiStageLandNameList.Add( stageLandGui );
		AcBattleGuiNameSorter.RegistSortObject( stageLandGui );

		return true;
	}
	
	public void
		ClearAllLandNames()
	{
		if( null != m_guiStageLandNameList)
		{
			for ( int i = 0; i < m_guiStageLandNameList.Count; i++ )
			{
				AcBattleGuiStageLandName stageLandGui = m_guiStageLandNameList[ i ];
				AcBattleGuiNameSorter.UnregisterSortObject (stageLandGui);	//リストに要素がなくなる前にする
				Destroy( stageLandGui.gameObject );
			}
			// Unity destroys the objects at the end of the frame, but they are gone from the list
			// at once.
			m_guiStageLandNameList.Clear();
		}
	}

	void
	_setIsVisible( bool aIsVisible )
	{
		for( int i = 0 ; i < this.m_guiStageLandNameList.Count ; i ++ )
		{
			LcUtility.SetIsGameObjectActive( this.m_guiStageLandNameList[ i ].gameObject , aIsVisible );
		}
	}

	void
	_setIsVisibleId( bool aIsVisible , EStageLandId aLandId )
	{
		// Searches from the end and changes only the last label with this land id.
		for( int i = this.m_guiStageLandNameList.Count - 1 ; i >= 0 ; i -- )
		{
			if( this.m_guiStageLandNameList[ i ].StageLandLink.LandId != (int)aLandId )
			{
				continue;
			}

			LcUtility.SetIsGameObjectActive( this.m_guiStageLandNameList[ i ].gameObject , aIsVisible );
			break;
		}
	}

	RectTransform
	_getLandIconRectTransform( EStageLandId aLandId )
	{
		// Searches from the start, so with repeated ids it finds a different label than
		// _setIsVisibleId.
		for( int i = 0 ; i < this.m_guiStageLandNameList.Count ; i ++ )
		{
			if( this.m_guiStageLandNameList[ i ].StageLandLink.LandId != (int)aLandId )
			{
				continue;
			}
			return this.m_guiStageLandNameList[ i ].ContaintsRootRectTransform;
		}
		return null;
	}

	//=========================================================================
	// @name クラスフィールド
	//=========================================================================

	[SerializeField]
	private float	m_nameMinScale			= 0.3f;
	/// <summary>
	/// Passed to every label as its distance-scale numerator.
	/// </summary>
	[SerializeField]
	private float	m_nameScalingThreshold	= 10.0f;
	/// <summary>
	/// XZ distance from the camera beyond which a label is hidden.
	/// </summary>
	[SerializeField]
	private float	m_invisibleAll			= 50.0f;
	/// <summary>
	/// World-space offset above the land, used outside overhead mode.
	/// </summary>
	[SerializeField]
	private Vector3	m_posOffsetPlayer		= new Vector3( 0.0f , 2.5f , 0.0f );
	[SerializeField]
	private Vector3	m_posOffsetOverhead		= Vector3.zero;
	[SerializeField]
	private Vector3 m_scaleOverhead         = Vector3.one;

	[SerializeField]
	private GameObject			m_pfbStageLandName	= null;

	[SerializeField]
	private Sprite[]			m_spriteList		= null;

	/// <summary>
	/// Passed to every label as the battle camera, so it must be set.
	/// </summary>
	[SerializeField]
	private Camera				m_gameCamera		= null;

	private List<AcBattleGuiStageLandName>
								m_guiStageLandNameList	= null;
}//class AcBattleGuiStageLandNameManager
