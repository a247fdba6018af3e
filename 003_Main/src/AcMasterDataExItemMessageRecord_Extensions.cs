/*
 * Turns an extra item message ID into EXITEM text. ID 0 gives an empty string, and each carriage
 * return is replaced with a newline.
 */
using System;

using common;
using message;

public static class AcMasterDataExItemMessageRecord_Extensions
{
    public static string message(this AcMasterDataExItemMessageRecord record)
    {
        if (0 == record.message_id)
        {
            return string.Empty;
        }
        return AcTextSetter.GetText(TEXT_GROUP_INDEX.EXITEM, record.message_id).Replace("\r", "\n");
    }
}
