/*
 * A MonoBehaviour holding a serialized competition top-result effect reference, which switches
 * itself off as soon as it wakes.
 */
using UnityEngine;
using UnityEngine.UI;


using Main;
using Main.Common;
using Main.Event;
using Network.WebSocket;
using UI;

using structure;
using message;
using UniRx;

using UIWidgets;


public class DebugMenuCompe : MonoBehaviour
{
    #region [Funcs Related SP]
    //Topのエフェクト
    //Alert抑制
#pragma warning disable 649
    [SerializeField]
    Main.Competition.CompeTopResultEffect m_compeTopResultEffect;
#pragma warning restore 649

    void Awake()
    {
        // Clearing enabled here keeps the component inactive from its first frame.
        enabled = false;
    }
    #endregion
}
