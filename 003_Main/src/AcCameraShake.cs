/*
 * Shakes the player camera through its JitterMotion in a coroutine. It waits m_delay, holds the
 * intensity at m_power with no decay for m_duration, then sets a decay and waits
 * m_fadeOutDuration. After that it restores the default shake parameters through
 * AcBattleController and, if m_isAutoDeath is set, destroys itself. Play starts the coroutine with
 * new values; m_isAutoPlay starts it at startup.
 */
using System.Collections;
using Reaktion;
using UnityEngine;

public class AcCameraShake : LcMonoBehaviour
{
	[SerializeField]
	private float m_delay;

	[SerializeField]
	private float m_duration = 1f;

	[SerializeField]
	private float m_fadeOutDuration = 1f;

	[SerializeField]
	private float m_power = 0.1f;

	[SerializeField]
	private bool m_isAutoPlay;

	[SerializeField]
	private bool m_isAutoDeath = true;

	private JitterMotion m_jitterMotionLink;

	private float m_elapsedTime;

	public void Play(float aDelay, float aDuration, float aFadeOutDuration, float aPower, bool aIsAutoDeath)
	{
		this.m_delay = aDelay;
		this.m_duration = aDuration;
		this.m_fadeOutDuration = aFadeOutDuration;
		this.m_power = aPower;
		this.m_isAutoDeath = aIsAutoDeath;
		base.StartCoroutine(this._crtnUpdate());
	}

	protected override void _onDestroy()
	{
		this.m_jitterMotionLink = null;
		base._onDestroy();
	}

	protected override void _onAwake()
	{
		base._onAwake();
		this.m_jitterMotionLink = AcBattleController.GetPlayerCameraJitterMotion();
	}

	protected override void _onStart()
	{
		base._onStart();
		if (this.m_isAutoPlay)
		{
			base.StartCoroutine(this._crtnUpdate());
		}
	}

	private IEnumerator _crtnUpdate()
	{
		// If no JitterMotion was found at awake, the coroutine ends with no effect.
		if (this.m_jitterMotionLink == null)
		{
			yield break;
		}
		this.m_elapsedTime = 0f;
		while (this.m_elapsedTime < this.m_delay)
		{
			this.m_elapsedTime += AcGameTimer.Game.deltaTime;
			yield return 0;
		}
		this.m_elapsedTime = 0f;
		while (this.m_elapsedTime < this.m_duration)
		{
			// These values are written again every frame, so other writers cannot override them
			// during the hold.
			this.m_jitterMotionLink.coefShakeIntensity = this.m_power;
			this.m_jitterMotionLink.shakeDecay = 0f;
			this.m_jitterMotionLink.damageShake = true;
			this.m_elapsedTime += AcGameTimer.Game.deltaTime;
			yield return 0;
		}
		this.m_elapsedTime = 0f;
		// The decay is computed once from this frame's delta. For example, power 0.1, a 1 s fade
		// and 0.02 s delta give 0.002.
		this.m_jitterMotionLink.shakeDecay = this.m_power / this.m_fadeOutDuration * AcGameTimer.Game.deltaTime;
		while (this.m_elapsedTime < this.m_fadeOutDuration)
		{
			this.m_elapsedTime += AcGameTimer.Game.deltaTime;
			yield return 0;
		}
		AcBattleController.RevertPlayerCameraJitterMotionShakeDefaultParam();
		if (this.m_isAutoDeath)
		{
			AcBattleController.DestroyCameraShake(this);
		}
		yield break;
	}
}
