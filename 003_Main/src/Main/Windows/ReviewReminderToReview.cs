using Main.Common;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Main.Windows
{
	/*
	 * ウィンドウ「ReviewReminderToReview」
	 */
	public class ReviewReminderToReview : BaseWindow<VoidItem>
	{
		private const string IMG_MAIN_PATH = "Main/ui_Battle_RewardRoot_ReviewDialog01";
		private const string IMG_STAR_MASK_PATH = "Main/ui_Battle_RewardRoot_ReviewDialog01_02";

		[SerializeField]
		private Button m_btnOk;
		[SerializeField]
		private Button m_btnCancel;
		[SerializeField]
		private Image m_imgMain;
		[SerializeField]
		private Image m_imgStarMask;

		/// <summary>
		/// ダイアログを開く.
		/// </summary>
		/// <returns>クローズ時のイベントを渡す</returns>
		public UniRx.IObservable<Unit> OpenAsObservable()
		{
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(IMG_MAIN_PATH, true).Subscribe(
				obj =>
				{
					m_imgMain.sprite = obj;
				});

			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(IMG_STAR_MASK_PATH, true).Subscribe(
				obj =>
				{
					m_imgStarMask.sprite = obj;
				});
			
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
					return Disposable.Empty;
				}
			);
		}

		protected override void Start()
		{
			base.Start();

			// "はい"ボタンを押した際
			m_btnOk.OnClickAsObservable().Subscribe(_ =>
			{
				// ストアを開く
				string url = string.Empty;
#if UNITY_ANDROID
				url = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_REVIEW_STORE_URL_ANDROID);
#elif UNITY_IPHONE
				url = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_REVIEW_STORE_URL_IOS);
#else
				url = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_REVIEW_STORE_URL_JP);
#endif
				if (!string.IsNullOrEmpty(url))
				{
					Application.OpenURL(url);
				}

				Close();
			});

			// "いいえ"ボタンを押した際
			m_btnCancel.OnClickAsObservable().Subscribe(_ =>
			{
				Close();
			});
			gameObject.SetActive(false);
		}
	}
}
