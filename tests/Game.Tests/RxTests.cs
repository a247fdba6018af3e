using System;
using UniRx;
using UnityEngine;
using Xunit;

// The game's child lookups (GetChildTransformUntil) as observables on the engine loop: combined, and failing.
[Collection("Engine")]
public class RxTests
{
	public RxTests() { EngineHost.Reset(); }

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

}
