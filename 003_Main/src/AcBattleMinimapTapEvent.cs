/*
 * Holds serialized references for minimap tapping: a touch collider, a rect transform, position
 * and scale tweens, and a swipe threshold, plus an out/in Zoom enum. It has no methods.
 */
using UnityEngine;
using uTools;

public class AcBattleMinimapTapEvent : MonoBehaviour
{
	public enum Zoom
	{
		Out,
		In
	}

	[SerializeField]
	private BoxCollider m_TouchCollider;

	[SerializeField]
	private RectTransform m_RectTransform;

	[SerializeField]
	private uTweenPosition m_TweenPosition;

	[SerializeField]
	private uTweenScale m_TweenScale;

	[SerializeField]
	public float m_SwipeDistanceThreshold;
}
