/// <summary>
/// One catalogue entry. bgm_file and image_file are plain strings, and no check is made on them
/// here.
/// </summary>
[System.SerializableAttribute]
public class AcMasterDataSoundBgmRecord
{
	/// <summary>
	/// BGM ID
	/// </summary>
	public int id;
	/// <summary>
	/// BGMファイル
	/// </summary>
	public string bgm_file;
	/// <summary>
	/// 画像ファイル
	/// </summary>
	public string image_file;
	/// <summary>
	/// タイトル
	/// </summary>
	public string title;
	/// <summary>
	/// 情報
	/// </summary>
	public string info;

	public AcMasterDataSoundBgmRecord()
	{
	}

	public void Clear()
	{

	}
	/// outputs one record following CSV format
	public string Plot()
	{
		return LcUtility.AppendStringList(new string[]{id.ToString(),bgm_file,image_file,title,info}, " : ");
	}
}
