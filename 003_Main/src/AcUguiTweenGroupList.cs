/*
 * Initializes every tween group, or plays or skip-plays the one at an index, in either direction.
 */
using UnityEngine;

/// <summary>Several tween groups of one GUI (e.g. open and close), played by index.</summary>
public class AcUguiTweenGroupList : MonoBehaviour
{
	public AcUguiTweenGroup[] TweenGroupList = new AcUguiTweenGroup[0];

	public void Initialize()
	{
		for (int i = 0; i < TweenGroupList.Length; i++)
		{
			if (TweenGroupList[i] != null)
			{
				TweenGroupList[i].Initialize();
			}
		}
	}

	public void Play(int aIndex, bool aIsForward)
	{
		// An index outside the array, or one pointing at a null slot, is ignored. With two groups,
		// Play(2, true) does nothing and throws nothing.
		if (aIndex >= 0 && aIndex < TweenGroupList.Length && TweenGroupList[aIndex] != null)
		{
			TweenGroupList[aIndex].Play(aIsForward);
		}
	}

	public void PlaySkip(int aIndex, bool aIsForward)
	{
		if (aIndex >= 0 && aIndex < TweenGroupList.Length && TweenGroupList[aIndex] != null)
		{
			TweenGroupList[aIndex].PlaySkip(aIsForward);
		}
	}
}
