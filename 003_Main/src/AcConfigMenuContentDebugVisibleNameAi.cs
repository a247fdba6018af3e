/*
 * Toggles whether AI player names are hidden and refreshes the battle name display.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentDebugVisibleNameAi : AcConfigMenuDebugContent
{
	/// <summary>
	/// Starts as true, so the first press sends false to AcBattlePlayerManager.
	/// </summary>
	private bool m_isInvisibleNameAi = true;

	public void OnButtonSwitch()
	{
		m_isInvisibleNameAi = !m_isInvisibleNameAi;
		AcBattlePlayerManager.SetIsInvisibleNameAi(m_isInvisibleNameAi);
		AcBattleGuiPlayerNameManager.RefreshName();
	}
}
