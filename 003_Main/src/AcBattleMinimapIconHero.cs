/*
 * Minimap icon for a hero. Allies, or every hero in replay or spectate mode, show a face sprite
 * loaded by hero and costume; other heroes show a circle chosen by group. The icon hides while its
 * target is missing or a player-type target has no HP left, and the face is turned toward the
 * player camera every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcBattleMinimapIconHero : AcBattleMinimapIcon
{
	[SerializeField]
	private Image m_IconCircle;

	[SerializeField]
	private Image m_IconFace;

	[SerializeField]
	private float m_IconFaceScreenYOffset;

	[SerializeField]
	private Sprite[] m_DefaultCircleSprites;

	public void SetInfoHero(structure.Player aPlayer, AcBattleObject aTarget)
	{
		m_targetObj = aTarget;
		int localPlayerGroupId = AcBattleController.GetLocalPlayerGroupId();
		// The face is shown for the viewer's own group, or for every hero in replay or spectate
		// mode.
		if (AcBattleController.IsReplayOrSpectate() || aPlayer.groupId == localPlayerGroupId)
		{
			m_IconFace.gameObject.SetActive(true);
			m_IconCircle.enabled = false;
			AcMasterDataHeroRecord byId = AcMasterDataHero.GetById(aPlayer.heroInfo.heroId);
			if (byId != null)
			{
				// The sprite name is the hero's short name, an underscore and the costume number
				// built with width 2. The sprite arrives in a callback, so the face keeps its
				// prefab sprite until loading ends.
				string heroIconFileName = StringBufferTemporary.Sbt.i + byId.NameShortcut + "_" + StringBufferTemporary.Sbt.ToStringBuilder(aPlayer.heroInfo.costumeNo, 2);
				AcBattleGuiResourceHolder.GetHeroDeckIcon(heroIconFileName, delegate(Sprite sprite)
				{
					m_IconFace.sprite = sprite;
				});
			}
		}
		else
		{
			m_IconFace.gameObject.SetActive(false);
			m_IconCircle.enabled = true;
			// Indexed by GroupId - 1, so groups 1 and 2 use entries 0 and 1.
			m_IconCircle.sprite = m_DefaultCircleSprites[aTarget.GroupId - 1];
		}
	}

	public override void UpdatePosition(ref AcBattleMinimap.pivot aPivot, float dt)
	{
		// Hidden while the target is null or a player-type target has HP 0 or less; it is shown
		// again once that stops being true.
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
		if (m_IconFace.isActiveAndEnabled)
		{
			Vector3 position = m_IconFace.transform.position;
			position.y += m_IconFaceScreenYOffset;
			m_IconFace.transform.position = position;
			Vector3 position2 = Singleton<AcBattleController>.Instance.CameraManager.PlayerCameraTrans.position;
			position2.y = m_IconFace.transform.position.y;
			m_IconFace.transform.LookAt(position2);
			m_IconFace.transform.localPosition = Vector3.zero;
		}
	}
}
