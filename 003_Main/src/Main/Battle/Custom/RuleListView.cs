/*
 * An empty content view type that adds nothing to MainContentView.
 */
using Main.Common;

namespace Main.Battle.Custom
{
	public class RuleListView : MainContentView
	{
	}
}
