/*
 * Popup that shows a follow limit. Start registers it with the window manager and hides it, and
 * each open writes the number it is given into the text field.
 */
using Log;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Network.WebSocket;
using Main.Common;
using Main.Mission;
using Main.CacheData;
using Main.CacheData.CommonData;
using Main.CacheData.MasterData;
using Main.Community;
using Main.Community.Follow;
using Main.Community.Message;
using Main.Community.UserGuild;
using Main.Community.UserOther;
using Main.StartStory;
using Main.Greeting;
using Main.Consent;
using Main.Report;
using Main.Util;

namespace Main.Windows
{
    public class FollowLimitUp : BaseWindow<int>
    {
        [SerializeField] Text txtMaxFollowNum;

        protected override void Start()
        {
            base.Start();
            Singleton<WindowsManager>.Instance.Add<FollowLimitUp>(this);
            gameObject.SetActive(false);
        }

        protected override void BeforeOpen(int maxFollowNum)
        {
            // The number is formatted through the shared StringBufferTemporary helper rather than
            // int.ToString.
            txtMaxFollowNum.text = StringBufferTemporary.Sbt.ToString(maxFollowNum);
        }
    }
}
