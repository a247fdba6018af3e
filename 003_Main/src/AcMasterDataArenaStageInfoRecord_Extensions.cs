/*
 * Extension methods that turn an arena stage record's info and name IDs into text from the arena
 * text group. An ID of 0 gives an empty string.
 */
using System;

using common;
using message;

public static class AcMasterDataArenaStageInfoRecord_Extensions
{
    public static string info(this AcMasterDataArenaStageInfoRecord record)
    {
        if (0 == record.info_id)
        {
            return string.Empty;
        }
        // Each \r becomes \n, so a \r\n pair in the source text becomes two newlines.
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.ARENATEXT, record.info_id).Replace("\r", "\n");
    }

    public static string name(this AcMasterDataArenaStageInfoRecord record)
    {
        if (0 == record.name_id)
        {
            return string.Empty;
        }
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.ARENATEXT, record.name_id).Replace("\r", "\n");
    }
}
