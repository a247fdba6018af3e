/*
 * Stores a card's level and master record and derives four stats from them: skill timer, life,
 * defense and attack. AcCardUtility turns the level into a ratio, and each stat is computed from
 * that record's min and max with that ratio. All values sit in AcPair wrappers and are read
 * through TrueValue. The stats stay 0 until SetParamAndCalcGrowth is called with a non-null
 * record.
 */
using UnityEngine;

/*
<!--  カードのステータスを保持し、成長値を算出する

[目的]
・カードのレベルステータスを保持して算出する
 * Retain and calculate the level status of the card.

[依存]
<item>AcMasterDataCardRecord</item>

-->  */
public class AcCardParamGrowth : LcDisposable
{
	#region member
	
	/// <summary>
	/// The level is kept in a wrapper and always read back through TrueValue, both by the Level
	/// property and by _calcGrowth.
	/// </summary>
	AcPairIntString				m_level;
	AcMasterDataCardRecord		m_mdCardRecordLink;
	AcPairFloatString	m_timerSkil;	// スキル発動までに必要な時間 [sec]
	AcPairFloatString	m_life;			// 最大ＨＰ [hp]
	AcPairFloatString	m_defence;		// 防御力 [punch]
	AcPairFloatString	m_attack;		// 攻撃力 [punch]
	
	#endregion member


	//-------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AcCardParamGrowth()
	{
		_instantiateMember();
	}

	#region properties
	
	public int Level{ get{ return m_level.TrueValue(); } }
	public AcMasterDataCardRecord MdCardRecordLink{ get{ return m_mdCardRecordLink; } }
	
	public float TimerSkill{ get{ return m_timerSkil.TrueValue(); } }	// スキル発動までに必要な時間 [sec]
	public float Life{ get{ return m_life.TrueValue(); } }				// 最大ＨＰ [hp]
	public float Deffence{ get{ return m_defence.TrueValue(); } }		// 防御力 [punch]
	public float Attack{ get{ return m_attack.TrueValue(); } }			// 攻撃力 [punch]

	#endregion properties


	#region main public interface

	/// <summary>
	/// カード情報を設定＆成長値を計算する
	/// </summary>
	public void SetParamAndCalcGrowth( AcMasterDataCardRecord aMdCardRecordLink, int aLevel )
	{
		m_mdCardRecordLink = aMdCardRecordLink;
		m_level.Set(aLevel);

		// Recomputed on every call. With a null record, _calcGrowth returns early and the stats
		// keep their previous values; its result is ignored here.
		_calcGrowth();
	}

	public bool IsValid()
	{
		return m_mdCardRecordLink == null ? false : true;
	}

	#endregion main public interface


	#region impl details
	
	void _instantiateMember()
	{
		m_level				= new AcPairIntString(0);
		m_mdCardRecordLink	= null;
		
		m_timerSkil			= new AcPairFloatString(0.0f);
		m_life				= new AcPairFloatString(0.0f);
		m_defence			= new AcPairFloatString(0.0f);
		m_attack			= new AcPairFloatString(0.0f);
    }

	protected override void _onDisposeManaged()
	{
		// Only the record link is dropped; the stat wrappers are left as they are.
		m_mdCardRecordLink = null;
		
		base._onDisposeManaged();
	}
	
	// ----------------------------------------
	/// <summary>
	/// 成長値を計算する
	/// <returns>成功したら true を返す</returns>
	/// </summary>
	bool _calcGrowth()
	{
		if( m_mdCardRecordLink == null )
		{
			return false;
		}
		
		AcMasterDataCardRecord	mdCard = m_mdCardRecordLink;
		// The ratio comes from the card's level_growth type. AcCardUtility clamps the level to
		// 1..99 and the ratio to 0..1 before it arrives here.
		float ratio = AcCardUtility.GetLevelGrowthRatioStatus( mdCard, m_level.TrueValue() );
		
		// All four stats use the same ratio, each with its own min/max pair from the master
		// record.
		m_timerSkil.Set(AcGameUtility.CalcGrowthParamFloat ( mdCard.timer_skill_min	, mdCard.timer_skill_max	, ratio ));
		m_life.Set(AcGameUtility.CalcGrowthParamFloat ( mdCard.life_min			, mdCard.life_max			, ratio ));
		m_defence.Set(AcGameUtility.CalcGrowthParamFloat ( mdCard.def_min			, mdCard.def_max			, ratio ));
		m_attack.Set(AcGameUtility.CalcGrowthParamFloat ( mdCard.at_min			, mdCard.at_max				, ratio ));
		
		return true;
	}
	
	#endregion impl details
}
