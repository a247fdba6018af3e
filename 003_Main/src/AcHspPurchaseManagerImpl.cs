using System;
using System.Collections.Generic;
using UniRx;
using message;

/// <summary>
/// Runs store purchases through the HSP payment, and hands items the platform delivers to the game
/// server (ReqChargeItem), which grants them. Results go to two callbacks: the pending-item list
/// (purchase info) and the outcome with the server's reply (ResChargeItem, null when the server
/// was not asked).
/// </summary>
public class AcHspPurchaseManagerImpl
{
	public enum EItemPurchaseDeliveryResult
	{
		/// <summary>The server granted the delivered item.</summary>
		SERVER_PURCHASE_SUCCESS,
		/// <summary>The server refused or failed to grant the delivered item.</summary>
		SERVER_PURCHASE_FAILED,
		/// <summary>No item was waiting for delivery.</summary>
		DELIVERY_EMPTY,
		/// <summary>The platform could not report the waiting items.</summary>
		DELIVERY_FAILED,
		/// <summary>The store did not take the payment; nothing was bought.</summary>
		PURCHASE_NOT_PAID,
	}

	private static AcHspPurchaseManagerImpl s_instance;

	private Action<List<HSPItemDelivery.HSPItemInfo>> m_cbPurchaseInfo;
	private Action<EItemPurchaseDeliveryResult, ResChargeItem> m_cbDgGpPurchase;

	public static AcHspPurchaseManagerImpl Instance
	{
		get { return s_instance; }
	}

	/// <summary>
	/// Creates the instance on first use; later calls keep it and its callbacks.
	/// </summary>
	public static void Initialize()
	{
		if (s_instance == null)
		{
			s_instance = new AcHspPurchaseManagerImpl();
		}
	}

	public void SetPurchaseInfoCallback(Action<List<HSPItemDelivery.HSPItemInfo>> aCallback)
	{
		m_cbPurchaseInfo = aCallback;
	}

	public void SetDgGpPurchaseCallback(Action<EItemPurchaseDeliveryResult, ResChargeItem> aCallback)
	{
		m_cbDgGpPurchase = aCallback;
	}

	/// <summary>
	/// Asks the store to charge for the record's item. An unpaid answer ends the purchase with
	/// PURCHASE_NOT_PAID and no server reply; a paid one asks the platform for the delivery.
	/// </summary>
	public void Purchase(AcMasterDataPurchaseRecord aRecord, Action<EItemPurchaseDeliveryResult, ResChargeItem> aCallback)
	{
		m_cbDgGpPurchase = aCallback;
		HSPPayment.RequestPurchase(aRecord.itemId, (HSPResult aResult, long aTransactionId) =>
		{
			if (!aResult.IsSuccess())
			{
				ReportResult(EItemPurchaseDeliveryResult.PURCHASE_NOT_PAID, null);
				return;
			}
			HSPItemDelivery.RequestItemDelivery(new DeliveryReceiver());
		});
	}

	/// <summary>
	/// Hands the platform's delivery answer on: the waiting items go to the purchase-info callback,
	/// then each one is granted by the server.
	/// </summary>
	public static void OnRequestItemDeliveryEnd(HSPResult aResult, long aTransactionId, List<HSPItemDelivery.HSPItemInfo> aItemInfoList, string aReceipt)
	{
		Initialize();
		s_instance.HandleDelivery(aResult, aItemInfoList);
	}

	private void HandleDelivery(HSPResult aResult, List<HSPItemDelivery.HSPItemInfo> aItemInfoList)
	{
		if (aResult == null || !aResult.IsSuccess())
		{
			ReportResult(EItemPurchaseDeliveryResult.DELIVERY_FAILED, null);
			return;
		}
		List<HSPItemDelivery.HSPItemInfo> items = aItemInfoList ?? new List<HSPItemDelivery.HSPItemInfo>();
		if (m_cbPurchaseInfo != null)
		{
			m_cbPurchaseInfo(items);
		}
		if (items.Count == 0)
		{
			ReportResult(EItemPurchaseDeliveryResult.DELIVERY_EMPTY, null);
			return;
		}
		foreach (HSPItemDelivery.HSPItemInfo item in items)
		{
			AcMasterDataPurchaseRecord record = Singleton<AcMasterDataPurchase>.Instance.GetRecordByItemId(item.GetItemId());
			if (record == null)
			{
				ReportResult(EItemPurchaseDeliveryResult.SERVER_PURCHASE_FAILED, null);
				continue;
			}
			ReqChargeItem req = new ReqChargeItem();
			req.purchaseId = record.id;
			Network.WebSocket.ObservableSocket.Request(req).Subscribe(
				(ResChargeItem r) => ReportResult(EItemPurchaseDeliveryResult.SERVER_PURCHASE_SUCCESS, r),
				(Exception e) => ReportResult(EItemPurchaseDeliveryResult.SERVER_PURCHASE_FAILED, null));
		}
	}

	private void ReportResult(EItemPurchaseDeliveryResult aResult, ResChargeItem aResponse)
	{
		if (m_cbDgGpPurchase != null)
		{
			m_cbDgGpPurchase(aResult, aResponse);
		}
	}

	/// <summary>
	/// Receives the delivery that follows a paid purchase.
	/// </summary>
	private class DeliveryReceiver : HSPItemDelivery.HSPRequestItemDeliveryCB
	{
		public void OnRequestItemDelivery(HSPResult result, long transactionId, List<HSPItemDelivery.HSPItemInfo> itemInfoList, string receipt)
		{
			OnRequestItemDeliveryEnd(result, transactionId, itemInfoList, receipt);
		}
	}
}
