/*
 * Minimap icon for a capture land. The area mask is sized from the land's radius, the mask and
 * number sprite follow the owning group, and a warning tinted by the capturing group shows while a
 * capture is under way. Group and size are cached so these updates run only when their values
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcBattleMinimapIconLand : AcBattleMinimapIcon
{
	[SerializeField]
	private Image m_IconNumber;

	[SerializeField]
	private Image m_AreaMask;

	[SerializeField]
	private Image m_Warning;

	[SerializeField]
	private Sprite[] m_DefaultFreeNumberSprites;

	[SerializeField]
	private Sprite[] m_DefaultBlueNumberSprites;

	[SerializeField]
	private Sprite[] m_DefaultRedNumberSprites;

	[SerializeField]
	private AcUguiTweenGroup m_twGroup;

	private AcStageLand m_targetLand;

	private RectTransform m_AreaMaskTransform;

	private GameObject m_WarningObject;

	private int m_NumberIndex;

	/// <summary>
	/// The -1 values force the first UpdateColor and UpdatePosition to apply.
	/// </summary>
	private int m_OldGroupId = -1;

	private float m_OldAreaSize = -1f;

	public void SetInfoLand(AcStageLand aTarget, int index, int groupId)
	{
		m_targetObj = aTarget;
		m_targetLand = aTarget;
		m_NumberIndex = index;
		m_AreaMaskTransform = m_AreaMask.transform as RectTransform;
		m_WarningObject = m_Warning.gameObject;
		// Applies the owner's color and number at once, before the first frame; it needs
		// m_NumberIndex, which is set above.
		UpdateColor(0f);
		// Group 1 turns the icon to -90 degrees on z; every other group turns it to +90.
		base.transform.localRotation = ((groupId != 1) ? Quaternion.Euler(0f, 0f, 90f) : Quaternion.Euler(0f, 0f, -90f));
	}

	public override void UpdatePosition(ref AcBattleMinimap.pivot aPivot, float dt)
	{
		base.UpdatePosition(ref aPivot, dt);
		if (m_OldAreaSize != m_targetLand.AreaSize)
		{
			m_OldAreaSize = m_targetLand.AreaSize;
			// AreaSize is used as a radius: 10 becomes a diameter of 20, times rate 2.2 gives 44
			// map units. It is recomputed only when AreaSize changes, not when the rate does.
			float num = m_targetLand.AreaSize * 2f;
			Vector2 sizeDelta = new Vector2(num, num);
			sizeDelta.x *= aPivot.rate.x;
			sizeDelta.y *= aPivot.rate.y;
			m_AreaMaskTransform.sizeDelta = sizeDelta;
		}
		// The warning shows while capturing unless the land's group is 11; its tween plays only
		// when it is first turned on. The tint keeps the warning's current alpha.
		if (m_targetLand.IsCapturingArea && m_targetLand.GroupId != 11)
		{
			if (!m_WarningObject.activeSelf)
			{
				m_WarningObject.SetActive(true);
				m_twGroup.Play(true);
			}
			Color teamColor = AcBattleUtility.GetTeamColor(m_targetLand.CapturingGroupId);
			teamColor.a = m_Warning.color.a;
			m_Warning.color = teamColor;
		}
		else if (m_WarningObject.activeSelf)
		{
			m_WarningObject.SetActive(false);
		}
	}

	public override void UpdateColor(float dt)
	{
		if (m_OldGroupId != m_targetObj.GroupId)
		{
			m_OldGroupId = m_targetObj.GroupId;
			Color teamColor = AcBattleUtility.GetTeamColor(m_targetObj);
			teamColor.a = m_AreaMask.color.a;
			m_AreaMask.color = teamColor;
			// Group 1 uses the blue numbers, group 2 the red ones and any other group the free
			// ones. Each array needs an entry at every land index.
			Sprite[] array = ((m_targetObj.GroupId != 1) ? ((m_targetObj.GroupId != 2) ? m_DefaultFreeNumberSprites : m_DefaultRedNumberSprites) : m_DefaultBlueNumberSprites);
			m_IconNumber.sprite = array[m_NumberIndex];
		}
	}
}
