/// <summary>
/// Each LanguageId value is used as an index into s_LanguagePostfix, so both must gain entries in
/// the same position.
/// </summary>
public class AcLanguageDefine
{
    // postfix for lang
    //NOTE LanguageId と同じ並びであること
    public static string[] s_LanguagePostfix =
        {"jp",       "us",     "kr",    "cn_s", "cn_t"};
    
    public static LanguageId languageId = LanguageId.JP;

    /// <summary>
    /// 言語ID
    /// NOTE s_LanguagePostfix と同じ並びであること
    /// </summary>
    public enum LanguageId
    {
        JP=0,   // 日本語
        US,     // 英語
        KR,     // 韓国語
        CN_S,   // 中国語簡体字
        CN_T,   // 中国語繁体字
    }

}
