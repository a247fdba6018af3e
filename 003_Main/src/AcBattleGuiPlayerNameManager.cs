/*
 * Singleton that creates, tracks and destroys one AcBattleGuiPlayerName per battle player. Each
 * static entry point checks Singleton IsValid and forwards to the instance, so without a manager
 * it does nothing or returns false or null. Registration instantiates the prefab, hands the
 * inspector's scale, offset and camera settings to SetupBattlePlayer, parents the plate under the
 * manager, gives it a sort index, and registers it with AcBattleGuiNameSorter. The broadcast
 * methods loop over the list to refresh names, start visibility, show or hide plates, and act on
 * the owner's plate.
 */
using System.Collections.Generic;
using UnityEngine;

public class AcBattleGuiPlayerNameManager : Singleton<AcBattleGuiPlayerNameManager>
{
	//==============================================================
	[SerializeField] private GameObject m_pfbPlayerName;
	/// <summary>
	/// At these defaults, a plate keeps full size within 20 units and then scales as 20/distance,
	/// reaching 0.4 at 50 units, where it is hidden. The 0.3 floor would only apply beyond about
	/// 66.7 units.
	/// </summary>
	[SerializeField] private float m_nameMinScale = 0.3f;
	[SerializeField] private float m_nameScalingThreshold = 20.0f;
	[SerializeField] private float m_invisibleAll = 50.0f;
	[SerializeField] private Vector3 m_posOffsetPlayer = new Vector3( 0.0f, 1.8f, 0.0f );
	[SerializeField] private Vector3 m_posOffsetOverhead = Vector3.zero;
	[SerializeField] private Vector3 m_scaleOverhead = new Vector3( 0.5f, 0.5f, 0.5f );
	[SerializeField] private Camera m_gameCamera;
	/// <summary>
	/// Kept in registration order. The count at registration time sets each plate's sort index.
	/// </summary>
	private List<AcBattleGuiPlayerName> m_guiPlayerNameList;

	private const float INTERVAL_UPDATE_SORT = 2.0f;

	public AcBattleGuiPlayerNameManager()
	{
	}
	/// <summary>
	/// Destroys every plate and empties the list. Returns false only when no manager exists.
	/// </summary>
	public static bool EndBattle()
	{
		if( Singleton<AcBattleGuiPlayerNameManager>.IsValid == false ){
			return false;
		}
		Singleton<AcBattleGuiPlayerNameManager>.Instance._Clear();
		return true;
	}
	public static bool RegistBattlePlayer(	AcBattlePlayer aBattlePlayer,int aOwnerGroupId, int aOwnerCardTotalLevel)
	{
		if( Singleton<AcBattleGuiPlayerNameManager>.IsValid == false ){
			return false;
		}
		return	Singleton<AcBattleGuiPlayerNameManager>.Instance._registBattlePlayer( aBattlePlayer,aOwnerGroupId, aOwnerCardTotalLevel);
	}
	public static void UnregistBattlePlayer( AcBattlePlayer aBattlePlayer )
	{
		if( Singleton<AcBattleGuiPlayerNameManager>.IsValid == false ){
			return;
		}
		Singleton<AcBattleGuiPlayerNameManager>.Instance._unregistBattlePlayer( aBattlePlayer );
	}
	public static RectTransform GetAttributeIconTransform( int aHeroId )
	{
		if( Singleton<AcBattleGuiPlayerNameManager>.IsValid == false ){
			return	null;
		}
		return	Singleton<AcBattleGuiPlayerNameManager>.Instance._getAttributeIconTransform( aHeroId );
	}
	public static void Show()
	{
		if( Singleton<AcBattleGuiPlayerNameManager>.IsValid == false ){
			return;
		}
		Singleton<AcBattleGuiPlayerNameManager>.Instance._setIsShow( true );
	}
	public static void Hide()
	{
		if( Singleton<AcBattleGuiPlayerNameManager>.IsValid == false ){
			return;
		}
		Singleton<AcBattleGuiPlayerNameManager>.Instance._setIsShow( false );
	}
	public static void SetIsShow( bool aIsShow )
	{
		if( Singleton<AcBattleGuiPlayerNameManager>.IsValid == false ){
			return;
		}
		Singleton<AcBattleGuiPlayerNameManager>.Instance._setIsShow( aIsShow );
	}
	
	public static void RefreshName()
	{
		if( Singleton<AcBattleGuiPlayerNameManager>.IsValid == false ){
			return;
		}
		// Accesses the instance's list directly, so it relies on Awake having created it.
		for( int i = 0; i < Singleton<AcBattleGuiPlayerNameManager>.Instance.m_guiPlayerNameList.Count; ++i ){
			Singleton<AcBattleGuiPlayerNameManager>.Instance.m_guiPlayerNameList[ i ].RefreshName();
		}
	}
	
	public static void StartVisible()
	{
		if( Singleton<AcBattleGuiPlayerNameManager>.IsValid == false ){
			return;
		}
		for( int i = 0; i < Singleton<AcBattleGuiPlayerNameManager>.Instance.m_guiPlayerNameList.Count; ++i ){
			Singleton<AcBattleGuiPlayerNameManager>.Instance.m_guiPlayerNameList[ i ].StartVisible();
		}
	}
	
