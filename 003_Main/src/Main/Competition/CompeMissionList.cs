/*
 * Shows a competition's missions with their progress. Each CompeMissionItem takes its title from
 * the reward master record for the mission's reward id and copies the current and total counts.
 * The component shows a complete or default badge and a fill bar from those counts, and the list
 * shows a no-data marker when it gets nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;
using System.Collections.Generic;
using System.Linq;

using UniRx;

namespace Main.Competition {
	[Serializable]
	public class CompeMissionItem {
		public string Title;
		public int CurrentCount;
		public int TotalCount;

		public CompeMissionItem(common.CompeMission aMission) {
			AcMasterDataCompeRewardRecord record = Singleton<AcMasterDataCompeReward>.Instance.GetRecordById(aMission.compeRewardId);
			Title = record.Name();
			CurrentCount = aMission.current;
			TotalCount = aMission.total;
		}
	}

	public class CompeMissionComponent : Main.Common.CustomListViewItem<CompeMissionItem> {
		[SerializeField]
		private Text m_txtTitle;
		[SerializeField]
		private Image m_imgDefault;
		[SerializeField]
		private Image m_imgComplete;
		[SerializeField]
		private Image m_imgProgress;
		[SerializeField]
		private Text m_txtProgress;

		public CompeMissionComponent() {
		}

		public override void SetData(CompeMissionItem aItem) {
			Item = aItem;
			m_txtTitle.text = Item.Title;
			// The default image shows while current is below total; reaching or passing total
			// shows the complete image instead. Example: 3 of 5 gives a fillAmount of 0.6.
			m_imgDefault.enabled = Item.CurrentCount < Item.TotalCount;
			m_imgComplete.enabled = !m_imgDefault.enabled;
			m_imgProgress.fillAmount = ((float)Item.CurrentCount / Item.TotalCount);
			m_txtProgress.text = StringBufferTemporary.Sbt.i + Item.CurrentCount + "/" + Item.TotalCount;
		}

		protected override void Start() {
		}
	}

	public class CompeMissionList : Main.Common.CustomListView<CompeMissionComponent, CompeMissionItem> {
		[SerializeField]
		private GameObject m_goNoData;
		[SerializeField]
		private CompeTopBtnExpansion m_btnExpansion;
		public CompeMissionList() : base() {
		}

		protected override void SetData(CompeMissionComponent component, CompeMissionItem item) {
			component.SetData(item);
		}

		/// <summary>
		/// 可変サイズ用の9-sliceを表示しきれなくならないよう修正
		/// </summary>
		protected override void CalculateMaxVisibleItems() {
			// Sized like the member list: scroll height divided by item height and rounded up,
			// clamped to at least 1, plus one extra row.
			maxVisibleItems = Mathf.CeilToInt(m_btnExpansion.MaxScrollHeight / itemHeight);
			maxVisibleItems = Mathf.Max(maxVisibleItems, 1) + 1;
		}

		public void SetData(List<CompeMissionItem> itemList) {
			// A null list shows the no-data marker and leaves the data source empty, because
			// AddRange is skipped.
			m_goNoData.SetActive(itemList.IsNullOrEmpty());

			DataSource.BeginUpdate();

			DataSource.Clear();
			if (itemList != null) {
				DataSource.AddRange(itemList);
			}

			DataSource.EndUpdate();
		}
	}
}
