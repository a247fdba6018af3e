using System;
using UniRx;
using UnityEngine;
using Xunit;

// The UniRx stand-in on the engine loop: timers in game time, frame delays, combining, errors, AddTo.
[Collection("Engine")]
public class RxTests
{
	public RxTests() { EngineHost.Reset(); }

	[Fact]
	public void TimerAndDelayFrameFireAtTheirGameTimeAndFrame()
	{
		EngineHost.Step(3);
		float subscribedAt = Time.time;
		int subscribedFrame = Time.frameCount;
		float timerAt = -1f;
		int delayedFrame = -1;
		Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ => timerAt = Time.time);
		Observable.ReturnUnit().DelayFrame(5).Subscribe(_ => delayedFrame = Time.frameCount);

		EngineHost.Step(5);
		Assert.Equal(subscribedFrame + 5, delayedFrame);
		Assert.Equal(-1f, timerAt);
		EngineHost.Step(30);
		Assert.InRange(timerAt - subscribedAt, 1f - 1e-3f, 1f + 1e-3f);
	}

	[Fact]
	public void WhenAllThenSelectManyCompletesWithTheCombinedValue()
	{
		// The game's GetChildTransformUntil polls each frame until both children exist.
		var root = new GameObject("root");
		string result = null;
		bool completed = false;
		Observable.WhenAll(root.GetChildTransformUntil("a"), root.GetChildTransformUntil("b"))
			.SelectMany(children => Observable.Timer(TimeSpan.FromSeconds(0.5)).Select(_ => children[0].name + children[1].name))
			.Subscribe(r => result = r, e => { }, () => completed = true);

		EngineHost.Step(2);
		new GameObject("a").transform.SetParent(root.transform);
		new GameObject("b").transform.SetParent(root.transform);
		EngineHost.Step(2);
		Assert.Null(result);
		EngineHost.Step(16);
		Assert.Equal("ab", result);
		Assert.True(completed);
	}

	[Fact]
	public void AnErrorReachesTheSubscribersOnError()
	{
		var root = new GameObject("root");
		Exception error = null;
		bool gotValue = false;
		root.GetChildTransformUntil("missing", 3)
			.Select(t => t.name)
			.Subscribe(_ => gotValue = true, e => error = e);

		EngineHost.Step(2);
		Assert.Null(error);
		EngineHost.Step(3);
		Assert.False(gotValue);
		Assert.Equal("Can't find child transform : missing", error.Message);
	}

	[Fact]
	public void AddToDisposesTheSubscriptionWithTheGameObject()
	{
		var owner = new GameObject("owner");
		int updates = 0;
		Observable.EveryUpdate().Subscribe(_ => updates++).AddTo(owner);

		EngineHost.Step(3);
		Assert.True(updates >= 2);
		UnityEngine.Object.Destroy(owner);
		EngineHost.Step(1);
		int afterDestroy = updates;
		EngineHost.Step(5);
		Assert.Equal(afterDestroy, updates);
	}
}