	public static Transform GetAttributeIconTransformOwner()
	{
		if( Singleton<AcBattleGuiPlayerNameManager>.IsValid == false ){
			return null;
		}
		for( int i = 0; i < Singleton<AcBattleGuiPlayerNameManager>.Instance.m_guiPlayerNameList.Count; ++i ){
			if( Singleton<AcBattleGuiPlayerNameManager>.Instance.m_guiPlayerNameList[ i ].IsOwner() ){
				return	Singleton<AcBattleGuiPlayerNameManager>.Instance.m_guiPlayerNameList[ i ].GetAttributeIconTransform();
			}
		}
		return	null;
	}
	
	/// <summary>
	/// Acts only on the first owner plate found.
	/// </summary>
	public static void ClearLastEquipCardSlotNoOwner()
	{
		if( Singleton<AcBattleGuiPlayerNameManager>.IsValid == false ){
			return;
		}
		for( int i = 0; i < Singleton<AcBattleGuiPlayerNameManager>.Instance.m_guiPlayerNameList.Count; ++i ){
			if( Singleton<AcBattleGuiPlayerNameManager>.Instance.m_guiPlayerNameList[ i ].IsOwner() ){
				Singleton<AcBattleGuiPlayerNameManager>.Instance.m_guiPlayerNameList[ i ].ClearLastEquipCardSlotNo();
				break;
			}
		}
	}
	
	//==============================================================
	protected override void OnDestroy()
	{
		_Clear();
		
		base.OnDestroy();
	}
	
	/// <summary>
	/// Walks backward so that RemoveAt never shifts an entry not yet visited. Unity's Destroy
	/// removes the objects at the end of the frame.
	/// </summary>
	private void _Clear()
	{
		if( m_guiPlayerNameList != null ){
			for( int i = m_guiPlayerNameList.Count - 1; 0 <= i; i-- ){
				AcBattleGuiPlayerName tmp =  m_guiPlayerNameList[ i ];
				Destroy( tmp.gameObject );
				m_guiPlayerNameList.RemoveAt( i );
			}
			m_guiPlayerNameList.Clear();
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		// Every method that loops over m_guiPlayerNameList relies on this list existing.
		m_guiPlayerNameList = new List<AcBattleGuiPlayerName>();
	}

private bool	_registBattlePlayer( AcBattlePlayer aBattlePlayer, int aOwnerGroupId, int aOwnerCardTotalLevel )
{
	if( aBattlePlayer == null ){
		return	false;
	}
	
	GameObject	go = GameObject.Instantiate( m_pfbPlayerName )as GameObject;
	if( go == null ){
		return	false;
	}
	// Appends the player Id so each instance has a distinct name in the hierarchy.
	go.name = go.name + aBattlePlayer.Id;
	AcBattleGuiPlayerName	battlePlayer = go.GetComponent<AcBattleGuiPlayerName>();
	if( battlePlayer == null ){
		Destroy( go );
		return	false;
	}
	// On failure the new object is destroyed, so no plate is left without a list entry.
	if( battlePlayer.SetupBattlePlayer( aBattlePlayer,
										aOwnerGroupId, aOwnerCardTotalLevel,
										m_nameMinScale, m_nameScalingThreshold,
										m_invisibleAll,
										m_posOffsetPlayer,
										m_posOffsetOverhead, m_scaleOverhead,
										m_gameCamera ) == false ){
		Destroy( go );
		return	false;
	}
	// Passing false keeps the prefab's local layout under the manager instead of its world
	// position.
	go.transform.SetParent( this.transform, false );
	// The first plate gets index 1, the next 2, and so on.
	battlePlayer.SetSortIndex( m_guiPlayerNameList.Count + 1 );
	m_guiPlayerNameList.Add( battlePlayer );
	
	AcBattleGuiNameSorter.RegistSortObject( battlePlayer );
	
	return	true;
}

private void _unregistBattlePlayer( AcBattlePlayer aBattlePlayer )
{
	if( m_guiPlayerNameList == null ){
		return;
	}
	
	// Removes every entry bound to this player, so later broadcasts skip it. The GameObject is not
	// destroyed here.
	m_guiPlayerNameList.RemoveAll( delegate( AcBattleGuiPlayerName i ){
		return	( i.m_battlePlayerLink == aBattlePlayer );
	});
}

/// <summary>
/// Returns the icon of the first plate whose hero Id matches, or null.
/// </summary>
private RectTransform _getAttributeIconTransform( int aHeroId )
{
	for( int i = 0; i < m_guiPlayerNameList.Count; i++ ){
		if( m_guiPlayerNameList[ i ].IsTargetHero( aHeroId ) == false ){
			continue;
		}
		return	m_guiPlayerNameList[ i ].GetAttributeIconRectTransform();
	}
	
	return	null;
}

/// <summary>
/// Calls Show or Hide on every plate. Each plate ignores a call that matches its current state.
/// </summary>
private void _setIsShow( bool aIsShow )
{
	if( aIsShow == true ){
		for( int i = 0; i < m_guiPlayerNameList.Count;i++ ){
			m_guiPlayerNameList[ i ].Show();
		}
	}else{
		for( int i = 0; i < m_guiPlayerNameList.Count;i++ ){
			m_guiPlayerNameList[ i ].Hide();
		}
	}
}
}
