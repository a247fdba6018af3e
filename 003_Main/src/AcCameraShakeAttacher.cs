/*
 * On awake, if the AcBattleController singleton exists, plays a self-destroying camera shake with
 * the serialized delay, duration, fade-out and power.
 */
using UnityEngine;

public class AcCameraShakeAttacher : LcMonoBehaviour
{
	[SerializeField]
	private float m_delay;

	[SerializeField]
	private float m_duration = 1f;

	[SerializeField]
	private float m_fadeOutDuration = 1f;

	[SerializeField]
	private float m_power = 0.1f;

	protected override void _onAwake()
	{
		base._onAwake();
		if (!Singleton<AcBattleController>.IsValid)
		{
			return;
		}
		AcBattleController.PlayCameraShake(this.m_delay, this.m_duration, this.m_fadeOutDuration, this.m_power, true);
	}
}
