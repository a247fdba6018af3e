/*
 * Represents one owned card, built from the server's card info and the card master record. The
 * constructor turns exp into a level, clamps it to the current battle's rule, and then computes
 * the card's stat growth and its linked skill's growth. Between StartBattle and ExitBattle the
 * card owns an AcBattleCardSystem. The queries return false or None whenever IsValid fails, that
 * is, when the info or the record is null.
 */
using UnityEngine;

/*
<!--  所持カード データによって標準化されたカード データへのプロキシ

[目的]
・所持カード 単体の挙動はこのクラスで行う
・特に表示レベルに依存したステータスアップは、カードマスターの割合データと、デッキの成長割合値の乗算を実施する
・上記で求めた情報は戦闘クラスには受け渡さず、デッキから各カード固有情報をもらって戦闘に設定する
・デッキクラスは、各カードから渡された情報と、デッキ固有の情報を合わせて戦闘クラスに送る

[依存]
ID: RC_desire_45 : デッキ、基本設計
<item>jValue_Card( jValue_Obj )</item>
<item>AcMaster( Backend.MasterDataManager.Instance.GetCardRecordById )</item>

例) 発動までのタイマー秒
	最小値、最大値、成長補正


[備考]
・カード データを実体化する
・カードの初期値はカードマスターから得る
・カードの成長ステータスは、jValue_Card の ID から

-->  */
public class AcCardReal : LcDisposable
{
	/// <summary>
	/// Must be non-null for IsValid; Id and Exp read straight from it.
	/// </summary>
	structure.CardInfo				m_cardInfoLink;
	AcMasterDataCardRecord			m_mdCardRecordLink;

	AcMasterDataCardExp.LevelData	m_levelData;
	/// <summary>
	/// Stays at the default 1 when the constructor returns early for a missing master record or
	/// level data.
	/// </summary>
	int								m_cardLevel = 1;	// 制限解放版
	AcCardParamGrowth				m_cardParamGrowth;	// Card's Data

	AcMasterDataCardSkillRecord		m_mdCardSkillRecordLink;
	AcSkillParamGrowth				m_skillParamGrowth;	// Card's Data + Skill's Data

	AcBattleCardSystem				m_battleCardSystem;	// 戦闘システム


	//-------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// Constructor
	/// </summary>
	private AcCardReal()
	{}

	// Constructor
	public AcCardReal( long aId, structure.CardInfo aCardInfo, AcMasterDataCardRecord aMdCardRecordLink )
	{
		_instantiateMember();

		m_cardInfoLink = aCardInfo;
		m_mdCardRecordLink = aMdCardRecordLink;
		
		// With no master record the card stays invalid, and its growth objects keep their initial
		// values.
		if( aMdCardRecordLink == null )
		{
			return;
		}

		// Convert experience value to level
		m_levelData = Singleton<AcMasterDataCardExp>.Instance.GetLevelInfoByExp( m_mdCardRecordLink.id, Mathf.Clamp( aCardInfo.count, 1, int.MaxValue ), aCardInfo.exp, aCardInfo.limitBreak );

		// Without level data the level stays 1, and neither card nor skill growth is computed.
		if( m_levelData == null )
		{
			return;
		}
		
		m_cardLevel = m_levelData.level;
		
		// カスタムバトルやイベントバトルの場合は、制限レベルが異なるのでやり直す
		// Redo because the restricted level is different for custom battles and event battles
		if( Singleton< AcGameStatus >.IsValid )
		{
			// The rule is chosen by battle type with priority custom, then event, then compe;
			// other battles keep the exp-derived level.
			AcGameStatus.CustomRule rule = null;
			if( AcBattleController.IsCustomBattle )
			{
				rule = Singleton< AcGameStatus >.Instance.customRule;
			}
			else if( AcBattleController.IsEventBattle )
			{
				rule = Singleton< AcGameStatus >.Instance.eventRule;
			}
			else if( AcBattleController.IsCompeBattle )
			{
				rule = Singleton< AcGameStatus >.Instance.compeRule;
			}

			if( rule != null )
			{
				int minLevel = rule.cardLevelMin;
				int maxLevel = int.MaxValue;
				// A cardLevelMax of 0 or less means no upper bound. For example, with level 40 and
				// a rule of min 1, max 30, the level becomes 30; with max 0 it stays 40.
				if( rule.cardLevelMax > 0 )
				{
					maxLevel = rule.cardLevelMax;
				}
				
				m_cardLevel = Mathf.Clamp( m_cardLevel, minLevel, maxLevel );
			}
		}

		// カードのグロースステータスの計算
		// Calculation of card growth status
		m_cardParamGrowth.SetParamAndCalcGrowth( aMdCardRecordLink, m_cardLevel );
		
		// カード＋スキルのグロースステータス
		// カード側でスキルのマスターへの参照を行っているので、やらないと行けないこと(m_mdCardSkillRecordLink)
		// first of all, Memory the skills Data 
		m_mdCardSkillRecordLink = Singleton<AcMasterDataCardSkill>.Instance.GetRecordById( aMdCardRecordLink.skill_id );

		// スキルの値に関しては、スキルの育成割合で変化するので、カードの値そのままではいけない
		if( m_mdCardSkillRecordLink != null )
		{
			// Skill growth uses the card's skill_growth type and the clamped card level, not the
			// skill record's own values.
			m_skillParamGrowth.SetParamAndCalcGrowth( m_mdCardSkillRecordLink, m_cardLevel, aMdCardRecordLink.skill_growth, AcSkillParamGrowth.Type.Card, aMdCardRecordLink.id );
		}
	}


