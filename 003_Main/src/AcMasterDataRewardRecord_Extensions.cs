/*
 * Turns a reward record's info_id into REWARD text, or into an empty string when the ID is 0.
 */
using common;
using message;

public static class AcMasterDataRewardRecord_Extensions
{
    public static string Info(this AcMasterDataRewardRecord record)
    {
        if (0 == record.info_id)
        {
            return string.Empty;
        }
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.REWARD, record.info_id);
    }
}
