/// <summary>
/// One computer opponent. bot_id is the key that AcMasterDataSingleBotList.GetRecordById matches.
/// Cards come as four pairs, each cardN_id with its cardN_lv.
/// </summary>
[System.SerializableAttribute]
public class AcMasterDataSingleBotRecord
{
	/// <summary>
	/// BotID
	/// </summary>
	public int bot_id;
	/// <summary>
	/// 名前管理番号
	/// </summary>
	public int name_id;
	/// <summary>
	/// 名前
	/// </summary>
	public string name;
	/// <summary>
	/// 使用するヒーローID
	/// </summary>
	public int hero_id;
	/// <summary>
	/// 変身段階
	/// </summary>
	public int variation_no;
	/// <summary>
	/// 使用するAI
	/// </summary>
	public string ai_file;
	/// <summary>
	/// AIベースのレベル
	/// </summary>
	public int ai_lv;
	/// <summary>
	/// 所持カードID①
	/// </summary>
	public int card1_id;
	/// <summary>
	/// 所持カードレベル①
	/// </summary>
	public int card1_lv;
	/// <summary>
	/// 所持カードID②
	/// </summary>
	public int card2_id;
	/// <summary>
	/// 所持カードレベル②
	/// </summary>
	public int card2_lv;
	/// <summary>
	/// 所持カードID③
	/// </summary>
	public int card3_id;
	/// <summary>
	/// 所持カードレベル③
	/// </summary>
	public int card3_lv;
	/// <summary>
	/// 所持カードID④
	/// </summary>
	public int card4_id;
	/// <summary>
	/// 所持カードレベル④
	/// </summary>
	public int card4_lv;

	public AcMasterDataSingleBotRecord()
	{
	}

	public void Clear()
	{

	}

	/// outputs one record following CSV format
	public string Plot()
	{
		// name and ai_file are passed as stored strings, and the other fields as formatted ints.
		return LcUtility.AppendStringList(new string[]{bot_id.ToString(),name_id.ToString(),name,hero_id.ToString(),variation_no.ToString(),ai_file,ai_lv.ToString(),card1_id.ToString(),card1_lv.ToString(),card2_id.ToString(),card2_lv.ToString(),card3_id.ToString(),card3_lv.ToString(),card4_id.ToString(),card4_lv.ToString()}, " : ");
	}
}
