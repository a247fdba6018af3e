/*
 * Detects stage-land captures by polling and plays a cut-in for each one. Once the stage is ready,
 * Update builds one tracking entry per land point, then every frame compares each land's complete
 * group id with the last recorded value. A change plays a cut-in for the last capturing hero's
 * player, passes the land as user data and records the new group.
 */
using System.Collections.Generic;
using UnityEngine;

public class AcBattleGuiCutInManagerStageLandCapture : AcBattleGuiCutInManagerBase<AcBattleGuiCutInManagerStageLandCapture>
{
	private class CStagelandInfo
	{
		public AcStageLand StageLandLink;
		public EGroupId LastGroupId;
		
		public void Clear()
		{
			StageLandLink = null;
		}
		
		public void SetStageLand(AcStageLand aStageLand)
		{
			if( aStageLand == null ) return;
			
			StageLandLink = aStageLand;

			UpdateLastGroupId();
		}

		public bool IsCaptured()
		{
			// True whenever the land's complete group id differs from the recorded one;
			// StageLandLink must already be set.
			return !(LastGroupId == (EGroupId)StageLandLink.CompleteGroupId);
		}

		public void UpdateLastGroupId()
		{
			LastGroupId = (EGroupId)StageLandLink.CompleteGroupId;
		}
	}

	[SerializeField] private Color m_colShadowBlue;
	[SerializeField] private Color m_colNameWindowBlue;
	[SerializeField] private Color m_colShadowRed;
	[SerializeField] private Color m_colNameWindowRed;
	
	private List<CStagelandInfo> m_stageLandInfoList;

	public static Color GetColorShadow(AcBattlePlayer aBattlePlayer)
	{
		if( !IsValid ) return Color.white;
		return aBattlePlayer.GroupId == 1 ?
				Instance.m_colShadowBlue :
				Instance.m_colShadowRed;
	}

	public static Color GetColorNameWindow(AcBattlePlayer aBattlePlayer)
	{
		if( !IsValid ) return Color.white;
		return aBattlePlayer.GroupId == 1 ?
				Instance.m_colNameWindowBlue :
				Instance.m_colNameWindowRed;
	}

	protected override void OnDestroy()
	{
		for( int i = 0; i < m_stageLandInfoList.Count; ++i )
		{
			m_stageLandInfoList[i].Clear();
		}
		
		m_stageLandInfoList.Clear();
		
		base.OnDestroy();
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		m_stageLandInfoList = new List<CStagelandInfo>();
	}

	void Update()
	{
		if(!AcBattleController.IsReadyStage()){
			return;
		}
		// Setup is retried each frame until the land list is non-empty, and it does not run again
		// once entries exist.
		if(m_stageLandInfoList.Count <= 0){
			if(!_setupStageLandInfo()){
				return;
			}
		}
		int cnt = m_stageLandInfoList.Count;
		for(int i=0; i<cnt; i++)
		{
			CStagelandInfo stagelandInfo = m_stageLandInfoList[i];
			
			if( stagelandInfo.IsCaptured() )
			{
				// Returning keeps this land's recorded group, so its capture plays on a later
				// frame once a hero is known; lands later in the list also wait.
				if( stagelandInfo.StageLandLink.LastCapturedHeroLink == null )
				{
					return;
				}
				
				_play(stagelandInfo.StageLandLink.LastCapturedHeroLink.BattlePlayer, HeroCutInType.Normal, stagelandInfo.StageLandLink);
				
				// Recording the new group stops the same capture from playing again on the next
				// frame.
				stagelandInfo.UpdateLastGroupId();
			}
		}
	}

	private bool _setupStageLandInfo()
	{
		List<AcStageLand> stageLandList = AcBattleController.GetAllLandPoint();
		if( LcUtility.IsNullOrEmptyList(stageLandList) ) return false;
		
		int cnt = stageLandList.Count;
		for(int i=0; i<cnt; i++)
		{
			CStagelandInfo stagelandInfo = new CStagelandInfo();
			stagelandInfo.SetStageLand(stageLandList[i]);
			m_stageLandInfoList.Add(stagelandInfo);
		}
		
		return true;
	}
}
