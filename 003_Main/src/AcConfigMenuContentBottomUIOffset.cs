/*
 * Cycles the bottom menu offset level from 0 up to MaxOffsetLevel and shows the current level as a
 * number.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentBottomUIOffset : AcConfigMenuContentBase
{
	private const int MaxOffsetLevel = 3;

	[SerializeField]
	protected Text m_txtValue;

	public void OnSwitch()
	{
		// Wraps at the top: 2 becomes 3, 3 becomes 0, and any stored value above 3 also resets to
		// 0.
		AcConfigParam.BottomMenuOffsetLevel = AcConfigParam.BottomMenuOffsetLevel >= MaxOffsetLevel ? 0 : AcConfigParam.BottomMenuOffsetLevel + 1;
		_updateValue();
	}

	protected override void _onStart()
	{
		base._onStart();
		_updateValue();
	}

	public override void Open()
	{
		base.Open();
		_updateValue();
	}

	private void _updateValue()
	{
		m_txtValue.text = AcConfigParam.BottomMenuOffsetLevel.ToString();
	}
}
