/*
 * Shows one arena stage as a list entry with its banner, name and description. Pressing its select
 * button stores that stage's id as the chosen stage in the main control's arguments. The banner
 * subscription is added to disposables, so it can be released along with the component.
 */
using Main.Common;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle.Custom
{
	[Serializable]
	public class StageItem
	{
		//ここに必要なデータを格納していく
		public AcMasterDataArenaStageInfoRecord stage;
	}

	public class StageComponent : CustomListViewItem<StageItem>
	{
		//コンポーネントを格納
		[SerializeField] private Image imgBanner;
		[SerializeField] private Text txtName;
		[SerializeField] private Text txtInfo;
		[SerializeField] private Button btnSelect;

		protected override void Start()
		{
			//イベントをここに設定
			btnSelect.OnClickAsObservable().Subscribe(_ =>
			{
				// Item is read when the button is clicked, so the stored id is that of the item
				// set last.
				Singleton<MainControl>.Instance.Args().StageId = Item.stage.id;
			});
		}

		//SetDataにUIにデータを反映させる
		public override void SetData(StageItem item)
		{
			Item = item;
			txtName.text = item.stage.name();
			txtInfo.text = item.stage.info();
			item.stage.Banner.LoadAssetAsObservable<Sprite>(true).Subscribe(obj => imgBanner.sprite = obj).AddTo(disposables);
		}
	}
}
