/*
 * Singleton that assigns damage-direction indicators once the battle is running and fires the one
 * that matches an attacker. Setup in Update waits for the enemy list. In replay or spectate it
 * passes nulls to every indicator; otherwise indicator i targets the i-th opponent. EmitDamage
 * finds the attacker by user id and plays only the first indicator whose target hero matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class AcBattleGuiDamageDirectionManager : Singleton<AcBattleGuiDamageDirectionManager>
{
	private enum ESetupState
	{
		Setupping,
		
		Complete,
	}

	[SerializeField] private AcBattleGuiDamageDirection[] m_damageDirList;
	[SerializeField] private Camera m_mainCamera;
	
	private ESetupState m_setupState;

	public static void EmitDamage(int aAttackerId)
	{
		if( !IsValid ) return;
		
		Instance._emitDamage(aAttackerId);
	}

	protected override void Awake()
	{
		base.Awake();

		m_setupState = ESetupState.Setupping;
	}
	
	void Update()
	{
		if( m_setupState != ESetupState.Setupping ) return;
		
		if( !AcBattleUtility.IsBattleRunning() ) return;
		
		List<AcBattlePlayer> opponentList = AcBattlePlayerManager.GetEnemyTeamBattlePlayerArray();
		if( opponentList == null ) return;
		
		if( AcBattleController.IsReplayOrSpectate() )
		{
			for(int i=0; i<m_damageDirList.Length; i++ )
			{
				// RegistTargetPlayer returns early on null arguments, so these indicators keep
				// whatever target they already had, which is none after Awake.
				m_damageDirList[i].RegistTargetPlayer(null, null);
			}
		}
		else
		{
			for(int i=0; i<m_damageDirList.Length; i++ )
			{
				if( opponentList.Count <= i )
				{
					m_damageDirList[i].RegistTargetPlayer(null, null);
				}
				else
				{
					m_damageDirList[i].RegistTargetPlayer(opponentList[i], m_mainCamera);
				}
			}
			
		}
		m_setupState = ESetupState.Complete;
	}

	private void _emitDamage(int aAttackerId)
	{
		AcBattlePlayer attacker = AcBattlePlayerManager.GetBattlePlayerByUserId(aAttackerId);
		if( attacker == null ) return;
		
		for(int i=0; i<m_damageDirList.Length; i++ )
		{
			if( m_damageDirList[i].IsTarget(attacker.HeroLink.Id) )
			{
				m_damageDirList[i].EmitDamage();
				return;
			}
		}
	}
}
