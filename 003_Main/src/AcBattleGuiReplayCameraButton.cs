/*
 * Toggles the replay or spectator camera between following a hero and an overhead view, and shows
 * the current choice in a label. Switching to overhead remembers the current camera owner, so
 * switching back hands the camera to that same transform. Each frame the button falls back to the
 * hero label if something else has left overhead mode.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// リプレイ再生用のUI.Button
/// </summary>
public class AcBattleGuiReplayCameraButton : MonoBehaviour
{
    [SerializeField]
    public Text m_txtCameraType;

    /// <summary>
    /// Mode as this button believes it to be; Update compares it with the controller's real mode.
    /// </summary>
    private EBattleCameraMode m_cameraMode;
    /// <summary>
    /// Owner captured when entering overhead mode, held only until the next switch back.
    /// </summary>
    private Transform m_transform;

    private string m_strPlayerCamera = "ヒーロー";
    private string m_strOverheadCamera = "全体";

    public void changeType()
    {
        switch (m_cameraMode)
        {
        case EBattleCameraMode.Player:
            SetOverheadCamera();
            break;
        case EBattleCameraMode.Overhead:
            SetPlayerCamera();
            break;
        }
    }

    private void Start()
    {
        _initialize();
    }

    private void Update()
    {
        //コマンドが画面以外から変更されていたら元に戻す
        if (m_cameraMode == EBattleCameraMode.Overhead && AcBattleController.GetCameraMode() != EBattleCameraMode.Overhead)
        {
            // The controller is not in overhead mode here, so this only resets the label and state
            // without calling the controller.
            SetPlayerCamera();
        }
    }

    private void _initialize()
    {
        //リプレイ,又は観戦モードでないならボタンを表示しない
        if(!AcBattleController.IsReplayOrSpectate())
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        SetPlayerCamera();
    }

    private void SetPlayerCamera()
    {
        m_cameraMode = EBattleCameraMode.Player;
        m_txtCameraType.text = m_strPlayerCamera;
        if (AcBattleController.GetCameraMode() == EBattleCameraMode.Overhead)
        {
            AcBattleController.SetPlayerCamera(m_transform);
        }
        // Cleared so that a later overhead switch captures a fresh owner.
        m_transform = null;
    }

    private void SetOverheadCamera()
    {
        m_cameraMode = EBattleCameraMode.Overhead;
        m_txtCameraType.text = m_strOverheadCamera;
        m_transform = AcBattleController.GetPlayerCameraOwner();
        AcBattleController.SetOverheadCamera(m_transform);
    }

}
