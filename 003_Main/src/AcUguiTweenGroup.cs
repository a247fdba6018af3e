using UnityEngine;
using UnityEngine.Events;
using uTools;

/// <summary>
/// A group of GUI tweens played together (open/close, show, emit...): forward or reverse from
/// the beginning, skipped to the end, stopped, or given one duration.
/// </summary>
public class AcUguiTweenGroup : MonoBehaviour
{
	public uTweener[] TweenList = new uTweener[0];

	/// <summary>Collects the tweens under this object when none are set.</summary>
	public void Initialize()
	{
		if (TweenList == null || TweenList.Length == 0)
		{
			TweenList = GetComponentsInChildren<uTweener>(true);
		}
		AcGameUtility.SetIsEnableTweenList(TweenList, false);
	}

	public void Play(bool isOpenTween = true)
	{
		AcGameUtility.PlayTweenListBegining(TweenList, isOpenTween);
	}

	public void PlaySkip(bool aIsForward)
	{
		AcGameUtility.PlayTweenListSkip(TweenList, aIsForward);
	}

	public void Stop()
	{
		for (int i = 0; i < TweenList.Length; i++)
		{
			if (TweenList[i] != null)
			{
				TweenList[i].Stop();
			}
		}
	}

	public void SetDuration(float aDuration)
	{
		for (int i = 0; i < TweenList.Length; i++)
		{
			if (TweenList[i] != null)
			{
				TweenList[i].duration = aDuration;
			}
		}
	}

	/// <summary>aCallback runs when the group's last tween ends.</summary>
	public bool RegistTweenListEndCallback(UnityAction aCallback)
	{
		return AcGameUtility.RegistTweenListEndCallback(TweenList, aCallback);
	}
}
