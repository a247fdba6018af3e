/*
 * Content view that rebuilds the deck list from current user data and battle mode each time before
 * it is displayed, then defers to the base view.
 */
using UnityEngine;
using UnityEngine.UI;
using Extensions;

namespace Main.Battle.Common
{
	public class DeckListView : Main.Common.MainContentView
	{
		[SerializeField]
		private DeckListPanel panel;

		// Use this for initialization
		protected override void Start ()
		{
			base.Start ();
		}

		public override UniRx.IObservable<bool> BeforeDisplay(Main.Common.MainContentView preview)
		{
			panel.SetData();

			return base.BeforeDisplay(preview);
		}
	}
}
