/*
 * Terms dialog that registers itself with WindowsManager hidden at Start and wires three buttons.
 * The two term buttons open a rules page in the external browser and close the dialog without
 * submitting; the decide button marks AcNicoNicoManager as agreed, submits true through the
 * callback and closes.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Common.UI
{
	public class NicoNicoTermDialog : Main.Windows.BaseWindowCallback<Main.Common.VoidItem, bool>
	{
		[SerializeField]
		public Button m_ButtonTermNicoNico;

		[SerializeField]
		public Button m_ButtonTermLiveBroadcast;

		[SerializeField]
		public Button m_ButtonDecide;

		protected override void Start()
		{
			base.Start();

			Singleton<Main.Windows.WindowsManager>.Instance.Add(this);
			this.gameObject.SetActive(false);

			m_ButtonTermNicoNico.OnClickAsObservable()
				.Subscribe(u =>
				{
					Application.OpenURL("https://account.nicovideo.jp/rules/account");
					Singleton<Main.Windows.WindowsManager>.Instance.CloseWindow();
				});

			m_ButtonTermLiveBroadcast.OnClickAsObservable()
				.Subscribe(u =>
				{
					Application.OpenURL("http://live.nicovideo.jp/static/rule.html");
					Singleton<Main.Windows.WindowsManager>.Instance.CloseWindow();
				});

			m_ButtonDecide.OnClickAsObservable()
				.Subscribe(u =>
				{
					// The flag is set before submitting so it already holds when the callback
					// runs.
					CreatableSingleton<AcNicoNicoManager>.Instance.IsNicoNicoAgreed = true;
					this.DoSubmitDelegate(true);
					Singleton<Main.Windows.WindowsManager>.Instance.CloseWindow();
				});
		}
	}
}
