/*
 * Popup with one prime button that closes the window and opens the shop. It hides that button's
 * area when the user already has prime.
 */
using Main.Common;
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

namespace Main.Windows
{
	/*
	 * ウィンドウ「NoDataSlot2」
	 */
	public class NoDataSlot2 : BaseWindow<VoidItem>
	{
		[SerializeField]
		private Button btnPrime;
		protected override void Start()
		{
			base.Start();

			Singleton<WindowsManager>.Instance.Add(this);

			btnPrime.OnClickAsObservable().Subscribe(_ =>
			{
				// The window closes before the shop is shown, so it does not stay open behind the
				// shop.
				Close();
				Singleton<MainControl>.Instance.ViewShop.Show();
			});

			gameObject.SetActive(false);
		}

		protected override void BeforeOpen(Main.Common.VoidItem item)
		{
			// プライムじゃないなら表示
			btnPrime.transform.parent.parent.gameObject.SetActive(
				!UserEx.IsPrime(Main.CacheData.ObservableUserData.User)
			);
		}
	}
}
