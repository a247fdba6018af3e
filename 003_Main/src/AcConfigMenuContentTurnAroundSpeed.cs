/*
 * A config row that steps the turn-around speed between 1 and 10 with up and down buttons. It
 * shows the current value and disables whichever button would leave that range.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcConfigMenuContentTurnAroundSpeed : AcConfigMenuContentBase
{
	#region フィールド/プロパティ

	[SerializeField]
	protected UnityEngine.UI.Text m_txtValue;

	[SerializeField]
	protected UnityEngine.UI.Button m_btnDown;
	[SerializeField]
	protected UnityEngine.UI.Button m_btnUp;

	private const int MinTurnAroundSpeedLevel = 1;
	private const int MaxTurnAroundSpeedLevel = 10;

	#endregion

	#region オーバーライド

	/// <summary>初期化時処理</summary>
	protected override void _onStart()
	{
		base._onStart();

		// Only the text is set here; button interactivity is first set when Open runs.
		_updateValue();
	}

	/// <summary>オープンしたとき</summary>
	public override void Open()
	{
		base.Open();

		_updateValue();
		_updateButtonColor();
	}

	#endregion

	#region メソッド

	public void OnUp()
	{
		// Clamp keeps the result in range: at 10, OnUp leaves the speed at 10, and at 1, OnDown
		// leaves it at 1.
		AcConfigParam.TurnAroundSpeed = UnityEngine.Mathf.Clamp(AcConfigParam.TurnAroundSpeed + 1, MinTurnAroundSpeedLevel, MaxTurnAroundSpeedLevel);

		_updateValue();
		_updateButtonColor();
	}
	public void OnDown()
	{
		AcConfigParam.TurnAroundSpeed = UnityEngine.Mathf.Clamp(AcConfigParam.TurnAroundSpeed - 1, MinTurnAroundSpeedLevel, MaxTurnAroundSpeedLevel);

		_updateValue();
		_updateButtonColor();
	}

	/// <summary>画面を更新</summary>
	private void _updateValue()
	{
		m_txtValue.text = AcConfigParam.TurnAroundSpeed.ToString();
	}

	private void _updateButtonColor()
	{
		// Down is enabled only above 1, and up only below 10.
		m_btnDown.interactable = (AcConfigParam.TurnAroundSpeed > MinTurnAroundSpeedLevel);
		m_btnUp.interactable = (AcConfigParam.TurnAroundSpeed < MaxTurnAroundSpeedLevel);
	}

	#endregion
}
