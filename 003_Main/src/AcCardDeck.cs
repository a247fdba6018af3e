/*
 * Holds a deck of up to AcGameDefine.CARD_SLOT_MAX card instances, indexed by slot number, with
 * null marking an empty slot. Accessors check the slot first: an out-of-range or empty slot
 * returns null, None or false and never throws. StartBattle and ExitBattle must be called as a
 * pair. StartBattle creates the deck-level battle system and starts each filled card, and
 * ExitBattle exits the cards and then disposes that system. The search methods scan slots in index
 * order and can skip cards in cooldown, which they can only check while a battle is running.
 */
using UnityEngine;

/*
<!--  デッキ データを保持

[目的]
・戦闘時に設定されたデッキ構成を保持する

[依存]
ID: RC_desire_45 : デッキ、基本設計
<item condition = "要素数は最大4, 装備出来ないスロットは null">カード番号配列</item>
<item>カード実体配列</item>

[備考]
・このクラス単体でデッキ構成要素を判断する（ジェムやサークルは関係ない）
 * this alone determines the deck elements.
-->  */
public class AcCardDeck : LcDisposable
{
	#region member
	
	/// <summary>
	/// Slot array, allocated once in the constructor with length CARD_SLOT_MAX; a null entry is an
	/// empty slot.
	/// </summary>
	AcCardReal[]	m_cardRealList;
	
	/// <summary>
	/// Non-null only between a successful StartBattle and ExitBattle; IsEnableBattleSystem reads
	/// this null check.
	/// </summary>
	AcBattleCardDeckSystem	m_battleCardDeckSystem;

	#endregion member


	//-------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AcCardDeck()
	{
		_instantiateMember();
	}
	
	#region properties
	
	public AcCardReal[] CardRealList
	{
		get{ return m_cardRealList; }
	}
	
	public AcBattleCardDeckSystem BattleCardDeckSystem
	{
		// Returns null outside a battle, because the field is only set by StartBattle.
		get{ this.UseBattleSystem(); return m_battleCardDeckSystem; }
	}
	
	#endregion properties


	#region main public interface

	// ----------------------------------------
	// カードを設定
	
	public bool SetCardReal( int aSlotNo, AcCardReal aCardReal )
	{
		// An out-of-range slot leaves the array unchanged and returns false; passing a null card
		// clears the slot.
		if( !AcGameDefine.IsRangeSlotNo(aSlotNo) )
		{
			return false;
		}
		
		m_cardRealList[ aSlotNo ] = aCardReal;
		
		return true;
	}
	
	public AcCardReal GetCardReal( int aSlotNo )
	{
		if( !AcGameDefine.IsRangeSlotNo(aSlotNo) )
		{
			return null;
		}
		
		return m_cardRealList[ aSlotNo ];
	}
	
	// ----------------------------------------
	
	public bool IsEmpty( int aSlotNo )
	{
		if( !AcGameDefine.IsRangeSlotNo(aSlotNo) )
		{
			return true;
		}
		
		// An out-of-range slot counts as empty, so methods that guard with IsEmpty can index the
		// array without a separate range check.
		return m_cardRealList[ aSlotNo ] == null ? true : false;
	}
	
	// ----------------------------------------
	
	public EAttributeType GetCardAttribute( int aSlotNo )
	{
		if( this.IsEmpty(aSlotNo) )
		{
			return EAttributeType.None;
		}
		
		// The master record's integer attr_type is cast straight to the enum.
		return (EAttributeType)( m_cardRealList[ aSlotNo ].MdCardRecordLink.attr_type );
	}
	
	public AcMasterDataCardSkillRecord GetSkillRecord( int aSlotNo )
	{
		if( this.IsEmpty(aSlotNo) )
		{
			return null;
		}
		
		return m_cardRealList[ aSlotNo ].MdCardSkillRecordLink;
	}
	
	public AcSkillParamGrowth GetSkillParamGrowth( int aSlotNo )
	{
		if( this.IsEmpty(aSlotNo) )
		{
			return null;
		}
		
		return m_cardRealList[ aSlotNo ].SkillParamGrowth;
	}
	
	// ----------------------------------------
	
	public bool StartBattle()
	{
		// Refuses a second start while a battle system exists; ExitBattle has to run first.
		if( this.IsEnableBattleSystem() )
		{
			return false;
		}

		// The deck system is created before any card starts its own battle.
		m_battleCardDeckSystem = new AcBattleCardDeckSystem( this );
		
		for( int i = 0; i < AcGameDefine.CARD_SLOT_MAX; ++i )
		{
			if( this.IsEmpty(i) )
			{
				continue;
			}

			m_cardRealList[ i ].StartBattle();
		}
		
		return true;
	}

	public bool ExitBattle()
	{
		if( !this.IsEnableBattleSystem() )
		{
			return false;
		}
		
		// Cards exit their battles before the deck system is disposed, which is the reverse of
		// StartBattle's order.
		for( int i = 0; i < AcGameDefine.CARD_SLOT_MAX; ++i )
		{
			if( this.IsEmpty(i) )
			{
				continue;
			}

			m_cardRealList[ i ].ExitBattle();
		}

		m_battleCardDeckSystem.Dispose();
		m_battleCardDeckSystem = null;
		
		return true;
	}
	
	public bool IsEnableBattleSystem()
	{
		return ( m_battleCardDeckSystem == null ) ? false : true;
	}
	
	public bool UseBattleSystem()
	{
		if( m_battleCardDeckSystem == null )
		{
			return false;
		}
		
		return true;
	}
	
