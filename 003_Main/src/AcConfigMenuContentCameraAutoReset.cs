/*
 * Toggles the camera auto reset setting and labels its state with one of two COMMON text entries.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentCameraAutoReset : AcConfigMenuContentBase
{
	[SerializeField]
	protected Text m_txtValue;

	public void OnSwitch()
	{
		AcConfigParam.IsCameraAutoReset = !AcConfigParam.IsCameraAutoReset;
		_updateValue();
	}

	protected override void _onStart()
	{
		base._onStart();
		_updateValue();
	}

	private void _updateValue()
	{
		// True selects the first text id and false the second; the same pair of ids labels the
		// minimap rotate and notification toggles.
		m_txtValue.text = AcConfigParam.IsCameraAutoReset ? AcMasterDataText.GetText(TEXT_GROUP_INDEX.COMMON, -694513150) : AcMasterDataText.GetText(TEXT_GROUP_INDEX.COMMON, -63179328);
	}
}
