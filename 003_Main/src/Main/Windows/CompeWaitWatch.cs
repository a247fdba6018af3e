/*
 * Window with no content logic of its own: on Start it registers with the window manager and hides
 * itself.
 */
using Main.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Windows
{
    // ********** CompeWaitWatch

    public class CompeWaitWatch : BaseWindow<VoidItem>
    {
        protected override void Start()
        {
            base.Start();
            
            Singleton<WindowsManager>.Instance.Add<CompeWaitWatch>(this);

            gameObject.SetActive(false);
        }
    }
}
