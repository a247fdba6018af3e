/*
 * Drives the battle-time state of a four-slot card deck. Update advances the cooldowns of the
 * filled slots whose cards use the battle system. The equip methods mark one slot as equipped and
 * push the other slots to an unequipped state with a minimum cooldown. Each slot's card owns an
 * AcBattleCardSystem that holds its cooldown timer and equip flag; this class only loops over the
 * slots, checks emptiness through the underlying AcCardDeck and forwards calls. Range, area-shape
 * and skill-type queries go to the deck, and GetEnableSkillCardSlotNo combines them with cooldown
 * state to list the usable slots.
 */
using System.Collections.Generic;

/// <summary>
/// バトル用カードデッキ.
/// </summary>
public class AcBattleCardDeckSystem : LcDisposable
{
    /// <summary>
    /// Deck whose CardRealList supplies the per-slot cards. It is set in the constructor and set to
    /// null on dispose, after which the slot methods can no longer be used.
    /// </summary>
    private AcCardDeck m_cardDeckLink;

    public AcBattleCardDeckSystem(AcCardDeck aCardDeck)
    {
        _instantiateMember();
        m_cardDeckLink = aCardDeck;
    }

    //▼プロパティ.
    //===================================================================================
    public AcCardDeck CardDeckLink
    {
        get { return m_cardDeckLink; }
    }

    public AcCardReal[] CardRealListLink
    {
        get { return m_cardDeckLink.CardRealList; }
    }

    //▼public.
    //===================================================================================
    public void Update(float aDt)
    {
        // 装備中のカードは時間で CT 消化できる物のみ処理する.
        for (int i = 0; i < 4; ++i)
        {
            // The loop is fixed at four slots rather than the array length, so it relies on
            // CardRealList having at least four entries.
            if (IsEmpty(i))
            {
                continue;
            }

            // Cards that report false from UseBattleSystem are skipped, so their cooldown does not
            // advance here.
            if (!CardRealListLink[i].UseBattleSystem())
            {
                continue;
            }

            CardRealListLink[i].BattleCardSystem.Update(aDt);
        }
    }

    /// <summary>
    /// 指定スロットが無効かどうか.
    /// </summary>
    public bool IsEmpty(int aSlotNo)
    {
        return m_cardDeckLink.IsEmpty(aSlotNo);
    }

    /// <summary>
    /// カードのクールダウン開始.
    /// </summary>
    public bool EquipCard(int aSlotNo, float ratio)
    {
        // カード情報が無効な場合、装備は行われないのでそのまま終わる.
        if (IsEmpty(aSlotNo))
        {
            return false;
        }

        // 未装備状態なら装備系の処理が入るのでそちらで呼ぶ.
        if (!CardRealListLink[aSlotNo].BattleCardSystem.EquipCard(ratio))
        {
            return false;
        }

        // 使用していないカードを未装備状態にしときます.
        // マスタから他のカードのクールダウンを拾います.
        float attr = AcMasterDataAll.GetById("HR_CARD_PARAM").param1;

        // Every other usable slot gets its equip flag cleared and its cooldown raised to at least
        // param1 × ratio, the same time the chosen card received. For example, param1 5 and ratio
        // 0.5 give 2.5, while a card already at 4 seconds keeps 4 because SetCoolDownTimeMax only
        // raises the timer.
        for (int i = 0; i < 4; ++i)
        {
            if (i == aSlotNo)
            {
                continue;
            }

            if (CardRealListLink[i] == null)
            {
                continue;
            }

            if (!CardRealListLink[i].UseBattleSystem())
            {
                continue;
            }

            CardRealListLink[i].BattleCardSystem.EquipCard(attr, false, ratio);
        }

        return true;
    }

    /// <summary>
    /// 最初に見つかったカードを、装備させる.
    /// </summary>
    public bool EquipCardFirst()
    {
        // 見つかったら、残りはバトルカード情報無効.
        int getEquipSlotNo = -1;

        // 使えるスロットを見つける.
        for (int i = 0; i < 4; ++i)
        {
            if (IsEmpty(i))
            {
                continue;
            }

            if (CardRealListLink[i] == null)
            {
                continue;
            }

            if (CardRealListLink[i].BattleCardSystem == null)
            {
                continue;
            }

            // The search stops at the first card whose EquipCardFirst succeeds, which only needs a
            // non-null card link, so the lowest filled slot normally wins.
            if ( CardRealListLink[ i ].BattleCardSystem.EquipCardFirst() )
            {
                getEquipSlotNo = i;
                break;
            }
        }

        // 見つからないし、処理終了.
        if (getEquipSlotNo < 0)
        {
            return false;
        }

        // 使用していないカードを未装備状態にしときます.
        for (int i = 0; i < 4; ++i)
        {
            if (i == getEquipSlotNo)
            {
                continue;
            }

            if (CardRealListLink[i] == null)
            {
                continue;
            }

            if (!CardRealListLink[i].UseBattleSystem())
            {
                continue;
            }

            // A zero time leaves running cooldowns as they are, because SetCoolDownTimeMax ignores
            // values not above the current time; the effective change is clearing the equip flag.
            CardRealListLink[i].BattleCardSystem.EquipCard(0, false, 1f);
        }
        return true;
    }

