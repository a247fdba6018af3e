using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Main.Common;
using Main.CacheData;

namespace Main.Account.Phrase
{
	/// <summary>
	/// The phrases the user can put in a phrase slot, of one type (10: chat, 20: battle): the
	/// initial ones and the ones the user owns. Picking one hands its id back to the slot view
	/// (MainViewArgs.PhraseId) and goes back to it.
	/// </summary>
	public class PhraseList : NomalListPanel<PhraseListComponent, AcMasterDataExItemMessageRecord>
	{
		public void SetData(int aType)
		{
			var records = Singleton<AcMasterDataExItemMessage>.Instance.GetRecordList();
			if (records == null)
			{
				return;
			}
			var owned = ObservableUserData.Phrase.List();
			DataSource = records
				.Where(r => r.type == aType && r.hide == 0 && (r.init == 1 || owned.Contains(r.id)))
				.ToList();
			UpdateItems();
		}
	}

	/// <summary>One phrase of the phrase list; tapping picks it.</summary>
	public class PhraseListComponent : FixedListPanelComponent<AcMasterDataExItemMessageRecord>
	{
		[SerializeField] private Text txtPhrase;
		[SerializeField] private Button btnSelect;

		protected override void Start()
		{
			base.Start();
			btnSelect.OnClickAsObservable().Subscribe(_ =>
			{
				MainControl.Instance.Args().PhraseId = Item.id;
				MainControl.Instance.BackwardView();
			}).AddTo(this);
		}

		public override void SetData(AcMasterDataExItemMessageRecord item)
		{
			Item = item;
			txtPhrase.text = item.message();
		}
	}
}
