using UnityEngine;

/// <summary>Plays the effect's animator faster the nearer its target: speed = BaseDistance / distance.</summary>
public class AcBattleFxChangeAnimatorSpeedByTargetInverseDistance : MonoBehaviour
{
	public float BaseDistance = 10f;
	public float MinSpeed = 0.1f;
	public float MaxSpeed = 10f;

	public void SetDistance(float aDistance)
	{
		Animator animator = GetComponentInChildren<Animator>();
		if (animator == null)
		{
			return;
		}
		animator.speed = aDistance > 0f ? Mathf.Clamp(BaseDistance / aDistance, MinSpeed, MaxSpeed) : MaxSpeed;
	}
}
