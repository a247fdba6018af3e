using UnityEngine;

/// <summary>Ballistic launch velocities for a body thrown from one point to another under gravity.</summary>
public static class PhysicsEx
{
	/// <summary>
	/// Launch velocity that lands on aTo when thrown at aAngle degrees above the horizontal
	/// (gravity aGravity, positive). Straight up or an unreachable target gives zero.
	/// </summary>
	public static Vector3 GetBallisticVelocityByFixedAngle(Vector3 aFrom, Vector3 aTo, float aAngle, float aGravity)
	{
		Vector3 delta = aTo - aFrom;
		Vector3 horizontal = new Vector3(delta.x, 0f, delta.z);
		float distance = horizontal.magnitude;
		float height = delta.y;
		float rad = aAngle * Mathf.Deg2Rad;
		float cos = Mathf.Cos(rad);
		float tan = Mathf.Tan(rad);
		float denominator = 2f * cos * cos * (distance * tan - height);
		if (distance <= 0f || denominator <= 0f)
		{
			return Vector3.zero;
		}
		float speed = Mathf.Sqrt(aGravity * distance * distance / denominator);
		Vector3 direction = horizontal / distance;
		return direction * (speed * cos) + Vector3.up * (speed * Mathf.Sin(rad));
	}

	/// <summary>
	/// Launch velocity whose arc peaks aHeight above the higher of the two points and lands on aTo
	/// (gravity aGravity, positive).
	/// </summary>
	public static Vector3 GetBallisticVelocityByFixedHeight(Vector3 aFrom, Vector3 aTo, float aHeight, float aGravity)
	{
		Vector3 delta = aTo - aFrom;
		float peak = Mathf.Max(0f, delta.y) + aHeight;
		if (aGravity <= 0f || peak <= 0f)
		{
			return Vector3.zero;
		}
		float upSpeed = Mathf.Sqrt(2f * aGravity * peak);
		float timeUp = upSpeed / aGravity;
		float timeDown = Mathf.Sqrt(2f * (peak - delta.y) / aGravity);
		float time = timeUp + timeDown;
		Vector3 horizontal = new Vector3(delta.x, 0f, delta.z) / time;
		return horizontal + Vector3.up * upSpeed;
	}
}
