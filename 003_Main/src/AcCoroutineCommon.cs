using System;
using UniRx;

/// <summary>Coroutine helpers that need no host of their own.</summary>
public static class AcCoroutineCommon
{
	/// <summary>Calls aAction on the next frame.</summary>
	public static void CallWaitForOneFrame(Action aAction)
	{
		Observable.NextFrame().Subscribe(_ => aAction());
	}
}