	// ----------------------------------------
	/// <summary>
	/// 再戦を行う
	/// </summary>
	public bool Rematch()
	{
		// Stops at the first card whose Rematch fails and returns false; cards in earlier slots
		// have already been rematched by then.
		for( int i = 0; i < AcGameDefine.CARD_SLOT_MAX; ++i )
		{
			if( this.IsEmpty(i) )
			{
				continue;
			}

			if( !m_cardRealList[ i ].Rematch() )
			{
				return false;
			}
		}

		return true;
	}
	
	// ----------------------------------------
	
	/// <summary>
	/// デッキのカードのクールダウンをスキップするか
	/// </summary>
	public void SetIsSkipCardSkillCoolDown( bool aIsSkip )
	{
		// Does nothing outside a battle, because the setting lives on the battle system.
		if( !IsEnableBattleSystem() )
		{
			return;
		}

		m_battleCardDeckSystem.SetIsSkipCardSkillCoolDown( aIsSkip );
	}

	// ----------------------------------------

	/// <summary>
	/// デッキ内のカードのレベル合計値を返します
	/// </summary>
	public int GetCardLevelTotal()
	{
		int iTotal = 0;
		
		// Sums over every slot and skips nulls, so an empty deck gives 0. For example, levels 10,
		// empty, 25 and empty give 35.
		for( int i = 0; i < m_cardRealList.Length; ++i )
		{
			if( m_cardRealList[i] == null )
			{
				continue;
			}

			iTotal += m_cardRealList[i].Level;
		}
		
		return iTotal;
	}

	protected override void _onDisposeManaged()
	{
		// Cards are not disposed here; their references are only dropped from the slots.
		if( m_battleCardDeckSystem != null )
		{
			m_battleCardDeckSystem.Dispose();
		}
		
		for( int i = 0; i < AcGameDefine.CARD_SLOT_MAX; ++i )
		{
			m_cardRealList[ i ] = null;
		}

		base._onDisposeManaged();
	}

	#endregion main public interface
	
	
	#region impl details
	
	void _instantiateMember()
	{
		m_cardRealList = new AcCardReal[ AcGameDefine.CARD_SLOT_MAX ];
		
		for( int i = 0; i < AcGameDefine.CARD_SLOT_MAX; ++i )
		{
			m_cardRealList[ i ] = null;
		}
		
		m_battleCardDeckSystem = null;
	}

	#endregion impl details

	#region 検索/判定
	
	/// <summary>
	/// 指定のデッキ属性が存在するかを問い合わせます
	/// </summary>
	public bool HasAttribute( EAttributeType aAttaribute, bool aIsCheckCd )
	{
		// Read once before the loop, because it decides whether the cooldown check can run at all.
		bool isBattlePlay = this.IsEnableBattleSystem();
		for( int i = 0; i < m_cardRealList.Length; ++i )
		{
			AcCardReal cardReal = m_cardRealList[i];
			if( cardReal == null )
			{
				continue;
			}
			
			if( cardReal.IsAttribute( aAttaribute ) )
			{
				// With the cooldown check on and no battle running, every card is skipped and the
				// method returns false. During a battle, a matching card in cooldown is skipped
				// and the search goes on.
				if( aIsCheckCd )
				{
					if( !isBattlePlay )
					{
						continue;
					}
				
					if( cardReal.BattleCardSystem.IsCoolDown() )
					{
						continue;
					}
				}
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 指定の属性を持つスロット番号を返します
	/// 検索に失敗した場合は -1 を返します
	/// </summary>
	public int GetAttributeSlotNo( EAttributeType aAttaribute, bool aIsCheckCd )
	{
		bool isBattlePlay = this.IsEnableBattleSystem();
		for( int i = 0; i < m_cardRealList.Length; ++i )
		{
			AcCardReal cardReal = m_cardRealList[i];
			if( cardReal == null )
			{
				continue;
			}
			
			if( cardReal.IsAttribute( aAttaribute ) )
			{
				if( aIsCheckCd )
				{
					if( !isBattlePlay )
					{
						continue;
					}
				
					if( cardReal.BattleCardSystem.IsCoolDown() )
					{
						continue;
					}
				}
				// Returns the lowest qualifying slot. For example, if slots 1 and 3 match and slot
				// 1 is cooling down with aIsCheckCd true, the result is 3.
				return i;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// 指定のデッキスロットに指定のスキルタイプが設定されているかを問い合わせます
	/// </summary>
	public bool HasSkillType( int aSlotNo, int aSkillType )
	{
		if( this.IsEmpty(aSlotNo) )
		{
			return false;
		}

		return m_cardRealList[ aSlotNo ].HasSkillType(aSkillType);
	}
	
	/// <summary>
	/// 指定のデッキスロットのスキルが有効射程を保持* しているかを問い合わせます
	/// </summary>
	/// <returns>指定範囲内に1個以上スキルが存在した場合に true を返します。</returns>
	public bool IsSkillEnableRange( int aSlotNo, float aRange, bool aIsOverRange )
	{
		if( this.IsEmpty(aSlotNo) )
		{
			return false;
		}

		return m_cardRealList[ aSlotNo ].IsSkillEnableRange(aRange,aIsOverRange);
	}
	
	/// <summary>
	/// 指定のデッキスロットのスキルの範囲形状が、指定の範囲形状であるかを問い合わせます
	/// </summary>
	public bool IsSkillAreaShape( int aSlotNo, int aAreaShapeId )
	{
		if( this.IsEmpty(aSlotNo) )
		{
			return false;
		}

		return m_cardRealList[ aSlotNo ].IsSkillAreaShape(aAreaShapeId);
	}
	
	
	#endregion 検索/判定
}
