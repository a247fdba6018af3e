/// <summary>
/// Four static string keys, each naming one terms-of-service agreement category, such as
/// application terms or privacy collection.
/// </summary>
public class HSPTermsOfServiceCategory 
{
    public static string CATEGORY_AGREED_APPLICATION_TERMS  = "agreedApplicationTerms";
    public static string CATEGORY_AGREED_PRIVACY_COLLECTION = "agreedPrivacyCollection";
    public static string CATEGORY_AGREED_PROVIDE_PAYCO_WITH_PRIVACY = "agreedProvidePaycoWithPrivacy";
    public static string CATEGORY_AGREED_PROVIDE_HANGAME_WITH_PRIVACY = "agreedProvideHangameWithPrivacy";
}
