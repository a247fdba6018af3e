/*
 * Extension methods that turn DateTime values into server Unix seconds and into display strings.
 * The relative formats (Format02 to Format06) all measure against ServerDateTime.Now(), which
 * returns JST-shifted time, so their input is expected on that same clock, as produced by
 * ServerDateTime.FromUnixTime. Each relative format picks the first non-zero unit among whole
 * days, the hours component and the minutes component. Past a day threshold, which differs per
 * method, each one switches to a plain date.
 */
using System;

namespace Network.WebSocket
{
/// <summary>
/// サーバ日時を扱う DateTime の拡張メソッド
/// </summary>
public static class DateTimeExt
{
    /// <summary>
    /// サーバー用のUnixTimeに変換する
    /// </summary>
    public static int ToUnixTime(this DateTime serverDatetime)
    {
        // Inverse of ServerDateTime.FromUnixTime: subtracting Epoch and then the 9-hour Jst offset
        // turns a JST clock value back into UTC seconds. For example, FromUnixTime(100) gives
        // Epoch plus 100 s plus 9 h, and this returns 100. Fractional seconds are truncated by the
        // int cast.
        return (int)(serverDatetime - ServerDateTime.Epoch - ServerDateTime.Jst).TotalSeconds;
    }

    /// <summary>
    /// 年/月/日 時:分:秒で出力する
    /// </summary>
    public static string Format01(this DateTime datetime)
    {
        // In a custom format string, '/' and ':' are replaced by the current culture's date and
        // time separators, so the output need not contain literal slashes or colons.
        return datetime.ToString("yyyy/MM/dd HH:mm:ss");
    }

    /// <summary>
    /// 経過時間に応じて
    /// XX日か
    /// XX時間か
    /// XX分か　
    /// </summary>
    public static string Format02(this DateTime datetime)
    {
        var nowTime = ServerDateTime.Now();
        // ts.Days counts whole days, while ts.Hours and ts.Minutes are only the remaining
        // components, so 1 day 5 hours shows as 1 day and 2 h 40 min as 2 hours. A datetime later
        // than now gives a negative span and falls through to the minutes line.
        var ts = nowTime - datetime;
        if (ts.Days > 6)
        {
            return datetime.ToString("yyyy/MM/dd");
        }
        if (ts.Days > 0)
        {
            return StringBufferTemporary.Sbt + ts.Days + AcTextSetter.GetDayText();
        }
        if (ts.Hours > 0)
        {
            return StringBufferTemporary.Sbt + ts.Hours + AcTextSetter.GetHourText();
        }
        // Under one minute this yields 0 followed by the minute text.
        return StringBufferTemporary.Sbt + ts.Minutes + AcTextSetter.GetMinuteText();
    }

    /// <summary>
    /// 経過時間に応じて
    /// XX日前か
    /// XX時間前か
    /// XX分前か　
    /// </summary>
    public static string Format03(this DateTime datetime)
    {
        var nowTime = ServerDateTime.Now();
        var ts = nowTime - datetime;
        // The threshold here is more than 7 whole days, one day later than Format02.
        if (ts.Days > 7)
        {
            return datetime.ToString("yyyy/MM/dd");
        }
        if (ts.Days > 0)
        {
            return StringBufferTemporary.Sbt + ts.Days + AcTextSetter.GetDayBeforeText();
        }
        if (ts.Hours > 0)
        {
            return StringBufferTemporary.Sbt + ts.Hours + AcTextSetter.GetHourBeforeText();
        }
        return StringBufferTemporary.Sbt + ts.Minutes + AcTextSetter.GetMinuteBeforeText();
    }

