/*
 * List view of hero reports. It disposes each component before giving it new data.
 */
using Main.Common;

namespace Main.Account.Analyze {
	public class HeroReportPanel : CustomListView<HeroReportComponent, HeroReportItem>
	{
		protected override void SetData(HeroReportComponent component, HeroReportItem item)
		{
			component.Dispose();
			component.SetData(item);
		}
	}
}
