/*
 * Static entry point and colour source for death cut-ins. Play sends the player to the shared base
 * _play with the Dead cut-in type, and each colour getter returns white when no instance is valid.
 */
using UnityEngine;

public class AcBattleGuiCutInDeathManager : AcBattleGuiCutInManagerBase<AcBattleGuiCutInDeathManager>
{
	[SerializeField] private Color m_colOutlineBlue;
	[SerializeField] private Color m_colNameWindowBlue;
	[SerializeField] private Color m_colOutlineRed;
	[SerializeField] private Color m_colNameWindowRed;

	public static void Play(AcBattlePlayer aBattlePlayer)
	{
		if( !IsValid ) return;
		
		Instance._play(aBattlePlayer, HeroCutInType.Dead, null);
	}

	public static Color GetColorOutline(AcBattlePlayer aBattlePlayer)
	{
		if( !IsValid ) return Color.white;
		// Group 1 selects the blue colours; any other group id selects red.
		return aBattlePlayer.GroupId == 1 ?
				Instance.m_colOutlineBlue :
				Instance.m_colOutlineRed;
	}

	public static Color GetColorNameWindow(AcBattlePlayer aBattlePlayer)
	{
		if( !IsValid ) return Color.white;
		return aBattlePlayer.GroupId == 1 ?
				Instance.m_colNameWindowBlue :
				Instance.m_colNameWindowRed;
	}
}
