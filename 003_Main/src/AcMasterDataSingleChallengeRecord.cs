/// <summary>
/// Keyed by hero_id and challenge_no in AcMasterDataSingleChallenge.GetRecordByKey.
/// </summary>
[System.SerializableAttribute]
public class AcMasterDataSingleChallengeRecord
{
	/// <summary>
	/// hero_id
	/// </summary>
	public int hero_id;
	/// <summary>
	/// challenge_no
	/// </summary>
	public int challenge_no;
	/// <summary>
	/// open_type
	/// </summary>
	public int open_type;
	/// <summary>
	/// open_param_1
	/// </summary>
	public int open_param_1;
	/// <summary>
	/// stage_id
	/// </summary>
	public int stage_id;
	/// <summary>
	/// rule_id
	/// </summary>
	public int rule_id;
	/// <summary>
	/// rule_text_id
	/// </summary>
	public int rule_text_id;
	/// <summary>
	/// rule_text_id_in_game
	/// </summary>
	public int rule_text_id_in_game;
	/// <summary>
	/// rule_param_1
	/// </summary>
	public int rule_param_1;
	/// <summary>
	/// rule_param_2
	/// </summary>
	public int rule_param_2;
	/// <summary>
	/// rule_param_3
	/// </summary>
	public int rule_param_3;
	/// <summary>
	/// rule_param_4
	/// </summary>
	public int rule_param_4;
	/// <summary>
	/// support_type
	/// </summary>
	public int support_type;
	/// <summary>
	/// support_type values as AcBattleManagerSingle reads them (2: the two chosen friends' decks, BOT: the
	/// challenge's own bots support the player).
	/// </summary>
	public enum SUPPORT_TYPE
	{
		BOT = 3,
	}
	/// <summary>
	/// support_bot_id_1
	/// </summary>
	public int support_bot_id_1;
	/// <summary>
	/// support_bot_id_2
	/// </summary>
	public int support_bot_id_2;
	/// <summary>
	/// enemy_bot_id_1
	/// </summary>
	public int enemy_bot_id_1;
	/// <summary>
	/// enemy_bot_id_2
	/// </summary>
	public int enemy_bot_id_2;
	/// <summary>
	/// enemy_bot_id_3
	/// </summary>
	public int enemy_bot_id_3;

	public AcMasterDataSingleChallengeRecord()
	{
	}

	public void Clear()
	{

	}

	/// <summary>
	/// Fills {0} with rule_param_2 and {1} with rule_param_3 in a text from the CHALLENGE group. A
	/// text "A{0}B{1}" with 3 and 7 gives "A3B7". rule_param_1 and rule_param_4 are not passed to
	/// the text.
	/// </summary>
	public string GetRuleText()
	{
		return string.Format(AcMasterDataText.GetText(TEXT_GROUP_INDEX.CHALLENGE, rule_text_id), rule_param_2, rule_param_3);
	}

	/// <summary>
	/// Uses the same parameters, but takes the text from the BATTLE group. A placeholder above {1}
	/// makes string.Format throw.
	/// </summary>
	public string GetRuleTextInGame()
	{
		return string.Format(AcMasterDataText.GetText(TEXT_GROUP_INDEX.BATTLE, rule_text_id_in_game), rule_param_2, rule_param_3);
	}

	/// outputs one record following CSV format
	public string Plot()
	{
		return LcUtility.AppendStringList(new string[]{hero_id.ToString(),challenge_no.ToString(),open_type.ToString(),open_param_1.ToString(),stage_id.ToString(),rule_id.ToString(),rule_text_id.ToString(),rule_text_id_in_game.ToString(),rule_param_1.ToString(),rule_param_2.ToString(),rule_param_3.ToString(),rule_param_4.ToString(),support_type.ToString(),support_bot_id_1.ToString(),support_bot_id_2.ToString(),enemy_bot_id_1.ToString(),enemy_bot_id_2.ToString(),enemy_bot_id_3.ToString()}, " : ");
	}
}
