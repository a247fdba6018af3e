// Stand-in for UniRx: MainThreadDispatcher and the schedulers. All of UniRx's waiting runs here, on
// the engine's frame loop (main thread), counted in game time (Time.time) and frames
// (Time.frameCount): posted work, timers, frame delays, coroutines and micro coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	/// <summary>Hidden DontDestroyOnLoad object, created on first use and created again when a
	/// reset destroyed it. Work queued on a destroyed dispatcher is dropped with it.</summary>
	internal sealed class MainThreadDispatcher : MonoBehaviour
	{
		/// <summary>Due times within this margin count as reached (the frame clock adds 1/30 s steps).</summary>
		const float TimeEpsilon = 1e-4f;

		static MainThreadDispatcher instance;
		/// <summary>The thread that runs the engine loop (the last one that created or updated the dispatcher).</summary>
		static int mainThreadId;
		/// <summary>Work handed in from other threads (e.g. socket events), run in the next Update.</summary>
		static readonly object crossThreadLock = new object();
		static List<Action> crossThread = new List<Action>();

		sealed class Work : ICancelable
		{
			public Action Action;
			public FrameCountType Loop;
			public bool ByTime;
			public float DueTime;
			public int DueFrame;
			public long Order;
			public bool IsDisposed { get; private set; }
			public void Dispose() { IsDisposed = true; }
		}

		readonly object postLock = new object();
		List<Action> posted = new List<Action>();
		readonly List<Work> pending = new List<Work>();
		readonly List<IEnumerator>[] micro = { new List<IEnumerator>(), new List<IEnumerator>(), new List<IEnumerator>() };
		int fixedCount;
		long order;
		bool endOfFrameRunning;

		internal static MainThreadDispatcher Instance
		{
			get
			{
				if (instance == null)
				{
					var go = new GameObject("MainThreadDispatcher");
					go.hideFlags = HideFlags.HideInHierarchy;
					DontDestroyOnLoad(go);
					instance = go.AddComponent<MainThreadDispatcher>();
				}
				return instance;
			}
		}

		static bool IsEndOfFrameLoop(FrameCountType loop) { return loop == FrameCountType.EndOfFrame; }

		/// <summary>Frame counter of a loop: frames for Update/EndOfFrame, fixed steps for FixedUpdate.</summary>
		int FrameOf(FrameCountType loop) { return loop == FrameCountType.FixedUpdate ? fixedCount : Time.frameCount; }

		// ---- queueing ----

		/// <summary>True on the engine loop's thread (the one that last reset or stepped the engine).</summary>
		internal static bool IsInMainThread
		{
			get
			{
				int loop = EngineHost.s_loopThread;
				int current = System.Threading.Thread.CurrentThread.ManagedThreadId;
				return loop != 0 ? loop == current : instance == null || mainThreadId == current;
			}
		}

		/// <summary>Runs the action in the dispatcher's next Update; callable from any thread.</summary>
		internal static IDisposable Post(Action action)
		{
			var cancel = new BooleanDisposable();
			Action run = () => { if (!cancel.IsDisposed) action(); };
			if (IsInMainThread)
			{
				var d = Instance;
				lock (d.postLock) d.posted.Add(run);
			}
			else
			{
				lock (crossThreadLock) crossThread.Add(run);
			}
			return cancel;
		}

		/// <summary>Schedules on the engine loop; called from another thread, the scheduling itself
		/// is first carried over to the loop.</summary>
		static IDisposable OnMainThread(Func<IDisposable> schedule)
		{
			if (IsInMainThread) return schedule();
			var handle = new CarriedHandle();
			Post(() => handle.Set(schedule()));
			return handle;
		}

		sealed class CarriedHandle : IDisposable
		{
			readonly object gate = new object();
			IDisposable inner;
			bool disposed;

			public void Set(IDisposable d)
			{
				lock (gate) { if (!disposed) { inner = d; return; } }
				d.Dispose();
			}

			public void Dispose()
			{
				IDisposable d;
				lock (gate) { disposed = true; d = inner; inner = null; }
				if (d != null) d.Dispose();
			}
		}

		/// <summary>Runs the action in the first Update whose Time.time reaches dueTime (never in
		/// the current pass).</summary>
		internal static IDisposable ScheduleAtTime(float dueTime, Action action)
		{
			if (!IsInMainThread) return OnMainThread(() => ScheduleAtTime(dueTime, action));
			var d = Instance;
			var w = new Work { Action = action, ByTime = true, DueTime = dueTime, Loop = FrameCountType.Update, Order = d.order++ };
			d.pending.Add(w);
			return w;
		}

		internal static IDisposable ScheduleAfter(TimeSpan dueTime, Action action)
		{
			return OnMainThread(() => ScheduleAtTime(Time.time + (float)dueTime.TotalSeconds, action));
		}

		/// <summary>Runs the action frameCount frames later, in the given loop (at least one frame later).</summary>
		internal static IDisposable ScheduleAfterFrames(int frameCount, FrameCountType loop, Action action)
		{
			if (!IsInMainThread) return OnMainThread(() => ScheduleAfterFrames(frameCount, loop, action));
			var d = Instance;
			var w = new Work { Action = action, Loop = loop, DueFrame = d.FrameOf(loop) + Math.Max(1, frameCount), Order = d.order++ };
			d.pending.Add(w);
			if (IsEndOfFrameLoop(loop)) d.EnsureEndOfFrameLoop();
			return w;
		}

		/// <summary>Starts an engine coroutine on the dispatcher (it runs to its first yield at once).</summary>
		internal static Coroutine StartCoroutineOnDispatcher(IEnumerator routine)
		{
			return Instance.StartCoroutine(routine);
		}

		/// <summary>Micro coroutine: its first step runs now, then one step per frame of the loop;
		/// whatever it yields only waits one frame.</summary>
		internal static void StartMicroCoroutine(IEnumerator routine, FrameCountType loop)
		{
			var d = Instance;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); return; }
			if (!more) return;
			d.micro[(int)loop].Add(routine);
			if (IsEndOfFrameLoop(loop)) d.EnsureEndOfFrameLoop();
		}

		// ---- frame loop ----

		void Awake()
		{
			if (instance == null) instance = this;
			mainThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
		}

		void OnDestroy()
		{
			if (instance == this) instance = null;
			lock (postLock) posted.Clear();
			pending.Clear();
			foreach (var l in micro) l.Clear();
		}

		void Update()
		{
			mainThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
			List<Action> run;
			lock (crossThreadLock)
			{
				run = crossThread;
				crossThread = new List<Action>();
			}
			foreach (var a in run) Invoke(a);
			lock (postLock)
			{
				run = posted;
				posted = new List<Action>();
			}
			foreach (var a in run) Invoke(a);

			RunDue(FrameCountType.Update);
			RunMicro(FrameCountType.Update);
		}

		void FixedUpdate()
		{
			fixedCount++;
			RunDue(FrameCountType.FixedUpdate);
			RunMicro(FrameCountType.FixedUpdate);
		}

		void EnsureEndOfFrameLoop()
		{
			if (endOfFrameRunning) return;
			endOfFrameRunning = true;
			StartCoroutine(EndOfFrameLoop());
		}

		IEnumerator EndOfFrameLoop()
		{
			var wait = new WaitForEndOfFrame();
			while (true)
			{
				yield return wait;
				RunDue(FrameCountType.EndOfFrame);
				RunMicro(FrameCountType.EndOfFrame);
			}
		}

		/// <summary>Runs the work of this loop that is due, in due order; work added meanwhile waits for the next pass.</summary>
		void RunDue(FrameCountType loop)
		{
			if (pending.Count == 0) return;
			float now = Time.time;
			int frame = FrameOf(loop);
			List<Work> due = null;
			for (int i = pending.Count - 1; i >= 0; i--)
			{
				var w = pending[i];
				if (w.IsDisposed) { pending.RemoveAt(i); continue; }
				if (w.Loop != loop) continue;
				bool ready = w.ByTime ? now + TimeEpsilon >= w.DueTime : frame >= w.DueFrame;
				if (!ready) continue;
				pending.RemoveAt(i);
				if (due == null) due = new List<Work>();
				due.Add(w);
			}
			if (due == null) return;
			due.Sort((a, b) =>
			{
				int c = a.ByTime && b.ByTime ? a.DueTime.CompareTo(b.DueTime) : 0;
				return c != 0 ? c : a.Order.CompareTo(b.Order);
			});
			foreach (var w in due)
			{
				if (w.IsDisposed) continue;
				w.Dispose();
				Invoke(w.Action);
			}
		}

		void RunMicro(FrameCountType loop)
		{
			var list = micro[(int)loop];
			if (list.Count == 0) return;
			var run = list.ToArray();
			list.Clear();
			foreach (var routine in run)
			{
				bool more;
				try { more = routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); continue; }
				if (more) list.Add(routine);
			}
		}

		static void Invoke(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	public interface IScheduler
	{
		IDisposable Schedule(Action action);
	}

	public static class Scheduler
	{
		/// <summary>The engine loop: work runs in the dispatcher's next Update, timed work at game time.</summary>
		internal static readonly IScheduler MainThread = new MainThreadScheduler();

		/// <summary>The game asks the pool for background work; here that work also runs on the
		/// engine loop's main thread, one frame later.</summary>
		public static readonly IScheduler ThreadPool = MainThread;

		sealed class MainThreadScheduler : IScheduler
		{
			public IDisposable Schedule(Action action) { return MainThreadDispatcher.Post(action); }
		}
	}
}
