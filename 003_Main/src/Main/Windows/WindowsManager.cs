/*
 * Keeps a registry of window objects keyed by type name and shows one window at a time. Show looks
 * up the window registered under W's name and calls Ready on it at once with its item and
 * delegates. It then runs WaitOtherWindow as a coroutine, which waits until the window held in
 * current is no longer open. When that finishes, the new window becomes current and is opened.
 * IsActiveWindow and CloseWindow act only on current, so they see a window only after its Show has
 * finished waiting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;

namespace Main.Windows{
	/**
	 * ウインドウを管理する
	 */
	public class WindowsManager : Singleton<WindowsManager> {

		// 現在開いているウインドウを保管する
		private IOpenClose current;

		// ウインドウのマップを保管する
		private Dictionary<string, object> windowMap = new Dictionary<string, object>();

		protected override void Awake() {
		}

		void Start() {
		}

		/**
		 * ウインドウの登録を行い外部から利用出来るようにする
		 */
		public void Add<T> (T window) where T : class {
			// The key is the simple type name without namespace, taken from the type argument
			// rather than the runtime type. A window must therefore be registered under the same
			// type that is later passed to Get or Show.
			string className = typeof(T).Name;
			HashMap.Put (windowMap, className, window);
		}

		/**
		 * 外部から取得
		 */
		public T Get<T>() where T : class {
			string className = typeof(T).Name;
			object ret = HashMap.Get (windowMap, className);
			// The explicit cast throws if the stored object is not a T.
			return (T)ret;
		}

		/**
		 * 有効なウィンドウを取得
		 */
		public bool IsActiveWindow() {
			if (null == current) {
				return false;
			}
			return current.IsOpen();
		}

		public void CloseWindow() {
			if (null == current) {
				return;
			}
			if (current.IsOpen ()) {
				// Closing does not clear current; the next Show's wait sees that it is closed and
				// clears it then.
				current.Close ();
				return;
			}
		}

		public void Show<W>() where W : BaseWindow<Main.Common.VoidItem> {
			string className = typeof(W).Name;
			W window = (W)HashMap.Get (windowMap, className);
			// Ready runs before the wait, so this window is prepared while another may still be
			// open.
			window.Ready (null);
			Observable.FromCoroutine (WaitOtherWindow)
				.Subscribe (_ => {
					current = window;
					window.Open();
				});
		}

		public void Show<W>(System.Action closeDelegate) where W : BaseWindow<Main.Common.VoidItem> {
			string className = typeof(W).Name;
			W window = (W)HashMap.Get (windowMap, className);
			window.Ready (closeDelegate);
			Observable.FromCoroutine (WaitOtherWindow)
				.Subscribe (_ => {
					current = window;
					window.Open();
				});
		}


		/**
		 * ウインドウの表示
		 */
		public void Show<W, T>(T item) where W : BaseWindow<T> {
			string className = typeof(W).Name;
			W window = (W)HashMap.Get (windowMap, className);
			window.Ready (item, null);
			Observable.FromCoroutine (WaitOtherWindow)
				.Subscribe (_ => {
					current = window;
					window.Open();
				});
		}

		public void Show<W, T>(T item, System.Action closeDelegate) where W : BaseWindow<T> {
			string className = typeof(W).Name;
			W window = (W)HashMap.Get (windowMap, className);
			window.Ready (item, closeDelegate);
			Observable.FromCoroutine (WaitOtherWindow)
				.Subscribe (_ => {
					current = window;
					window.Open();
				});
		}

		public void Show<W, T2>(System.Action<T2> submitDelegate) where W : BaseWindowCallback<Main.Common.VoidItem, T2> {
			string className = typeof(W).Name;
			W window = (W)HashMap.Get (windowMap, className);
			window.Ready (submitDelegate, null);
			Observable.FromCoroutine (WaitOtherWindow)
				.Subscribe (_ => {
					current = window;
					window.Open();
				});
		}

		public void Show<W, T1, T2>(T1 item, System.Action<T2> submitDelegate) where W : BaseWindowCallback<T1, T2> {
			string className = typeof(W).Name;
			W window = (W)HashMap.Get (windowMap, className);
			window.Ready (item, submitDelegate, null);
			Observable.FromCoroutine (WaitOtherWindow)
				.Subscribe (_ => {
					current = window;
					window.Open();
				});
		}

		public void Show<W, T1, T2>(T1 item, System.Action<T2> submitDelegate, System.Action closeDelegate) where W : BaseWindowCallback<T1, T2> {
			string className = typeof(W).Name;
			W window = (W)HashMap.Get (windowMap, className);
			window.Ready (item, submitDelegate, closeDelegate);
			Observable.FromCoroutine (WaitOtherWindow)
			.Subscribe (_ => {
				current = window;
				window.Open();
			});
		}

		/**
		 * 既に有効なウィンドウがある場合はそのウィンドが閉じるまで待機する
		 */
		private IEnumerator WaitOtherWindow() {
			if (null != current) {
				while (current.IsOpen ()) {
					yield return null;
				}
			}
			// Cleared here, so current stays null in the gap until the subscriber in Show assigns
			// the new window.
			current = null;
		}

	}
}
