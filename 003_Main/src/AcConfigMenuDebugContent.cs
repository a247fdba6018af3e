/*
 * A debug config item that removes its own GameObject as soon as it starts.
 */
using UnityEngine;

/// <summary>
/// システム内容項目 : デバック、殺したいならこいつをDestroyしてね
/// </summary>
public class AcConfigMenuDebugContent : AcConfigMenuContentBase
{
	protected override void _onStart()
	{
		base._onStart();

		GameObject.Destroy(this.gameObject);
	}
}
