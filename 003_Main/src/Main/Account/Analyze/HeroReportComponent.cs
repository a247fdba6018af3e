/*
 * Row of the hero report. It loads the hero's image asynchronously and writes five values, each
 * highlighted when its slot is marked best. The image subscription is added to disposables, and
 * HeroReportPanel calls Dispose on the component before each SetData.
 */
using Main.Common;

using UnityEngine;
using UnityEngine.UI;
using LC.Util;

using UniRx;

namespace Main.Account.Analyze {
	public class HeroReportComponent : CustomListViewItem<HeroReportItem>
	{
		[SerializeField] private Image imgHero;
		[SerializeField] private Text[] txtValues;

		public override void SetData(HeroReportItem item)
		{
			this.Item = item;

			item.hero.UiManMenu().LoadAssetAsObservable<Sprite>().Subscribe(
				sprite => imgHero.sprite = sprite
			).AddTo(disposables);

			// Five fixed slots: values, bestFlags and txtValues each need at least five entries.
			for (var i=0; i < 5 ; i++) {
				if (item.values[i] == null) {
					txtValues[i].text = "-";
				} else {
					// Two decimals, so 12.5 shows as "12.50". A null value shows "-".
					txtValues[i].text = string.Format("{0:f2}", item.values[i]);
				}
				// Index 1 of textSize and textColor is used for best values, index 0 for the
				// others.
				txtValues[i].fontSize = item.bestFlags[i] ? item.textSize[1] : item.textSize[0];
				txtValues[i].transform.parent.GetComponent<Image>().color = item.bestFlags[i] ? item.textColor[1] : item.textColor[0];
			}
		}
	}
}
