/*
 * Draws one selectable profile icon tile, loading its sprite asynchronously, and forwards clicks
 * on unlocked icons to ProfileView.SelectProfileIcon.
 */
using System;
using UniRx;
using Main.Common;
using Main.CacheData;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Account.Profile
{
	[Serializable]
	public class ProfileIconItem
	{
		public AcMasterDataExItemIconRecord icon;
		public bool isSelected;
		public bool isLocked;
	}

	public class ProfileIconComponent : CustomListViewItem<ProfileIconItem>
	{
		[SerializeField]
		private Image imgIcon;
		[SerializeField]
		private GameObject imgSelected;
		[SerializeField]
		private GameObject imgLockted;
		
		[SerializeField]
		private Button btnSelect;

		[SerializeField]
		private ProfileView profileView;

		IDisposable iconLoad = null;

		public override void SetData(ProfileIconItem item)
		{
			Item = item;

			// The previous load is disposed first so that a slower earlier load cannot overwrite
			// the sprite after this row is given a new item.
			if(iconLoad != null)
				iconLoad.Dispose();
			iconLoad = item.icon.Path()
				.LoadAssetAsObservable<Sprite>(true)
				.Subscribe(obj =>
				{
					imgIcon.sprite = obj;
				});

			imgSelected.SetActive(item.isSelected);
			imgLockted.SetActive(item.isLocked);
			// A locked icon's button is disabled, so only unlocked icons can be chosen.
			btnSelect.interactable = !item.isLocked;
		}

		protected override void Start()
		{
			base.Start();

			// ボタン
			btnSelect.OnClickAsObservable().Subscribe(_ =>
			{
				profileView.SelectProfileIcon(Item.icon.id);
			});
		}
	}
}
