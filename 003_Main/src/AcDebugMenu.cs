/*
 * Keeps references to debug display objects and a test shader, but deactivates its own GameObject
 * on Awake so the menu starts hidden.
 */
using UnityEngine;

public class AcDebugMenu : MonoBehaviour
{
    [SerializeField] GameObject m_DebugDispCanvas;
    [SerializeField] GameObject m_FpsCounter;
    [SerializeField] GameObject m_NetworkStatus;
    [SerializeField] DebugDispSystemStatus m_SystemStatus;
    [SerializeField] GameObject m_UiRoot;
    [SerializeField] Shader m_TestShader;

    void Awake()
    {
        gameObject.SetActive( false );
    }
}
