using System;

namespace Network.WebSocket
{
/// <summary>
/// サーバから受け取った基準日時にローカルで経過した時間を足した日時を返す
/// </summary>
public static class ServerDateTime
{
    /// <summary>
	/// サーバの基準日時設定
	/// </summary>
	private static int serverUnixTime = 0;
	/// <summary>
	/// The local clock at the moment the server time was set. Local time elapsed since then is
	/// added to the server time.
	/// </summary>
	private static DateTime atStartDateTime = DateTime.Now;

	/// <summary>
	/// UnixTime の起点 1970/1/1 00:00:00 (UTC)
	/// </summary>
	public static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// 日本標準時と協定世界時の時差 (+9:00)
	/// </summary>
	public static readonly TimeSpan Jst = new TimeSpan(9, 0, 0);

    /// <summary>
    /// サーバの UnixTime を設定します
    /// </summary>
    /// <param name="unixTimeSec"></param>
    public static void SetServerUnixTime(int unixTimeSec)
    {
        serverUnixTime = unixTimeSec;
		atStartDateTime = DateTime.Now;
    }

	/// <summary>
	/// 現在のサーバ日時 (JST) を返します
	/// </summary>
	/// <returns></returns>
	public static DateTime Now()
	{
		// Zero means no server time has been set. The device clock is used instead, cut to whole
		// seconds and shifted to JST.
		if (serverUnixTime == 0) {
			DateTime nowTime;
			TimeSpan nowTimeStamp;
			int unixNowTime;

			nowTime = DateTime.Now;
			nowTimeStamp = (nowTime.ToUniversalTime() - Epoch);
			unixNowTime = (int)nowTimeStamp.TotalSeconds;

			return FromUnixTime (unixNowTime);
		} else {
			// For example, if the server time was set to 1,000,000 and 30.5 s passed locally, this
			// returns Epoch + 1,000,030.5 s + 9 h.
			double adjustSec = (DateTime.Now - atStartDateTime).TotalSeconds;
			return Epoch.AddSeconds (serverUnixTime + adjustSec).Add (Jst);
		}
	}

	/// <summary>
	/// サーバから受け取った unix time を c# の日時に変換
	/// サーバは協定世界時を使用しているので 9時間足す
	/// </summary>
	/// <param name="serverUnixTime"></param>
	/// <returns></returns>
	public static DateTime FromUnixTime(int serverUnixTime)
	{
		// The result keeps Epoch's Utc kind even though it holds JST wall time, so calling
		// ToLocalTime on it shifts it again.
		return Epoch.AddSeconds( (double)serverUnixTime).Add(Jst);
	}

	/// <summary>
	/// DateTimeのTicksをDateTimeに変換
	/// </summary>
	/// <param name="dateTimeTicks"></param>
	/// <returns></returns>
	public static DateTime FromUnixTimeTicks(long dateTimeTicks)
	{
		return new DateTime (dateTimeTicks);
	}

	/// <summary>
	/// DateTimeのTicksをTimespanに変換
	/// </summary>
	/// <param name="dateTimeTicks"></param>
	/// <returns></returns>
	public static TimeSpan TimeSpanFromDateTimeTicks(long dateTimeTicks)
	{
		DateTime dt = new DateTime (dateTimeTicks);
		// Only the time of day is kept. Ticks for 1 day 2 h give 02:00:00.
		return new TimeSpan (dt.Hour, dt.Minute, dt.Second);
	}

	/// <summary>
	/// YMDHMS形式 c# の日時に変換
	/// </summary>
	/// <param name="year">Year.</param>
	/// <param name="month">Month.</param>
	/// <param name="day">Day.</param>
	/// <param name="hour">Hour.</param>
	/// <param name="minute">Minute.</param>
	/// <param name="second">Second.</param>
	public static DateTime FromDateYMDHMS(int year, int month, int day, int hour, int minute, int second)
	{
		return new DateTime(year, month, day, hour, minute, second);
	}

	/// <summary>
	/// 日時文字列を c# の日時に変換
	/// 変換できない場合は DateTime.MinValue を返す
	/// </summary>
	/// <param name="yyyymmddhhmmss"></param>
	/// <returns></returns>
	public static DateTime FromString(string yyyymmddhhmmss)
	{
		DateTime dt;
		// TryParse uses the current culture, so accepted formats depend on device settings.
		if ( DateTime.TryParse (yyyymmddhhmmss, out dt) ) {
			return dt;
		} else {
			return DateTime.MinValue;
		}
	}

