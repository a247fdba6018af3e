/*
 * Generic singleton base for the cut-in managers. Start pushes the configured minimum visible time
 * to every non-null cut-in, and _play chooses which of the first two cut-ins plays a request.
 */
using UnityEngine;

public class AcBattleGuiCutInManagerBase<T> : Singleton<T> where T : MonoBehaviour
{
	[SerializeField] protected AcBattleGuiCutInBase[] m_cutinList;
	[SerializeField] protected float m_minVisibleTime = 1.0f;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	protected override void Awake()
	{
		base.Awake();
	}
	protected virtual void Start()
	{
		if( !LcUtility.IsNullOrEmptyArray(m_cutinList) )
		{
			for(int loopCnt=0;loopCnt < m_cutinList.Length; loopCnt++){
				if(m_cutinList[loopCnt] == null){
					continue;
				}
				m_cutinList[loopCnt].SetMinVisibleTime(m_minVisibleTime);
			}
		}
	}
	
	protected int _getTeamIndex(EGroupId aGroupId)
	{
		switch( aGroupId )
		{
		// Blue maps to 0 and Red to 1; any other group falls through to 0.
		case EGroupId.Blue:		return 0;
		case EGroupId.Red:		return 1;
		}
		
		return 0;
	}
	
	protected void _play(AcBattlePlayer aBattlePlayer, HeroCutInType aType, object aUserData)
	{
		if( aBattlePlayer == null ) return;
		
		int index = 0;
		// In replay or spectate, group 1 goes to index 0 and every other group to index 1.
		// Otherwise friends use 0 and opponents 1, so m_cutinList needs at least two entries.
		if(AcBattleController.IsReplayOrSpectate()){
			index = (aBattlePlayer.GroupId == 1 ? 0: 1);
		}	else {
			index = (aBattlePlayer.IsFriend() ? 0 : 1);
		}

		m_cutinList[index].Play(aBattlePlayer, aType, aUserData);
	}
}
