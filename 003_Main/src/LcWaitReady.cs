using UnityEngine;

/// <summary>
/// Waits on the components of its object and its children that report readiness (LiIsReady):
/// ready once every one of them is.
/// </summary>
public class LcWaitReady : MonoBehaviour, LiIsReady
{
	public bool IsReady()
	{
		foreach (LiIsReady target in GetComponentsInChildren<LiIsReady>())
		{
			if (!ReferenceEquals(target, this) && !target.IsReady())
			{
				return false;
			}
		}
		return true;
	}
}
