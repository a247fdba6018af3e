/*
 * Debug config entry holding two serialized icon list views, one for rank and one for high-low,
 * plus a parameterless button handler.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UIWidgets;
using UnityEngine.SceneManagement;

public class AcConfigMenuContentDebugChangeBattleRank : AcConfigMenuDebugContent
{
	[SerializeField]
	private ListViewIcons m_rankListView;

	[SerializeField]
	private ListViewIcons m_highLowListView;

	public void OnButtonClick()
	{
	}
}
