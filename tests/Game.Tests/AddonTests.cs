using UnityEngine;
using uTools;
using Xunit;

// The game's tween helpers (AcGameUtility) and settings saves (AcSave).
[Collection("Engine")]
public class AddonTests
{
	[Fact]
	public void TweenReachesItsEndValueAndFiresOnFinished()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("panel");
		CanvasGroup group = go.AddComponent<CanvasGroup>();
		uTweenAlpha fade = go.AddComponent<uTweenAlpha>();
		fade.enabled = false;
		fade.from = 0f;
		fade.to = 1f;
		fade.duration = 0.5f;
		bool finished = false;
		Assert.True(AcGameUtility.RegistTweenListEndCallback(new uTweener[] { fade }, () => finished = true));

		AcGameUtility.PlayTweenBegining(fade, true);
		Assert.Equal(0f, group.alpha);
		EngineHost.Step(5);
		Assert.InRange(group.alpha, 0.01f, 0.99f);
		Assert.False(finished);
		EngineHost.Step(15);
		Assert.Equal(1f, group.alpha);
		Assert.True(finished);
		Assert.False(fade.enabled);
	}

	[Fact]
	public void TurnAroundSpeedIsSavedAndLoadedBack()
	{
		EngineHost.Reset();
		ES2.Delete(ESaveId.TurnAroundSpeed.ToString());
		Assert.Equal(5, AcSave.LoadTurnAroundSpeed());
		AcSave.SaveTurnAroundSpeed(8);
		Assert.Equal(8, AcSave.LoadTurnAroundSpeed());
		ES2.Delete(ESaveId.TurnAroundSpeed.ToString());

	}

}
