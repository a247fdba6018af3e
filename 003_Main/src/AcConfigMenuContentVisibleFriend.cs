/*
 * A config row that toggles whether friends are visible and labels the setting ON or OFF.
 */
using UnityEngine;

public class AcConfigMenuContentVisibleFriend : AcConfigMenuContentBase
{
	#region フィールド/プロパティ

	[SerializeField]
	protected UnityEngine.UI.Text m_txtValue;

	#endregion

	#region オーバーライド

	/// <summary>初期化時処理</summary>
	protected override void _onStart()
	{
		base._onStart();

		// The label is refreshed at start and after each switch.
		_updateValue();
	}

	#endregion

	#region メソッド

	public void OnSwitch()
	{
		AcConfigParam.IsVisibleFriend = !AcConfigParam.IsVisibleFriend;

		_updateValue();
	}

	/// <summary>画面を更新</summary>
	private void _updateValue()
	{
		m_txtValue.text = AcConfigParam.IsVisibleFriend == false ? "OFF" : "ON";
	}

	#endregion
}
