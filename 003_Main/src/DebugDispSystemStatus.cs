using UnityEngine;

/// <summary>
/// The debug menu's system status display (AcDebugMenu.m_SystemStatus), beside its fps counter and
/// network status objects.
/// </summary>
public class DebugDispSystemStatus : MonoBehaviour
{
}
