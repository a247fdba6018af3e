/// <summary>
/// Sends install, tutorial, purchase and session events through FoxPlugin, with foxRecord
/// dispatching on FoxFlg. The tutorial flag sends a fixed LTV code. The purchase flag adds JPY
/// currency and price parameters before sending its own code. ACCESS_PURCHASE parses price as a
/// double, so it needs a numeric price rather than the empty string the one-argument overload
/// passes. Install and access rely on a flag saved through AcSave: the conversion is sent only
/// while no flag exists, right after the flag is written. Sessions start only once the flag exists.
/// </summary>
public class FoxUtility
{
    private enum FoxCode
    {
        ios_tutorial = 9000,
        and_tutorial = 9002,
        amz_tutorial = 10544,

        ios_purchase = 9001,
        and_purchase = 9003,
        amz_purchase = 10545,

    };

    public enum FoxFlg
    {
        INSTALL = 0,
        TUTORIAL,
        PURCHASE,

        ACCESS = 4,
        ACCESS_PURCHASE,
    };

    public static void foxRecord(FoxFlg flg, string price)
    {
        switch (flg)
        {
            case FoxFlg.INSTALL:
                sendInstallRecord();
                break;
            case FoxFlg.TUTORIAL:
                FoxPlugin.sendLtv(9002);
                break;
            case FoxFlg.PURCHASE:
                FoxPlugin.addParameter("_currency", "JPY");
                FoxPlugin.addParameter("_price", price);
                FoxPlugin.sendLtv(9003);
                break;
            case FoxFlg.ACCESS:
                startSession();
                break;
            case FoxFlg.ACCESS_PURCHASE:
                FoxPlugin.sendEventPurchase("accesspurchase", null, null, null, null, string.Empty, double.Parse(price), 1, "JPY");
                break;

        }
    }

    public static void foxRecord(FoxFlg flg)
    {
        foxRecord(flg, string.Empty);
    }
    

    public static void sendInstallRecord()
    {
        if (false == AcSave.IsExistsFox())
        {
            AcSave.SaveFox();
            FoxPlugin.sendConversion("default");
        }
    }

    public static void startSession()
    {
        if (AcSave.IsExistsFox())
        {
            FoxPlugin.sendStartSession();
        }
    }
}
