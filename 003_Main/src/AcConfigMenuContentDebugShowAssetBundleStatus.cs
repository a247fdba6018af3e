/*
 * Debug config entry exposing a single parameterless ShowStatus handler.
 */
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentDebugShowAssetBundleStatus : AcConfigMenuDebugContent
{
	public void ShowStatus()
	{
	}
}
