/*
 * Manages hero-skill cut-ins. Start runs the base setup and then hides every listed cut-in. Play
 * stops each of them, which clears their queues, before routing the new request through the base
 * _play, so a new skill cut-in replaces any that is showing or waiting.
 */
using UnityEngine;

public class AcBattleGuiCutInHeroSkillManager : AcBattleGuiCutInManagerBase<AcBattleGuiCutInHeroSkillManager>
{
	[SerializeField] private Color m_colThunderBlue;
	[SerializeField] private Color m_colThunderRed;
	
	protected override void Start()
	{
		base.Start();

		for( int i = 0; i < m_cutinList.Length; ++i )
		{
			if( m_cutinList[i] != null )
			{
				m_cutinList[i].gameObject.SetActive(false);
			}
		}
	}
	
	public static Color GetColorThunder(AcBattlePlayer aBattlePlayer)
	{
		if( !IsValid ) return Color.white;
		return aBattlePlayer.GroupId == 1 ?
				Instance.m_colThunderBlue :
				Instance.m_colThunderRed;
	}
	
	public static void Play(AcBattlePlayer aBattlePlayer)
	{
		if( !IsValid ) return;
		
		int cnt = Instance.m_cutinList.Length;
		for(int i=0; i<cnt; i++)
		{
			// The as cast yields null for entries that are not hero-skill cut-ins, and those
			// entries are skipped.
			AcBattleGuiCutInHeroSkill cutinHeroSkill = Instance.m_cutinList[i] as AcBattleGuiCutInHeroSkill;
			
			if( cutinHeroSkill != null )
			{
				cutinHeroSkill.Stop();
			}
		}
		
		Instance._play(aBattlePlayer, HeroCutInType.Normal, null);
	}
}
