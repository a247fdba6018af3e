using System.IO;
using UnityEngine;
using UniRx;

/// <summary>
/// The tutorial video of the sign-up screen. Load looks for the video file among the files
/// shipped with the game (streaming assets); VideoPath stays empty when there is none, and the
/// sign-up flow then skips the video. Play plays it and OnEndAsObservable reports its end; with no
/// video device here, playing ends at once (on the next frame).
/// </summary>
public class AcTutorialVideoCtrl : MonoBehaviour
{
	[SerializeField] private string m_videoFileName = string.Empty;

	private readonly Subject<Unit> m_onEnd = new Subject<Unit>();

	public bool IsReady { get; private set; }

	public string VideoPath { get; private set; }

	public UniRx.IObservable<Unit> OnEndAsObservable
	{
		get { return m_onEnd; }
	}

	public void Load()
	{
		VideoPath = string.Empty;
		if (!string.IsNullOrEmpty(m_videoFileName))
		{
			string path = Path.Combine(Application.streamingAssetsPath, m_videoFileName);
			if (File.Exists(path))
			{
				VideoPath = path;
			}
		}
		IsReady = true;
	}

	public void Play()
	{
		Observable.NextFrame().Subscribe(_ => m_onEnd.OnNext(Unit.Default));
	}
}
