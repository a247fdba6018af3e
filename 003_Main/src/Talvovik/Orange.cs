/*
 * Holds login, member and game information in static fields. Init ignores its arguments and
 * returns false. A static SocialPlatform instance is created when the class is first used.
 */
using NE.Hsp;
using NE.Core;
using NE.IO;
using NE.Net;
using NE.Text;
using UnityEngine;
using Talvovik.Social;


namespace Talvovik
{
    /// <summary>
    /// Orange Agent Class
    /// </summary>
    public sealed class Orange
    {
        static public bool IsLoggedIn;
        static public string LoggedInType;
        static public long MemberNo;
        static public string Ticket;

        static public string GameInfoString;
        static public int GameNo;
        static public string GameId;
        static public string GameVersion;
        static public string ServiceZone;

        /// <summary>
        /// 初期化。
        /// </summary>
        static public bool Init(int gameNo, string gameId, string gameVersion)
        {
            // Callers always get false, whatever arguments they pass.
            return false;
        }

        #region Members

        // SNS連携用
        static private SocialPlatform sp = new SocialPlatform();

        #endregion

    }

}
