/*
 * Extension methods that turn the text IDs on card gacha records and card gacha price records into
 * gacha-group text. Each getter returns an empty string when its ID is 0 and otherwise passes the
 * ID to AcTextSetter.GetText. Unlike the arena and item-message lookups, carriage returns are left
 * as they are.
 */
using common;
using message;

public static class AcMasterDataCardGachaRecord_Extensions
{
    public static string name(this AcMasterDataCardGachaRecord record)
    {
        if (0 == record.name_id)
        {
            return string.Empty;
        }
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.GACHATEXT, record.name_id);
    }

    /// <summary>
    /// balloon_1 and balloon_2 read separate ID fields, so a 0 in one leaves only that balloon
    /// empty.
    /// </summary>
    public static string balloon_1(this AcMasterDataCardGachaRecord record)
    {
        if (0 == record.balloon_1_id)
        {
            return string.Empty;
        }
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.GACHATEXT, record.balloon_1_id);
    }

    public static string balloon_2(this AcMasterDataCardGachaRecord record)
    {
        if (0 == record.balloon_2_id)
        {
            return string.Empty;
        }
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.GACHATEXT, record.balloon_2_id);
    }
}

public static class AcMasterDataCardGachaPriceRecord_Extensions
{
    /// <summary>
    /// The price record carries two button labels, each looked up by its own ID.
    /// </summary>
    public static string button1_name(this AcMasterDataCardGachaPriceRecord record)
    {
        if (0 == record.button1_name_id)
        {
            return string.Empty;
        }
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.GACHATEXT, record.button1_name_id);
    }

    public static string button2_name(this AcMasterDataCardGachaPriceRecord record)
    {
        if (0 == record.button2_name_id)
        {
            return string.Empty;
        }
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.GACHATEXT, record.button2_name_id);
    }
}