    /// <summary>
    /// 装備しているカードを、取得する.
    /// </summary>
    public AcCardReal GetEquipCardReal()
    {
        // BattleCardとして装備しているカードを見つける
        for (int i = 0; i < 4; ++i)
        {
            if (IsEmpty(i))
            {
                continue;
            }

            // Returns the lowest non-empty slot with its equip flag set. The equip methods clear
            // the flag on the other usable slots, so normally at most one slot matches.
            if (CardRealListLink[i].BattleCardSystem.IsEquip())
            {
                return CardRealListLink[i];
            }
        }

        // いつもここで処理が終わる装備していないと終わる
        return null;
    }

    /// <summary>
    /// 装備しているカードの、スロット番号を取得する.
    /// </summary>
    public int GetEquipCardSlotNo()
    {
        // BattleCardとして装備しているカードを見つける
        for (int i = 0; i < 4; ++i)
        {
            if (IsEmpty(i))
            {
                continue;
            }

            // Same search as GetEquipCardReal but yields the index. When no slot is equipped the
            // method falls through to 0, the same value as the first slot.
            if (m_cardDeckLink.CardRealList[i].BattleCardSystem.IsEquip())
            {
                return i;
            }
        }

        // いつもここで処理が終わる装備していないと終わる
        return 0;
    }

    /// <summary>
    /// Sets the skip flag on every non-empty slot, so ExecSkill registers no new cooldown for those
    /// cards while the flag is true.
    /// </summary>
    public void SetIsSkipCardSkillCoolDown(bool aIsSkip)
    {
        for (int i = 0; i < 4; ++i)
        {
            if (IsEmpty(i))
            {
                continue;
            }

            m_cardDeckLink.CardRealList[i].BattleCardSystem.IsSkipSkillCoolDown = aIsSkip;
        }
    }

    // 開放処理.
    protected override void _onDisposeManaged()
    {
        // Only drops the reference; the AcCardDeck itself is not disposed here.
        m_cardDeckLink = null;

        base._onDisposeManaged();
    }

    void _instantiateMember()
    {
        m_cardDeckLink = null;
    }

    public bool IsCoolDown(int aSlotNo)
    {
        // Out-of-range slot numbers report no cooldown instead of indexing the array; an in-range
        // slot is read without an emptiness check.
        if (!AcGameDefine.IsRangeSlotNo(aSlotNo))
        {
            return false;
        }

        return CardRealListLink[aSlotNo].BattleCardSystem.IsCoolDown();
    }
    
    /// <summary>
    /// 全てのクールダウンをリセットする.
    /// </summary>
    public void ResetCooldDownAll()
    {
        // Every array entry is visited and empty slots are skipped, so each non-empty entry must
        // have a BattleCardSystem.
        var max = CardRealListLink.Length;
        for (int i = 0; i < max; ++i)
        {
            if (IsEmpty(i))
            {
                continue;
            }

            CardRealListLink[i].BattleCardSystem.ExitCoolDown();
        }
    }

    /// <summary>
    /// 範囲内の指定データを持つカードのスロット番号を取得します.
    /// </summary>
    /// <param name="aAreaShapeId">範囲形状のID.</param>
    /// <returns>条件を満たすスロット番号.</returns>
    public List<int> GetEnableSkillCardSlotNo(int aAreaShapeId, float aRange, bool aIsOverRange, params int[] aSkillTypeList)
    {
        // Type filtering is on only when at least one skill type is passed; otherwise every slot
        // that passes the other checks is listed.
        var isFiltering = !LcUtility.IsNullOrEmptyArray(aSkillTypeList);

        var enableList = new List<int>();
        for (int i = 0; i < 4; ++i)
        {
            if (IsEmpty(i))
            {
                continue;
            }

            if (IsCoolDown(i))
            {
                continue;
            }

            if (!IsSkillAreaShape(i, aAreaShapeId))
            {
                continue;
            }

            if (!IsSkillEnableRange(i, aRange, aIsOverRange))
            {
                continue;
            }

            if (isFiltering)
            {
                // A slot is added once as soon as any requested type matches. For example, types
                // {2, 5} and a slot holding only type 5 add that slot once, and the loop then
                // breaks.
                for (int n = 0; n < aSkillTypeList.Length; ++n)
                {
                    if (HasSkillType(i, aSkillTypeList[n]))
                    {
                        enableList.Add(i);
                        break;
                    }
                }
            }
            else
            {
                enableList.Add(i);
            }
        }

        return enableList;
    }

    /// <summary>
    /// 指定のスロットのスキルのタイプ id が指定の物を持っているかの判定.
    /// </summary>
    public bool HasSkillType( int aSlotNo , int aSkillType )
    {
        return m_cardDeckLink.HasSkillType( aSlotNo , aSkillType );
    }

    public bool IsSkillEnableRange(int aSlotNo, float aRange, bool aIsOverRange)
    {
        return m_cardDeckLink.IsSkillEnableRange(aSlotNo, aRange, aIsOverRange);
    }

    public bool IsSkillAreaShape(int aSlotNo, int aAreaShapeId)
    {
        return m_cardDeckLink.IsSkillAreaShape(aSlotNo, aAreaShapeId);
    }
}
