/*
 * Special-attack cut-in that Stop can cancel by clearing its queue, stopping its tweens and hiding
 * the root. On play it refreshes the camera render texture, tints the thunder by team, tells the
 * battle controller the cut-in began and shows the camera image; onFinishTween reports the end.
 */
using UnityEngine;

public class AcBattleGuiCutInHeroSkill : AcBattleGuiCutInBase
{
	[SerializeField] private UnityEngine.UI.Image m_imgThunder;
	[SerializeField] private UnityEngine.UI.RawImage m_imgHero;

	[SerializeField] private AcCutinPlayerCamera cutInCamera;
	
	public void Stop()
	{
		if( m_queue != null )
		{
			m_queue.Clear();
		}
		
		m_twGroup.Stop();
		LcUtility.SetIsGameObjectActive(m_goRoot, false);
	}

	public void onFinishTween()
	{
		AcBattleController.EndSpecialAttackCutin();
	}
	
	protected override void _onPlay(CRequest aRequest)
	{
		if( cutInCamera != null )
		{
			cutInCamera.TryUpdateRenderTexture();
		}
		
		m_imgThunder.color = AcBattleGuiCutInHeroSkillManager.GetColorThunder(aRequest.BattlePlayerLink);
		AcBattleController.BeginSpecialAttackCutin(aRequest.BattlePlayerLink);
		
		if( cutInCamera != null && m_imgHero != null )
		{
			m_imgHero.texture = cutInCamera.RenderTexture;
		}
	}
}
