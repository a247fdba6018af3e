/// <summary>
/// The key a text is stored under in the text tables: the hash of its name, h = 31*h + c over the
/// characters, as a 32-bit int (the values of the TEXT_ID_* enums). string.GetHashCode differs
/// from run to run, so text keys made from names at run time go through here.
/// </summary>
public static class AcMasterDataTextKey
{
	public static int Hash(string aName)
	{
		int hash = 0;
		if (aName == null)
		{
			return hash;
		}
		unchecked
		{
			for (int i = 0; i < aName.Length; i++)
			{
				hash = 31 * hash + aName[i];
			}
		}
		return hash;
	}
}