    /// <summary>
    /// 指定時刻までの残り時間を表示する 終わっていれば終了文言、1分未満なら空白
    /// </summary>
    /// <returns>The time to view.</returns>
    /// <param name="datetime">Target date time.</param>
    public static string Format04(this DateTime datetime)
    {
        var nowTime = ServerDateTime.Now();
        // A deadline at or before now returns the finish text before any span is computed, so ts
        // below is always positive.
        if (datetime.CompareTo(nowTime) <= 0)
            return AcTextSetter.GetFinsihText();
        
        var ts = datetime - nowTime;
        if (ts.Days > 0)
        {
            return StringBufferTemporary.Sbt + AcTextSetter.GetLeftText() +ts.Days +  AcTextSetter.GetDayText();
        }
        if (ts.Hours > 0)
        {
            return StringBufferTemporary.Sbt + AcTextSetter.GetLeftText() + ts.Hours + AcTextSetter.GetHourText();
        }
        if (ts.Minutes > 0)
        {
            return StringBufferTemporary.Sbt + AcTextSetter.GetLeftText() + ts.Minutes + AcTextSetter.GetMinuteText();
        }
        // Less than one whole minute left gives an empty string rather than 0 minutes.
        return string.Empty;
    }

    /// <summary>
    /// 経過時間に応じて
    /// XX日前か
    /// XX時間前か
    /// XX分前か　
    /// </summary>
    public static string Format05(this DateTime datetime)
    {
        var nowTime = ServerDateTime.Now();
        var ts = nowTime - datetime;
        if (ts.Days > 30)
        {
            return datetime.ToString("yyyy/MM/dd");
        }
        if (ts.Days > 0)
        {
            return StringBufferTemporary.Sbt + ts.Days + AcTextSetter.GetDayBeforeText();
        }
        if (ts.Hours > 0)
        {
            return StringBufferTemporary.Sbt + ts.Hours + AcTextSetter.GetHourBeforeText();
        }
        if (ts.Minutes > 0)
        {
            return StringBufferTemporary.Sbt + ts.Minutes + AcTextSetter.GetMinuteBeforeText();
        }
        // Under one minute, or a datetime in the future, ends here with the generic before text
        // instead of a number.
        return AcTextSetter.GetCommonBeforeText();
    }

    /// <summary>
    /// 終了期限
    /// 7日を超える期間は日付表示に変換
    /// 終了していれば終了文言、1分未満なら空白
    /// </summary>
    public static string Format06(this DateTime datetime)
    {
        var nowTime = ServerDateTime.Now();
        if (datetime.CompareTo(nowTime) <= 0)
            return AcTextSetter.GetFinsihText();

        var ts = datetime - nowTime;
        if (ts.Days > 7)
        {
            // Dates more than 7 days out use a format string taken from AcTextSetter rather than a
            // fixed pattern.
            return datetime.ToString(AcTextSetter.GetYYYYMMDDText());
        }
        if (ts.Days > 0)
        {
            return StringBufferTemporary.Sbt + AcTextSetter.GetLeftText() + ts.Days + AcTextSetter.GetDayText();
        }
        if (ts.Hours > 0)
        {
            return StringBufferTemporary.Sbt + AcTextSetter.GetLeftText() + ts.Hours + AcTextSetter.GetHourText();
        }
        if (ts.Minutes > 0)
        {
            return StringBufferTemporary.Sbt + AcTextSetter.GetLeftText() + ts.Minutes + AcTextSetter.GetMinuteText();
        }
        return string.Empty;
    }

    /// <summary>
    /// 年-月-日 時:分:秒で出力する
    /// </summary>
    public static string Format07(this DateTime datetime)
    {
        return datetime.ToString("yyyy-MM-dd HH:mm:ss");
    }
    /// <summary>
    /// 年/月/日 時:分で出力する
    /// </summary>
    public static string Format08(this DateTime datetime)
    {
        return datetime.ToString("yyyy/MM/dd HH:mm");
    }

    /// <summary>
    /// 年/月/日で出力する
    /// </summary>
    public static string Format09(this DateTime datetime)
    {
        return datetime.ToString("yyyy/MM/dd");
    }

}
}
