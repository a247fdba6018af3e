/*
 * Turns a WebSocketSharp WebSocket's open, close, error and message events into UniRx observables
 * that deliver notifications on Unity's main thread. Each method passes Observable.FromEvent three
 * lambdas. The first drops the sender and forwards only the event args. The second attaches the
 * handler on subscribe, and the third detaches it on dispose.
 */
using System;
using UniRx;
using UnityEngine;
using WebSocketSharp;

namespace Network.WebSocket
{
	/// <summary>
	/// WebSocketHandler の拡張メソッドたち。
	/// this に指定した WebSocket のイベントを IObservable にし、 ObserveOnMainThread() を行う。
	/// </summary>
	public static class WebSocketHandlerExtention
	{
		/// <summary>
		/// OnOpen uses the non-generic EventHandler, so this stream emits plain EventArgs.
		/// </summary>
		public static UniRx.IObservable<EventArgs> OnOpenAsObservable(this WebSocketSharp.WebSocket ws)
		{
			return Observable
				.FromEvent<EventHandler, EventArgs> (
					h => (s, eee) => h(eee),
					h => 
					{
						// With a null socket the handler is never attached, and the observable
						// never emits.
						if(ws!=null) ws.OnOpen += h ;
					},
					h => 
					{
						if(ws!=null) ws.OnOpen -= h ;
					}
		).ObserveOnMainThread();
		}

		public static UniRx.IObservable<CloseEventArgs> OnCloseAsObservable(this WebSocketSharp.WebSocket ws)
		{
			return Observable
				.FromEvent<EventHandler<CloseEventArgs>, CloseEventArgs> (
					h => (s, eee) => h(eee),
					h => 
					{
						if(ws!=null) ws.OnClose += h ;
					},
					h => 
					{
						if(ws!=null) ws.OnClose -= h ;
					}
				).ObserveOnMainThread();
		}

		public static UniRx.IObservable<ErrorEventArgs> OnErrorAsObservable(this WebSocketSharp.WebSocket ws)
		{
			return Observable
				.FromEvent<EventHandler<ErrorEventArgs>, ErrorEventArgs> (
					h => (s, eee) => h(eee),
					h =>
					{
						if(ws!=null) ws.OnError += h ;
					},
					h =>
					{
						if(ws!=null) ws.OnError -= h ;
					}
				).ObserveOnMainThread();
		}

		public static UniRx.IObservable<MessageEventArgs> OnMessageAsObservable(this WebSocketSharp.WebSocket ws)
		{
			return Observable
				.FromEvent<EventHandler<MessageEventArgs>, MessageEventArgs> (
					h => (s, eee) => h (eee),
					h =>
					{
						if(ws!=null) ws.OnMessage += h ;
					},
					h =>
					{
						if(ws!=null) ws.OnMessage -= h ;
					}
				).ObserveOnMainThread();
		}
	}
}
