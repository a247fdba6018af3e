/*
 * Death cut-in: each play tints every outline and the name window with the team colours from the
 * death manager, and chooses the message by whether the fallen player is a friend.
 */
using UnityEngine;

public class AcBattleGuiCutInDeath : AcBattleGuiCutInBase
{
	[SerializeField] UnityEngine.UI.Text m_txtInfomation;

	[SerializeField] AcUguiOutline[] m_imgOutlineList;
	[SerializeField] UnityEngine.UI.Image m_imgNameWindow;

	protected override void _onPlay(CRequest aRequest)
	{
		if( aRequest == null ) return;
		
		Color color = AcBattleGuiCutInDeathManager.GetColorOutline(aRequest.BattlePlayerLink);
		for(int loopCnt=0;loopCnt < m_imgOutlineList.Length; loopCnt++){
			m_imgOutlineList[loopCnt].effectColor = color;
		}

		m_imgNameWindow.color = AcBattleGuiCutInDeathManager.GetColorNameWindow(aRequest.BattlePlayerLink);

		// A friendly player gets the hero-down notice; any other player gets the defeat text.
		m_txtInfomation.text	= aRequest.BattlePlayerLink.IsFriend() ?
			AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_HERO_DOWN) :	// ヒーローダウンのお知らせです
			AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_HERO_DEFEAT);
	}
}
