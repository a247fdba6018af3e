/*
 * Steps the compass offset up or down and shows the stored value as a number.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentCompassPos : AcConfigMenuContentBase
{
	[SerializeField]
	protected Text m_txtValue;

	public void OnUp()
	{
		// Both directions pass the shifted value through LcUtility.LimitLoopIndex with bounds 1
		// and 10 before storing it.
		AcConfigParam.CompassOffset = LcUtility.LimitLoopIndex(1, 10, AcConfigParam.CompassOffset + 1);
		_updateValue();
	}

	public void OnDown()
	{
		AcConfigParam.CompassOffset = LcUtility.LimitLoopIndex(1, 10, AcConfigParam.CompassOffset - 1);
		_updateValue();
	}

	protected override void _onStart()
	{
		base._onStart();
		_updateValue();
	}

	private void _updateValue()
	{
		m_txtValue.text = AcConfigParam.CompassOffset.ToString();
	}
}
