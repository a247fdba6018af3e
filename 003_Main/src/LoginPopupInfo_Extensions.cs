/*
 * Decides whether the login popup shows. It shows if it has never been read (lastReadTime 0),
 * never shows when cycle is 0, and otherwise shows unless it was last read on the calendar day the
 * current cycle began.
 */
using common;
using structure;
using System;

using Network.WebSocket;

public static class LoginPopupInfo_Extensions
{
    public static bool IsPopup(this message.ResGetHighlight.LoginPopupInfo loginPopupInfo, long lastReadTime)
    {
        if (0 == lastReadTime)
        {
            return true;
        }

        int cycle = loginPopupInfo.cycle;
        if (0 == cycle)
        {
            return false;
        }

        DateTime serverNow = ServerDateTime.Now();
        DateTime startDate = ServerDateTime.FromUnixTime((int)loginPopupInfo.start_date);
        DateTime lastReadDate = ServerDateTime.FromUnixTime((int)lastReadTime);

        TimeSpan timeSpan = serverNow - startDate;
        int number = (int)timeSpan.TotalDays;
        // Example: start on day 1, cycle 7, now day 17. That is 16 whole days, 16 / 7 = 2, so the
        // cycle began on day 15, and a read on day 15 hides the popup.
        int ret = (int)(number / cycle); // 切捨てにしたいため代入する

        DateTime pastLastDate = startDate.AddDays(ret * cycle);

        return !(pastLastDate.Date == lastReadDate.Date);
    }
}
