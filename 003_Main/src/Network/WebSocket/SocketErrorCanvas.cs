/*
 * Shows an error message on a separate canvas until its close button hides it again, and toggles a
 * loading object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;


namespace Network.WebSocket
{
	/// <summary>
	/// WebSocket通信中のエラーを通知するキャンバス
	/// </summary>
	public class SocketErrorCanvas : MonoBehaviour
	{
		/// <summary>
		/// アラートを表示させるCanvas
		/// </summary>
		[SerializeField]
		private Canvas canvas;

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		[SerializeField]
		private Button closeButton;

		/// <summary>
		/// アラートのメッセージを表示するText
		/// </summary>
		[SerializeField]
		private Text errorMessage;

        [SerializeField]
        private GameObject loading;

		/// <summary>
		/// パケット通信中のエラー表示ダイアログを表示します。
		/// </summary>
		/// <param name="msg">メッセージ</param>
		public void ShowErrorDialog(string msg)
		{
			// ObserveOnMainThread moves the single value emitted here onto Unity's main thread, so
			// callers on other threads can still update the UI.
			Observable.Create<SocketErrorCanvas>(obs =>
			{
				//メインスレッドで実行させる
				obs.OnNext (null);
				return null;
			}).ObserveOnMainThread().Select(_ => this).Subscribe((SocketErrorCanvas sec) =>
			{
				sec._ShowErrorDialog(msg);
            });
		}

		protected void _ShowErrorDialog(string msg )
		{
			errorMessage.text = msg;
			canvas.gameObject.SetActive(true);
		}

        public void Loading(bool b)
        {
            loading.gameObject.SetActive(b);
        }

		private void Start()
		{
            // Loading starts hidden. Closing only deactivates the canvas and leaves the message
            // text in place.
            loading.gameObject.SetActive(false);
			closeButton.OnClickAsObservable().Subscribe(_ =>
			{
				canvas.gameObject.SetActive(false);
			});
		}
	}
}
