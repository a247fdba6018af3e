/*
 * Toggles the left-right camera reversal setting and shows its state with one of two COMMON text
 * entries.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentCameraReverseLR : AcConfigMenuContentBase
{
	[SerializeField]
	protected Text m_txtValue;

	public void OnSwitch()
	{
		// The setting is flipped first, so the label below reflects the new value.
		AcConfigParam.IsCameraReverseLR = !AcConfigParam.IsCameraReverseLR;
		_updateValue();
	}

	protected override void _onStart()
	{
		base._onStart();
		_updateValue();
	}

	private void _updateValue()
	{
		m_txtValue.text = AcConfigParam.IsCameraReverseLR ? AcMasterDataText.GetText(TEXT_GROUP_INDEX.COMMON, 670985989) : AcMasterDataText.GetText(TEXT_GROUP_INDEX.COMMON, -83156722);
	}
}
