/*
 * List view of hero entries; each component takes its item through its own SetData.
 */
using Main.Common;

namespace Main.Account.Analyze {
	public class HeroListPanel : CustomListView<HeroListPanelComponent, HeroListPanelItem>
	{
		public override void Start()
		{
			base.Start();
		}

		protected override void SetData(HeroListPanelComponent component, HeroListPanelItem item)
		{
			component.SetData(item);
		}
	}
}
