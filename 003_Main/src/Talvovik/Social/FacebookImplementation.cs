/*
 * Adapts the Facebook Unity SDK to the FacebookInterface base class. It initializes the SDK on
 * demand, logs in with a shared static permission list, logs out, reads the current access token
 * and starts a canvas payment. Results go back through the caller's callbacks.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

namespace Talvovik.Social
{
    public class FacebookImplementation : FacebookInterface
    {
        /// <summary>
        /// Shared by all instances; a null list is replaced with just public_profile at the first
        /// login attempt.
        /// </summary>
        private static List<string> permissions;
        public static List<string> Permissions {
            get {
                return permissions;
            }
            set {
                permissions = value;
            }
        }

        public override bool HasFacebookAdapter() {
            return true;
        }

        public override string FBAccessToken
        {
            get {
                    return AccessToken.CurrentAccessToken.TokenString;
            }
        }

        public override void FBInit(Action onInitCompleted) {
            // Runs the callback immediately when already initialized, so callers get it whether or
            // not Init is needed.
            if(FB.IsInitialized) {
                onInitCompleted();
            } else {
                FB.Init(() => {
                    onInitCompleted();
                });
            }
        }

        public override void FBLogin(Action<bool, string> callback) {
            if(FB.IsLoggedIn) {
                // Already logged in is reported as not cancelled with an empty error, the same
                // shape as a successful login.
                callback(false, string.Empty);
            } else {
                if(permissions == null) {
                    permissions = new List<string>();
                    permissions.Add("public_profile");
                }
                FB.LogInWithReadPermissions(permissions, fbResult => {
                    string error = fbResult.Error;
                    if(!string.IsNullOrEmpty(error)) {
                        UnityEngine.Debug.LogError(string.Format("Facebook login failed. error is {0}", error));
                    }
                    // The first argument is the cancel flag, not a success flag; a failure shows
                    // up as a non-empty error.
                    callback(fbResult.Cancelled, error);
                });
            }
        }

        public override void FBLogout() {
            if(FB.IsLoggedIn){
                FB.LogOut();
            }
        }
            
        public override void FBCanvasPay(string productUrl, string requestId, Action<string, string> action) {
            // Requests quantity 1 with the action purchaseitem, and passes back the error and the
            // unparsed raw response.
            FB.Canvas.Pay(productUrl, "purchaseitem", 1, null, null, requestId, null, null, fbResult => {
                action(fbResult.Error, fbResult.RawResult);
            });
        }
    }
}
