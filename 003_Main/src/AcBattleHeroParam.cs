/*
 * Holds per-hero values editable in the Unity inspector: face ids, a result cut-scene time, GUI
 * name offsets and light rotations.
 */
using UnityEngine;

public class AcBattleHeroParam : MonoBehaviour
{
	public float m_battleResultCutSceneTime;

	public bool m_isWinLightOverride;

	public int m_defaultFaceId = 1;

	public int m_battleDefaultFaceId = 1;

	public Vector3 m_guiNamePosOffset = new Vector3(0f, 1.8f, 0f);

	public Vector3 m_guiNameBottomPosOffset = new Vector3(0f, -0.25f, 0f);

	public Vector3 m_specialLightRot = new Vector3(10f, 180f, 0f);

	public Vector3 m_winLightRot = Vector3.zero;
}
