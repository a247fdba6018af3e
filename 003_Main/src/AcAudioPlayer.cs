using System.Collections;
using UnityEngine;

/// <summary>
/// One playing channel of the audio manager: its AudioSource, the volume it fades in to
/// (BaseVolume), delayed play, and fade in/out. It registers itself with the audio manager while
/// it exists, so the manager's player lists find it.
/// </summary>
public class AcAudioPlayer : MonoBehaviour
{
	/// <summary>Length of the fade-in of PlaySeWithFade, in seconds.</summary>
	private const float FADE_IN_SEC = 0.5f;

	private Coroutine m_fadeCoroutine = null;
	private Coroutine m_playCoroutine = null;

	public AudioSource Source { get; set; }

	/// <summary>The volume a fade-in reaches.</summary>
	public float BaseVolume { get; set; }

	/// <summary>True while a fade in or out runs.</summary>
	public bool IsFadePlaying
	{
		get { return m_fadeCoroutine != null; }
	}

	private void Awake()
	{
		BaseVolume = 1f;
		if (Singleton<AcAudioManager>.IsValid)
		{
			Singleton<AcAudioManager>.Instance.RegistPlayer(this);
		}
	}

	private void OnDestroy()
	{
		if (Singleton<AcAudioManager>.IsValid)
		{
			Singleton<AcAudioManager>.Instance.UnregistPlayer(this);
		}
	}

	/// <summary>Plays the source's clip after aDelay seconds.</summary>
	public void Play(float aDelay)
	{
		_stopFade();
		if (m_playCoroutine != null)
		{
			StopCoroutine(m_playCoroutine);
			m_playCoroutine = null;
		}
		if (aDelay <= 0f)
		{
			Source.Play();
			return;
		}
		m_playCoroutine = StartCoroutine(_crtnPlay(aDelay));
	}

	/// <summary>Plays the source's clip at once, at the volume already set on the source.</summary>
	public void PlaySe()
	{
		_stopFade();
		Source.Play();
	}

	/// <summary>Plays the source's clip, fading in from silence to the volume set on the source.</summary>
	public void PlaySeWithFade()
	{
		_stopFade();
		float target = Source.volume;
		Source.volume = 0f;
		Source.Play();
		m_fadeCoroutine = StartCoroutine(_crtnFade(0f, target, FADE_IN_SEC, false));
	}

	/// <summary>Stops at once (a pending delayed play and any fade too).</summary>
	public void Stop()
	{
		_stopFade();
		if (m_playCoroutine != null)
		{
			StopCoroutine(m_playCoroutine);
			m_playCoroutine = null;
		}
		Source.Stop();
	}

	/// <summary>Fades the volume out over aFadeSec seconds, then stops.</summary>
	public void StopFadeOut(double aFadeSec)
	{
		_stopFade();
		if (aFadeSec <= 0d)
		{
			Source.Stop();
			return;
		}
		m_fadeCoroutine = StartCoroutine(_crtnFade(Source.volume, 0f, (float)aFadeSec, true));
	}

	private void _stopFade()
	{
		if (m_fadeCoroutine != null)
		{
			StopCoroutine(m_fadeCoroutine);
			m_fadeCoroutine = null;
		}
	}

	private IEnumerator _crtnPlay(float aDelay)
	{
		yield return new WaitForSeconds(aDelay);
		m_playCoroutine = null;
		Source.Play();
	}

	private IEnumerator _crtnFade(float aFrom, float aTo, float aSec, bool aIsStopAtEnd)
	{
		float elapsed = 0f;
		while (elapsed < aSec)
		{
			Source.volume = Mathf.Lerp(aFrom, aTo, elapsed / aSec);
			yield return null;
			elapsed += Time.unscaledDeltaTime;
		}
		Source.volume = aTo;
		if (aIsStopAtEnd)
		{
			Source.Stop();
		}
		m_fadeCoroutine = null;
	}
}
