/// <summary>
/// One row per hero_id and line_no pair, which is the key GetRecordByKey matches.
/// </summary>
[System.SerializableAttribute]
public class AcMasterDataSingleBoardRewardRecord
{
	/// <summary>
	/// ヒーローID
	/// </summary>
	public int hero_id;
	/// <summary>
	/// 段階No
	/// </summary>
	public int line_no;
	/// <summary>
	/// 報酬ID
	/// </summary>
	public int reward_id;

	public AcMasterDataSingleBoardRewardRecord()
	{
	}

	public void Clear()
	{

	}

	/// outputs one record following CSV format
	public string Plot()
	{
		return LcUtility.AppendStringList(new string[]{hero_id.ToString(),line_no.ToString(),reward_id.ToString()}, " : ");
	}
}
