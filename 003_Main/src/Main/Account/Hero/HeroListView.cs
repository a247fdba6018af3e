using UniRx;

namespace Main.Account.Hero
{
	/// <summary>
	/// The Hero tab: the hero list of the battle menu (Main.Battle.Rank.HeroListView) under the name
	/// the footer uses.
	/// </summary>
	public class HeroListView : Main.Battle.Rank.HeroListView
	{
		/// <summary>
		/// Called before leaving for the competition top. The main hero and costume are sent by the
		/// hero profile view when it is left (HeroProfileView.OnBackButton), so nothing is pending
		/// here: true.
		/// </summary>
		public UniRx.IObservable<bool> SaveHero()
		{
			return Observable.Return(true);
		}
	}
}
