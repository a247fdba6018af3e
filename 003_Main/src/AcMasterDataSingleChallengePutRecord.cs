/// <summary>
/// One placement row. Position and rotation are int, so fractional coordinates or angles can't be
/// stored.
/// </summary>
[System.SerializableAttribute]
public class AcMasterDataSingleChallengePutRecord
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
	/// put_type
	/// </summary>
	public int put_type;
	/// <summary>
	/// put_param
	/// </summary>
	public int put_param;
	/// <summary>
	/// position_x
	/// </summary>
	public int position_x;
	/// <summary>
	/// position_y
	/// </summary>
	public int position_y;
	/// <summary>
	/// position_z
	/// </summary>
	public int position_z;
	/// <summary>
	/// rotate_y
	/// </summary>
	public int rotate_y;

	public AcMasterDataSingleChallengePutRecord()
	{
	}

	public void Clear()
	{

	}

	/// outputs one record following CSV format
	public string Plot()
	{
		// Joins the fields in declaration order with " : ".
		return LcUtility.AppendStringList(new string[]{hero_id.ToString(),challenge_no.ToString(),put_type.ToString(),put_param.ToString(),position_x.ToString(),position_y.ToString(),position_z.ToString(),rotate_y.ToString()}, " : ");
	}
}
