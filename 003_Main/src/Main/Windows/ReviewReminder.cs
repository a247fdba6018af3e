/*
 * Runs a review request flow. It first sets the review flag on the server data, then shows the "is
 * it fun" dialog. A yes leads to the review dialog and a no to the inquiry dialog, and either one
 * closes this window when it finishes. Close closes whichever sub dialog is still active and
 * submits true.
 */
using Main.Common;
using Main.Common.OptionMenu;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Main.Windows
{
	/*
	 * ウィンドウ「ReviewReminder」
	 */
	public class ReviewReminder : BaseWindowCallback<VoidItem, bool>
	{
		[SerializeField]
		private ReviewReminderIsFun m_dialogIsFun;
		[SerializeField]
		private ReviewReminderToReview m_dialogToReview;
		[SerializeField]
		private ReviewReminderToInquiry m_dialogToInquiry;

		/// <summary>
		/// closeメソッド.
		/// </summary>
		public override void Close()
		{
			// レビューダイアログ（3段階）表示中に"キャンセル"をタップした際
			// 再表示されるためここで処理をクローズする
			if (m_dialogIsFun.isActiveAndEnabled)
			{
				m_dialogIsFun.Close();
			}
			if (m_dialogToReview.isActiveAndEnabled)
			{
				m_dialogToReview.Close();
			}
			if (m_dialogToInquiry.isActiveAndEnabled)
			{
				m_dialogToInquiry.Close();
			}

			// This override does not call base.Close, so callers that need the window hidden call
			// base.Close as well, as the error path does.
			DoSubmitDelegate(true);
		}

		protected override void Start()
		{
			base.Start();

			Singleton<WindowsManager>.Instance.Add(this);

			gameObject.SetActive(false);
		}

		protected override void BeforeOpen()
		{
			// ★3評価依頼フラグ
			CacheData.ObservableUserData.SetReviewFlg()
				.SelectMany((_)=>
				{
					// 最初のダイアログ表示
					return m_dialogIsFun.OpenAsObservable();
				})
				.Subscribe(
				(bool aIsTapOk) =>
				{
					// 次のダイアログ表示
					// ダイアログ表示が終わったらクローズ処理する
					if( aIsTapOk )
					{
						// "はい"が押された際次のダイアログを表示
						m_dialogToReview.OpenAsObservable().Subscribe(
						(UniRx.Unit aUnit) =>
						{
							// base.Close skips this class's override, so the sub dialogs are not
							// closed again and there is no submit call here.
							base.Close();
						}
						);
					}
					else
					{
						// "いいえ"が押された際次のダイアログを表示
						m_dialogToInquiry.OpenAsObservable().Subscribe(
						(UniRx.Unit aUnit) =>
						{
							base.Close();
						}
						);
					}
				},
				(Exception e) =>
				{
					// On a failure, the sub dialogs are closed and true is submitted first, then
					// base.Close hides the window.
					Close();
					base.Close();
				}
				);
		}
	}
}
