/*
 * Steps the quality level between 1 and 5, showing the value and disabling whichever step button
 * would leave that range.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentQualityLevel : AcConfigMenuContentBase
{
	[SerializeField]
	protected Text m_txtValue;

	[SerializeField]
	protected Button m_btnDown;

	[SerializeField]
	protected Button m_btnUp;

	public override void Open()
	{
		base.Open();
		_updateValue();
		_updateButtonColor();
	}

	public void OnUp()
	{
		// Clamping holds the bounds: 5 plus one stays 5, and 1 minus one stays 1.
		AcConfigParam.QualityLevel = Mathf.Clamp(AcConfigParam.QualityLevel + 1, 1, 5);
		_updateValue();
		_updateButtonColor();
	}

	public void OnDown()
	{
		AcConfigParam.QualityLevel = Mathf.Clamp(AcConfigParam.QualityLevel - 1, 1, 5);
		_updateValue();
		_updateButtonColor();
	}

	protected override void _onStart()
	{
		base._onStart();
		// Start refreshes only the number; button interactability is set in Open and after each
		// step.
		_updateValue();
	}

	private void _updateValue()
	{
		m_txtValue.text = AcConfigParam.QualityLevel.ToString();
	}

	private void _updateButtonColor()
	{
		m_btnDown.interactable = AcConfigParam.QualityLevel > 1;
		m_btnUp.interactable = AcConfigParam.QualityLevel < 5;
	}
}
