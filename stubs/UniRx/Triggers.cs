// Stand-in for UniRx: UniRx.Triggers (ObservableTriggerBase, the update and destroy triggers,
// UpdateAsObservable) and AddTo(GameObject/Component), which disposes with the GameObject.
using System;
using UnityEngine;
using UniRx.Triggers;

namespace UniRx.Triggers
{
	/// <summary>Base of the trigger components: on OnDestroy the subclass completes its streams.</summary>
	public abstract class ObservableTriggerBase : MonoBehaviour
	{
		void OnDestroy()
		{
			RaiseOnCompletedOnDestroy();
		}

		protected abstract void RaiseOnCompletedOnDestroy();
	}

	[DisallowMultipleComponent]
	internal class ObservableUpdateTrigger : ObservableTriggerBase
	{
		Subject<Unit> update;

		void Update()
		{
			if (update != null) update.OnNext(Unit.Default);
		}

		public IObservable<Unit> UpdateAsObservable()
		{
			return update ?? (update = new Subject<Unit>());
		}

		protected override void RaiseOnCompletedOnDestroy()
		{
			if (update != null) update.OnCompleted();
		}
	}

	/// <summary>Disposes what was added to it when its GameObject is destroyed. The engine sends
	/// no OnDestroy to a component that never woke (its object was never active), so while the
	/// object is inactive the dispatcher also watches for its destruction.</summary>
	[DisallowMultipleComponent]
	internal class ObservableDestroyTrigger : MonoBehaviour
	{
		readonly CompositeDisposable disposablesOnDestroy = new CompositeDisposable();
		bool monitored;

		public bool IsCalledOnDestroy { get; private set; }

		void OnDestroy()
		{
			if (IsCalledOnDestroy) return;
			IsCalledOnDestroy = true;
			disposablesOnDestroy.Dispose();
		}

		public void AddDisposableOnDestroy(IDisposable disposable)
		{
			if (IsCalledOnDestroy) { disposable.Dispose(); return; }
			disposablesOnDestroy.Add(disposable);
			if (!monitored && !gameObject.activeInHierarchy)
			{
				monitored = true;
				MainThreadDispatcher.StartMicroCoroutine(WatchDestroy(), FrameCountType.Update);
			}
		}

		System.Collections.IEnumerator WatchDestroy()
		{
			while (!IsCalledOnDestroy)
			{
				if (this == null) { OnDestroy(); yield break; }
				yield return null;
			}
		}
	}

	public static class ObservableTriggerExtensions
	{
		/// <summary>Emits once per frame in the component's Update; completes when its GameObject is destroyed.</summary>
		public static IObservable<Unit> UpdateAsObservable(this Component component)
		{
			if (component == null || component.gameObject == null) return Observable.Empty<Unit>();
			return GetOrAdd<ObservableUpdateTrigger>(component.gameObject).UpdateAsObservable();
		}

		internal static T GetOrAdd<T>(GameObject gameObject) where T : Component
		{
			var t = gameObject.GetComponent<T>();
			if (t == null) t = gameObject.AddComponent<T>();
			return t;
		}
	}
}

namespace UniRx
{
	public static partial class DisposableExtensions
	{
		/// <summary>Disposes the subscription when the GameObject is destroyed (at once if it already is).</summary>
		public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
		{
			if (gameObject == null)
			{
				disposable.Dispose();
				return disposable;
			}
			ObservableTriggerExtensions.GetOrAdd<ObservableDestroyTrigger>(gameObject).AddDisposableOnDestroy(disposable);
			return disposable;
		}

		public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
		{
			if (gameObjectComponent == null)
			{
				disposable.Dispose();
				return disposable;
			}
			return AddTo(disposable, gameObjectComponent.gameObject);
		}
	}
}
