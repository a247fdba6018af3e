/*
 * Window that registers itself with the singleton WindowsManager in Start and then deactivates its
 * own game object, so it starts hidden once it is registered.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UniRx;
using Main.Common;

namespace Main.Windows
{
    /// <summary>
    /// ギルド募集確認
    /// </summary>
    public class GuildConfirmClose : BaseWindow<VoidItem>
    {
        [SerializeField] Button btnSubmit;

        protected override void Start()
        {
            base.Start();
            Singleton<WindowsManager>.Instance.Add(this);
            gameObject.SetActive(false);
        }

        protected override void BeforeOpen()
        {
        }
    }
}
