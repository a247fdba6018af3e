/// <summary>
/// Looked up by id through AcMasterDataSeasonPoint.GetById and GetByRank.
/// </summary>
[System.SerializableAttribute]
public class AcMasterDataSeasonPointRecord
{
	/// <summary>
	/// 称号ID(0~19:ランク戦等)
	/// </summary>
	public int id;
	/// <summary>
	/// 昇格ポイント
	/// </summary>
	public int rank_up;

	public AcMasterDataSeasonPointRecord()
	{
	}

	public void Clear()
	{

	}

	/// outputs one record following CSV format
	public string Plot()
	{
		return LcUtility.AppendStringList(new string[]{id.ToString(),rank_up.ToString()}, " : ");
	}
}
