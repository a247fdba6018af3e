/*
 * Debug panel listing the client, server, asset and master revisions, the user's sno and userId,
 * and the socket host. A button copies all of these lines to the clipboard. OnOpen fills the
 * labels, and Update keeps rewriting the host line with the current server time.
 */
using Main;
using Network.WebSocket;
using UniRx;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentDebugSessionInfo : AcConfigMenuDebugContent
{
	[SerializeField]
	private Text txtClientRevision;

	[SerializeField]
	private Text txtServerRevision;

	[SerializeField]
	private Text txtAssetsRevision;

	[SerializeField]
	private Text txtMasterAssetsRevision;

	[SerializeField]
	private Text txtSno;

	[SerializeField]
	private Text txtUserId;

	[SerializeField]
	private Text txtHost;

	protected override void _onStart()
	{
		base._onStart();
	}

	public void OnButtonClick()
	{
		// Joins the seven labels as they are currently displayed, so the host line includes the
		// timestamp written by the last Update.
		string text = txtClientRevision.text + "\n" + txtServerRevision.text + "\n" + txtAssetsRevision.text + "\n" + txtMasterAssetsRevision.text + "\n" + txtSno.text + "\n" + txtUserId.text + "\n" + txtHost.text + "\n";
		UniClipboard.SetText(text);
	}

	public void OnOpen()
	{
		txtClientRevision.text = "Client : " + Singleton<AcGameStatus>.Instance.Revision;
		txtServerRevision.text = "Server : " + Singleton<AcGameStatus>.Instance.ServerRevision.ToString();
		// The label shows only its prefix until the asynchronous revision arrives.
		txtAssetsRevision.text = "Assets : ";
		LcAssetBundleLoaderEx.Instance.GetRevisionAsObservable().Subscribe(delegate(string revisionText)
		{
			txtAssetsRevision.text = "Assets : " + revisionText;
		});
		txtMasterAssetsRevision.text = "Master : ";
		LcAssetBundleLoaderEx.Instance.GetMasterRevisionAsObservable().Subscribe(delegate(string revisionText)
		{
			txtMasterAssetsRevision.text = "Master : " + revisionText;
		});
		txtSno.text = "SNO : " + Main.CacheData.ObservableUserData.User.sno;
		txtUserId.text = string.Format("UserId : {0}", Main.CacheData.ObservableUserData.User.userId);
		txtHost.text = "Host : " + ObservableSocket.HostName();
	}

	private void Update()
	{
		// Runs every frame and overwrites the host text set in OnOpen, appending the server time
		// in yyyy/MM/dd HH:mm:ss format.
		txtHost.text = "Host : " + ObservableSocket.HostName() + "\n (" + ServerDateTime.Now().ToString("yyyy/MM/dd HH:mm:ss") + ")";
	}
}
