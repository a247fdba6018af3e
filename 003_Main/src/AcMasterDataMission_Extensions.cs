/*
 * Extension methods that map the info_id and title_id of mission records, and of all-users mission
 * records, to MISSION text. An ID of 0 gives an empty string. GetInfoText calls text_info through
 * the class name because the record also has a field named text_info, which plain member access
 * would choose first.
 */
using common;
using message;

public static class AcMasterDataMission_Extensions
{
    public static string text_info(this AcMasterDataMissionRecord record)
    {
        if (0 == record.info_id)
        {
            return string.Empty;
        }
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.MISSION, record.info_id);
    }

    public static string text_title(this AcMasterDataMissionRecord record)
    {
        if (0 == record.title_id)
        {
            return string.Empty;
        }
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.MISSION, record.title_id);
    }
}

/// <summary>
/// The same pair of lookups for AcMasterDataMissionForAllRecord, reading the same MISSION text
/// group.
/// </summary>
public static class AcMasterDataMissionForAllRecord_Extensions
{
    public static string text_info(this AcMasterDataMissionForAllRecord record)
    {
        if (0 == record.info_id)
        {
            return string.Empty;
        }
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.MISSION, record.info_id);
    }

    public static string text_title(this AcMasterDataMissionForAllRecord record)
    {
        if (0 == record.title_id)
        {
            return string.Empty;
        }
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.MISSION, record.title_id);
    }
}
