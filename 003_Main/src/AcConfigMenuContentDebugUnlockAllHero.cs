/*
 * Debug config entry exposing a single parameterless button handler, OnButtonClick.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentDebugUnlockAllHero : AcConfigMenuDebugContent
{
	public void OnButtonClick()
	{
	}
}
