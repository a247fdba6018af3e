//////////////////////////////////////////////////////////////////////////////
// インクルード
//////////////////////////////////////////////////////////////////////////////
using UnityEngine;
using Module.UI;


/*==========================================================================*/
/* CLASS                                                                    */
/*==========================================================================*/

/*--------------------------------------------------------------------------*/
/**
 * スキル成長データクラス
 */
/*--------------------------------------------------------------------------*/
public class AcSkillParamGrowth : LcDisposable
{
	
	
	
	//==========================================================================
	// MEMBER TYPE
	//==========================================================================
	public enum Type
	{
		/// <summary>
		/// None is the value before either setter runs; SetParam always sets Skill, while
		/// SetParamAndCalcGrowth stores whatever type the caller passes.
		/// </summary>
		None,
		Card,	// 手札カード
		Skill,	// 効果スキル
		HeroSkill,
		HeroPassive,
		HeroAction,
	}

	//===========================================================================
	// MEMBER CLASS
	//===========================================================================
	public struct Parameter
	{
		/// <summary>
		/// Filled in place by the GetSkillParam overload that takes a ref Parameter: skillType
		/// receives the record's skill type id and param1 to param4 that skill's four values.
		/// </summary>
		public int		skillType;
		public float	param1;
		public float	param2;
		public float	param3;
		public float	param4;
		
		public void Set( int aType, float aParam1, float aParam2, float aParam3, float aParam4 )
		{
			this.skillType = aType;
			this.param1 = aParam1;
			this.param2 = aParam2;
			this.param3 = aParam3;
			this.param4 = aParam4;
		}
	}
	
	//==========================================================================
	// PROPERTY
	//==========================================================================
	// ハイパーリンクマスターデータ
	public AcMasterDataCardSkillRecord    SkillParamLink
	{
		// May be null; IsValid reports whether it is set, and GetSkillId and GetSkillParam
		// dereference it for indices 0 to 2.
		get{ return m_mdCardSkillRecordLink; }
	}
	
	// 手札カードのレベル
	public int Level
	{
		// The value is held in an AcPairIntString and read through TrueValue(), like the other
		// growth-derived numbers here.
		get{ return m_level.TrueValue(); }
	}
	
	// 手札カードの成長タイプ
	public int GrowthType
	{
		get{ return m_growthType.TrueValue(); }
	}
	
	// デバッグ用のタイプ
	public Type SkillType
	{
		get{ return m_skillType; }
	}
	// データIDの取得(CardIndex)
	public int	DataId
	{
		get{ return m_dataId; }
	}
	// エリアの範囲
	public float    AreaRange
	{
		// The area range and each skill's param1 and param2 return the values cached by
		// _calcGrowth, so they reflect the level and growth type last given to
		// SetParamAndCalcGrowth.
		get{ return m_areaRange.TrueValue(); }
	}
	public float Skill01Param01
	{
		get{ return m_skill01Param01.TrueValue(); }
	}
	public float Skill01Param02
	{
		get{ return m_skill01Param02.TrueValue(); }
	}
	/// <summary>
	/// Params 3 and 4 are read straight from the master record on every call and are not scaled by
	/// level or growth type.
	/// </summary>
	public float Skill01Param03
	{
		get{ return m_mdCardSkillRecordLink.skill_type1_param3; }
	}
	public float Skill01Param04
	{
		get{ return m_mdCardSkillRecordLink.skill_type1_param4; }
	}
	
	public float Skill02Param01
	{
		get{ return m_skill02Param01.TrueValue(); }
	}
	public float Skill02Param02
	{
		get{ return m_skill02Param02.TrueValue(); }
	}
	public float Skill02Param03
	{
		get{ return m_mdCardSkillRecordLink.skill_type2_param3; }
	}
	public float Skill02Param04
	{
		get{ return m_mdCardSkillRecordLink.skill_type2_param4; }
	}
	
	public float Skill03Param01
	{
		get{ return m_skill03Param01.TrueValue(); }
	}
	public float Skill03Param02
	{
		get{ return m_skill03Param02.TrueValue(); }
	}
	public float Skill03Param03
	{
		get{ return m_mdCardSkillRecordLink.skill_type3_param3; }
	}
	public float Skill03Param04
	{
		get{ return m_mdCardSkillRecordLink.skill_type3_param4; }
	}

