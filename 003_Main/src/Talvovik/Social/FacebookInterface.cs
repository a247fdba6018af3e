using System;

namespace Talvovik.Social
{
    /// <summary>
    /// A social platform with a Facebook adapter: adds the Facebook login that reports
    /// (cancelled, error), and the canvas payment, to the base platform's token, init and logout.
    /// </summary>
    public abstract class FacebookInterface : BaseSocialPlatform
    {
        public abstract bool HasFacebookAdapter();

        public abstract void FBLogin(Action<bool, string> callback);

        public abstract void FBCanvasPay(string productUrl, string requestId, Action<string, string> action);
    }
}
