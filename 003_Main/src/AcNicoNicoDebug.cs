/*
 * Provides an on-screen debug panel that drives AcNicoNicoManager.Instance, drawn with IMGUI in
 * the right 40% of the screen. Reading Instance creates the panel's object on first use and keeps
 * it across scene loads. Each frame OnGUI reads the manager's recording, uploading, publishing and
 * live status to choose which buttons to show. Clicks call the manager to record, pause, resume,
 * upload, open the portal view or open the publish view. DebugOn and DebugOff toggle the object's
 * active state, which starts or stops the OnGUI calls; DebugOff also stops recording and
 * publishing.
 */
using UnityEngine;

public class AcNicoNicoDebug : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance; OnDestroy clears it, so the next read builds a new object.
    /// </summary>
    static AcNicoNicoDebug instance;
    public static AcNicoNicoDebug Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("NicoNicoDebug");
                instance = go.AddComponent<AcNicoNicoDebug>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    void Awake()
    {
        // A second copy destroys only this component, leaving its GameObject in place.
        if (instance != null && instance != this)
        {
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        // Only the registered instance clears the field, so a destroyed duplicate cannot drop the
        // live one.
        if (instance == this)
        {
            instance = null;
        }
    }

    public void DebugOn()
    {
        gameObject.SetActive(true);
    }

    public void DebugOff()
    {
        gameObject.SetActive(false);
        // Hiding the panel also ends any recording or publishing it may have started.
        AcNicoNicoManager.Instance.StopRecording();
        AcNicoNicoManager.Instance.StopPublishing();
    }

    /// <summary>
    /// Styles are built once, inside OnGUI where GUI.skin can be read, and sized from Screen.width
    /// at that first draw.
    /// </summary>
    GUIStyle labelStyle;
    GUIStyle buttonStyle;
    bool isMinimized;

    void OnGUI()
    {
        if(labelStyle == null)
        {
            labelStyle = new GUIStyle(GUI.skin.label);
            // For a 1080 px wide screen, 1080 * 0.02 = 21.6 truncates to 21 px margins, and 1080 *
            // 0.04 = 43.2 gives a 43 pt font.
            labelStyle.margin = new RectOffset(0, 0, (int)(Screen.width * 0.02f), (int)(Screen.width * 0.02f));
            labelStyle.fontSize = (int)(Screen.width * 0.04f);
            labelStyle.alignment = TextAnchor.MiddleCenter;
        }
        if(buttonStyle == null)
        {
            buttonStyle = new GUIStyle(GUI.skin.button);
            buttonStyle.padding = new RectOffset(0, 0, (int)(Screen.width * 0.02f), (int)(Screen.width * 0.02f));
            buttonStyle.fontSize = (int)(Screen.width * 0.04f);
        }

        // At 1080 px width the column is 432 px wide, starts at x = 648 and runs the full screen
        // height.
        var rectWidth = Screen.width * 0.4f;

        GUILayout.BeginArea(new Rect(Screen.width - rectWidth, 0, rectWidth, Screen.height));
        GUILayout.BeginVertical();

        // When minimized, only the restore button is drawn.
        if (isMinimized)
        {
            if (GUILayout.Button("最大化", buttonStyle))
            {
                isMinimized = false;
            }
        }
        else
        {
            if (GUILayout.Button("最小化", buttonStyle))
            {
                isMinimized = true;
            }

            // The recording menu appears only on Android and only while not publishing.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (!AcNicoNicoManager.Instance.IsPublishing)
                {
                    GUILayout.Label("録画メニュ", labelStyle);

                    // Start is offered only from None; Stop is offered from Started or Paused.
                    if (AcNicoNicoManager.Instance.RecordingStatus == NicoNicoRecordingStatus.None)
                    {
                        if (GUILayout.Button("開始", buttonStyle))
                        {
                            AcNicoNicoManager.Instance.StartRecording();
                        }
                    }
                    else if (AcNicoNicoManager.Instance.RecordingStatus == NicoNicoRecordingStatus.Started ||
                        AcNicoNicoManager.Instance.RecordingStatus == NicoNicoRecordingStatus.Paused)
                    {
                        if (GUILayout.Button("停止", buttonStyle))
                        {
                            AcNicoNicoManager.Instance.StopRecording();
                        }
                    }

                    // Pause and Resume are exclusive: Pause shows for Started, Resume for Paused.
                    if (AcNicoNicoManager.Instance.RecordingStatus == NicoNicoRecordingStatus.Started)
                    {
                        if (GUILayout.Button("一時停止", buttonStyle))
                        {
                            AcNicoNicoManager.Instance.PauseRecording();
                        }
                    }
                    else if (AcNicoNicoManager.Instance.RecordingStatus == NicoNicoRecordingStatus.Paused)
                    {
                        if (GUILayout.Button("再開", buttonStyle))
                        {
                            AcNicoNicoManager.Instance.ResumeRecording();
                        }
                    }

                    if (AcNicoNicoManager.Instance.HasRecordedMovie)
                    {
                        if (GUILayout.Button("アップロード", buttonStyle))
                        {
                            AcNicoNicoManager.Instance.ShowRecordingView();
                        }
                    }

                    // Any other uploading status draws no label.
                    if (AcNicoNicoManager.Instance.UploadingStatus == NicoNicoUploadingStatus.Uploading)
                    {
                        GUILayout.Label("アップロート中...", labelStyle);
                    }
                    else if (AcNicoNicoManager.Instance.UploadingStatus == NicoNicoUploadingStatus.Finished)
                    {
                        GUILayout.Label("アップロート完了", labelStyle);
                    }
                    else if (AcNicoNicoManager.Instance.UploadingStatus == NicoNicoUploadingStatus.Failed)
                    {
                        GUILayout.Label("アップロート中失敗", labelStyle);
                    }

                    GUILayout.Label("その他メニュ", labelStyle);

                    if (GUILayout.Button("ポータル", buttonStyle))
                    {
                        AcNicoNicoManager.Instance.ShowPortalView();
                    }
                }
            }

            // The broadcast menu is hidden while recording, just as the recording menu is hidden
            // while publishing.
            if (!AcNicoNicoManager.Instance.IsRecording)
            {
                GUILayout.Label("放送メニュ", labelStyle);

                if (!AcNicoNicoManager.Instance.IsPublishing)
                {
                    if (GUILayout.Button("放送開始", buttonStyle))
                    {
                        AcNicoNicoManager.Instance.ShowPublishView();
                    }
                }
                else
                {
                    // Both buttons open the same publish view; only the caption differs between
                    // paused and live.
                    if (AcNicoNicoManager.Instance.LiveStatus == NicoNicoLiveStatus.Paused)
                    {
                        if (GUILayout.Button("一時停止中", buttonStyle))
                        {
                            AcNicoNicoManager.Instance.ShowPublishView();
                        }
                    }
                    else
                    {
                        if (GUILayout.Button("放送中", buttonStyle))
                        {
                            AcNicoNicoManager.Instance.ShowPublishView();
                        }
                    }
                }
            }
        }

        // These End calls sit outside every branch, so they always pair with the Begin calls
        // above.
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
}
