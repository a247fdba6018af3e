/*
 * Runs the battle minimap panel. SetupStageIcon loads the stage's map sprites, scale and default
 * rotation, and creates one land icon per land point. SetupPlayerIcon and AddHeroIcon add icons
 * that follow hero objects, and all icons share m_iconList, from which RemoveIcon destroys
 * matches. Once SetPivotTransform has supplied a position pivot, each Update eases the map pivot
 * toward a target angle, builds a pivot with the world-to-map scale and passes it to every icon's
 * UpdatePosition. It also lowers the panel when the top menu offset level changes, and Show and
 * Hide play one tween forward or in reverse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uTools;

/// <summary>
/// Per-stage minimap data: sprites for the stage image slots, the world-to-map scale, and the z
/// angle used when the map does not follow a rotation pivot.
/// </summary>
[Serializable]
public class MinimapInfo
{
	public Sprite[] minimap;

	/// <summary>
	/// Scaled by half the map pivot's size in GetMiniMapRate to give map units per world unit.
	/// </summary>
	public Vector2 rate = new Vector2(0.011f, 0.011f);

	public float rot = 90f;
}

public class AcBattleMinimap : MonoBehaviour
{
	/// <summary>
	/// Passed by ref to every icon each frame; GetMiniMapRate fills only rate and rot, so offset
	/// stays zero.
	/// </summary>
	public struct pivot
	{
		public Vector2 offset;

		public Vector2 rate;

		public float rot;
	}

	[SerializeField]
	private GameObject m_prefabIconHero;

	[SerializeField]
	private GameObject m_prefabIconLand;

	[SerializeField]
	private GameObject m_prefabIconPlayer;

	[SerializeField]
	private GameObject m_prefabIconHeroBlue;

	[SerializeField]
	private GameObject m_prefabIconHeroRed;

	[SerializeField]
	private Image[] m_stageMapImages;

	[SerializeField]
	private RectTransform m_transMapPivot;

	[SerializeField]
	private Transform m_transLandRoot;

	[SerializeField]
	private Transform m_transHeroRoot;

	/// <summary>
	/// Fixed map angle used when minimap rotation is off; SetupStageIcon overwrites it with the
	/// stage value.
	/// </summary>
	[SerializeField]
	private float m_baseRotY;

	[SerializeField]
	private uTweener m_hideTweener;

	private List<AcBattleMinimapIcon> m_iconList = new List<AcBattleMinimapIcon>();

	private Transform m_transRotationPivot;

	private Transform m_transPositionPivot;

	/// <summary>
	/// Group of the viewing side; group 2 turns the fixed map angle by 180 degrees and is passed on
	/// to land icons.
	/// </summary>
	private int m_groupId;

	private bool m_isShow;

	[SerializeField]
	private Vector2 m_miniMapRate = Vector2.one;

	private RectTransform m_trans;

	/// <summary>
	/// Captured in Awake and used as the base y when the panel is shifted by the top menu offset.
	/// </summary>
	private Vector3 m_initialPos = Vector3.zero;

	/// <summary>
	/// Starts at 0, so no shift is applied until the offset level differs from 0.
	/// </summary>
	private int m_preTopUIOffset;

	public void Show(bool aIsShow = true)
	{
		m_isShow = aIsShow;
		// m_isShow is set before the tween starts, so IsShow reports the requested state at once,
		// not the end of the animation.
		m_hideTweener.RePlayCustom((!aIsShow) ? PlayDirection.Reverse : PlayDirection.Forward);
	}

	public void Hide()
	{
		Show(false);
	}

	public bool IsShow()
	{
		return m_isShow;
	}

	/// <summary>
	/// Each call creates a new land icon per land point without clearing m_iconList, so it is meant
	/// to run once per stage.
	/// </summary>
	public void SetupStageIcon(AcStageManager aStageManager, int aGroupId)
	{
		m_groupId = aGroupId;
		MinimapInfo minimapInfo = aStageManager.GetMinimapInfo();
		if (minimapInfo != null)
		{
			m_miniMapRate = minimapInfo.rate;
			m_baseRotY = minimapInfo.rot;
			if (minimapInfo.minimap != null && minimapInfo.minimap.Length > 0)
			{
				// Fills as many slots as there are sprites and hides the rest: 3 slots and 2
				// sprites show slots 0 and 1 and hide slot 2. A null or empty sprite array leaves
				// every slot as it was.
				int num = Mathf.Min(m_stageMapImages.Length, minimapInfo.minimap.Length);
				for (int i = 0; i < num; i++)
				{
					m_stageMapImages[i].sprite = minimapInfo.minimap[i];
					m_stageMapImages[i].gameObject.SetActive(true);
				}
				for (int j = num; j < m_stageMapImages.Length; j++)
				{
					m_stageMapImages[j].gameObject.SetActive(false);
				}
			}
		}
		// The land's index k is passed so the icon can pick its number sprite from that position.
		List<AcStageLand> landPointList = aStageManager.GetLandPointList();
		for (int k = 0; k < landPointList.Count; k++)
		{
			AcStageLand target = landPointList[k];
			AcBattleMinimapIconLand acBattleMinimapIconLand = CreateIconLand(m_transLandRoot);
			acBattleMinimapIconLand.SetInfoLand(target, k, aGroupId);
			m_iconList.Add(acBattleMinimapIconLand);
		}
	}

	public void SetupPlayerIcon(structure.Player aPlayer, AcBattleHeroControl aTarget)
	{
		AcBattleMinimapIconPlayer acBattleMinimapIconPlayer = CreateIconPlayer(m_transHeroRoot);
		acBattleMinimapIconPlayer.SetInfoPlayer(aPlayer, aTarget.Hero);
		m_iconList.Add(acBattleMinimapIconPlayer);
	}

	public void AddHeroIcon(structure.Player aPlayer, AcBattleHeroControl aTarget)
	{
		AcBattleMinimapIconHero acBattleMinimapIconHero = null;
		// In replay or spectate mode the prefab is chosen by the player's group, so both teams get
		// distinct icons.
		if (!AcBattleController.IsReplayOrSpectate())
		{
			acBattleMinimapIconHero = CreateIconHero(m_transHeroRoot);
		}
		else
		{
			acBattleMinimapIconHero = CreateIconHeroReplay(m_transHeroRoot, aPlayer.groupId);
		}
		acBattleMinimapIconHero.SetInfoHero(aPlayer, aTarget.Hero);
		m_iconList.Add(acBattleMinimapIconHero);
	}

	public void SetPivotTransform(Transform aPositionPivot, Transform aRotationPivot)
	{
		m_transPositionPivot = aPositionPivot;
		m_transRotationPivot = aRotationPivot;
	}

	/// <summary>
	/// Parents with worldPositionStays false and resets position, rotation and scale so the icon
	/// starts at the parent's origin. It returns null if the prefab has no component of type T.
	/// </summary>
	private T CreateIcon<T>(Transform aParent, GameObject aPrefab) where T : AcBattleMinimapIcon
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(aPrefab);
		RectTransform rectTransform = gameObject.transform as RectTransform;
		rectTransform.SetParent(aParent, false);
		rectTransform.anchoredPosition = Vector3.zero;
		rectTransform.localRotation = Quaternion.identity;
		rectTransform.localScale = Vector3.one;
		return gameObject.GetComponent<T>();
	}

	private AcBattleMinimapIconHero CreateIconHero(Transform aParent)
	{
		return CreateIcon<AcBattleMinimapIconHero>(aParent, m_prefabIconHero);
	}

	private AcBattleMinimapIconHero CreateIconHeroReplay(Transform aParent, int aGroupId)
	{
		// Group 1 uses the blue prefab and group 2 the red one; any other group falls back to the
		// default hero prefab.
		if (aGroupId == 1)
		{
			return CreateIcon<AcBattleMinimapIconHero>(aParent, m_prefabIconHeroBlue);
		}
		if (aGroupId == 2)
		{
			return CreateIcon<AcBattleMinimapIconHero>(aParent, m_prefabIconHeroRed);
		}
		return CreateIconHero(aParent);
	}

	private AcBattleMinimapIconPlayer CreateIconPlayer(Transform aParent)
	{
		return CreateIcon<AcBattleMinimapIconPlayer>(aParent, m_prefabIconPlayer);
	}

	private AcBattleMinimapIconLand CreateIconLand(Transform aParent)
	{
		return CreateIcon<AcBattleMinimapIconLand>(aParent, m_prefabIconLand);
	}

	public void RemoveIcon(AcBattleObject battleObject)
	{
		// Walks backwards so RemoveAt does not skip entries. Every icon whose Target is the object
		// is destroyed, not just the first.
		for (int num = m_iconList.Count - 1; num >= 0; num--)
		{
			if (m_iconList[num].Target == battleObject)
			{
				UnityEngine.Object.Destroy(m_iconList[num].gameObject);
				m_iconList.RemoveAt(num);
			}
		}
	}

	private void Awake()
	{
		m_trans = base.gameObject.GetComponent<RectTransform>();
		if (m_trans != null)
		{
			m_initialPos = m_trans.anchoredPosition;
		}
	}

	private void Update()
	{
		float deltaTime = AcGameTimer.System.deltaTime;
		// No icon moves until SetPivotTransform has supplied a position pivot.
		if (m_transPositionPivot != null)
		{
			UpdateIcon(deltaTime);
		}
	}

	private void UpdateIcon(float dt)
	{
		Vector3 localEulerAngles = m_transMapPivot.localEulerAngles;
		float num = m_baseRotY;
		// With rotation on, the map follows the rotation pivot's world yaw, so
		// m_transRotationPivot must also be set.
		if (AcConfigParam.IsMinimapRotate)
		{
			Vector3 eulerAngles = m_transRotationPivot.eulerAngles;
			num = eulerAngles.y;
		}
		else if (m_groupId == 2)
		{
			// The opposite side views the map turned around: 90 becomes 270, and 270 becomes 450,
			// which wraps to 90.
			num += 180f;
			if (num > 360f - Mathf.Epsilon)
			{
				num -= 360f;
			}
		}
		// Picks the equivalent target within 180 degrees of the current angle so the easing takes
		// the short way round. With current 350 and target 10, 10 - 350 = -340 < -180, so the
		// target becomes 370.
		if (num - localEulerAngles.z < -180f)
		{
			num += 360f;
		}
		else if (num - localEulerAngles.z > 180f)
		{
			num -= 360f;
		}
		// Moves z only part of the way toward the target each frame, using factor 8 and the frame
		// delta.
		localEulerAngles.z = AcGameUtility.CalcInterpolation(localEulerAngles.z, num, 8f, dt);
		m_transMapPivot.localEulerAngles = localEulerAngles;
		pivot aPivot;
		GetMiniMapRate(out aPivot);
		int count = m_iconList.Count;
		for (int num2 = count - 1; num2 >= 0; num2--)
		{
			AcBattleMinimapIcon acBattleMinimapIcon = m_iconList[num2];
			acBattleMinimapIcon.UpdatePosition(ref aPivot, dt);
		}
		// Runs only when master data is ready and the offset level has changed. It lowers the
		// panel from its initial y by the offset value and records the level so the shift happens
		// once per change.
		if (Singleton<AcMasterDataAll>.IsValid && Singleton<AcMasterDataAll>.Instance.IsReady() && m_preTopUIOffset != AcConfigParam.TopMenuOffsetLevel)
		{
			float num3 = AcConfigParam.TopMenuOffsetValue;
			Vector3 anchoredPosition = m_trans.anchoredPosition;
			anchoredPosition.y = m_initialPos.y - num3;
			m_trans.anchoredPosition = anchoredPosition;
			m_preTopUIOffset = AcConfigParam.TopMenuOffsetLevel;
		}
	}

	/// <summary>
	/// Rate is the configured rate times half the map size: 0.011 with a 400-unit-wide pivot gives
	/// 2.2 map units per world unit. rot is the base rotation, not the animated angle.
	/// </summary>
	private void GetMiniMapRate(out pivot aPivot)
	{
		aPivot = default(pivot);
		Vector2 rate = Vector2.zero;
		rate.x = m_miniMapRate.x * m_transMapPivot.sizeDelta.x * 0.5f;
		rate.y = m_miniMapRate.y * m_transMapPivot.sizeDelta.y * 0.5f;
		aPivot.rate = rate;
		aPivot.rot = m_baseRotY;
	}
}
