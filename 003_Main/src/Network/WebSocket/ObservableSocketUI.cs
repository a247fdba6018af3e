/*
 * Shows a loading indicator while ObservableSocket reports a connection in progress, and a single
 * modal network error dialog built from a UIWidgets template. currentDialog tracks the last dialog
 * shown, so other code can query it or close it.
 */
using System;
using UnityEngine;
using UIWidgets;
using UniRx;
using Main;

namespace Network.WebSocket
{
	public class ObservableSocketUI : Singleton<ObservableSocketUI>
	{
		[SerializeField]
		private GameObject loading;

		[SerializeField]
		private Dialog dialog;
		Dialog currentDialog = null;

		private void Start ()
		{
			loading.SetActive(false);
			// Throttle emits only the latest value after 250 ms without change. A connect that
			// ends within that time therefore emits false here, and the indicator never appears.
			ObservableSocket.Connecting.Throttle(TimeSpan.FromMilliseconds(250)).Subscribe(b =>
			{
				if (b) loading.SetActive (true);
			}).AddTo(this);

			//WebSocket接続中に非表示にされるのを阻止する
			ObservableSocket.Connecting.Subscribe(b =>
			{
				if (!b) loading.SetActive (false);
			}).AddTo(this);
		}

		/// <summary>
		/// モーダルダイアログが表示されているかどうか
		/// </summary>
		/// <returns></returns>
		public bool IsOpenedModalDialog()
		{
			if (currentDialog == null) {
				return false;
			}
			return currentDialog.gameObject.activeSelf;
		}

		/// <summary>
		/// モーダルダイアログを閉じる
		/// </summary>
		public void CloseModalDialog()
		{
			if (currentDialog != null) {
				currentDialog.Hide();
				currentDialog = null;
			}
		}

		/// <summary>
		/// ネットワークエラー時のモーダルダイアログ表示
		/// </summary>
		/// <param name="clientMsg"></param>
		/// <param name="result"></param>
		/// <param name="buttonMode"></param>
		public void ShowErrorDialog(string clientMsg, packet.Result result, ObservableSocketDialogHelper.ButtonMode buttonMode)
		{
			ShowErrorDialog (clientMsg, result, null, buttonMode);
		}
		public void ShowErrorDialog(string clientMsg, packet.Result result, packet.Session session, ObservableSocketDialogHelper.ButtonMode buttonMode)
		{
			// Registers the template once per name, so later calls reuse it.
			if (!UIWidgets.Dialog.Templates.Exists (dialog.name)) {
				UIWidgets.Dialog.Templates.Add (dialog.name, dialog, true);
			}

			//ネットワーク関連の通信エラーで文言が必要な為、先にデータを取得する
			Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.NETWORK).Subscribe (_ =>
			{
				// currentDialog is set only after the NETWORK text group has loaded, so
				// IsOpenedModalDialog stays false until then.
				currentDialog = UIWidgets.Dialog.Template (dialog.name);
				currentDialog.GetComponent<ObservableSocketDialogHelper> ().Ready (clientMsg, result, buttonMode, session);
				currentDialog.Show (AcMasterDataText.GetText (TEXT_ID_NETWORK.TX_NETWORK_DIALOG_TITLE), modalColor: new Color (0, 0, 0, 0.1f), canvas: gameObject.GetComponentInParent<Canvas>());
			});
		}

		public void Loading(bool b)
		{
			loading.gameObject.SetActive (b);
		}
	}
}
