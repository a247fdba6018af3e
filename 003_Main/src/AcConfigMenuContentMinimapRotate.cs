/*
 * Toggles minimap rotation and labels its current state with one of two COMMON text entries.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentMinimapRotate : AcConfigMenuContentBase
{
	[SerializeField]
	protected Text m_txtValue;

	public void OnSwitch()
	{
		AcConfigParam.IsMinimapRotate = !AcConfigParam.IsMinimapRotate;
		_updateValue();
	}

	protected override void _onStart()
	{
		base._onStart();
		_updateValue();
	}

	private void _updateValue()
	{
		// True selects the first id and false the second, as in the other toggle entries.
		m_txtValue.text = AcConfigParam.IsMinimapRotate ? AcMasterDataText.GetText(TEXT_GROUP_INDEX.COMMON, -694513150) : AcMasterDataText.GetText(TEXT_GROUP_INDEX.COMMON, -63179328);
	}
}
