/*
 * Copies the socket log to the clipboard as one string, followed by a newline and the main
 * exception log.
 */
using Network.WebSocket;
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentDebugCopySocketLog : AcConfigMenuDebugContent
{
	public void OnButtonClick()
	{
		string text = StringBufferTemporary.Sbt.i + ObservableSocket.CopyClipBoard() + "\n" + Main.MainExceptionLog.CopyClipBoard();
		UniClipboard.SetText(text);
	}
}
