/*
 * Row of the hero list: keeps the item it was given and shows the hero's name in its text field.
 */
using Main.Common;

using UnityEngine;
using UnityEngine.UI;
using UniRx;
using LC.Util;

namespace Main.Account.Analyze {
	public class HeroListPanelComponent : CustomListViewItem<HeroListPanelItem>
	{
		[SerializeField] private Text txtName;

		protected override void Start()
		{
			base.Start();
		}

		public override void SetData(HeroListPanelItem item)
		{
			this.Item = item;

			txtName.text = item.hero.Name;
		}
	}
}
