/*
 * Passes Initialize and SetIsTargetActive to every AcTweenTarget in the array, in order, skipping
 * null slots; with an empty array both calls do nothing.
 */
using UnityEngine;

/// <summary>Several tween targets of one GUI, switched together (AcTweenTarget).</summary>
public class AcTweenTargetList : MonoBehaviour
{
	public AcTweenTarget[] TweenTargetList = new AcTweenTarget[0];

	public void Initialize(bool aIsActive = false)
	{
		for (int i = 0; i < TweenTargetList.Length; i++)
		{
			if (TweenTargetList[i] != null)
			{
				TweenTargetList[i].Initialize(aIsActive);
			}
		}
	}

	public void SetIsTargetActive(bool aIsActive)
	{
		for (int i = 0; i < TweenTargetList.Length; i++)
		{
			if (TweenTargetList[i] != null)
			{
				TweenTargetList[i].SetIsTargetActive(aIsActive);
			}
		}
	}
}
