/*
 * Shows a fill bar, a formatted current value and a maximum text, skipping any UI reference that
 * is missing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>A tutorial step's progress: a fill rate (0..1) and the value shown as "value / max".</summary>
public class AcTutorialProgressBar : MonoBehaviour
{
	[SerializeField]
	private Image m_imgBar = null;
	[SerializeField]
	private Text m_txtParam = null;
	[SerializeField]
	private Text m_txtMaxParam = null;

	private string m_paramFormat = "{0}";

	public float Rate { get; private set; }

	public void SetParamFormat(string aFormat)
	{
		m_paramFormat = aFormat;
	}

	public void SetMaxParam(string aMax)
	{
		if (m_txtMaxParam != null)
		{
			m_txtMaxParam.text = aMax;
		}
	}

	public void SetParam(float aRate, float aParam)
	{
		// Only the rate is clamped: a rate of 1.3 fills the bar and Rate reads 1, while an aParam
		// of 13 still prints as given.
		Rate = Mathf.Clamp01(aRate);
		if (m_imgBar != null)
		{
			m_imgBar.fillAmount = Rate;
		}
		if (m_txtParam != null)
		{
			m_txtParam.text = string.Format(m_paramFormat, aParam);
		}
	}
}
