/*
 * Window that only fills its body text from master text when opened and reports no result.
 */
using Main.Common;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using CodeStage.AntiCheat.ObscuredTypes;
using Cute;
using Main.Common.OptionMenu;


namespace Main.Windows
{
	/*
	 * ウィンドウ「Restricting」
	 */
	public class Restricting : BaseWindowCallback<VoidItem, VoidItem>
	{
		[SerializeField]
		private Text txtBody;

		protected override void Start()
		{
			base.Start();

			Singleton<WindowsManager>.Instance.Add(this);

			gameObject.SetActive(false);
		}

		protected override void BeforeOpen(VoidItem item)
		{
			// The text is reread on every open, so changes in the loaded master data show up.
			txtBody.text = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_RESTRICT_BODY1);
		}
	}
}
