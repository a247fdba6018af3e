/*
 * Asks for confirmation, then clears the asset bundle cache and the web texture cache and reports
 * completion in a second dialog.
 */
using System;
using UniRx;
using UnityEngine;

using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentClearAssetCache : MonoBehaviour
{
	public void ClearCache()
	{
		Singleton<CommonDialogManager>.Instance.ShowDialogAsObservable("HOME_CASH_CLEAR", delegate(CommonDialog dialog)
		{
			dialog.TitleText = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_CASH_CLEAR_TITLE00);
			dialog.BodyText = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_CASH_CLEAR_TEXT00);
			dialog.AddButton(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_OK), 0);
			dialog.AddButton(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_COMMON_CANCEL_EN), 1, true);
		}).SelectMany((CommonDialog dialog) => dialog.OnReturnAsObservable()).Subscribe(delegate(int returnValue)
		{
			// Only the OK result clears anything; Cancel or any other value leaves both caches
			// untouched.
			if (returnValue == 0)
			{
				LcAssetBundleLoaderEx.Instance.ClearAssetCache();
				Singleton<WebTextureCache>.Instance.ClearAllCache();
				Singleton<CommonDialogManager>.Instance.ShowDialogAsObservable("HOME_CASH_CLEAR_FINISH", delegate(CommonDialog dialog)
				{
					dialog.TitleText = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_CASH_CLEAR_FINISH_TITLE00);
					dialog.BodyText = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_CASH_CLEAR_FINISH_TEXT00);
					dialog.AddButton(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_OK), 0, true);
				}).Subscribe(delegate
				{
				});
			}
		});
	}
}
