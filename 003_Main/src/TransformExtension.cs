using UnityEngine;

/// <summary>Transform helpers: deep child lookup and where to spawn an object beside a hero.</summary>
public static class TransformExtension
{
	/// <summary>The first descendant named aName, breadth first, or null.</summary>
	public static Transform FindDeepChild(this Transform aParent, string aName)
	{
		System.Collections.Generic.Queue<Transform> queue = new System.Collections.Generic.Queue<Transform>();
		queue.Enqueue(aParent);
		while (queue.Count > 0)
		{
			Transform current = queue.Dequeue();
			for (int i = 0; i < current.childCount; i++)
			{
				Transform child = current.GetChild(i);
				if (child.name == aName)
				{
					return child;
				}
				queue.Enqueue(child);
			}
		}
		return null;
	}

	/// <summary>
	/// The point at aOffset (in the hero's local axes) from the hero, aHeight above its feet. When
	/// something on aLayerMask stands in the way, the point is pulled back to aMargin in front of
	/// it, so the object does not spawn inside a wall.
	/// </summary>
	public static Vector3 GetObjectSpawnPositionForHero(this Transform aHeroTrans, Vector3 aOffset, float aHeight, float aMargin, int aLayerMask)
	{
		Vector3 origin = aHeroTrans.position + Vector3.up * aHeight;
		Vector3 offset = aHeroTrans.rotation * aOffset;
		float distance = offset.magnitude;
		if (distance <= 0f)
		{
			return origin;
		}
		Vector3 direction = offset / distance;
		RaycastHit hit;
		if (Physics.Raycast(origin, direction, out hit, distance + aMargin, aLayerMask))
		{
			return origin + direction * Mathf.Max(0f, hit.distance - aMargin);
		}
		return origin + offset;
	}
}