	#region properties
	
	/// <summary>
	/// カードIDを返す
	/// </summary>
	public int Id{ get{ return m_cardInfoLink.cardId; } }

	/// <summary>
	/// カードLvを返す ( ２つの情報源があり、サーバー情報を加工した m_cardLevel を優先的に扱うとよい )
	/// </summary>
	public int Level{ get{ return m_cardLevel; } }

	/// <summary>
	/// カードのEXPを返す
	/// </summary>
	public int Exp{ get{ return m_cardInfoLink.exp; } }
	
	// カードの静的データを返す
	public AcMasterDataCardRecord MdCardRecordLink{ get{ return m_mdCardRecordLink; } }
	
	// カードグロースデータ
	public AcCardParamGrowth CardParamGrowth{ get{ return m_cardParamGrowth; } }
	
	// スキルの静的データ
	public AcMasterDataCardSkillRecord MdCardSkillRecordLink{ get{ return m_mdCardSkillRecordLink; } }
	
	// スキルグロースデータ
	public AcSkillParamGrowth SkillParamGrowth{ get{ return m_skillParamGrowth; } }

	/// <summary>
	/// 戦闘クラスを返す
	/// </summary>
	public AcBattleCardSystem BattleCardSystem
	{
		// Returns null when the card is invalid or no valid battle system exists.
		get{ if( !this.UseBattleSystem() ){ return null; } return m_battleCardSystem; }
	}
	
	/// <summary>
	/// Reads m_levelData, which is only set by the constructor's exp lookup.
	/// </summary>
	public int CurrentRarity { get{ return m_levelData.limitBreak; } }
	
	public structure.CardInfo CardInfoLink { get{return m_cardInfoLink; } }

	#endregion properties


	#region main public interface

	public bool IsValid()
	{
		return ( ( m_cardInfoLink != null ) && ( m_mdCardRecordLink != null ) ) ? true : false;
	}

	public bool StartBattle()
	{
		if( !this.IsValid() )
		{
			return false;
		}
		
		// Creates a fresh battle system linked back to this card.
		m_battleCardSystem = new AcBattleCardSystem( this );
		
		return true;
	}

	public bool ExitBattle()
	{
		if( !this.IsValid() )
		{
			return false;
		}

		// Expects a prior successful StartBattle, because the battle system is used without a null
		// check.
		m_battleCardSystem.Dispose();
		m_battleCardSystem = null;

		return true;
	}

	public bool UseBattleSystem()
	{
		if( !this.IsValid() )
		{
			return false;
		}

		// Requires both that the system exists and that its own IsValid passes.
		return m_battleCardSystem != null && m_battleCardSystem.IsValid() ? true : false;
	}

