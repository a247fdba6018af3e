/*
 * Decides from serialized per-scene flags whether a config menu entry should be shown, and sets
 * its GameObject active accordingly on start. When m_checkChildContentEnable is set, any visible
 * direct child entry makes this entry visible regardless of its own flags.
 */
using Main;
using UnityEngine;
using UnityEngine.Serialization;

public class AcConfigMenuContentEnable : LcMonoBehaviour
{
	[SerializeField]
	private bool m_checkChildContentEnable;

	[SerializeField]
	private bool m_isEnableMain = true;

	[SerializeField]
	private bool m_isEnableSingleBattle = true;

	[SerializeField]
	private bool m_isEnableMultiBattle = true;

	[SerializeField]
	private bool m_isEnableReplay = true;

	[SerializeField]
	private bool m_isEnableTrial = true;

	[SerializeField]
	private bool m_isEnableTutorial = true;

	[SerializeField]
	private bool m_isEnableSpectate = true;

	public bool IsVisible()
	{
		if (m_checkChildContentEnable)
		{
			// GetComponentsInChildren includes inactive objects and deeper descendants, so only
			// transforms whose parent is TransformLink are considered.
			foreach (Transform child in GetComponentsInChildren<Transform>(true))
			{
				if (child.parent != TransformLink)
				{
					continue;
				}
				AcConfigMenuContentEnable childEnable = child.GetComponent<AcConfigMenuContentEnable>();
				AcConfigMenuContentBase childContent = child.GetComponent<AcConfigMenuContentBase>();
				if (childEnable == null && childContent == null)
				{
					continue;
				}
				// A child counts as visible when each of these components that it has reports
				// visible; the first such child returns true.
				if ((childEnable == null || childEnable.IsVisible()) && (childContent == null || childContent.IsVisible()))
				{
					return true;
				}
			}
		}
		// Finding no visible child does not hide the entry: evaluation falls through to this
		// object's own flags.
		if (Singleton<MainControl>.IsValid)
		{
			return m_isEnableMain;
		}
		// Battle modes are tested in this order and the first match wins; a battle that matches
		// none returns false.
		if (Singleton<AcBattleController>.IsValid)
		{
			if (AcBattleController.IsReplay())
			{
				return m_isEnableReplay;
			}
			if (AcBattleController.IsTrial())
			{
				return m_isEnableTrial;
			}
			if (AcBattleController.IsSingle())
			{
				return m_isEnableSingleBattle;
			}
			if (AcBattleController.IsMulti())
			{
				return m_isEnableMultiBattle;
			}
			if (AcBattleController.IsTutorial())
			{
				return m_isEnableTutorial;
			}
			if (AcBattleController.IsSpectate())
			{
				return m_isEnableSpectate;
			}
		}
		return false;
	}

	protected override void _onStart()
	{
		base._onStart();
		LcUtility.SetIsGameObjectActive(gameObject, IsVisible());
	}
}
