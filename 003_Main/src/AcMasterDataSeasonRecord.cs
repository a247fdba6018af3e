/// <summary>
/// Times are DateTime tick counts compared with ServerDateTime.Now().Ticks. GetCurrentSeason reads
/// them as phases and needs start00 ≤ start01 ≤ end00 ≤ end01.
/// </summary>
[System.SerializableAttribute]
public class AcMasterDataSeasonRecord
{
	/// <summary>
	/// シーズンID
	/// </summary>
	public int id;
	/// <summary>
	/// シーズンスタートタイム_ブースト前
	/// </summary>
	public long start00;
	/// <summary>
	/// シーズンスタートタイム_ブースト後
	/// </summary>
	public long start01;
	/// <summary>
	/// シーズン終了時間_ブースト前
	/// </summary>
	public long end00;
	/// <summary>
	/// シーズン終了時間_ブースト後
	/// </summary>
	public long end01;
	/// <summary>
	/// バナーURL_ブースト前
	/// </summary>
	public string banner_url00;
	/// <summary>
	/// バナーURL_ブースト後
	/// </summary>
	public string banner_url01;
	/// <summary>
	/// 遷移先URL
	/// </summary>
	public string url;
	/// <summary>
	/// ランキング報酬_ブースト前
	/// </summary>
	public int reward00;
	/// <summary>
	/// ランキング報酬_ブースト後
	/// </summary>
	public int reward01;

	public AcMasterDataSeasonRecord()
	{
	}

	public void Clear()
	{

	}

	/// outputs one record following CSV format
	public string Plot()
	{
		return LcUtility.AppendStringList(new string[]{id.ToString(),start00.ToString(),start01.ToString(),end00.ToString(),end01.ToString(),banner_url00,banner_url01,url,reward00.ToString(),reward01.ToString()}, " : ");
	}
}
