/*
 * Drives the network error dialog. Ready fills in the code, the message and the button set for one
 * error; the buttons then retry or cancel the pending ObservableSocket operation and hide the
 * dialog through its DialogTween. Ready calls Start itself when needed, since it can run before
 * Unity's Start, and isStarted keeps the click subscriptions from being made twice. While the
 * dialog is shown, the hero animator is put into its error state when MainControl.IsValid, and
 * either button switches it back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using UniRx;

namespace Network.WebSocket
{
	/// <summary>
	/// ObservableSocketのエラーハンドリング用のダイアログで利用します。
	/// </summary>
	public class ObservableSocketDialogHelper : MonoBehaviour {

		[SerializeField]
		private Button
			retryButton;

		[SerializeField]
		private Button
			cancelButton;

		[SerializeField]
		private Text
			errorCodeText;

		[SerializeField]
		private Text
			errorMsgText;

		[SerializeField]
		private Text
			txtSessionInfo;

		[SerializeField]
		private Text
			txtServerErrorDetail;

		[SerializeField]
		private Text
			txtServerStackTrace;

		[SerializeField]
		private Button
			btnCopy;

		[SerializeField]
		private Text
			retryText;

		[SerializeField]
		private Text
			cancelText;

		/// <summary>
		/// リトライボタンのアクションを呼び出すデリゲータ
		/// </summary>
		private Action retryButtonDelegate;

		/// <summary>
		/// Set at the end of Start; it guards against a second round of click subscriptions, which
		/// would retry or cancel twice per click.
		/// </summary>
		private bool isStarted;

		public enum ButtonMode
		{
			CLOSE_RETRY = 0,
			CLOSE = 1,
			RETRY = 2
		}

		private void Start()
		{
			if (isStarted) {
				return;
			}

			//リトライボタンが押されたら
			retryButton.OnClickAsObservable().SelectMany(_ =>
			{
				retryButton.interactable = false;
				cancelButton.interactable = false;
				AcAudioManager.PlaySe("se_ui_ok00");
				return Observable.Return(Unit.Default).Delay(TimeSpan.FromMilliseconds(500));
			}).Subscribe(_ =>
			{
				//リトライ動作
				ObservableSocket.Retry();

				//ダイアログを閉じます
				gameObject.GetComponent<Main.Common.DialogTween>().HideStart();
				if(Main.MainControl.IsValid)
				{
					Main.World.HeroManager.Instance.Animator().boolErrorOff();
				}
			});

			cancelButton.OnClickAsObservable().Subscribe(_ => {
				AcAudioManager.PlaySe("se_ui_cancel00");
				retryButton.interactable = false;
				cancelButton.interactable = false;
				ObservableSocket.CancelRetry();

				//ダイアログを閉じます
				gameObject.GetComponent<Main.Common.DialogTween>().HideStart();
				if(Main.MainControl.IsValid)
				{
					Main.World.HeroManager.Instance.Animator().boolErrorOff();
				}
			});

			isStarted = true;
		}


		/// <summary>
		/// ダイアログ表示に必要なデータをセットします。
		/// </summary>
		/// <param name="clientMsg">クライアントメッセージ</param>
		/// <param name="result">サーバーのリザルト</param>
		/// <param name="buttonMode">表示するボタンのモード</param>
		/// <param name="session">セッション情報（臨時）</param>
		public void Ready (string clientMsg, packet.Result result, ButtonMode buttonMode, packet.Session session = null )
		{
			if (!isStarted) {
				Start();
			}

			// This is the numeric result value, with the session's server address appended after a
			// dot when a session is given, e.g. 3 becomes "3." followed by the address.
			string codeStr = ((int)result).ToString();

			if (session != null) {
				codeStr += "." + session.serverAddr;
			}

			errorCodeText.text = string.Format(AcMasterDataText.GetText(TEXT_ID_NETWORK.TX_NETWORK_DIALOG_LABEL01), codeStr);
			// The message is looked up in the NETWORK text group by a hash of the Result enum
			// name.
			errorMsgText.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, AcMasterDataTextKey.Hash(result.ToString()));

			// Re-enabled here because a click in Start's handlers leaves both buttons disabled.
			retryButton.interactable = true;
			cancelButton.interactable = true;

			retryText.text = string.Empty;
			cancelText.text = string.Empty;

			// Both buttons start hidden and only those for the chosen mode are shown; RETRY and
			// any other value fall to the last branch, which shows retry alone.
			retryButton.gameObject.SetActive(false);
			cancelButton.gameObject.SetActive(false);

            //通信エラー時に表示するボタンのモード
			if (buttonMode == ButtonMode.CLOSE_RETRY) {
				retryText.text = AcMasterDataText.GetText(TEXT_ID_NETWORK.TX_NETWORK_DIALOG_RETRY);
				retryButton.gameObject.SetActive(true);
				cancelText.text = AcMasterDataText.GetText(TEXT_ID_NETWORK.TX_NETWORK_DIALOG_CLOSE);
				cancelButton.gameObject.SetActive(true);
			} else if (buttonMode == ButtonMode.CLOSE) {
				cancelText.text = AcMasterDataText.GetText(TEXT_ID_NETWORK.TX_NETWORK_DIALOG_CLOSE);
				cancelButton.gameObject.SetActive(true);
			} else {
				retryText.text = AcMasterDataText.GetText(TEXT_ID_NETWORK.TX_NETWORK_DIALOG_RETRY);
				retryButton.gameObject.SetActive(true);
			}
			if(Main.MainControl.IsValid)
			{
				Main.World.HeroManager.Instance.Animator().boolErrorOn();
			}
		}
	}
}
