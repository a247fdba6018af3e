/*
 * Reminder window shown once when prime has expired or is about to run out. Callers use
 * CheckAndOpenAsObservable, which decides through _isNeedToOpen and saved home flags whether to
 * show it, and emits whether the user went to the shop. ClearNotifiedFlag resets those flags so
 * the reminder can fire again. BeforeOpen waits for text data, then loads an optional web banner
 * and picks the message by type.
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
	 * ウィンドウ「PrimeReminder」
	 */
	public class PrimeReminder : BaseWindowCallback<PrimeReminder.EType, bool>
	{
		public enum EType
		{
			Extendable,
			Expired,
		}

		[SerializeField]
		private RawImage m_imgBannerWeb;
		[SerializeField]
		private Button m_btnBannerWeb;
		[SerializeField]
		private LayoutElement m_layoutBannerWeb;
		[SerializeField]
		private Text m_txtInfo;
		[SerializeField]
		private Button m_btnToShop;

		/// <summary>
		/// Set only by the shop button; Close passes it to the submit callback.
		/// </summary>
		bool m_IsJumpedToShopMenu;

		public UniRx.IObservable<bool> CheckAndOpenAsObservable()
		{
			// The check runs once per subscription, and every path ends with exactly one value and
			// completion.
			return Observable.Create<bool>(
				(UniRx.IObserver<bool> obs) =>
				{
					EType type;
					if(_isNeedToOpen(out type))
					{
						// The callback fires from Close, so it receives whether the shop button
						// was used.
						Singleton<WindowsManager>.Instance.Show<PrimeReminder, EType, bool>(
							type,
							(bool isJumpedToShopMenu) =>
							{
								obs.OnNext(isJumpedToShopMenu);
								obs.OnCompleted();
							}
						);
					}
					else
					{
						// With nothing to remind, the result is false right away, with no window.
						obs.OnNext(false);
						obs.OnCompleted();
					}
					// Disposing the subscription does not close an open window.
					return Disposable.Empty;
				}
			);
		}

		public static void ClearNotifiedFlag()
		{
			// Clearing the expired flag lets a later expiry show the reminder again.
			AcSave.SaveHomeValue(ESaveId.HomePrimeRemindExpired, false);

			int dataOfDays = (int)AcMasterDataAll.GetById("PRIME_LOGIN_REWARD").param3;
			double nowPrimeDays = UserEx.GetPrimeRemainingTime(Main.CacheData.ObservableUserData.User).TotalDays;

			// Example: param3 7 and 30 days left clears the flag, so the reminder can show once
			// fewer than 7 days remain; with 3 days left it stays set and does not repeat.
			if(nowPrimeDays >= dataOfDays )
			{
				AcSave.SaveHomeValue(ESaveId.HomePrimeRemindExtendable, false);
			}
		}

		protected override void Start()
		{
			base.Start();

			Singleton<WindowsManager>.Instance.Add(this);

			m_btnBannerWeb.OnClickAsObservable()
				.Subscribe(_ => 
				{
					string url = AcMasterDataText.GetText(TEXT_GROUP_INDEX.PURCHASE, -2026104244);
					Singleton<Main.MainControl>.Instance.SimpleHtmlWindow.OpenHeroPurchaseView(url);
				});

			m_btnToShop.OnClickAsObservable()
				.Subscribe(_ =>
					{
						Main.Singleton<Main.MainControl>.Instance.ViewShop.Show();
						// The flag is set before Close so that Close submits true.
						m_IsJumpedToShopMenu = true;
						Close();
					});

			gameObject.SetActive(false);
		}

		protected override void BeforeOpen()
		{
			// Both text groups must be loaded before the banner URL and info text are read.
			Observable.WhenAll(
				Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.PURCHASE),
				Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN))
				.Subscribe(_ => 
				{
					// バナー
					string bannerUrl = MainUtility.GetInfomationBannerUrl(TEXT_GROUP_INDEX.PURCHASE, 1239328015);
					if (!string.IsNullOrEmpty(bannerUrl))
					{
						// The image stays hidden until a texture arrives, so no empty or stale
						// picture shows.
						m_imgBannerWeb.enabled = false;
						Singleton<WebTextureCache>.Instance
							.LoadTextureAsObservable(bannerUrl, false)
							.Subscribe(
								tex =>
								{
									// A failed load hides the banner object. Errors are also
									// swallowed by the empty handler below.
									if (tex == null)
									{
										m_imgBannerWeb.gameObject.SetActive(false);
										return;
									}
									m_imgBannerWeb.gameObject.SetActive(true);
									m_imgBannerWeb.enabled = true;

									m_imgBannerWeb.texture = tex;
									// アスペクト比を維持してレイアウトに合わせる
									Vector2 aspectFit = MainUtility.GetPreserveAspect(
										m_layoutBannerWeb.preferredWidth,
										m_layoutBannerWeb.preferredHeight,
										tex.width, tex.height
										);
									// The fitted size is written as minimum sizes so the layout
									// reserves room for the scaled banner.
									m_layoutBannerWeb.minWidth = aspectFit.x;
									m_layoutBannerWeb.minHeight = aspectFit.y;
								},
								e =>
								{
								}
							);
					}
					else
					{
						m_imgBannerWeb.gameObject.SetActive(false);
					}

					// The message text depends on whether the item is Extendable or Expired.
					m_txtInfo.text = (item == EType.Extendable) ?
						AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -145821478) :
						AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1818243233);
				});
		}

		public override void Close()
		{
			// Every close, including one from the shop button, reports the shop flag before the
			// base close.
			DoSubmitDelegate(m_IsJumpedToShopMenu);
			base.Close();
		}

		/// <summary>
		/// 開けるかの判定.
		/// </summary>
		private bool _isNeedToOpen(out EType aType)
		{
			// Both saved flags act as "already shown" markers, and showing the reminder sets them.
			bool isOpen = false;
			aType = EType.Expired;

			// 経過日が0ならプライム加入したことがない
			if (CacheData.ObservableUserData.User.primeDays > 0
				&& CacheData.ObservableUserData.User.primeEndDate > 0
				&& !AcSave.LoadHomeValue<bool>(ESaveId.HomePrimeRemindExpired))
			{
				// Expired takes priority, and the check only runs while the expired flag is unset.
				if (!UserEx.IsPrime(CacheData.ObservableUserData.User))
				{
					// プライム期限が切れている場合
					isOpen = true;
					aType = EType.Expired;
					AcSave.SaveHomeValue(ESaveId.HomePrimeRemindExpired, isOpen);
					AcSave.SaveHomeValue(ESaveId.HomePrimeRemindExtendable, isOpen); // 満期を表示したらExtendableは消す
				}
				else if(!AcSave.LoadHomeValue<bool>(ESaveId.HomePrimeRemindExtendable))
				{
					// param3 of the PRIME_LOGIN_REWARD master record is the day threshold.
					int dataOfDays = (int)AcMasterDataAll.GetById("PRIME_LOGIN_REWARD").param3;
					double nowPrimeDays = UserEx.GetPrimeRemainingTime(Main.CacheData.ObservableUserData.User).TotalDays;
					
					// プライム期限内だが、Param3の期間よりも余剰日数が短い場合
					// ログイン報酬付与のパラメータ3の日数が0の場合は、付与の判定が有効にならないため、表示されないようにする
					if (CacheData.ObservableUserData.User.primeDays >= dataOfDays && nowPrimeDays < dataOfDays)
					{
						isOpen = true;
						aType = EType.Extendable;
						AcSave.SaveHomeValue(ESaveId.HomePrimeRemindExtendable, isOpen);
					}
				}
			}
			return isOpen;
		}
	}
}
