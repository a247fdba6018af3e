using System.Collections.Generic;
using UniRx;
using UnityEngine.UI;
using Main.Common;
using Main.Battle.Rank;

namespace Main.Account.Hero
{
	/// <summary>
	/// The Hero tab: the hero list of the battle menu (Main.Battle.Rank.HeroListView) under the name
	/// the footer uses. Tapping a hero picks it: it becomes the confirmed hero and its profile opens
	/// (FooterMenu.OnGoToHeroProfile).
	/// </summary>
	public class HeroListView : Main.Battle.Rank.HeroListView
	{
		private readonly HashSet<HeroListPanelComponent> watchedRows = new HashSet<HeroListPanelComponent>();

		/// <summary>
		/// Called before leaving for the competition top. The main hero and costume are sent by the
		/// hero profile view when it is left (HeroProfileView.OnBackButton), so nothing is pending
		/// here: true.
		/// </summary>
		public UniRx.IObservable<bool> SaveHero()
		{
			return Observable.Return(true);
		}

		/// <summary>The list is built; its rows' buttons (new rows too) pick their hero.</summary>
		public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
		{
			return base.BeforeDisplay(preview).Do(_ =>
			{
				foreach (var row in GetComponentsInChildren<HeroListPanelComponent>(true))
				{
					var r = row;
					if (watchedRows.Add(r))
					{
						r.GetComponentInChildren<Button>(true).OnClickAsObservable().Subscribe(__ => PickHero(r.Item.record.Id)).AddTo(r);
					}
				}
			});
		}

		/// <summary>Shows the hero's profile (the confirmed hero is the one it shows).</summary>
		public void PickHero(int heroId)
		{
			MainControl.Instance.Args().ConfirmHeroId = heroId;
			Singleton<FooterMenu>.Instance.OnGoToHeroProfile();
		}
	}
}
