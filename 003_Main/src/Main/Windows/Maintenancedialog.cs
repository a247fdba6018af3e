/*
 * A dialog whose only button clears the cached user and user data, then loads the Main scene with
 * a black closing transition; opening it needs no setup.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Windows
{
	public class MaintenanceDialog : BaseWindow<Main.Common.VoidItem>
	{
		[SerializeField]
		private Button btnExit;

		protected override void Start()
		{
			base.Start();
			Singleton<WindowsManager>.Instance.Add<MaintenanceDialog>(this);
			ObservableExtensions.Subscribe<Unit>(UnityUIComponentExtensions.OnClickAsObservable(btnExit), (Action<Unit>)delegate
			{
				Singleton<AcGameStatus>.Instance.user = null;
				Main.CacheData.ObservableUserData.Clear();
				Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");
			});
			base.gameObject.SetActive(false);
		}

		protected override void BeforeOpen()
		{
		}
	}
}
