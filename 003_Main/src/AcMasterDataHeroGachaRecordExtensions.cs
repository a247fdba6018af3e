/*
 * Extension methods that look up a hero gacha price record's button label and a hero gacha table
 * record's information text in the gacha text group. Each returns an empty string when the ID is
 * 0.
 */
using common;
using message;

public static class AcMasterDataHeroGachaRecordPrice_Extensions
{
    public static string button_name(this AcMasterDataHeroGachaPriceRecord record)
    {
        if (0 == record.button_name_id)
        {
            return string.Empty;
        }
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.GACHATEXT, record.button_name_id);
    }
}

public static class AcMasterDataHeroGachaTableRecord_Extensions
{
    public static string information(this AcMasterDataHeroGachaTableRecord record)
    {
        if (0 == record.information_id)
        {
            return string.Empty;
        }
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.GACHATEXT, record.information_id);
    }
}
