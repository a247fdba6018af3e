using UniRx;

namespace Main.Battle.Common
{
	// Inside Main.Battle.*, "Common.X" names this namespace, not Main.Common. These classes make
	// those spellings reach the one Main.Common class: each derives from it and adds nothing of
	// its own but overloads taking this namespace's MainContentView, so that overrides written
	// with "Common.MainContentView" parameters have a method to override.

	/// <summary>Main.Common.MainContentView as named from Main.Battle.*.</summary>
	public class MainContentView : Main.Common.MainContentView
	{
		public sealed override UniRx.IObservable<bool> BeforeDisplay(Main.Common.MainContentView preview)
		{
			return BeforeDisplay(preview as MainContentView);
		}

		public virtual UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
		{
			return base.BeforeDisplay(preview);
		}

		public sealed override void BeforeDisplayOnBack(Main.Common.MainContentView preview)
		{
			BeforeDisplayOnBack(preview as MainContentView);
		}

		public virtual void BeforeDisplayOnBack(MainContentView preview)
		{
			base.BeforeDisplayOnBack(preview);
		}

		public sealed override UniRx.IObservable<bool> OnBackButton(Main.Common.MainContentView preview)
		{
			return OnBackButton(preview as MainContentView);
		}

		public virtual UniRx.IObservable<bool> OnBackButton(MainContentView preview)
		{
			return base.OnBackButton(preview);
		}
	}

	/// <summary>Main.Common.FixedListPanelComponent as named from Main.Battle.*.</summary>
	public abstract class FixedListPanelComponent<TItem> : Main.Common.FixedListPanelComponent<TItem>
	{
	}

	/// <summary>Main.Common.FixedListPanel as named from Main.Battle.*.</summary>
	public abstract class FixedListPanel<TComponent, TItem> : Main.Common.FixedListPanel<TComponent, TItem>
		where TComponent : Main.Common.FixedListPanelComponent<TItem>
	{
	}
}
