// Stand-in for the EMTransition screen-transition add-on: Play runs `curve` over `duration` seconds
// of game time (the cover amount the screen would show) and then raises onTransitionComplete; the
// colour, material and pattern texture are kept. Nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.Events;

public class EMTransition : MonoBehaviour
{
	public AnimationCurve curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public float duration = 1f;
	public UnityEvent onTransitionStart = new UnityEvent();
	public UnityEvent onTransitionComplete = new UnityEvent();

	private Color m_color = Color.black;
	private Material m_material;
	private Texture m_gradationTexture;
	private float m_elapsed;
	private bool m_playing;

	/// <summary>The curve's value now: how far the screen is covered.</summary>
	public float Value { get; private set; }

	public Color Color { get { return m_color; } }

	public void Play()
	{
		m_elapsed = 0f;
		m_playing = true;
		Value = curve.Evaluate(0f);
		onTransitionStart.Invoke();
	}

	private void Update()
	{
		if (!m_playing)
		{
			return;
		}
		m_elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(m_elapsed / duration) : 1f;
		Value = curve.Evaluate(t);
		if (t >= 1f)
		{
			m_playing = false;
			onTransitionComplete.Invoke();
		}
	}

	public void SetColor(Color color)
	{
		m_color = color;
	}

	public void ChangeMaterial(Material material)
	{
		m_material = material;
	}

	public void SetGradationTexture(Texture texture)
	{
		m_gradationTexture = texture;
	}

	/// <summary>Shows the fully covered state at once.</summary>
	public void SetStateBlackOut()
	{
		m_playing = false;
		Value = 1f;
	}

	/// <summary>Shows the fully open state at once.</summary>
	public void SetStateOpened()
	{
		m_playing = false;
		Value = 0f;
	}
}
