/*
 * Inquiry dialog of the review flow. OpenAsObservable opens the window and emits one Unit when it
 * closes. The OK button opens the inquiry page and then closes, and Cancel just closes.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Cute;
using Main;
using Main.Common;
using Main.Common.OptionMenu;
using Main.Common.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace Main.Windows
{
	/*
	 * ウィンドウ「ReviewDialogToInquiry」
	 */
	public class ReviewReminderToInquiry : BaseWindow<VoidItem>
	{
		[SerializeField]
		private Button m_btnOk;
		[SerializeField]
		private Button m_btnCancel;

		/// <summary>
		/// ダイアログを開く.
		/// </summary>
		/// <returns>クローズ時のイベントを渡す</returns>
		public UniRx.IObservable<Unit> OpenAsObservable()
		{
			// The dialog opens only when subscribed, and again for each subscription.
			return Observable.Create<Unit>(
				(UniRx.IObserver<Unit> obs) =>
				{
					// 表示
					Open();
					// クローズ時のデレゲートに値を入れて閉じる
					closeDelegate = ()=>
					{
						obs.OnNext(Unit.Default);
						obs.OnCompleted();
					};
					// Disposing does not close the dialog; only Close ends the sequence.
					return Disposable.Empty;
				}
			);
		}

		protected override void Start()
		{
			base.Start();

			m_btnOk.OnClickAsObservable().Subscribe(_ =>
			{
				// 問い合わせページへ
				MainUtility.OpenInquiry();
				// Close runs the delegate set in OpenAsObservable, which completes the caller's
				// sequence.
				Close();
			});
			m_btnCancel.OnClickAsObservable().Subscribe(_ =>
			{
				Close();
			});

			gameObject.SetActive(false);
		}
	}
}
