using System;
using System.Collections.Generic;
using message;

/// <summary>
/// Static front of the purchase manager for the shop: a purchase of a purchase record, and the
/// callback that receives the items waiting for delivery.
/// </summary>
public static class AcHspPurchaseManager
{
	public static void SetPurchaseInfoCallback(Action<List<HSPItemDelivery.HSPItemInfo>> aCallback)
	{
		AcHspPurchaseManagerImpl.Initialize();
		AcHspPurchaseManagerImpl.Instance.SetPurchaseInfoCallback(aCallback);
	}

	/// <summary>
	/// Buys the record's item; aCallback gets the outcome and the server's reply (null when the
	/// server was not asked, as for an unpaid purchase).
	/// </summary>
	public static void Purchase(AcMasterDataPurchaseRecord aRecord, Action<AcHspPurchaseManagerImpl.EItemPurchaseDeliveryResult, ResChargeItem> aCallback)
	{
		AcHspPurchaseManagerImpl.Initialize();
		AcHspPurchaseManagerImpl.Instance.Purchase(aRecord, aCallback);
	}
}
