/*
 * Base social platform whose Facebook members are stubs. Init and login only log an error without
 * invoking their callbacks, the token is null, and logout does nothing.
 */
using System;


namespace Talvovik.Social
{
    /// <summary>
    /// ソーシャルプラットフォーム用ネイティブデバイス用インターフェイス
    /// </summary>
    public class BaseSocialPlatform
    {
        public virtual string FBAccessToken
        {
            get { return null; }
        }

        public virtual void FBInit(Action callback)
        {
            // The callback is never invoked, so a caller waiting on it never continues.
            NE.Hsp.HSPLog.Error("Facebook is unsupported social platform.", null, null);
        }

        public virtual void FBLogin(string permissions, Action<String> callback)
        {
            NE.Hsp.HSPLog.Error("Facebook is unsupported social platform.", null, null);
        }

        public virtual void FBLogout()
        {
        }
    }

}
