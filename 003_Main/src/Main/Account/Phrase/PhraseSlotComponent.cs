/*
 * Holds one phrase slot's data and draws it as a row. The row's button tells PhraseSlotView which
 * slot to fill next.
 */
using System;
using UniRx;
using Main.Common;
using Main.CacheData;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Account.Phrase
{
	[Serializable]
	public class PhraseSlotItem
	{
		/// <summary>
		/// A 1-based position within its own list, shown in the label, while slotIdx is the
		/// absolute index into the user's phrase list.
		/// </summary>
		public int displayIdx;
		public int slotIdx;
		public AcMasterDataExItemMessageRecord record;
	}
	
	public class PhraseSlotComponent : FixedListPanelComponent<PhraseSlotItem>
	{
		[SerializeField]
		private Text txtIndex;
		[SerializeField]
		private Text txtPhrase;
		
		[SerializeField]
		private Button btnSelect;

		[SerializeField]
		private PhraseSlotView PhraseSlotView;

		public override void SetData(PhraseSlotItem item)
		{
			Item = item;

			txtIndex.text = StringBufferTemporary.Sbt.i + "メッセージ" + item.displayIdx;
			if( item.record != null )
			{
				txtPhrase.text = item.record.message();
			}
			else
			{
				txtPhrase.text = string.Empty;
			}
		}

		protected override void Start()
		{
			base.Start();

			// ボタン
			btnSelect.OnClickAsObservable().Subscribe(_ =>
			{
				// Item is whatever SetData stored last, so a click reports the slot currently
				// drawn in this row.
				this.PhraseSlotView.SetSelectPhraseSlotIdx(Item.slotIdx);
			});
		}
	}
}
