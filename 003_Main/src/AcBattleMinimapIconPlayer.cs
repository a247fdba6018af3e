/*
 * Minimap icon for the local player's hero. It hides while the target is missing or dead, turns
 * with the target's yaw, and fades all its images toward full opacity.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcBattleMinimapIconPlayer : AcBattleMinimapIcon
{
	[SerializeField]
	protected Image[] m_Icons;

	public void SetInfoPlayer(structure.Player aPlayer, AcBattleObject aTarget)
	{
		m_targetObj = aTarget;
	}

	public override void UpdatePosition(ref AcBattleMinimap.pivot aPivot, float dt)
	{
		if (m_targetObj == null || (m_targetObj.Type == battle.TARGET_TYPE.PLAYER && m_targetObj.Hp <= 0))
		{
			base.gameObject.SetActive(false);
			return;
		}
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
		base.UpdatePosition(ref aPivot, dt);
		Vector3 localEulerAngles = m_trans.localEulerAngles;
		// The world yaw is negated because UI z rotation turns the other way on screen.
		localEulerAngles.z = (float)(-m_targetObj.trans.eulerAngles.y);
		m_trans.localEulerAngles = localEulerAngles;
	}

	public override void UpdateColor(float dt)
	{
		// The first image's alpha is eased toward 1 and the same color is given to every image, so
		// m_Icons must not be empty.
		Color color = m_Icons[0].color;
		color.a = AcGameUtility.CalcInterpolation(color.a, 1f, 8f, dt);
		int num = m_Icons.Length;
		for (int i = 0; i < num; i++)
		{
			m_Icons[i].color = color;
		}
	}
}