	// ----------------------------------------
	/// <summary>
	/// 再戦を行う
	/// </summary>
	public bool Rematch()
	{
		if( !this.IsValid() ){ return false; }

		// As with ExitBattle, this expects the battle system created by StartBattle.
		if( !m_battleCardSystem.Rematch() ){ return false; }

		return true;
	}

	protected override void _onDisposeManaged()
	{
		if( m_battleCardSystem != null )
		{
			m_battleCardSystem.Dispose();
		}
		// This card owns both growth objects and disposes them; the master records are only
		// unlinked.
		m_skillParamGrowth.Dispose();
		m_mdCardSkillRecordLink = null;
		m_cardParamGrowth.Dispose();
		m_mdCardRecordLink = null;
		
		m_cardInfoLink = null;

		base._onDisposeManaged();
	}

	#endregion main public interface


	#region impl details
	
	void _instantiateMember()
	{
		m_cardInfoLink				= null;
		m_mdCardRecordLink			= null;
		m_cardParamGrowth			= new AcCardParamGrowth();
		m_mdCardSkillRecordLink		= null;
		m_skillParamGrowth			= new AcSkillParamGrowth();
		
		m_battleCardSystem			= null;
	}

	#endregion impl details
	
	#region 検索/判定
	
	/// <summary>
	/// このカードの属性が指定の属性であるかを問い合わせます
	/// </summary>
	public bool IsAttribute( EAttributeType aAttribute )
	{
		if( !this.IsValid() )
		{
			return false;
		}
		
		// Compares the record's integer attribute with the enum's integer value.
		return ( m_mdCardRecordLink.attr_type == (int)aAttribute ) ? true : false;
	}
	
	/// <summary>
	/// このカードの属性を返します
	/// テーブルが存在しない等の異常を考慮し 設定不正の場合は EAttributeType.None を
	/// </summary>
	public EAttributeType GetAttributeType()
	{
		if( !this.IsValid() )
		{
			return EAttributeType.None;
		}
		
		return (EAttributeType)( m_mdCardRecordLink.attr_type );
	}

	/// <summary>
	/// 指定のスキルタイプを持つかを問い合わせます
	/// </summary>
	public bool HasSkillType( int aSkillType )
	{
		if( !this.IsValid() )
		{
			return false;
		}

		if( m_mdCardSkillRecordLink == null ){ return false; }
		// Matches if any of the skill's three type fields equals aSkillType.
		return
			m_mdCardSkillRecordLink.skill_type1 == aSkillType ||
			m_mdCardSkillRecordLink.skill_type2 == aSkillType ||
			m_mdCardSkillRecordLink.skill_type3 == aSkillType;
	}
	
	/// <summary>
	/// スキルが有効射程を保持* しているかを問い合わせます
	/// </summary>
	public bool IsSkillEnableRange( float aRange, bool aIsOverRange )
	{
		if( !this.IsValid() )
		{
			return false;
		}
		
		// With aIsOverRange true, the check asks whether the skill reaches at least aRange; with
		// false, whether it reaches at most aRange. For example, with aRange 5 and AreaRange 8,
		// true gives true and false gives false.
		if( aIsOverRange )
		{	// 指定射程と等しいか短い
			return ( aRange <= m_skillParamGrowth.AreaRange ) ? true : false;
		}
		else
		{	// 指定射程と等しいか長い
			return ( m_skillParamGrowth.AreaRange <= aRange ) ? true : false;
		}
	}
	
	/// <summary>
	/// スキルの範囲形状が、指定の範囲形状であるかを問い合わせます
	/// </summary>
	public bool IsSkillAreaShape( int aAreaShapeId )
	{
		if( !this.IsValid() )
		{
			return false;
		}
		
		// An invalid shape id works as a wildcard and matches any valid card.
		if( AcGameDefine.IsInvalidId( aAreaShapeId ) )
		{
			return true;
		}
		
		// A card with no skill record never matches a specific shape.
		return ( m_mdCardSkillRecordLink != null && m_mdCardSkillRecordLink.area_shape == aAreaShapeId ) ? true : false;
	}
	
	#endregion 検索/判定
}