	//==========================================================================
	// MEMBER VARIABLE
	//==========================================================================
	private AcMasterDataCardSkillRecord	m_mdCardSkillRecordLink;
	/// <summary>
	/// Level and growth type are the inputs to _calcGrowth, and only SetParamAndCalcGrowth changes
	/// them.
	/// </summary>
	private AcPairIntString		m_level;
	private AcPairIntString		m_growthType;
	private Type				m_skillType;
	private int					m_dataId;
	private AcPairFloatString	m_areaRange;
	/// <summary>
	/// Cached growth results for the first two parameters of each of the three skills; all start at
	/// 0 in _instantiateMember.
	/// </summary>
	private AcPairFloatString	m_skill01Param01;
	private AcPairFloatString	m_skill01Param02;
	private AcPairFloatString	m_skill02Param01;
	private AcPairFloatString	m_skill02Param02;
	private AcPairFloatString	m_skill03Param01;
	private AcPairFloatString	m_skill03Param02;

	//==========================================================================
	// CONSTRUCTOR METHOD
	//==========================================================================
	// コンストラクタ
	public AcSkillParamGrowth()
	{
		// Every pair field is created here, so the getters never see a null pair even before any
		// setter runs.
		_instantiateMember();
	}
	
	//==========================================================================
	// PUBLIC METHOD
	//==========================================================================
	public void SetParam( AcMasterDataCardSkillRecord aSkillParamLink )
	{
		// Only the record link is swapped; level, growth type and the cached growth values are not
		// recomputed, so they keep their zero or earlier values while params 3 and 4 follow the
		// new record.
		m_mdCardSkillRecordLink = aSkillParamLink;
		m_skillType = Type.Skill;
		// A null record gives data id 0.
		m_dataId = (aSkillParamLink == null) ? 0 : aSkillParamLink.id;
	}
	
	// aSkillParamLink    = ハイパーリンクマスターデータ
	// aLevel             = レベル
	// aGrowthType        = 成長タイプ
	// aType              = デバック用に効果対象物のタイプを記述しておく
	// aCardId            = デバック用に効果対象物のデータIDを記述しておく
	public void SetParamAndCalcGrowth( AcMasterDataCardSkillRecord aSkillParamLink, int aLevel, int aGrowthType, Type aType, int aCardId = 0 )
	{
		m_mdCardSkillRecordLink = aSkillParamLink;
		
		m_level.Set( aLevel );
		m_growthType.Set( aGrowthType );
		
		m_skillType = aType;
		m_dataId = aCardId;
		
		// Growth is computed last, after level and growth type are stored, because _calcGrowth
		// reads them back through TrueValue().
		_calcGrowth();
	}
	
	// 有効なリンクが存在しているか？
	public bool IsValid()
	{
		// GetSkillId and GetSkillParam need this to be true for indices 0 to 2, since they read
		// the record without a null check.
		return (m_mdCardSkillRecordLink != null);
	}
	
	// 指定番目のスキルの取得
	public int GetSkillId( int aSkillIndex)
	{
		switch ( aSkillIndex ) {
		case 0:	return SkillParamLink.skill_type1;
		case 1:	return SkillParamLink.skill_type2;
		case 2:	return SkillParamLink.skill_type3;
		}
		
		// Any index other than 0, 1 or 2 returns 0 without touching the record.
		return 0;
	}

	// 指定したスキルのパラメータを取得
	public bool GetSkillParam( int aSkillIndex, ref int aSkillType, ref float aParam01, ref float aParam02 )
	{
		// The third and fourth values are fetched into locals and discarded.
		var param3 = 0f;
		var param4 = 0f;
		return GetSkillParam(aSkillIndex, ref aSkillType, ref aParam01, ref aParam02, ref param3, ref param4);
	}
	
	// スキルパラメータの取得
	public bool GetSkillParam( int aSkillIndex, ref int aSkillType, ref float aParam01, ref float aParam02, ref float aParam03, ref float aParam04 )
	{
		switch ( aSkillIndex ) {
		case 0:
			aSkillType = SkillParamLink.skill_type1;
			aParam01 = Skill01Param01;
			aParam02 = Skill01Param02;
			aParam03 = Skill01Param03;
			aParam04 = Skill01Param04;
			
			return true;
		case 1:
			aSkillType = SkillParamLink.skill_type2;
			aParam01 = Skill02Param01;
			aParam02 = Skill02Param02;
			aParam03 = Skill02Param03;
			aParam04 = Skill02Param04;
			
			return true;
		case 2:
			aSkillType = SkillParamLink.skill_type3;
			aParam01 = Skill03Param01;
			aParam02 = Skill03Param02;
			aParam03 = Skill03Param03;
			aParam04 = Skill03Param04;
			
			return true;
		}
		
		// An out-of-range index returns false and leaves every ref argument unchanged.
		return false;
	}
	
