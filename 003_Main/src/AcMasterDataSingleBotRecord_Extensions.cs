/*
 * Turns a single-bot record's name_id into SINGLE text, or into an empty string when the ID is 0.
 */
using common;
using message;

public static class AcMasterDataSingleBotRecord_Extensions
{
    public static string name(this AcMasterDataSingleBotRecord record)
    {
        if (0 == record.name_id)
        {
            return string.Empty;
        }
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.SINGLE, record.name_id);
    }
}
