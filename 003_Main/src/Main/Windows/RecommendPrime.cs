/*
 * Window whose prime button opens the shop without closing the window itself.
 */
using Main.Common;
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

namespace Main.Windows
{
	/*
	 * ウィンドウ「RecommendPrime」
	 */
	public class RecommendPrime : BaseWindow<VoidItem>
	{
		[SerializeField]
		private Button btnPrime;
		protected override void Start()
		{
			base.Start();

			Singleton<WindowsManager>.Instance.Add(this);

			btnPrime.OnClickAsObservable().Subscribe(_ =>
			{
				Singleton<MainControl>.Instance.ViewShop.Show();
			});

			gameObject.SetActive(false);
		}
	}
}
