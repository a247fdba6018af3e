/*
 * Opens the config menu from a battle button and hides the chat triggers and stamp window while it
 * is open. Restores the triggers once the menu reports closed. The button is hidden entirely
 * during tutorials.
 */
using UnityEngine;


public class AcBattleGuiMenuButton : MonoBehaviour
{
	private bool	m_isOpen		= false;


	/// <summary>
	/// 初期化
	/// </summary>
	private void Start ()
	{
		// チュートリアル中は非表示にする.
		if (AcBattleController.IsTutorial() == true)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update ()
	{
		if (m_isOpen == true)
		{
			// Triggers are restored whenever the menu is found closed; Escape only closes it, and
			// the restore happens on a later frame.
			if (AcConfigMenueWindow.IsOpen() == false)
			{
				AcBattleGuiChat.SetIsShowTriggerAll(true);
				m_isOpen = false;
			}
			else if (Input.GetKeyDown(KeyCode.Escape) == true)
			{
				AcConfigMenueWindow.Close();
			}
		}
	}
	
	
	//-------------------------------------------------------------------------
	public void OnButtonMenu()
	{
		AcConfigMenueWindow.Open();
		AcBattleGuiChat.SetIsShowTriggerAll(false);
		AcBattleGuiChat.CloseStampWindow();
		m_isOpen = true;
	}
}
