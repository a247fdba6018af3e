// Stand-in for UniRx: UnityEvent.AsObservable and the UI extensions (Button.OnClickAsObservable,
// Button.OnClickAsync, Toggle/InputField.OnValueChangedAsObservable, InputField.OnEndEditAsObservable).
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
	public static class UnityEventExtensions
	{
		public static IObservable<Unit> AsObservable(this UnityEvent unityEvent)
		{
			return Observable.FromEvent<UnityAction, Unit>(h => () => h(Unit.Default), h => unityEvent.AddListener(h), h => unityEvent.RemoveListener(h));
		}

		public static IObservable<T> AsObservable<T>(this UnityEvent<T> unityEvent)
		{
			return Observable.FromEvent<UnityAction<T>, T>(h => x => h(x), h => unityEvent.AddListener(h), h => unityEvent.RemoveListener(h));
		}
	}

	public static class UnityUIComponentExtensions
	{
		public static IObservable<Unit> OnClickAsObservable(this Button button)
		{
			return button.onClick.AsObservable();
		}

		/// <summary>Runs the asynchronous handler on each click; clicks while the observable of the
		/// previous one has not ended are ignored.</summary>
		public static IDisposable OnClickAsync(this Button button, Func<Unit, IObservable<Unit>> asyncOnClick)
		{
			bool running = false;
			return button.OnClickAsObservable().Subscribe(u =>
			{
				if (running) return;
				running = true;
				asyncOnClick(u).Finally(() => running = false).Subscribe();
			});
		}

		/// <summary>Emits the present isOn at subscription, then every change.</summary>
		public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle)
		{
			return Observable.Create<bool>(o =>
			{
				o.OnNext(toggle.isOn);
				return toggle.onValueChanged.AsObservable().Subscribe(o);
			});
		}

		/// <summary>Emits the present text at subscription, then every change.</summary>
		public static IObservable<string> OnValueChangedAsObservable(this InputField inputField)
		{
			return Observable.Create<string>(o =>
			{
				o.OnNext(inputField.text);
				return inputField.onValueChanged.AsObservable().Subscribe(o);
			});
		}

		public static IObservable<string> OnEndEditAsObservable(this InputField inputField)
		{
			return inputField.onEndEdit.AsObservable();
		}
	}
}
