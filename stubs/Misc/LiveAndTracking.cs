// Stand-ins for the live-streaming SDK (NicoNico) and the ad-tracking SDK (FoxPlugin): there is no
// streaming service, camera or tracking server. The live, recording and upload states stay at
// None, views do not open (the request is logged), and tracking events are dropped.
using System;
using UnityEngine;

public enum NicoNicoLiveStatus
{
	None,
	Started,
	Paused,
}

public enum NicoNicoRecordingStatus
{
	None,
	Started,
	Paused,
}

public enum NicoNicoUploadingStatus
{
	None,
	Uploading,
	Finished,
	Failed,
}

/// <summary>Where the broadcast camera's preview is drawn on screen.</summary>
public class NicoNicoCamera
{
	public float PreviewWidth { get; set; }
	public float PreviewHeight { get; set; }
	public float PreviewPositionX { get; set; }
	public float PreviewPositionY { get; set; }
}

public class NicoNico
{
	private static readonly NicoNico s_shared = new NicoNico();

	public static NicoNico SharedInstance
	{
		get { return s_shared; }
	}

	/// <summary>The broadcast camera: null, this machine has none.</summary>
	public NicoNicoCamera Camera
	{
		get { return null; }
	}

	public NicoNicoLiveStatus LiveStatus { get { return NicoNicoLiveStatus.None; } }
	public NicoNicoRecordingStatus RecordingStatus { get { return NicoNicoRecordingStatus.None; } }
	public NicoNicoUploadingStatus UploadingStatus { get { return NicoNicoUploadingStatus.None; } }
	public bool HasRecordedMovie { get { return false; } }
	/// <summary>Viewers of the current broadcast at most: 0, nothing is broadcast.</summary>
	public int MaxWatchCount { get { return 0; } }

	public void ShowPublishView() { Debug.Log("NicoNico: no streaming service, the publish view does not open."); }
	public void ShowPortalView() { Debug.Log("NicoNico: no streaming service, the portal view does not open."); }
	public void ShowRecordingView() { Debug.Log("NicoNico: no streaming service, the recording view does not open."); }
	public void StopPublishing() { }
	public void StartRecording() { Debug.Log("NicoNico: no recorder, recording does not start."); }
	public void StopRecording() { }
	public void PauseRecording() { }
	public void ResumeRecording() { }
}

public static class FoxPlugin
{
	public static void sendConversion(string url) { }
	public static void sendStartSession() { }
	public static void sendLtv(int ltvId) { }
	public static void addParameter(string name, string value) { }
	public static void sendEventPurchase(string eventName, string action, string label, string orderId, string sku, string itemName, double price, int quantity, string currency) { }
}
