/*
 * Forwards skill and equip requests from the battle UI to AcBattleController. Deck cards are
 * passed on by their slot number, and the hero skill by the player object itself. Each method that
 * takes a card or player first checks it for null: the bool methods return false and the void ones
 * return without calling the controller. This class keeps no state of its own, so whether a skill
 * runs is decided by the controller's result.
 */
using battle;
using UnityEngine;

/// <summary>
/// スキルを発動します.
/// </summary>
public class AcBattleDispatchSkill : Singleton<AcBattleDispatchSkill>
{
    //-------------------------------------------------------------------------
    /// <summary>
    /// スキルを実行する.
    /// </summary>
    /// <param name="aCardDeck">スキルを使おうとしているカード.</param>
    /// <returns>true:実行できた. false:実行できなかった.</returns>
    static public bool ExecSkill(AcBattleGuiDeckCard aCardDeck)
    {
        if (aCardDeck == null)
        {
            return false;
        }

        // The controller's result is returned unchanged, so false means either a null card or a
        // refusal by the controller.
        return AcBattleController.ExecSkillFromUI(aCardDeck.SlotNo);
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// スキル発動の準備をする.
    /// </summary>
    /// <param name="aCardDeck">スキルを使おうとしているカード.</param>
    static public void PrepareSkill(AcBattleGuiDeckCard aCardDeck)
    {
        if (aCardDeck == null)
        {
            return;
        }

        AcBattleController.PrepareSkillFromUI(aCardDeck.SlotNo);
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// スキル発動の準備をやめる.
    /// </summary>
    /// <param name="aCardDeck">スキルを中止しようとしているカード.</param>
    static public void AbortSkill(AcBattleGuiDeckCard aCardDeck)
    {
        if (aCardDeck == null)
        {
            return;
        }

        AcBattleController.AbortSkillFromUI(aCardDeck.SlotNo);
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// 英雄スキルを実行する.
    /// </summary>
    /// <param name="aBattlePlayer">スキルを実行するプレイヤー.</param>
    /// <returns>true:実行できた. false:実行できなかった.</returns>
    static public bool ExecHeroSkill(AcBattlePlayer aBattlePlayer)
    {
        if (aBattlePlayer == null)
        {
            return false;
        }

        // Unlike the card methods, the whole player is passed rather than a slot number.
        return AcBattleController.ExecHeroSkillFromUI(aBattlePlayer);
    }


    //-------------------------------------------------------------------------
    /// <summary>
    /// カード装備.
    /// </summary>
    /// <param name="aSlotNo">装備場所.</param>
    /// <returns>常時.</returns>
    static public bool EquipCard(int aSlotNo)
    {
        AcBattleController.NotifyChangeEquipCardFromUI(aSlotNo);
        // The result is true on every call, whatever the controller does with the slot number.
        return true;
    }


    /// <summary>
    /// スキルを実行.
    /// </summary>
    /// <param name="aSkillParamGrowth">スキルパラメータ.</param>
    /// <returns>true:実行しています.false:実行できませんでした.</returns>
    bool _execSkill(AcSkillParamGrowth aSkillParamGrowth)
    {
        return true;
    }
}
