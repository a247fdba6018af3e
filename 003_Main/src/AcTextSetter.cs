/*
 * Gives static access to common UI words. Each accessor looks up a fixed key in the COMMON text
 * group through GetText and returns a hard-coded fallback when the result is the empty string.
 * GetText turns any lookup exception into the empty string, so failed lookups also fall back. A
 * null result does not equal string.Empty, so it is returned as is rather than replaced.
 */
using UnityEngine;

public class AcTextSetter
{
    public static string GetHourText()
    {
        // Example: if the lookup throws, GetText returns the empty string and this method returns
        // its own fallback.
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, 68437629 );
        if ( text == string.Empty ) return "時間";
        return text;
    }

    public static string GetDayText()
    {
        // Only the empty string triggers the fallback. Any non-empty master text, even whitespace,
        // is returned unchanged.
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -1937459261 );
        if ( text == string.Empty ) return "日";
        return text;
    }
    public static string GetMinuteText()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -117437893 );
        if ( text == string.Empty ) return "分";
        return text;
    }
    public static string GetLeftText()
    {
        // Same lookup-then-fallback pattern; only the key and the fallback differ between these
        // accessors.
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, 531686894 );
        if ( text == string.Empty ) return "あと";
        return text;
    }
    public static string GetSheetText()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, 2131500998 );
        if ( text == string.Empty ) return "枚";
        return text;
    }
    public static string GetGoToShop()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -401762471 );
        if ( text == string.Empty ) return "ショップへ行く";
        return text;
    }
    public static string GetFreeText()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, 68380421 );
        if ( text == string.Empty ) return "無料";
        return text;
    }
    public static string GetCloseText()
    {
        // GetCloseText and GetClose use different keys and different fallbacks, so the two can
        // return different words.
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, 10867642 );
        if ( text == string.Empty ) return "閉じる";
        return text;
    }
    public static string GetFinsihText()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -317853510 );
        if ( text == string.Empty ) return "終了";
        return text;
    }
    public static string GetDayBeforeText()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, 1150404475 );
        if ( text == string.Empty ) return "日前";
        return text;
    }
    public static string GetHourBeforeText()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -436296794 );
        if ( text == string.Empty ) return "時間前";
        return text;
    }
    public static string GetMinuteBeforeText()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, 1967075416 );
        if ( text == string.Empty ) return "分前";
        return text;
    }
    public static string GetCommonBeforeText()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, 1162594776 );
        if ( text == string.Empty ) return "ちょっと前";
        return text;
    }
    public static string GetYYYYMMDDText()
    {
        // The fallback holds yyyy/MM/dd tokens plus a suffix, so the returned value is a pattern
        // string, not finished date text.
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -433777941 );
        if ( text == string.Empty ) return "yyyy/MM/dd まで";
        return text;
    }
    public static string GetLimitText()
    {
        // GetLimitText and GetToLimitAbilityText share one fallback but read different keys, so
        // with master data present they can differ.
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -1429267216 );
        if ( text == string.Empty ) return "限界突破";
        return text;
    }
    public static string GetToLimitAbilityText()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, 1474827451 );
        if ( text == string.Empty ) return "限界突破";
        return text;
    }
    public static string GetA()
    {
        // The A to F accessors each read their own key and fall back to the bare letter.
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -462350776 );
        if ( text == string.Empty ) return "A";
        return text;
    }
    public static string GetB()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -462350775 );
        if ( text == string.Empty ) return "B";
        return text;
    }
    public static string GetC()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -462350774 );
        if ( text == string.Empty ) return "C";
        return text;
    }
    public static string GetD()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -462350773 );
        if ( text == string.Empty ) return "D";
        return text;
    }
    public static string GetE()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -462350772 );
        if ( text == string.Empty ) return "E";
        return text;
    }
    public static string GetF()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -462350771 );
        if ( text == string.Empty ) return "F";
        return text;
    }

    public static string GetS1()
    {
        // The S1 to S6 accessors follow the same pattern, each falling back to its own label.
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -1447971561 );
        if ( text == string.Empty ) return "S1";
        return text;
    }
    public static string GetS2()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -1447971560 );
        if ( text == string.Empty ) return "S2";
        return text;
    }
    public static string GetS3()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -1447971559 );
        if ( text == string.Empty ) return "S3";
        return text;
    }
    public static string GetS4()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -1447971558 );
        if ( text == string.Empty ) return "S4";
        return text;
    }
    public static string GetS5()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -1447971557 );
        if ( text == string.Empty ) return "S5";
        return text;
    }
    public static string GetS6()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -1447971556 );
        if ( text == string.Empty ) return "S6";
        return text;
    }
    public static string GetFollowText()
    {
        // GetFollowText and GetToFollowText read separate keys and have separate fallbacks.
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, 1286522378 );
        if ( text == string.Empty ) return "フォローしよう";
        return text;
    }
    public static string GetToFollowText()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -1523871492 );
        if ( text == string.Empty ) return "フォローします";
        return text;
    }
    public static string GetRemoveFollow()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, 460400467 );
        if ( text == string.Empty ) return "フォロー解除";
        return text;
    }
    public static string GetRelease()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -1293883218 );
        if ( text == string.Empty ) return "解除する";
        return text;
    }
    public static string GetTweet()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, 994143002 );
        if ( text == string.Empty ) return "つぶやく";
        return text;
    }
    public static string GetComment()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -1434079482 );
        if ( text == string.Empty ) return "コメントする";
        return text;
    }
    public static string GetDevice()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, 1220323503 );
        if ( text == string.Empty ) return "デバイス情報";
        return text;
    }
    public static string GetClose()
    {
        // Falls back to an uppercase Latin label, unlike GetCloseText.
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, 2116853855 );
        if ( text == string.Empty ) return "CLOSE";
        return text;
    }
    public static string GetCopy()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, 68288526 );
        if ( text == string.Empty ) return "コピー";
        return text;
    }
    public static string GetReCalc()
    {
        string text = AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -1678121953 );
        if ( text == string.Empty ) return "再計算";
        return text;
    }

    /// <summary>
    /// Shared lookup behind every accessor above. It returns AcMasterDataText's result unchanged,
    /// and returns the empty string for any exception, such as text data that is not loaded yet or
    /// a missing key.
    /// </summary>
    public static string GetText( TEXT_GROUP_INDEX id, int key )
    {
        try
        {
            return AcMasterDataText.GetText( id, key );
        }
        catch ( System.Exception )
        {
            // The empty string is the signal the accessors compare against to pick their fallback.
            return string.Empty;
        }
    }
}
