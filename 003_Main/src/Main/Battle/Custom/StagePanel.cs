/*
 * Fills the stage list with one item per arena stage master record and binds each item to a list
 * component. The clear and refill happen between BeginUpdate and EndUpdate.
 */
using Main.Common;
using UnityEngine;

namespace Main.Battle.Custom
{
	//CustomListViewを継承して、リストに表示させたいデータをセットする
	public class StagePanel : CustomListView<StageComponent, StageItem>
	{
		public void SetData()
		{
			DataSource.BeginUpdate();
			DataSource.Clear();
			foreach (var stage in Singleton<AcMasterDataArenaStageInfo>.Instance.GetRecordList())
			{
				var item = new StageItem();
				item.stage = stage;
				DataSource.Add(item);
			}
			DataSource.EndUpdate();
		}

		//リストの表示アルゴリズムが来たら、SetDataを呼ばれて、リストの数だけで作成されたコンポーネントを渡す
		protected override void SetData(StageComponent component, StageItem item)
		{
			component.Dispose();
			component.SetData(item);
		}
	}
}
