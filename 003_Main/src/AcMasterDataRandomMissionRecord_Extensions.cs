/// <summary>
/// Gives a random mission record its title and info strings from the MISSION text group; a zero id
/// yields an empty string without a lookup.
/// </summary>
public static class AcMasterDataRandomMissionRecord_Extensions
{
	public static string text_info( this AcMasterDataRandomMissionRecord record )
	{
		if ( record.info_id == 0 )
		{
			return string.Empty;
		}

		return AcTextSetter.GetText( TEXT_GROUP_INDEX.MISSION , record.info_id );
	}

	public static string text_title( this AcMasterDataRandomMissionRecord record )
	{
		if ( record.title_id == 0 )
		{
			return string.Empty;
		}

		return AcTextSetter.GetText( TEXT_GROUP_INDEX.MISSION , record.title_id );
	}
}
