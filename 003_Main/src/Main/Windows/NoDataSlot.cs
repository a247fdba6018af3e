/*
 * Popup that offers two choices: the battle button reports true and the prime button reports
 * false, then the window closes. For users who already have prime, the prime area is hidden before
 * the window opens.
 */
using Main.Common;
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

namespace Main.Windows
{
	/*
	 * ウィンドウ「NoDataSlot」
	 */
	public class NoDataSlot : BaseWindowCallback<VoidItem, bool>
	{
		[SerializeField]
		private Button btnBattle;

		[SerializeField]
		private Button btnPrime;
		protected override void Start()
		{
			base.Start();

			Singleton<WindowsManager>.Instance.Add(this);

			btnPrime.OnClickAsObservable().Subscribe(_ =>
			{
				DoSubmitDelegate(false);
				Close();
			});

			btnBattle.OnClickAsObservable().Subscribe(_ =>
			{
				DoSubmitDelegate(true);
				Close();
			});

			// A click on btnPrime runs both this handler and the one above, so it submits false,
			// closes the window and opens the shop.
			btnPrime.OnClickAsObservable().Subscribe(_ =>
			{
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
