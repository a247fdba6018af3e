/*
 * Pools floating damage numbers and emits one per hit, choosing its scale from master-data tables
 * and triggering a screen glitch on the local hero. EmitDamage reaches the singleton, which reuses
 * the first inactive pooled number or creates another. It loads both tables on first use and maps
 * the attack-power ratio to a scale index. Update decays the glitch jitter over unscaled time and
 * turns the effect off when it runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using uTools;

public class AcBattleGuiPlayerDamageManager : Singleton<AcBattleGuiPlayerDamageManager>
{
	[SerializeField] GameObject					m_pfbDamage;
	/// <summary>
	/// Returned by GetDamaveViewDistanceReplay; 0 is returned instead when no manager instance
	/// exists.
	/// </summary>
	[SerializeField] float						m_damageViewDistanceReplay					= 15f;

	[SerializeField] int						m_InitCacheObjectNum						= 5;

	[SerializeField] Color						m_colHeal;
	[SerializeField] Color						m_colDamage;

	List<AcBattleGuiPlayerDamage>				m_CachedDamageObjects						= new List<AcBattleGuiPlayerDamage>();
	Camera										m_uiCameraLink;

	float				m_glitchPower;
	float[]				m_hitstopRateTable;
	float[]				m_damageGuiScaleTable;

	public static bool EmitDamage( Transform aTf, int aDamage, float aCalcedAttackPower, float aBaseAttackPower, bool aIsWeak, bool aIsOwner, bool aIsHero, bool aIsHeal )
	{
		if( Singleton<AcBattleGuiPlayerDamageManager>.IsValid == false )
		{
			return false;
		}

		return Singleton<AcBattleGuiPlayerDamageManager>.Instance._emitDamage( aTf, aDamage, aCalcedAttackPower, aBaseAttackPower, aIsWeak, aIsOwner, aIsHero, aIsHeal );
	}

	public static float GetDamaveViewDistanceReplay()
	{
		if( Singleton<AcBattleGuiPlayerDamageManager>.IsValid == false )
		{
			return 0f;
		}

		return Singleton<AcBattleGuiPlayerDamageManager>.Instance.m_damageViewDistanceReplay;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		m_uiCameraLink = null;
	}

	protected override void Awake()
	{
		base.Awake();

		// Pre-creates the pool and suspends each entry so GetDamageObject can hand them out. The
		// pool grows later when all entries are active.
		for (int i = 0; i < m_InitCacheObjectNum; ++i)
		{
			AcBattleGuiPlayerDamage component = CreateDamageObject();
			component.Suspend();
		}

		m_glitchPower = 0;
	}
	
	void Start()
	{
		Canvas[] arraycomp = GetComponents<Canvas>();
		for( int i = 0; i < arraycomp.Length; ++i )
		{
			// The worldCamera of a root Canvas on this object becomes the UI camera passed to each
			// number. If several qualify, the last one wins.
			if( arraycomp[i].isRootCanvas == true )
			{
				m_uiCameraLink	= arraycomp[i].worldCamera;
			}
		}
	}

	void Update()
	{
		if( m_glitchPower <= 0 ) return;
		// Decays at one unit per unscaled second, so the 0.6 set in _emitDamage lasts about 0.6
		// seconds regardless of time scale.
		m_glitchPower -= 1 * AcGameTimer.System.unscaledDeltaTime;
		AcCameraEffectManager.Glitch.scanLineJitter = m_glitchPower;
		if(m_glitchPower <= 0) AcCameraEffectManager.Glitch.enabled = false;
	}

	#region Private Methods

	AcBattleGuiPlayerDamage CreateDamageObject()
	{
		GameObject obj = Instantiate(m_pfbDamage);
		AcBattleGuiPlayerDamage comp = obj.GetComponent<AcBattleGuiPlayerDamage>();
		comp.SetParent(this.transform);
		m_CachedDamageObjects.Add(comp);
		return comp;
	}

	AcBattleGuiPlayerDamage GetDamageObject()
	{
		for (int i = 0; i < m_CachedDamageObjects.Count; ++i)
		{
			AcBattleGuiPlayerDamage component = m_CachedDamageObjects[i];
			if (component.IsActive)
			{
				continue;
			}
			else
			{
				// Active ではなかったら再利用
				component.Resume();
				return component;
			}
		}
		// みつからなかったら新規作成して返す
		return CreateDamageObject();
	}

	bool _emitDamage( Transform aTf, int aDamage, float aCalcedAttackPower, float aBaseAttackPower, bool aIsWeak, bool aIsOwner, bool aIsHero, bool aIsHeal )
	{
		if( AcBattleUtility.IsBattleRunning() == false )
		{
			return false;
		}

		if( aTf == null )
		{
			return false;
		}

		AcBattleGuiPlayerDamage		damageGui	= GetDamageObject();
		// Both tables load lazily on the first emit, each holding six entries read from param1 to
		// param6.
		_setupDataTable();

		float	anamaRate	= AcBattleUtility.CalcDamageRatio( aBaseAttackPower, aCalcedAttackPower );

		int	guiScaleIndex	= 0;
		// Picks the last index whose threshold the ratio reaches, stopping at the first larger
		// one. Entry 0 is never compared and serves as the fallback. Example: with thresholds 0,
		// 1.2, 1.5, 2, 3, 5 and a ratio of 1.7, the loop sets 1, then 2, and stops at 2, so scale
		// entry 2 is used.
		for( int i = 1; i < m_hitstopRateTable.Length; ++i )
		{
			float	rate	= m_hitstopRateTable[i];
			if( anamaRate < rate )
			{
				break;
			}
			guiScaleIndex	= i;
		}

		damageGui.EmitDamage( aTf, m_uiCameraLink, aDamage, m_damageGuiScaleTable[guiScaleIndex], aIsWeak, aIsHeal, m_colHeal, m_colDamage );

		if(aIsHero && !aIsHeal)
		{
			// The glitch runs only for a non-heal hit on a hero with aIsOwner set, outside replay
			// and spectate, with the glitch quality level enabled. Each such hit resets the power
			// to 0.6.
			if(aIsOwner && !AcBattleController.IsReplayOrSpectate() && AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_GLITCH))
			{
				m_glitchPower = 0.6f;
				if(!AcCameraEffectManager.Glitch.enabled) AcCameraEffectManager.Glitch.enabled = true;
			}
		}

		return true;
	}

	void _setupDataTable()
	{
		if( m_hitstopRateTable == null )
		{
			AcMasterDataAllRecord	allRecord		=  AcMasterDataAll.GetById( "HR_HITSTOP_RATIO" );
			m_hitstopRateTable	=
			new float[]
			{
					allRecord.param1,
					allRecord.param2,
					allRecord.param3,
					allRecord.param4,
					allRecord.param5,
					allRecord.param6,
			};
		}

		if( m_damageGuiScaleTable == null )
		{
			AcMasterDataAllRecord	allRecord		=  AcMasterDataAll.GetById( "HR_HITUI_SCALE" );
			m_damageGuiScaleTable	=
			new float[]
			{
					allRecord.param1,
					allRecord.param2,
					allRecord.param3,
					allRecord.param4,
					allRecord.param5,
					allRecord.param6,
			};
		}
	}
	#endregion Private Methods
}
