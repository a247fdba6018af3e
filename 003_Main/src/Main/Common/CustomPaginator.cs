/*
 * Paginator that always shows its prev and next buttons, makes them non-interactable at the ends
 * of a non-looping list, and resets to page 0 after starting.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Common
{
	public class CustomPaginator : ListViewPaginator
	{
		protected override void GoToPage(int page, bool forceUpdate)
		{
			base.GoToPage(page, forceUpdate);
			if(SRPrevPage!=null)
			{
				SRPrevPage.gameObject.SetActive(true);
				SRPrevPage.gameObject.GetComponent<Button>().interactable = (Loop && Pages >= 2) || page != 0;
			}

			if(SRNextPage != null)
			{
				SRNextPage.gameObject.SetActive(true);
				// With 5 pages and no looping, next is disabled on page 4; with looping and 2 or
				// more pages it stays clickable.
				SRNextPage.gameObject.GetComponent<Button>().interactable = (Loop && Pages >= 2) || page != Pages -1;
			}
		}

		protected override void Start()
		{
			base.Start();
			currentPage = 0;

		}
	}
}
