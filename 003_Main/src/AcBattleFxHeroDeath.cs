/*
 * Keeps two pools of pre-made physics cubes, one per team material, and bursts a batch of them out
 * of a hero's body when it dies. Awake builds both pools, inactive, and parented under the
 * singleton's transform. Each emit takes the next batch from the matching pool in ring order, so
 * the oldest cubes are reused first. It places each cube at random around the hero and pushes it
 * with a random force turned to face the attacker. EndBattle destroys both pools, and later emits
 * then find an empty list and do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AcBattleFxHeroDeath : Singleton<AcBattleFxHeroDeath> {
	[SerializeField] GameObject m_goCube;
	[SerializeField] Material m_matRed;
	[SerializeField] Material m_matBlue;
	[SerializeField] float m_cubeScale = 0.2f;
	[SerializeField] float m_durationVisibleMin = 4.0f;
	[SerializeField] float m_durationVisibleMax = 4.5f;
	[SerializeField] public float m_addForceMinX = -200.0f;
	[SerializeField] public float m_addForceMaxX = 200.0f;
	[SerializeField] public float m_addForceMinY;
	[SerializeField] public float m_addForceMaxY = 500.0f;
	[SerializeField] public float m_addForceMaxZ;
	[SerializeField] public float m_addForceMinZ = -200.0f;
	[SerializeField] public int m_maxCountPerHero = 40;
	[SerializeField] public float m_countRatioQualityLv1 = 0.1f;
	[SerializeField] public float m_countRatioQualityLv2 = 0.5f;
	[SerializeField] public float m_countRatioQualityLv3 = 1.0f;
	[SerializeField] public float m_countRatioQualityLv4 = 1.0f;
	[SerializeField] public float m_countRatioQualityLv5 = 1.0f;
	[SerializeField] public float m_emitPosAreaMinX = -0.5f;
	[SerializeField] public float m_emitPosAreaMaxX = 0.5f;
	[SerializeField] public float m_emitPosAreaMinY = 1.0f;
	[SerializeField] public float m_emitPosAreaMaxY = 3.0f;
	[SerializeField] public float m_emitPosAreaMinZ = -0.5f;
	[SerializeField] public float m_emitPosAreaMaxZ = 0.5f;

	/// <summary>
	/// With the default 40 cubes per hero, each pool holds (int)(40 * 1.5) = 60 cubes.
	/// </summary>
	private static float CACHE_RATIO = 1.5f;
	/// <summary>
	/// Each index points at the next cube to hand out from its pool and carries over between emits.
	/// </summary>
	private List<AcCubeInfo> m_listRed;
	private int m_indexRed;
	private List<AcCubeInfo> m_listBlue;
	private int m_indexBlue;
	/// <summary>
	/// This list is shared scratch space: it is cleared and refilled on each pick, and _emit reads
	/// it directly.
	/// </summary>
	private List<AcCubeInfo> m_useCubeList;

	class AcCubeInfo {
		public GameObject Go;
		public AcBattleFxHeroDeathVoxelCube DisableTimer;
		public Rigidbody Rigid;
	};

	/// <summary>
	/// Does nothing when no singleton instance is valid, so callers need not check for one.
	/// </summary>
	public static void Emit(AcBattlePlayer aBattlePlayer, Vector3 aAttackerPosition)
	{
		if(Singleton<AcBattleFxHeroDeath>.IsValid == false)
		{
			return;
		}
		Singleton<AcBattleFxHeroDeath>.Instance._emit(aBattlePlayer, aAttackerPosition);
	}
	
	/// <summary>
	/// Only the pools are cleared and the indexes are not reset; _pickupCubeInfo returns early on
	/// an empty pool, so it never indexes an emptied list.
	/// </summary>
	public static void EndBattle()
	{
		if(Singleton<AcBattleFxHeroDeath>.IsValid == false)
		{
			return;
		}
		Singleton<AcBattleFxHeroDeath>.Instance._destroyList(Singleton<AcBattleFxHeroDeath>.Instance.m_listBlue);
		Singleton<AcBattleFxHeroDeath>.Instance._destroyList(Singleton<AcBattleFxHeroDeath>.Instance.m_listRed);
	}
	
	private void _destroyList(List<AcCubeInfo> aList)
	{
		if(LcUtility.IsNullOrEmptyList<AcCubeInfo>(aList))
		{
			return;
		}
		for(int i=0; i<aList.Count; i++)
		{
			LcUtility.DestroyGameObject(aList[i].Go, 0f);
		}
		aList.Clear();
	}

	protected override void Awake()
	{
		base.Awake();
		this._init(ref m_listRed, m_matRed);
		m_indexRed = 0;
		this._init(ref m_listBlue, m_matBlue);
		m_indexBlue = 0;
		m_useCubeList = new List<AcCubeInfo>();
	}

	/// <summary>
	/// The list is passed by ref because this method assigns a new list to the caller's field.
	/// </summary>
	private void _init(ref List<AcCubeInfo> aList, Material aMat)
	{
		aList = new List<AcCubeInfo>();
		int createCount = (int)(m_maxCountPerHero * CACHE_RATIO);
		for(int i=0; i<createCount; i++)
		{
			GameObject go = Instantiate(m_goCube) as GameObject;
			var mr = go.GetComponent<Renderer>();
			mr.material = aMat;
			var info = new AcCubeInfo();
			info.Go = go;
			var disableTimer = go.GetComponent<AcBattleFxHeroDeathVoxelCube>();
			info.DisableTimer = disableTimer;
			var rigid = go.GetComponent<Rigidbody>();
			info.Rigid = rigid;
			aList.Add(info);
			
			go.transform.SetParent(Singleton<AcBattleFxHeroDeath>.TransformLink);
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one*m_cubeScale;
			go.transform.localRotation = Quaternion.identity;
			info.DisableTimer.SetupScale();
			LcUtility.SetIsGameObjectActive(go, false);
			
		}
	}

	/// <summary>
	/// Any group id other than Blue draws from the red pool.
	/// </summary>
	private void _emit(AcBattlePlayer aBattlePlayer, Vector3 aAttackerPosition)
	{
		if(aBattlePlayer == null) return;
		if(aBattlePlayer.HeroLink == null) return;
		this._pickupCubeInfo((EGroupId)aBattlePlayer.GroupId);
		var heroPos = aBattlePlayer.HeroLink.trans.position;
		var attackerDir = aAttackerPosition - heroPos;
		// Drops the height difference so that only the yaw toward the attacker is used. If the
		// attacker stands on the hero, the vector normalizes to zero and the angle is 0.
		attackerDir.y = 0.0f;
		attackerDir.Normalize();
		// Atan2(x, z) measures yaw from +Z toward +X, as Euler Y does, so local +Z maps onto the
		// direction of the attacker.
		float heroToAttackerDeg = Mathf.Atan2(attackerDir.x, attackerDir.z)*Mathf.Rad2Deg;
		for(int i=0; i<m_useCubeList.Count; i++)
		{
			var spawnPos = heroPos;
			spawnPos.x += Random.Range(m_emitPosAreaMinX, m_emitPosAreaMaxX);
			spawnPos.y += Random.Range(m_emitPosAreaMinY, m_emitPosAreaMaxY);
			spawnPos.z += Random.Range(m_emitPosAreaMinZ, m_emitPosAreaMaxZ);
			var cube = m_useCubeList[i];
			cube.Go.transform.position = spawnPos;
			cube.Rigid.useGravity = true;
			Vector3 forceDir = new Vector3
			(
				Random.Range(m_addForceMinX, m_addForceMaxX),
				Random.Range(m_addForceMinY, m_addForceMaxY),
				Random.Range(m_addForceMinZ, m_addForceMaxZ)
			);
			float visibleLifeTime = Random.Range(m_durationVisibleMin, m_durationVisibleMax);
			cube.DisableTimer.StartUpdate(visibleLifeTime);
			// With the default Z range of -200 to 0, the rotated force mostly pushes cubes away
			// from the attacker. The force is applied at the attacker's position, not at the cube.
			cube.Rigid.AddForceAtPosition(Quaternion.Euler(0,heroToAttackerDeg,0)*forceDir, aAttackerPosition);
		}
	}

	/// <summary>
	/// For example, at quality 2 it takes (int)(40 * 0.5) = 20 cubes. The index is bounded to
	/// 0..Count-1 by LimitLoopIndex.
	/// </summary>
	private List<AcCubeInfo> _pickupCubeInfo(EGroupId aGroupId)
	{
		m_useCubeList.Clear();
		var count = (int)(m_maxCountPerHero*this._getVoxecCountRatioByQualityLevel());
		var list = (aGroupId == EGroupId.Blue)? m_listBlue : m_listRed;
		if(list.Count <= 0) return m_useCubeList;
		int index = (aGroupId == EGroupId.Blue)? m_indexBlue : m_indexRed;
		for(int i=0; i<count; i++)
		{
			m_useCubeList.Add(list[index]);
			index = LcUtility.LimitLoopIndex(0, list.Count-1, index+1);
		}
		if(aGroupId == EGroupId.Blue) m_indexBlue = index;
		else m_indexRed = index;
		return m_useCubeList;
	}

	/// <summary>
	/// Any level outside 1 to 5 falls back to the level 1 ratio.
	/// </summary>
	private float _getVoxecCountRatioByQualityLevel()
	{
		switch(AcConfigParam.QualityLevel)
		{
			case 1: return m_countRatioQualityLv1;
			case 2: return m_countRatioQualityLv2;
			case 3: return m_countRatioQualityLv3;
			case 4: return m_countRatioQualityLv4;
			case 5: return m_countRatioQualityLv5;
		}
		return m_countRatioQualityLv1;
	}
}
