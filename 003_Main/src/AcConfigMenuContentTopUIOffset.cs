/*
 * A config row that cycles the top-menu offset level on each press and shows the current level as
 * text.
 */
using UnityEngine;

public class AcConfigMenuContentTopUIOffset : AcConfigMenuContentBase
{
	[SerializeField]
	protected UnityEngine.UI.Text m_txtValue;

	private const int MaxOffsetLevel = 3;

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

	public void OnSwitch()
	{
		// Steps 0, 1, 2, 3 and then wraps: at 3, or at any value above 3, the next press gives 0.
		AcConfigParam.TopMenuOffsetLevel = AcConfigParam.TopMenuOffsetLevel >= MaxOffsetLevel ? 0 : AcConfigParam.TopMenuOffsetLevel + 1;

		_updateValue();
	}

	private void _updateValue()
	{
		m_txtValue.text = AcConfigParam.TopMenuOffsetLevel.ToString();
	}
}
