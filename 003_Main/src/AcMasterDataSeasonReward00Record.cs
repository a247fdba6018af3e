/// <summary>
/// One ranking reward row covering a rank_start to rank_end span. The boost table keeps a single
/// rank per row instead.
/// </summary>
[System.SerializableAttribute]
public class AcMasterDataSeasonReward00Record
{
	/// <summary>
	/// 称号ID
	/// </summary>
	public int id;
	/// <summary>
	/// ランキング開始値
	/// </summary>
	public int rank_start;
	/// <summary>
	/// ランキング終了値
	/// </summary>
	public int rank_end;
	/// <summary>
	/// 称号報酬_0位
	/// </summary>
	public int reward00;
	/// <summary>
	/// 称号報酬_1位
	/// </summary>
	public int reward01;
	/// <summary>
	/// 称号報酬_2位
	/// </summary>
	public int reward02;
	/// <summary>
	/// 称号報酬_3位
	/// </summary>
	public int reward03;
	/// <summary>
	/// 称号報酬_4位
	/// </summary>
	public int reward04;
	/// <summary>
	/// 称号報酬_5位
	/// </summary>
	public int reward05;

	public AcMasterDataSeasonReward00Record()
	{
	}

	public void Clear()
	{

	}

	/// outputs one record following CSV format
	public string Plot()
	{
		// Joins the fields in declaration order with " : ".
		return LcUtility.AppendStringList(new string[]{id.ToString(),rank_start.ToString(),rank_end.ToString(),reward00.ToString(),reward01.ToString(),reward02.ToString(),reward03.ToString(),reward04.ToString(),reward05.ToString()}, " : ");
	}
}
