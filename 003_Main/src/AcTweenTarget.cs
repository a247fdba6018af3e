using UnityEngine;
using uTools;

/// <summary>
/// The object a GUI tween moves (m_goTarget) with its initial position tweens: Initialize(false)
/// hides it, Initialize(true) leaves it as the scene holds it (its owner shows it when it plays),
/// SetIsTargetActive switches it.
/// </summary>
public class AcTweenTarget : MonoBehaviour
{
	public GameObject m_goTarget;
	public uTweenPosition m_twInitialPosition;
	public uTweenAnchoredPosition m_twInitialAnchoredPosition;

	public void Initialize(bool isActiveAtStart = false)
	{
		if (m_goTarget == null)
		{
			m_goTarget = gameObject;
		}
		if (!isActiveAtStart)
		{
			SetIsTargetActive(false);
		}
	}

	public void SetIsTargetActive(bool aIsActive)
	{
		if (m_goTarget != null)
		{
			m_goTarget.SetActive(aIsActive);
		}
	}

	public RectTransform GetTargetRectTransform()
	{
		return m_goTarget != null ? m_goTarget.GetComponent<RectTransform>() : null;
	}
}
