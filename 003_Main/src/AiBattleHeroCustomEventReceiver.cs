using UnityEngine;

/// <summary>
/// AI制御の戦闘で使われるカスタムイベント.
/// </summary>
public interface AiBattleHeroCustomEventReceiver {

	/// <summary>
	/// カスタムイベント.
	/// </summary>
	/// <param name="aCommand">コマンド文字列</param>
	/// <param name="aStringParams">コマンドに紐付いた複数文字列</param>
	/// <param name="aIntParams">コマンドに紐付いた複数Int</param>
	/// <param name="aFloatParams">コマンドに紐付いた複数Float</param>
	void SendCustom(string aCommand, string[] aStringParams, int[] aIntParams, float[] aFloatParams);
}
