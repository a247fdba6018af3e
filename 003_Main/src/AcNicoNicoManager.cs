using System;
using UnityEngine;

/// <summary>
/// The game's front for the live-streaming service: broadcast and recording state, its views, and
/// whether the player agreed to the service's terms (kept in PlayerPrefs).
/// </summary>
public class AcNicoNicoManager : MonoBehaviour
{
	private const string PREFS_KEY_AGREED = "NicoNicoAgreed";

	public static AcNicoNicoManager Instance
	{
		get { return CreatableSingleton<AcNicoNicoManager>.Instance; }
	}

	public bool IsNicoNicoAgreed
	{
		get { return PlayerPrefs.GetInt(PREFS_KEY_AGREED, 0) != 0; }
		set
		{
			PlayerPrefs.SetInt(PREFS_KEY_AGREED, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public NicoNicoLiveStatus LiveStatus
	{
		get { return NicoNico.SharedInstance.LiveStatus; }
	}

	public NicoNicoRecordingStatus RecordingStatus
	{
		get { return NicoNico.SharedInstance.RecordingStatus; }
	}

	public NicoNicoUploadingStatus UploadingStatus
	{
		get { return NicoNico.SharedInstance.UploadingStatus; }
	}

	/// <summary>
	/// True while a broadcast is on (live or paused).
	/// </summary>
	public bool IsPublishing
	{
		get { return LiveStatus != NicoNicoLiveStatus.None; }
	}

	/// <summary>
	/// True while a recording is on (running or paused).
	/// </summary>
	public bool IsRecording
	{
		get { return RecordingStatus != NicoNicoRecordingStatus.None; }
	}

	public bool HasRecordedMovie
	{
		get { return NicoNico.SharedInstance.HasRecordedMovie; }
	}

	public int MaxWatchCount
	{
		get { return NicoNico.SharedInstance.MaxWatchCount; }
	}

	public void ShowPublishView()
	{
		NicoNico.SharedInstance.ShowPublishView();
	}

	public void ShowPortalView()
	{
		NicoNico.SharedInstance.ShowPortalView();
	}

	public void ShowRecordingView()
	{
		NicoNico.SharedInstance.ShowRecordingView();
	}

	public void StopPublishing()
	{
		NicoNico.SharedInstance.StopPublishing();
	}

	public void StartRecording()
	{
		NicoNico.SharedInstance.StartRecording();
	}

	public void StopRecording()
	{
		NicoNico.SharedInstance.StopRecording();
	}

	public void PauseRecording()
	{
		NicoNico.SharedInstance.PauseRecording();
	}

	public void ResumeRecording()
	{
		NicoNico.SharedInstance.ResumeRecording();
	}
}