	/// <summary>
	/// サーバの時間をフォーマットして表示する
	/// </summary>
	/// <returns>The unix time format.</returns>
	/// <param name="dt">Date time.</param>
	public static string FromUnixTimeFormat(DateTime dt)
	{
		DateTime nowTime = Now();
		// dt must be JST, as from FromUnixTime, to compare with Now.
		TimeSpan ts = nowTime - dt;
		if (ts.Days > 0)
		{
			return dt.ToString("yyyy/MM/dd HH:mm:ss");
		}
		if (ts.Hours > 0)
		{
			// Hours and minutes are shown plus one. For example, 1 h 20 m gives 2 and 5 m 10 s
			// gives 6. Under a minute, or a future time, gives the common text.
			return StringBufferTemporary.Sbt + (ts.Hours+1) + AcTextSetter.GetHourBeforeText();
		}
		if (ts.Minutes > 0)
		{
			return StringBufferTemporary.Sbt + (ts.Minutes+1) + AcTextSetter.GetMinuteBeforeText();
		}
		return AcTextSetter.GetCommonBeforeText();
	}

	public static string FromUnixTimeFormat(int serverUnixTime)
	{
		DateTime dt = FromUnixTime (serverUnixTime);
		return FromUnixTimeFormat (dt);
	}

	/// <summary>
	/// 本日0:00を返す.
	/// </summary>
	/// <returns>The today.</returns>
	public static DateTime Today()
	{
		DateTime now = Now ();
		// Midnight of the JST date, with Kind Unspecified.
		return new DateTime (now.Year, now.Month, now.Day, 0, 0, 0);
	}

	/// <summary>
	/// SNS画面表示向け時刻（XX分 か XX時間 か XX日）
	/// </summary>
	/// <returns>The SNS view time.</returns>
	/// <param name="serverUnixTime">Server unix time.</param>
	public static string SNSViewTime(int serverUnixTime)
	{
		DateTime dt = FromUnixTime (serverUnixTime);
		DateTime nowTime = Now ();
		TimeSpan ts = nowTime - dt;
		// Over 7 full days shows the date, so 7 days 23 h still shows 7 days.
		if (ts.Days > 7) {
			return dt.ToString("yyyy/MM/dd");
		}
		else if (ts.Days > 0) {
			return StringBufferTemporary.Sbt + ts.Days + AcTextSetter.GetDayText();
		}
		else if (ts.Hours > 0) {
			return StringBufferTemporary.Sbt + ts.Hours + AcTextSetter.GetHourText();
		}
		else {
			// Under an hour shows minutes, including 0 for under a minute.
			return StringBufferTemporary.Sbt + ts.Minutes + AcTextSetter.GetMinuteText();
		}
	}

	/// <summary>
	/// 残り時間を表示する
	/// </summary>
	/// <returns>The time to view.</returns>
	/// <param name="serverUnixTime">DateTime ticks.</param>
	public static string SNSViewTimeLeft(long serverUnixTime)
	{
		// The value is DateTime ticks, not unix seconds.
		DateTime dt = FromUnixTimeTicks (serverUnixTime);
		DateTime nowTime = Now ();
		return SNSViewTimeLeft( dt - nowTime );
	}

	public static string SNSViewTimeLeft(int serverUnixTime)
	{
		DateTime dt = FromUnixTime (serverUnixTime);
		DateTime nowTime = Now ();
		return SNSViewTimeLeft( dt - nowTime );
	}

	public static string SNSViewTimeLeft(TimeSpan ts)
	{
		// Spans that are negative or under one minute return an empty string. The minutes text has
		// no left prefix.
		if (ts.Days > 0) {
			return StringBufferTemporary.Sbt + AcTextSetter.GetLeftText() + ts.Days + AcTextSetter.GetDayText();
		}
		else if (ts.Hours > 0) {
			return StringBufferTemporary.Sbt + AcTextSetter.GetLeftText() + ts.Hours +  AcTextSetter.GetHourText();
		}
		else if (ts.Minutes > 0) {
			return StringBufferTemporary.Sbt + ts.Minutes + AcTextSetter.GetMinuteText();
		}
		else {
			return string.Empty;
		}
	}

	public static string DateFormat(DateTime dt)
	{
		return dt.ToString ("yyyy/MM/dd HH:mm:ss");
	}

	public static string DateFormat(int unixTime)
	{
		return DateFormat (FromUnixTime (unixTime));
	}
}
}
