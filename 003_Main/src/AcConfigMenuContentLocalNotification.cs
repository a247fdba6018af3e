/*
 * Shows and toggles whether the time reward local notification is enabled, labelling its state
 * with one of two COMMON text entries.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentLocalNotification : AcConfigMenuContentBase
{
	public Text m_TextTimeReward;

	private void Start()
	{
		bool isEnable = AcLocalNotification.IsEnable(AcLocalNotification.Type.TimeReward);
		m_TextTimeReward.text = isEnable ? AcMasterDataText.GetText(TEXT_GROUP_INDEX.COMMON, -694513150) : AcMasterDataText.GetText(TEXT_GROUP_INDEX.COMMON, -63179328);
	}

	public void OnButtonTimeReward()
	{
		// The state is re-read from AcLocalNotification on each press rather than cached, and the
		// label is set from the new value.
		bool isEnable = AcLocalNotification.IsEnable(AcLocalNotification.Type.TimeReward);
		bool newEnable = !isEnable;
		AcLocalNotification.SetEnable(AcLocalNotification.Type.TimeReward, newEnable);
		m_TextTimeReward.text = newEnable ? AcMasterDataText.GetText(TEXT_GROUP_INDEX.COMMON, -694513150) : AcMasterDataText.GetText(TEXT_GROUP_INDEX.COMMON, -63179328);
	}
}
