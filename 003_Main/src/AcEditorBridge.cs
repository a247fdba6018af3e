using UnityEngine;

// エディタとのパイプ渡し用
public static class AcEditorBridge
{
    public static bool IsOpenTimelineWindow { get; set; }
}