	// スキルパラメータの取得
	public bool GetSkillParam( int aSkillIndex, ref Parameter aParam)
	{
		// The struct's fields are passed by ref, so the caller's Parameter is filled directly.
		return this.GetSkillParam(aSkillIndex, ref aParam.skillType, ref aParam.param1, ref aParam.param2, ref aParam.param3, ref aParam.param4);
	}

	
	
	//==========================================================================
	// PRIVATE METHOD
	//==========================================================================
	private void	_instantiateMember()
	{
		m_mdCardSkillRecordLink = null;
		
		m_level       = new AcPairIntString(0);
		m_growthType  = new AcPairIntString(0);
		
		m_skillType  = Type.None;
		m_dataId    = 0;
		
		m_areaRange = new AcPairFloatString(0);
		m_skill01Param01 = new AcPairFloatString(0);
		m_skill01Param02 = new AcPairFloatString(0);
		m_skill02Param01 = new AcPairFloatString(0);
		m_skill02Param02 = new AcPairFloatString(0);
		m_skill03Param01 = new AcPairFloatString(0);
		m_skill03Param02 = new AcPairFloatString(0);
	}

	protected override void _onDisposeManaged()
	{
		// The link is dropped before the base dispose runs.
		m_mdCardSkillRecordLink = null;

		base._onDisposeManaged ();
	}
	
	private bool    _calcGrowth()
	{
		// With no record, the cached values keep whatever they held before and false is returned.
		if ( m_mdCardSkillRecordLink == null ) {
			return false;
		}
		
		int    iLevel           = m_level.TrueValue();
		AcMasterDataCardSkillRecord   mdSkillParam   = m_mdCardSkillRecordLink;
		int    iGrowthType      = m_growthType.TrueValue();
		
		// Every value uses the same ratio, looked up from AcMasterDataHeroLevel by growth type and
		// level, and passes it with the record's min and max to
		// AcGameUtility.CalcGrowthParamFloat.
		m_areaRange.Set( AcGameUtility.CalcGrowthParamFloat( mdSkillParam.area_length_min, mdSkillParam.area_length_max, Singleton<AcMasterDataHeroLevel>.Instance.GetRatioByIdLevel( iGrowthType, iLevel ) ) );
		
		m_skill01Param01.Set( AcGameUtility.CalcGrowthParamFloat( mdSkillParam.skill_type1_param1_min, mdSkillParam.skill_type1_param1_max, Singleton<AcMasterDataHeroLevel>.Instance.GetRatioByIdLevel( iGrowthType, iLevel ) ) );
		m_skill01Param02.Set( AcGameUtility.CalcGrowthParamFloat( mdSkillParam.skill_type1_param2_min, mdSkillParam.skill_type1_param2_max, Singleton<AcMasterDataHeroLevel>.Instance.GetRatioByIdLevel( iGrowthType, iLevel ) ) );
		
		m_skill02Param01.Set( AcGameUtility.CalcGrowthParamFloat( mdSkillParam.skill_type2_param1_min, mdSkillParam.skill_type2_param1_max, Singleton<AcMasterDataHeroLevel>.Instance.GetRatioByIdLevel( iGrowthType, iLevel ) ) );
		m_skill02Param02.Set( AcGameUtility.CalcGrowthParamFloat( mdSkillParam.skill_type2_param2_min, mdSkillParam.skill_type2_param2_max, Singleton<AcMasterDataHeroLevel>.Instance.GetRatioByIdLevel( iGrowthType, iLevel ) ) );
		
		m_skill03Param01.Set( AcGameUtility.CalcGrowthParamFloat( mdSkillParam.skill_type3_param1_min, mdSkillParam.skill_type3_param1_max, Singleton<AcMasterDataHeroLevel>.Instance.GetRatioByIdLevel( iGrowthType, iLevel ) ) );
		m_skill03Param02.Set( AcGameUtility.CalcGrowthParamFloat( mdSkillParam.skill_type3_param2_min, mdSkillParam.skill_type3_param2_max, Singleton<AcMasterDataHeroLevel>.Instance.GetRatioByIdLevel( iGrowthType, iLevel ) ) );
		
		return true;
	}
}
