/*
 * Builds the icon grid from the icon master and the user's owned icons, and tracks which entry is
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Main.Common;
using Main.CacheData;
using UnityEngine.UI;

namespace Main.Account.Profile
{
	public class ProfileIconList : CustomTileView<ProfileIconComponent, ProfileIconItem>
	{
		public override void Start()
		{
			base.Start();
		}

		public void SetData()
		{
			DataSource.BeginUpdate();
			DataSource.Clear();

			Singleton<AcMasterDataExItemIcon>.Instance.GetRecordList().ForEach(r =>
			{
				var deviceReward = ObservableUserData.Icon.List().Contains(r.id);
				// 非表示対象設定 かつ 取得しているアイコンでない場合スキップ
				if( r.hide == 1 && !deviceReward )
				{
					return;
				}

				// For example, hide 1 and not owned is dropped; hide 0, init 0 and not owned is
				// shown locked; init 1 is usable without being owned.
				DataSource.Add(new ProfileIconItem()
				{
					icon = r,
					isLocked = r.init == 0 && !deviceReward,
					isSelected = (r.id == ObservableUserData.User.iconNo),
				});
			});

			DataSource.EndUpdate();
		}

		public void UpdateSelection(int profileIconId)
		{
			// 現在の選択状態を更新する
			// すべてisSelectedをfalseに設定して、変更のあったもの
			// profileIconIdと一致するアイコンのtrueに変化する
			for (var i = 0; i < DataSource.Count; i++)
			{
				var item = DataSource[i];
				// Every item is rewritten, so only items whose icon id matches stay selected.
				item.isSelected = item.icon.id == profileIconId;
			}

			UpdateItems();
		}

		/// <summary>
		/// Returns the first selected item's icon id, or else the first item's id, so it expects
		/// DataSource to hold at least one item.
		/// </summary>
		public int SelectedIconId()
		{
			// 選択中のIDを返却
			foreach (ProfileIconItem item in DataSource)
			{
				if (item.isSelected)
				{
					return item.icon.id;
				}
			}

			//　未選択の場合先頭アイコンのIDを返す
			return DataSource[0].icon.id;
		}
	}
}
