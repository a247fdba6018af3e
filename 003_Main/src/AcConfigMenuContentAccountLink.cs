/*
 * Fills the account-link panel's status label and starts account mapping from the settings menu.
 * On start, the label depends on whether the current login is a guest login, and only the normal
 * link button is left visible. A successful mapping re-checks whether the linked achievement entry
 * should be shown.
 */
using Main;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentAccountLink : LcMonoBehaviour
{
	[SerializeField]
	protected Text m_txtValue;

	[SerializeField]
	protected Text m_txtValueFacebook;

	[SerializeField]
	protected GameObject m_GameCenterIcon;

	[SerializeField]
	protected GameObject m_GooglePlayIcon;

	[SerializeField]
	protected GameObject m_NormalLinkButton;

	[SerializeField]
	protected GameObject m_FacebookLinkButton;

	[SerializeField]
	private AcConfigMenuContentAchievement achievement;

	protected override void _onStart()
	{
		base._onStart();
		// Guest logins get a MAIN-group text entry; any other login gets a COMMON-group entry.
		if (AcHspManager.IsGuestLogin())
		{
			m_txtValue.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 435008114);
		}
		else
		{
			m_txtValue.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.COMMON, -1422960341);
		}
		m_NormalLinkButton.SetActive(true);
		m_FacebookLinkButton.SetActive(false);
		m_GameCenterIcon.SetActive(false);
	}

	public void OpenMapping()
	{
		// The callback ignores errorCode, and a failure whose result is not ERROR shows nothing.
		AcLoginManager.MappingAccountAtSetting(delegate(EHspMappingResult mappingResult, bool result, int errorCode)
		{
			if (result)
			{
				achievement.Show();
			}
			else if (mappingResult == EHspMappingResult.ERROR)
			{
				AcIdpMappingGuiConfirmDialog.OpenIdpMappingFail(delegate
				{
				});
			}
		});
	}
}
