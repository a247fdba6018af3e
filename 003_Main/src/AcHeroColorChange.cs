/*
 * Applies a colour to every renderer's material under this object, either at once or by lerping in
 * Update from the last applied colour. While freeze is on, each shown colour is multiplied by a
 * fixed bluish tint. m_color keeps the untinted value, so turning freeze off restores the plain
 * colour.
 */
using UnityEngine;

/// <summary>
/// Tints the hero's renderers (material colour "_Color"), at once or over a time, and shows the
/// frozen look while a freeze debuff holds.
/// </summary>
public class AcHeroColorChange : MonoBehaviour
{
	private static readonly Color FREEZE_COLOR = new Color(0.5f, 0.8f, 1f, 1f);

	private Renderer[] m_renderers;
	private Color m_color = Color.white;
	private Color m_fromColor = Color.white;
	private Color m_toColor = Color.white;
	private float m_time;
	private float m_duration;
	private bool m_isFreeze;

	public void SetColor(Color aColor)
	{
		SetColor(aColor, 0f);
	}

	public void SetColor(Color aColor, float aDuration)
	{
		m_fromColor = m_color;
		m_toColor = aColor;
		m_time = 0f;
		m_duration = aDuration;
		if (aDuration <= 0f)
		{
			_apply(aColor);
		}
	}

	public void SetFreezeEnabled(bool aIsFreeze)
	{
		m_isFreeze = aIsFreeze;
		_apply(m_color);
	}

	private void Update()
	{
		// A zero duration skips this branch, so m_time / m_duration never divides by zero. With a
		// duration of 0.5 s, the colour is at the midpoint 0.25 s in.
		if (m_time < m_duration)
		{
			m_time += Time.deltaTime;
			_apply(Color.Lerp(m_fromColor, m_toColor, Mathf.Clamp01(m_time / m_duration)));
		}
	}

	private void _apply(Color aColor)
	{
		m_color = aColor;
		if (m_renderers == null)
		{
			m_renderers = GetComponentsInChildren<Renderer>(true);
		}
		Color shown = m_isFreeze ? aColor * FREEZE_COLOR : aColor;
		for (int i = 0; i < m_renderers.Length; i++)
		{
			if (m_renderers[i] != null && m_renderers[i].material != null)
			{
				m_renderers[i].material.color = shown;
			}
		}
	}
}
