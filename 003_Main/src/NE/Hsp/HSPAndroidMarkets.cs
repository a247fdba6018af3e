// ================================
//
// ゲーム語SDK HSP.SDK
// HSPAndroidMarkets.cs
//
// ANDROID プラットフォームマーケット
//
// ================================

namespace NE.Hsp
{
    /// <summary>
    /// ANDROID プラットフォームマーケット設定。
    /// 
    /// EN : 
    /// ANDROID Market definition
    /// </summary>
    public enum HSPAndroidMarkets
    {
        /// <summary>
        /// GOOGLE PLAY ストア。
        /// 
        /// EN : 
        /// GOOGLE STORE.
        /// </summary>
        GOOGLE = 0,

        TSTORE,

        /// <summary>
        /// QIHOO マーケットプラットフォーム。
        /// 
        /// EN : 
        /// QIHOO Market.
        /// </summary>
        _360,

        /// <summary>
        /// 百度 BAIDUプラットフォーム。
        /// 
        /// EN : 
        /// BAIDU BAIDU platform.
        /// </summary>
        BAIDU,

        /// <summary>
        /// 小米 XIAOMIプラットフォーム。
        /// 
        /// EN : 
        /// XIAOMI.
        /// </summary>
        XIAOMI,

        /// <summary>
        /// Values count up implicitly from GOOGLE = 0, so inserting or reordering a member
        /// renumbers every later one: UC is 5 and AMAZON is 18.
        /// </summary>
        UC,
        BILIBILI,
        FLYME,
        /// <summary>
        /// The leading underscore is needed because a C# identifier cannot start with a digit.
        /// </summary>
        _37,
        RAKUTEN,
        HUAWEI,
        OPPO,
        WANDOU,
        ANZHI,
        OTAKU,
        OTAKUCHANNEL,
        XINDONG,
        VIVO,
        AMAZON,
    }
}
