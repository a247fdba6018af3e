/*
 * Shows the card energy gained in a battle and how many more such rewards remain, or destroys its
 * own GameObject when the battle result is missing or grants no card energy. The gain becomes the
 * end value of a text tween, and the remaining count comes from the master record
 * REWARD_CARD_ENERGY.
 */
using message;
using structure;
using uTools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// カードエナジー獲得報酬表示.
/// </summary>
public class AcBattleGuiResultCardEnergyReward : LcMonoBehaviour {
    /// <summary>
    /// Awake直後に呼ばれる.
    /// </summary>
    protected override void _onStart() {
        base._onStart();

        ResFinishBattle res = AcBattleGuiController.GetBattleResult();
        if (res == null) {
            Destroy(gameObject);
            return;
        }

        // A zero or negative reward also destroys the object.
        if (res.rewardCardEnergy <= 0) {
            Destroy(gameObject);
            return;
        }

        int value = res.rewardCardEnergy;
        m_tweenTextGainEnergy.to = value;

        //残り表示

        int count = res.rewardCardEnergyCount;
        AcMasterDataAllRecord record = AcMasterDataAll.GetById("REWARD_CARD_ENERGY");
        if (record == null) {
            // Without the master record only the info line is hidden; the gain tween still runs.
            m_txtInfo.enabled = false;
        } else {
            m_txtInfo.enabled = true;
            string text = AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_REWARD_CARD_ENERGY);

            // param2 minus the rewards already counted gives the remainder; for example, param2 of
            // 10 and a count of 3 gives 7, and param1 fills the second format slot.
            int remainCount = (int)record.param2 - count;
            m_txtInfo.text = string.Format(text, remainCount, (int)record.param1);
        }
    }

    /// <summary>
    /// Maps a time reward type to its reward message; any type not listed falls back to the NORMAL
    /// text.
    /// </summary>
    string _getDataText(TimeReward.Type aType) {
        switch (aType) {
            case TimeReward.Type.NORMAL:
                return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_REWARD_GET_N);
            case TimeReward.Type.RECORD:
                return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_REWARD_GET_R);
            case TimeReward.Type.SUPER_RECORD:
                return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_REWARD_GET_SR);
            case TimeReward.Type.SUPER_SUPER_RECORD:
                return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_REWARD_GET_SSR);
            case TimeReward.Type.EXTRA1:
                return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_REWARD_GET_EXT1);
            case TimeReward.Type.EXTRA2:
                return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_REWARD_GET_EXT2);
        }

        return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_REWARD_GET_N);
    }


	[SerializeField]
	private uTweenText m_tweenTextGainEnergy = null;

    [SerializeField]
    private Text m_txtInfo = null;

}
