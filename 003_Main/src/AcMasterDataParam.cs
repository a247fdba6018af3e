/// <summary>
/// A named row of six parameters, as AcMasterDataAll.GetById returns it (the same row under the
/// name the battle code uses).
/// </summary>
public class AcMasterDataParam
{
	public string name;
	public float param1;
	public float param2;
	public float param3;
	public float param4;
	public float param5;
	public float param6;

	public static implicit operator AcMasterDataParam(AcMasterDataAllRecord aRecord)
	{
		if (aRecord == null)
		{
			return null;
		}
		return new AcMasterDataParam
		{
			name = aRecord.name,
			param1 = aRecord.param1,
			param2 = aRecord.param2,
			param3 = aRecord.param3,
			param4 = aRecord.param4,
			param5 = aRecord.param5,
			param6 = aRecord.param6,
		};
	}
}

/// <summary>
/// A named row of six parameters, as AcMasterDataAll.GetById returns it (the same row under the
/// name the hero code uses).
/// </summary>
public class AcMasterDataRecord
{
	public string name;
	public float param1;
	public float param2;
	public float param3;
	public float param4;
	public float param5;
	public float param6;

	public static implicit operator AcMasterDataRecord(AcMasterDataAllRecord aRecord)
	{
		if (aRecord == null)
		{
			return null;
		}
		return new AcMasterDataRecord
		{
			name = aRecord.name,
			param1 = aRecord.param1,
			param2 = aRecord.param2,
			param3 = aRecord.param3,
			param4 = aRecord.param4,
			param5 = aRecord.param5,
			param6 = aRecord.param6,
		};
	}
}
