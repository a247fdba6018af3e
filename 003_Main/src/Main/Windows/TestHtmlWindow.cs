/*
 * HTML window used for tests, which starts hidden and ignores JavaScript responses.
 */
using Main.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Windows
{
	/*
	 * ウィンドウ「TestHtmlWindow」
	 */
	public class TestHtmlWindow : HtmlWindow
	{
		protected override void Start()
		{
			base.Start();
			
			gameObject.SetActive(false);
		}

		protected override void FromJavaScript( string response )
		{

		}
	}
}
