using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Main.Common;

namespace Main.Shop
{
	/// <summary>One item of the shop: a purchase record on sale; tapping it buys it (ShopMenuView.ChargeItem).</summary>
	public class ShopItemComponent : FixedListPanelComponent<AcMasterDataPurchaseRecord>
	{
		[SerializeField] private Text txtName;
		[SerializeField] private Text txtInfo;
		[SerializeField] private Text txtPrice;
		[SerializeField] private Button btnBuy;

		protected override void Start()
		{
			base.Start();
			btnBuy.OnClickAsObservable().Subscribe(_ =>
			{
				GetComponentInParent<ShopMenuView>().ChargeItem(Item.id);
			}).AddTo(this);
		}

		public override void SetData(AcMasterDataPurchaseRecord item)
		{
			Item = item;
			txtName.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.PURCHASE, item.text_name);
			txtInfo.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.PURCHASE, item.text_info);
			txtPrice.text = item.price.ToString();
		}
	}

	/// <summary>The membership ("prime") items on sale: subscriptions (type 15) and those paid with money (price_type 20).</summary>
	public class PrimeList : FixedListPanel<ShopItemComponent, AcMasterDataPurchaseRecord>
	{
		public void SetData()
		{
			DataSource = PurchaseRecords().Where(r => r.type == 15 || r.price_type == 20).ToList();
			UpdateItems();
		}

		internal static IEnumerable<AcMasterDataPurchaseRecord> PurchaseRecords()
		{
			if (!Singleton<AcMasterDataPurchase>.IsValid)
			{
				return Enumerable.Empty<AcMasterDataPurchaseRecord>();
			}
			var records = Singleton<AcMasterDataPurchase>.Instance.GetRecordList();
			if (records == null)
			{
				return Enumerable.Empty<AcMasterDataPurchaseRecord>();
			}
			return records.Where(r => r.every == 0 || r.IsOnSale());
		}
	}

	/// <summary>The money packs on sale (price_type 10).</summary>
	public class BitCoinList : FixedListPanel<ShopItemComponent, AcMasterDataPurchaseRecord>
	{
		public void SetData()
		{
			DataSource = PrimeList.PurchaseRecords().Where(r => r.type != 15 && r.price_type == 10).ToList();
			UpdateItems();
		}
	}
}

namespace Main
{
	/// <summary>Integer helpers.</summary>
	public static class MathEx
	{
		/// <summary>aValue rounded up to a multiple of aStep (aStep greater than 0).</summary>
		public static int CeilToInt(int aValue, int aStep)
		{
			if (aStep <= 0)
			{
				return aValue;
			}
			return (aValue + aStep - 1) / aStep * aStep;
		}
	}
}
