/*
 * Capture cut-in whose Play requires a land as well as a player and queues the land as user data.
 * On play it reads the land back, sets the team colours from the capture manager, shows the land
 * name in brackets after the portal key text and picks the message by whether the capturer is a
 * friend.
 */
using UnityEngine;

public class AcBattleGuiCutInStageLandCapture : AcBattleGuiCutInBase
{
	[SerializeField] private UnityEngine.UI.Text m_txtStageLandName;
	[SerializeField] private UnityEngine.UI.Text m_txtInfomation;

	[SerializeField] UnityEngine.UI.Image m_imgShadow;
	[SerializeField] UnityEngine.UI.Image m_imgNameWindow;

	public void Play(AcBattlePlayer aBattlePlayer, AcStageLand aStageLand)
	{
		if( aStageLand == null ) return;
		if( aBattlePlayer == null ) return;
		if( LcUtility.IsNullOrEmptyArray(m_imgList)		) return;
		
		_request(aBattlePlayer, HeroCutInType.Normal, aStageLand);
	}
	
	protected override void _onPlay(CRequest aRequest)
	{
		AcStageLand stageLand = aRequest.UserData as AcStageLand;
		
		// A request without an AcStageLand as user data leaves the previous colours and texts in
		// place.
		if( stageLand == null ) return;
		
		m_imgShadow.color = AcBattleGuiCutInManagerStageLandCapture.GetColorShadow(aRequest.BattlePlayerLink);
		m_imgNameWindow.color = AcBattleGuiCutInManagerStageLandCapture.GetColorNameWindow(aRequest.BattlePlayerLink);

		m_txtStageLandName.text	= StringBufferTemporary.Sbt.i + AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_PORTAL_KEY) +
		 "[" + AcBattleUtility.GetLandName( AcBattleUtility.GetLandIndexId(stageLand) ) + "]";
		m_txtInfomation.text		= aRequest.BattlePlayerLink.IsFriend() ?
			AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_BASE_GET) :	// 拠点を制圧しました
			AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_BASE_FALL);	// 味方の拠点が制圧されました
	}
}
