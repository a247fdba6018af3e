/// <summary>Battle result helpers of a time reward: its "obtained" text and sound.</summary>
public static class TimeRewardEx
{
	/// <summary>The BATTLE text "TX_BATTLE_TIME_REWARD_GET_" + the reward type's name.</summary>
	public static string TextGet(this structure.TimeReward aTimeReward)
	{
		return AcMasterDataText.GetText(TEXT_GROUP_INDEX.BATTLE, AcMasterDataTextKey.Hash("TX_BATTLE_TIME_REWARD_GET_" + aTimeReward.type));
	}

	/// <summary>The get sound of the reward's grade: the four grades in order, then the event one.</summary>
	public static void PlayGetSE(this structure.TimeReward aTimeReward)
	{
		switch ((int)aTimeReward.type)
		{
			case 0: AcAudioManager.ScriptOnlyPlayGetRewardBronze(); break;
			case 1: AcAudioManager.ScriptOnlyPlayGetRewardSilver(); break;
			case 2: AcAudioManager.ScriptOnlyPlayGetRewardGold(); break;
			case 3: AcAudioManager.ScriptOnlyPlayGetRewardPlatinum(); break;
			default: AcAudioManager.ScriptOnlyPlayGetRewardEvent(); break;
		}
	}
}
