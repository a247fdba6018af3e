/*
 * Plays the level-up star effect. EmitLevelUp forwards to the instance, which shows the star root,
 * plays its open tween and restarts the star tween chosen by level. Awake hides the root and
 * registers a callback that hides it again when the open tween ends. EndBattle only reports
 * whether the instance exists.
 */
using UnityEngine;


public class AcBattleGuiLevelUpManager : Singleton<AcBattleGuiLevelUpManager>
{
	//=========================================================================
	// カスタムインスペクタ設定項目
	//-------------------------------------------------------------------------
	[SerializeField]
	private GameObject			m_goAwakeStarRoot		= null;
	
	[SerializeField]
	private AcTweenTarget		m_twtgtAwakeStarRoot	= null;

	[SerializeField]
	private AcUguiTweenGroup	m_twgrpAwakeStarOpen	= null;
	
	[SerializeField]
	private AcUguiTweenGroup	m_twgrpStarGet			= null;
	
	
	//=========================================================================
	// メンバ変数定義
	//-------------------------------------------------------------------------
	private int	m_lastLevel	= -1;
	
	
	//=========================================================================
	// static関数
	//-------------------------------------------------------------------------
	/// <summary>
	/// レベルアップ演出開始要求
	/// </summary>
	public static bool EmitLevelUp( int aLevel )
	{
		// Returns false when no instance exists, so callers can tell that nothing was shown.
		if (Singleton<AcBattleGuiLevelUpManager>.IsValid == false)
		{
			return false;
		}
		
		return Singleton<AcBattleGuiLevelUpManager>.Instance._emitLevelUp( aLevel );
	}
	
	
	public static bool EndBattle()
	{
		if (Singleton<AcBattleGuiLevelUpManager>.IsValid == false)
		{
			return false;
		}
		
		return true;
	}
	
	
	#region Monobehaviour methods & neighbors
	//-------------------------------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}


	protected override void Awake()
	{
		base.Awake();
		
		LcUtility.SetIsGameObjectActive( m_goAwakeStarRoot, false );
		m_twtgtAwakeStarRoot.Initialize();
		m_twgrpAwakeStarOpen.Initialize();
		m_twgrpStarGet.Initialize();
		
		AcGameUtility.RegistTweenListEndCallback
		(
			m_twgrpAwakeStarOpen.TweenList,
			() => { LcUtility.SetIsGameObjectActive( m_goAwakeStarRoot, false ); }
		);
	}
	
	#endregion
	
	
	//-------------------------------------------------------------------------
	private bool _emitLevelUp( int aLevel )
	{
		// Levels of 0 or below, and levels above the number of star tweens, are refused.
		if (aLevel <= 0)
		{
			return false;
		}
		
		if (m_twgrpStarGet.TweenList.Length < aLevel)
		{
			return false;
		}
		
		// Compares the previous level, not aLevel, against the BT_LV_MAX value; m_lastLevel starts
		// at -1, so the first call passes this check.
		if ((int)AcMasterDataAll.GetById("BT_LV_MAX").param1 < m_lastLevel)
		{
			return false;
		}
		
		m_twtgtAwakeStarRoot.Initialize(false);
		LcUtility.SetIsGameObjectActive( m_goAwakeStarRoot, true );
		m_twgrpAwakeStarOpen.Play( true );
		
		// 0星は表示しないので「-1」している
		// さらに、レベルが 1 スタートであるため、「- 1」している
		int index = Mathf.Clamp( aLevel - 2, 0, m_twgrpStarGet.TweenList.Length - 1 );
		AcGameUtility.PlayTweenBegining( m_twgrpStarGet.TweenList[index], true );
		
		// Stored for the next call's check against the maximum level.
		m_lastLevel = aLevel;
		
		return true;
	}
}
