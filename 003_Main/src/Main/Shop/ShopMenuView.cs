/*
 * Runs a shop screen that lists Prime and bit-coin purchase items and sends each purchase down one
 * of three paths: a Prime purchase paid with bit money, a direct server charge request, or the HSP
 * item-delivery and purchase flow. Before the screen is shown it loads purchase master data and
 * two text groups, then fills both lists. When the view completes it may ask for an age check and
 * a charge check, and it can navigate back. ChargeItem stores the chosen purchase record and the
 * two Prime item ids in fields, and the HSP delivery callback, HspPurchase and getPurchaseResult
 * later read them, so ChargeItem must run before those callbacks fire. Server replies replace the
 * cached user and limited-purchase list, then refresh player info, rewards and the lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Main.Shop
{
	/// <summary>
	/// Implements the HSP item-delivery callback so the view can pass itself to
	/// HSPItemDelivery.RequestItemDelivery and receive the result in OnRequestItemDelivery.
	/// </summary>
	internal class ShopMenuView : Main.Common.MainContentView, HSPItemDelivery.HSPRequestItemDeliveryCB
	{
		#region SerializeField
		/// <summary>
		/// Filled by SetData in BeforeDisplay and refresh.
		/// </summary>
		[SerializeField] private PrimeList primeList;
		/// <summary>
		/// Filled by SetData in BeforeDisplay and refresh, and updated through UpdateItems after a
		/// successful HSP server purchase.
		/// </summary>
		[SerializeField] private BitCoinList bitCoinList;

		#endregion

		#region Field
		/// <summary>
		/// Set by the purchase-info callbacks and by getPurchaseResult. Only the type-15 branch of
		/// the delivery callback reads it, to decide between showing the not-available text and
		/// running a Prime check.
		/// </summary>
		private bool isPurchasing = false;
		/// <summary>
		/// Record chosen by the last ChargeItem call. The delivery callback reads its type, id and
		/// itemId, and getPurchaseResult reads its price, so it is null until ChargeItem has run.
		/// </summary>
		private AcMasterDataPurchaseRecord purchase;
		/// <summary>
		/// Refreshed on every ChargeItem call from fixed purchase ids. It is an empty string when
		/// the record is missing.
		/// </summary>
		private string prime28dayItemId;
		private string prime3dayItemId;
		[SerializeField] private GameObject restoreButton;
		#endregion

		#region UnityEvent

		/// <summary>
		/// The base setup runs first, and then the restore button is hidden.
		/// </summary>
		protected override void Start()
		{
			base.Start();
			restoreButton.SetActive(false);
			this.OnViewComplate.AsObservable().Subscribe(
				_ =>
				{
					// Dialogs appear only when the saved HomeChargeLimitNoCheck flag is false,
					// which is also its default. A false answer to the age dialog opens the charge
					// dialog, and a false answer there calls Back. A true answer to the age dialog
					// ends the chain without the second dialog.
					if (!AcSave.LoadHomeValue<bool>(ESaveId.HomeChargeLimitNoCheck, false))
					{
						Singleton<Main.Windows.WindowsManager>.Instance.Show<Main.Windows.AgeCheckDialog, bool>((bool b) =>
						{
							if (!b)
								Singleton<Main.Windows.WindowsManager>.Instance.Show<Main.Windows.ChargeCheckDialog, bool>((bool b2) =>
								{
									if (!b2)
									{
										Back();
									}
								});
						});
					}
				});
		}

		/// <summary>
		/// Re-fills both lists from the data currently cached, and skips any list that is not
		/// assigned. It is called after the cached limited-purchase list has been replaced.
		/// </summary>
		public void refresh()
		{
			if (primeList != null)
			{
				primeList.SetData();
			}

			if (bitCoinList != null)
			{
				bitCoinList.SetData();
			}
		}
		
		/// <summary>
		/// The three loads run together through WhenAll. The observer gets true and completes once
		/// all of them finish and both lists are filled. It gets false on the first load error.
		/// </summary>
		public override UniRx.IObservable<bool> BeforeDisplay(Main.Common.MainContentView preview)
		{
			return Observable.Create<bool>(
				(UniRx.IObserver<bool> obs) =>
				{
					var task = Observable.WhenAll(
							CacheData.ObservableMasterData.Load<AcMasterDataPurchase>(),
							CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.PURCHASE),
							CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN)
					);

					task.Subscribe(_ =>
					{
						primeList.SetData();

						bitCoinList.SetData();
						obs.OnNext(true);
						obs.OnCompleted();
					},
					e =>
					{
						obs.OnNext(false);
						obs.OnCompleted();
					});

					// The returned disposable does nothing, so disposing the subscription does not
					// cancel the loads.
					return Disposable.Create(() =>
					{

					});
				});
		}
		#endregion 

		#region ChargeItem
		/// <summary>
		/// Entry point for a purchase. Type 15 goes to the subscription path. Otherwise price_type
		/// 20 uses bit money and price_type 10 uses the cash path. Any other price type does
		/// nothing.
		/// </summary>
		public void ChargeItem(int purchaseId)
		{
			// These two fixed records supply the Prime item ids that later callbacks compare item
			// ids against.
			AcMasterDataPurchaseRecord record28dayItemMasterdata = Singleton<AcMasterDataPurchase>.Instance.GetRecordById(10010);
			AcMasterDataPurchaseRecord record3dayItemMasterdata = Singleton<AcMasterDataPurchase>.Instance.GetRecordById(10030);
			prime28dayItemId = record28dayItemMasterdata == null ? string.Empty : record28dayItemMasterdata.itemId;
			prime3dayItemId = record3dayItemMasterdata == null ? string.Empty : record3dayItemMasterdata.itemId;
			purchase = Singleton<AcMasterDataPurchase>.Instance.GetRecordById(purchaseId);
			var nowTime = Network.WebSocket.ServerDateTime.Now();

			if (purchase.type == 15)
			{
				// 購読チャージ
				purchaseSubscription(purchaseId);
				return;
			}
			// 現金チャージ
			if (purchase.price_type == 20)
			{
				// ビットマネーを使用したPrime
				var primeEndTime = Network.WebSocket.ServerDateTime.FromUnixTime(CacheData.ObservableUserData.User.primeEndDate);
				// Days counts whole days and drops the rest. For example, with a limit of 10, ten
				// days and 23 hours left gives 10 and is refused, while nine days and 23 hours
				// gives 9 and goes ahead.
				var diffTime = primeEndTime - nowTime;
				int primeLimit = (int)AcMasterDataAll.GetById("PRIME_LOGIN_REWARD").param3;

				if (diffTime.Days >= primeLimit)
				{
					string errMsg = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_NA_PRIME00), diffTime.Days);
					Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), errMsg);
					return;
				}

				// If the paid bit-money balance is below the price, the dialog shows both values
				// and no request is sent.
				if (CacheData.ObservableUserData.User.moneyCharge < purchase.price)
				{
					Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM), string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_NA_BM_PRIME00), CacheData.ObservableUserData.User.moneyCharge, purchase.price));
					return;
				}
				string message = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_CONFIRM_BM_PRIME00), CacheData.ObservableUserData.User.moneyCharge, purchase.price);
				// Only the OK choice continues, through BuyPrimeByBitMoney. Cancel does nothing.
				Singleton<MainControl>.Instance.ShowConfirmDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM), message, delegate
				{
					BuyPrimeByBitMoney(purchaseId);
				}, AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_OK), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CANCEL), null);
			}
			else if (purchase.price_type == 10)
			{
				// Under HSP, only item delivery is requested here, and the purchase continues in
				// OnRequestItemDelivery. Otherwise the local monthly charge cap is checked before
				// confirmation.
				if (Singleton<AcGameStatus>.Instance.UseHsp) // HSP処理
				{
					HSPItemDelivery.RequestItemDelivery(this);
				}
				else
				{
					if (!AcSave.CanUserCharge(purchase.price))
					{
						// The alert shows the monthly limit and the total already charged this
						// month.
						string alertMessage = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_LIMIT00), AcSave.GetChargeLimit(), AcSave.GetCurrentMonthTotalCharge());
						Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM), alertMessage);
						return;
					}
					string message = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_CONFIRM_BITMONEY00);
					Singleton<MainControl>.Instance.ShowConfirmDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM), message, delegate
					{
						SendRequest(purchaseId);
					}, AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_OK), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CANCEL), null);
				}
			}
		}

		/// <summary>
		/// The bit-money purchase runs only when checkPrime invokes its callback, which happens
		/// only when the server answers SUCCESS. The bool passed in is ignored.
		/// </summary>
		private void BuyPrimeByBitMoney(int purchaseId)
		{
			checkPrime(purchaseId, delegate (bool obj) { buyPrimeByBm(purchaseId); });
		}

		/// <summary>
		/// Sends the purchase id together with a user print built from the cached user. Errors from
		/// the request are ignored.
		/// </summary>
		private void buyPrimeByBm(int purchaseId)
		{
			message.ReqBuyPrimeByBitMoney req = new message.ReqBuyPrimeByBitMoney();

			req.purchaseId = purchaseId;
			req.userPrint = UserEx.UserPrintForBitMoney(CacheData.ObservableUserData.User);

			Network.WebSocket.ObservableSocket
				.Request(req)
				.Subscribe(
					(message.ResBuyPrimeByBitMoney r) =>
					{
						AcAudioManager.PlaySe("se_common_pack/se_ui_pey_prime00");

						// チャージ前にプライム状態だったかフラグ管理
						var beforePrime = UserEx.IsPrime(CacheData.ObservableUserData.User);

						CacheData.ObservableUserData.User = r.user;

						// チャージ前にプライムで無ければ、リワードを再取得
						if (!beforePrime && UserEx.IsPrime(r.user))
						{
							// The timed reward and the card-view redraw are refreshed only on the
							// change from non-Prime to Prime.
							Singleton<MainControl>.Instance.SNSViewControl.Home.UpdateTimeReward(false);
							Singleton<FooterMenu>.Instance.SetRedrawFlgViewCard();
						}
						Singleton<MainControl>.Instance.PlayerInfo().UpdateView();
						// Error code 0 shows the new end date and clears the Prime reminder flag.
						// Any other code repeats the day-limit check against the end date just
						// cached.
						if (r.errorCode == 0)
						{
							var message = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_FINISH_PRIME00), Network.WebSocket.ServerDateTime.FromUnixTime(r.user.primeEndDate).ToString("yyyy/MM/dd HH:mm:ss"));
							Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_COMPLETION), message);
							Main.Windows.PrimeReminder.ClearNotifiedFlag();
						}
						else
						{
							var primeEndTime = Network.WebSocket.ServerDateTime.FromUnixTime(CacheData.ObservableUserData.User.primeEndDate);
							var nowTime = Network.WebSocket.ServerDateTime.Now();
							var diffTime = primeEndTime - nowTime;
							int primeLimit = (int)AcMasterDataAll.GetById("PRIME_LOGIN_REWARD").param3;

							if (diffTime.Days >= primeLimit)
							{
								string message = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_NA_PRIME00), diffTime.Days);
								Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), message);
								return;
							}
						}

					},
					(Exception e) =>
					{
					}
				);
		}


		/// <summary>
		/// Checks the monthly charge cap for this record first. Under HSP it registers the
		/// purchase-info callback and then starts the purchase. Otherwise it falls back to
		/// SendRequest.
		/// </summary>
		private void HspPurchase(int purchaseId)
		{
			AcMasterDataPurchaseRecord record = Singleton<AcMasterDataPurchase>.Instance.GetRecordById(purchaseId);
			if (!AcSave.CanUserCharge(record.price))
			{
				string alertMessage = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_LIMIT00), AcSave.GetChargeLimit(), AcSave.GetCurrentMonthTotalCharge());
				Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM), alertMessage);
				return;
			}
			if (Singleton<AcGameStatus>.Instance.UseHsp) // HSP処理
			{
				AcHspPurchaseManager.SetPurchaseInfoCallback(aItemInfoList =>
				{
					// Reset to false on each call and set to true at the first listed item whose
					// id matches either Prime item id. The loop stops there.
					isPurchasing = false;
					foreach (HSPItemDelivery.HSPItemInfo item in aItemInfoList)
					{
						if (item.GetItemId().Equals(prime3dayItemId))
						{
							isPurchasing = true;
							return;
						}
						if (item.GetItemId().Equals(prime28dayItemId))
						{
							isPurchasing = true;
							return;
						}
					}
				});

				AcHspPurchaseManager.Purchase(record, (aResult, r) =>
				{
					// A null response leaves isPurchasing unchanged and shows nothing.
					if (r == null)
					{
						return;
					}
					// Only SERVER_PURCHASE_SUCCESS replaces the cached user and limited list.
					// getPurchaseResult still runs for any non-null response and shows the result
					// dialogs.
					if (aResult == AcHspPurchaseManagerImpl.EItemPurchaseDeliveryResult.SERVER_PURCHASE_SUCCESS)
					{
						var beforePrime = UserEx.IsPrime(CacheData.ObservableUserData.User);
						if (r.user != null)
						{
							CacheData.ObservableUserData.User = r.user;
							CacheData.ObservableUserData.LimitedPurchaseList.Clear();
							if (r.user.limitedPurchaseList != null)
							{
								CacheData.ObservableUserData.LimitedPurchaseList.AddRange(r.user.limitedPurchaseList);
							}
						}
						bitCoinList.UpdateItems();
						if (!beforePrime && UserEx.IsPrime(r.user))
						{
							Singleton<MainControl>.Instance.SNSViewControl.Home.UpdateTimeReward(false);
							Singleton<FooterMenu>.Instance.SetRedrawFlgViewCard();
						}
						Singleton<MainControl>.Instance.PlayerInfo().UpdateView();

					}
					isPurchasing = getPurchaseResult(r);
				});
			}
			else
			{
				SendRequest(purchaseId);
			}
		}

		/// <summary>
		/// Direct charge request used outside HSP.
		/// </summary>
		private void SendRequest(int purchaseId)
		{
			message.ReqChargeItem req = new message.ReqChargeItem();
			req.purchaseId = purchaseId;
			// チャージ前にプライム状態だったかフラグ管理
			var beforePrime = UserEx.IsPrime(CacheData.ObservableUserData.User);
			Network.WebSocket.ObservableSocket
				.Request(req)
				.Subscribe(
					(message.ResChargeItem r) =>
					{
						CacheData.ObservableUserData.User = r.user;

						// チャージ前にプライムで無ければ、リワードを再取得
						if (!beforePrime && UserEx.IsPrime(r.user))
						{
							Singleton<MainControl>.Instance.SNSViewControl.Home.UpdateTimeReward(false);
						}
						Singleton<MainControl>.Instance.PlayerInfo().UpdateView();

						// チャージ成功時に月の利用額を記録頼む
						AcMasterDataPurchaseRecord record = Singleton<AcMasterDataPurchase>.Instance.GetRecordById(purchaseId);
						// Adds the price to the saved monthly total that AcSave.CanUserCharge
						// checks on later purchases. This happens only on a successful reply.
						AcSave.SaveCurrentCharge(record.price);
					},
					(Exception e) =>
					{
						// Any request error shows the generic purchase-failed text.
						Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_ERROR), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_NA00));
					}
				);
		}

		/// <summary>
		/// Asks the server whether a limited purchase is allowed. On resultId 0 it replaces the
		/// cached limited list, refreshes the lists and calls action with 0. A non-zero resultId
		/// does nothing.
		/// </summary>
		private void CheckRequest(int purchaseId, Action<int> action)
		{
			message.ReqCheckLimitedPurchase check = new message.ReqCheckLimitedPurchase();
			check.purchaseId = purchaseId;
			Network.WebSocket.ObservableSocket
				.Request(check)
				.Subscribe(
					(message.ResCheckLimitedPurchase r) =>
					{
						if (r.resultId == 0)
						{
							CacheData.ObservableUserData.LimitedPurchaseList.Clear();
							if (r.limitedPurchaseList != null)
							{
								CacheData.ObservableUserData.LimitedPurchaseList.AddRange(r.limitedPurchaseList);
							}
							this.refresh();
							action(r.resultId);
						}
					},
					(Exception e) =>
					{
						var error = e as Network.WebSocket.ResultException;
						// Three error codes map to info dialogs, and both purchase-term codes
						// share the time-over text. Other errors are silent.
						if (error != null && error.Result() == Network.WebSocket.ECommonResultCode.ERROR_PURCHASE_LIMIT_BUY)
						{
							Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_LIMIT01));
						}
						else if (error != null && error.Result() == Network.WebSocket.ECommonResultCode.ERROR_NOT_BUY_TERM)
						{
							Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_TIME_OVER));
						}
						else if (error != null && error.Result() == Network.WebSocket.ECommonResultCode.ERROR_BEFORE_BUY_TERM)
						{
							Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_TIME_OVER));
						}
					}
				);
		}

		/// <summary>
		/// Under HSP, the subscription continues in the type-15 branch of the delivery callback.
		/// Otherwise a Prime check precedes HspPurchase, which outside HSP ends in SendRequest.
		/// </summary>
		private void purchaseSubscription(int purchaseId)
		{
			if (Singleton<AcGameStatus>.Instance.UseHsp) // HSP処理
			{
				HSPItemDelivery.RequestItemDelivery(this);
			}
			else
			{
				checkPrime(purchaseId, delegate(bool obj) { HspPurchase(purchaseId); });
			}
		}

		/// <summary>
		/// Returns false and shows a dialog when an active subscription is flagged and the end date
		/// is still ahead, or when the whole days left reach the limit. Otherwise it returns true.
		/// For example, with a limit of 7 and no subscription, three days left returns true.
		/// </summary>
		private bool checkLocalPrime()
		{
			var primeEndTime = Network.WebSocket.ServerDateTime.FromUnixTime(CacheData.ObservableUserData.User.primeEndDate);
			var diffTime = primeEndTime - Network.WebSocket.ServerDateTime.Now();
			int primeLimit = (int)AcMasterDataAll.GetById("PRIME_LOGIN_REWARD").param3;

			// The subscription test comes first, so a subscriber sees the subscription message
			// even when the day limit is also reached.
			if (CacheData.ObservableUserData.User.isSubscription && (DateTime.Compare(Network.WebSocket.ServerDateTime.Now(), primeEndTime) < 0))
			{
				// 購入済みの場合.
				string sn = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_NA_PRIME01) + " 終了日:{0}";
				string message = string.Format(sn, Network.WebSocket.ServerDateTime.FromUnixTime(CacheData.ObservableUserData.User.primeEndDate).ToString("yyyy/MM/dd HH:mm:ss"));
				Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), message);
				return false;
			}

			if (diffTime.Days >= primeLimit)
			{
				string message = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_NA_PRIME00), diffTime.Days);
				Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), message);
				return false;
			}
			return true;
		}
		/// <summary>
		/// If the local check fails it returns false with no server call. Otherwise it sends the
		/// check and returns true, because result is only ever set to true. The server outcome
		/// reaches the caller only when action is invoked.
		/// </summary>
		private bool checkPrime(string itemId, string sno, Action<bool> action)
		{
			if (!checkLocalPrime())
				return false;

			// サーバー通信
			message.ReqCheckPrime reqCheckPrime = new message.ReqCheckPrime();
			reqCheckPrime.itemId = itemId;
			reqCheckPrime.sno = sno;

			bool result = true;

			Network.WebSocket.ObservableSocket
				.Request(reqCheckPrime)
				.Subscribe(
					(message.ResCheckPrime r) =>
					{
						// The end date from the server is cached before the result is examined, so
						// the checkLocalPrime calls below use it.
						CacheData.ObservableUserData.User.primeEndDate = r.primeEndDate;

						if (r.resultId == (int)Network.WebSocket.ECommonResultCode.SUCCESS)
						{
							result = true;
							action(result);
						}
						else if (r.resultId == (int)Network.WebSocket.ECommonResultCode.ERROR_NO_CANCEL)
						{
							// Re-runs the local check only to show the matching dialog. action is
							// not invoked.
							checkLocalPrime();
						}
						else if (r.resultId == (int)Network.WebSocket.ECommonResultCode.ERROR_ALREADY_SUBSCRIPTION)
						{
							// Setting the flag makes the local check show the subscription
							// message.
							CacheData.ObservableUserData.User.isSubscription = true;
							checkLocalPrime();
						}
					},
					(Exception e) =>
					{
						
					}
				);
			return result;
		}
		

		/// <summary>
		/// Resolves the record's itemId and pairs it with the cached user's sno.
		/// </summary>
		private bool checkPrime(int purchaseId, Action<bool> action)
		{
			AcMasterDataPurchaseRecord record = Singleton<AcMasterDataPurchase>.Instance.GetRecordById(purchaseId);
			return checkPrime(record.itemId, CacheData.ObservableUserData.User.sno, action);
		}
		#endregion

		#region HSPDelivery

		/// <summary>
		/// 課金項目返却結果
		/// </summary>
		/// <param name="result">課金結果</param>
		/// <param name="transactionId">決済処理ID</param>
		/// <param name="itemInfoList">返却情報リスト(課金項目が消費型の場合はnullになります)</param>
		public void OnRequestItemDelivery(HSPResult result, long transactionId, List<HSPItemDelivery.HSPItemInfo> itemInfoList, string receipt)
		{
			// A null result returns before the manager is initialized and before any callback is
			// registered.
			if (result == null)
			{
				return;
			}
			AcHspPurchaseManagerImpl.Initialize();
			// Same matching as in HspPurchase: isPurchasing becomes true at the first pending item
			// that matches a Prime item id.
			AcHspPurchaseManagerImpl.Instance.SetPurchaseInfoCallback(aItemInfoList =>
			{
				isPurchasing = false;
				foreach (HSPItemDelivery.HSPItemInfo item in aItemInfoList)
				{
					if (item.GetItemId().Equals(prime3dayItemId))
					{
						isPurchasing = true;
						return;
					}
					if (item.GetItemId().Equals(prime28dayItemId))
					{
						isPurchasing = true;
						return;
					}
				}
			});

			AcHspPurchaseManagerImpl.Instance.SetDgGpPurchaseCallback((aResult, r) =>
			{

				// A non-null response replaces the cached user and clears the limited list. The
				// lists are refreshed only when the new user carries a limited list.
				if (r != null)
				{
					CacheData.ObservableUserData.User = r.user;
					CacheData.ObservableUserData.LimitedPurchaseList.Clear();
					if (r.user != null && r.user.limitedPurchaseList != null)
					{
						CacheData.ObservableUserData.LimitedPurchaseList.AddRange(r.user.limitedPurchaseList);
						this.refresh();
					}

					// Only the first success entry is used. Its record drives the fox records and
					// the monthly charge total.
					if (r != null && r.successList != null && r.successList.Count > 0)
					{
						int index = 0;

						string successItemId = r.successList[index];
						// Returns from the whole callback, which also skips the per-type follow-up
						// below.
						if (!Singleton<AcMasterDataPurchase>.IsValid)
						{
							return;
						}
						AcMasterDataPurchaseRecord record = Singleton<AcMasterDataPurchase>.Instance.GetRecordByItemId(successItemId);
						if (record != null)
						{
							// fox記録
							FoxUtility.foxRecord(FoxUtility.FoxFlg.PURCHASE, record.price.ToString());
							FoxUtility.foxRecord(FoxUtility.FoxFlg.ACCESS_PURCHASE, record.price.ToString());
							AcSave.SaveCurrentCharge(record.price);
						}
						// purchaseType is read at the same index as successList.
						if (r.purchaseType[index] == 10 || r.purchaseType[index] == 15) //アプリ内課金か、プライム
						{

							AcAudioManager.PlaySe("se_common/pack/se_ui_pay_money00");
							var message = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_FINISH_PRIME00), Network.WebSocket.ServerDateTime.FromUnixTime(r.user.primeEndDate).ToString("yyyy/MM/dd HH:mm:ss"));
							Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_COMPLETION), message);
						}
						else
						{
							AcAudioManager.PlaySe("se_common/pack/se_ui_pay_money00");
							Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_COMPLETION), string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_BM_FINISH00), r.user.moneyCharge, r.user.moneyFree));
						}
					}
				}
				// The follow-up depends on the purchase stored by ChargeItem. Type 25 stops when
				// any type in the response is 25. Otherwise it runs the limited-purchase check and
				// buys only on resultId 0.
				if (purchase.type == 25)//ショップ
				{
					if (r != null)
					{
						foreach (int id in r.purchaseType)
						{
							if (id == purchase.type && id == 25)
							{
								return;//eshel起動中は実行させない
							}
						}
					}
					CheckRequest(purchase.id, (resultId) =>
					{
						if (resultId == 0)
						{
							this.HspPurchase(purchase.id);
						}
					});
				}
				else if (purchase.type == 20)
				{
					// Type 20 goes straight to HspPurchase.
					HspPurchase(purchase.id);
				}
				else if (purchase.type == 15)
				{
					// With DELIVERY_EMPTY a Prime server check runs and then the purchase.
					// Otherwise getPurchaseResult decides whether a Prime item is still pending,
					// in which case the not-available text is shown unformatted.
					if (aResult == AcHspPurchaseManagerImpl.EItemPurchaseDeliveryResult.DELIVERY_EMPTY)
					{
						checkPrime(purchase.itemId, CacheData.ObservableUserData.User.sno, delegate (bool boolResult) { HspPurchase(purchase.id); });
					}
					else
					{
						isPurchasing = getPurchaseResult(r);

						if (isPurchasing)
						{
							string message = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_NA_PRIME00);
							Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), message);
						}
						else
						{
							checkPrime(purchase.itemId, CacheData.ObservableUserData.User.sno, delegate (bool boolResult) { HspPurchase(purchase.id); });
						}
					}
				}

			});
			// Called after both callbacks are registered, so that processing the delivery result
			// can reach them.
			AcHspPurchaseManagerImpl.OnRequestItemDeliveryEnd(result, transactionId, itemInfoList, receipt);

		}

		#endregion

		#region HSPSetSubscriptionNotification
		/// <summary>
		/// Registers a callback that logs the count of returned transaction ids on success, or the
		/// error code and message on failure.
		/// </summary>
		private void SetSubscriptionNotification()
		{
			HSPPayment.SetSubscriptionNotification((result, transactionIDs) => {
				if (result.IsSuccess())
				{
					Debug.Log(string.Format("SetSubscriptionNotification.Count:{0}", transactionIDs.Count));
				}
				else
				{
					Debug.Log(string.Format("Error code : {0}, msg : {1} ", result.GetCode(), result.GetMessage()));
				}
			});
		}
		#endregion

		#region HSPRestoreSubscrption
		/// <summary>
		/// The first dialog always shows the raw result code. A failure or an empty data list ends
		/// with the no-data dialog.
		/// </summary>
		public void RestoreSubscritption()
		{
			HSPPayment.RestoreSubscriptions(
				(result, data) =>
				{
					string restoreSNO = string.Empty;
					Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), "RestoreSubscription result:" + result.GetCode());

					if (result.IsSuccess())
					{
						if (data.Count > 0)
						{
							//　取得できたsnoが、自分のsnoならそもそもレシートチェックが不要
							if (restoreSNO.Equals(Singleton<AcGameStatus>.Instance.userSno) || restoreSNO.Equals(string.Empty))
							{
								Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ERROR_SUBSCRIPTION_RESTORE_NO_DATA));
								return;
							}

							// restoreSnoが見つかると、それを含めてサーバーにリクエスト.
							message.ReqRestoreSubscription request = new message.ReqRestoreSubscription();
							// Sends restoreSno to the server. On success the timed reward, the
							// card view and player info are refreshed before the completion
							// dialog.
							request.restoreSno = restoreSNO;

							Network.WebSocket.ObservableSocket.Request(request)
								.Subscribe(
									(message.ResRestoreSubscription r) =>
									{
										Singleton<MainControl>.Instance.SNSViewControl.Home.UpdateTimeReward(false);
										Singleton<FooterMenu>.Instance.SetRedrawFlgViewCard();
										Singleton<MainControl>.Instance.PlayerInfo().UpdateView();
										Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_COMPLETION), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ERROR_SUBSCRIPTION_RESTORE_COMPLETE));
									},
									(Exception e) =>
									{
										var error = e as Network.WebSocket.ResultException;
										// Two restore error codes map to their own texts. Other
										// errors show nothing.
										if (error != null && (int)error.Result() == (int)Network.WebSocket.ECommonResultCode.PURCHASE_SUBSCRIPTION_CANT_RESTORE)
										{
											string message = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ERROR_SUBSCRIPTION_CANT_RESTORE));
											Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), message);
										}
										if (error != null && (int)error.Result() == (int)Network.WebSocket.ECommonResultCode.PURCHASE_SUBSCRIPTION_RESTORE_NO_DATA)
										{
											string message = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ERROR_SUBSCRIPTION_RESTORE_NO_DATA));
											Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), message);
										}
									}
								);
						}
						else
						{
							string message = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ERROR_SUBSCRIPTION_RESTORE_NO_DATA));
							Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), message);
						}
					}
					else
					{
						string message = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ERROR_SUBSCRIPTION_RESTORE_NO_DATA));
						Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), message);
					}


				}
			);
		}

		#endregion

		#region GetPurchaseResult


		/// <summary>
		/// Returns true only when a failed item matches a Prime item id. Success entries never set
		/// it to true. Fox records use the price of the purchase stored by ChargeItem, not the
		/// price of the returned item.
		/// </summary>
		private bool getPurchaseResult(message.ResChargeItem r)
		{
			bool resultPrimeProcessing = false;

			// Only the first success entry produces a sound, fox records and a completion dialog.
			if (r.successList != null && r.successList.Count > 0)
			{
				int index = 0;

				if (r.successList[index].Equals(prime28dayItemId))
				{
					resultPrimeProcessing = false;
				}

				if (r.successList[index].Equals(prime3dayItemId))
				{
					resultPrimeProcessing = false;
				}
				if (r.purchaseType[index] == 10 || r.purchaseType[index] == 15)//アプリ内課金か、プライム
				{
					AcAudioManager.PlaySe("se_common/pack/se_ui_pay_money00");
					FoxUtility.foxRecord(FoxUtility.FoxFlg.PURCHASE, purchase.price.ToString());
					FoxUtility.foxRecord(FoxUtility.FoxFlg.ACCESS_PURCHASE, purchase.price.ToString());
					var message = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_FINISH_PRIME00), Network.WebSocket.ServerDateTime.FromUnixTime(r.user.primeEndDate).ToString("yyyy/MM/dd HH:mm:ss"));
					Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_COMPLETION), message);
				}
				else
				{
					AcAudioManager.PlaySe("se_common/pack/se_ui_pay_money00");
					FoxUtility.foxRecord(FoxUtility.FoxFlg.PURCHASE, purchase.price.ToString());
					FoxUtility.foxRecord(FoxUtility.FoxFlg.ACCESS_PURCHASE, purchase.price.ToString());
					Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_COMPLETION), string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_BM_FINISH00), r.user.moneyCharge, r.user.moneyFree));
				}
			}
			// Each failed entry shows its own dialog. purchaseType and errorList are read at the
			// same index as failList.
			if (r.failList != null)
			{
				for (int index = 0; index < r.failList.Count; index++)
				{


					if (r.failList[index].Equals(prime28dayItemId))
					{
						resultPrimeProcessing = true;
					}

					if (r.failList[index].Equals(prime3dayItemId))
					{
						resultPrimeProcessing = true;
					}
					if (r.purchaseType[index] == 10 || r.purchaseType[index] == 15)//アプリ内課金か、プライム
					{
						// An already-purchased error shows the day-limit message only when the
						// whole days left reach the limit. Otherwise that entry shows nothing.
						if (r.errorList[index] == (int)Network.WebSocket.ECommonResultCode.ERROR_ALREADY_PURCHASE)
						{
							var primeEndTime = Network.WebSocket.ServerDateTime.FromUnixTime(CacheData.ObservableUserData.User.primeEndDate);
							var diffTime = primeEndTime - Network.WebSocket.ServerDateTime.Now();
							int primeLimit = (int)AcMasterDataAll.GetById("PRIME_LOGIN_REWARD").param3;

							if (diffTime.Days >= primeLimit)
							{
								string message = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_NA_PRIME00), diffTime.Days);
								Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), message);
							}
						}
						else if (r.errorList[index] == (int)Network.WebSocket.ECommonResultCode.ERROR_ALREADY_SUBSCRIPTION)
						{
							Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_NA_PRIME01));
						}
						else
						{
							Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_ERROR), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_NA00));
						}
					}
					else
					{
						Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_ERROR), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_NA00));
					}
				}
			}
			return resultPrimeProcessing;
		}
		#endregion
	}
}
