/*
 * Debug config entry exposing a single parameterless button handler, OnButtonClick.
 */
using UnityEngine;

using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Types;

public class AcConfigMenuContentDebugClearTutorial : AcConfigMenuDebugContent
{
	public void OnButtonClick()
	{
	}
}
