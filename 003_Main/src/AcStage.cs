/*
 * Holds one battle stage's placed objects and serves them to the battle. These are respawn and
 * result points per group, capture lands and relay points looked up by id, the pre-battle camera
 * animation, live-area decorations, and lighting passed on to an optional AcStageLightSetting.
 * Awake builds the per-group point tables and subscribes to land sync packets. Start registers
 * lands and relays, turns the stage camera off once a battle controller exists, and applies the
 * current quality level; OnDestroy unsubscribes. The host's Update periodically sends all land
 * states, clients apply received states in OnMltSyncLand, and OnQualityLevelChanged switches
 * lights, particles and renderer probe usage, saving original probe settings for later restore.
 */
using System.Collections.Generic;

using UnityEngine;

using message;



public class AcStage : MonoBehaviour, AcConfigParam.IEventReceiver
{
	[SerializeField]
	public Transform[]		m_RespawnPoint1;
	[SerializeField]
	public Transform[]		m_RespawnPoint2;
	[SerializeField]
	public Transform[]		m_ResultPoint1;
	[SerializeField]
	public Transform[]		m_ResultPoint2;
	[SerializeField]
	public GameObject		m_LandPoints;
	[SerializeField]
	public GameObject		m_RelayPoints;
	[SerializeField]
	public Transform		m_OverheadPosition;

	[SerializeField]
	public Animation	m_StageCameraController;

	[SerializeField]
	public MinimapInfo	m_MinimapInfo;

	[SerializeField]
	public Light		m_stageLight;
	[SerializeField]
	public Transform[]	m_StageParticles;

	[SerializeField]
	public List<GameObject> m_DisableObjectInGame = new List<GameObject>();
	
	[SerializeField]
	public GameObject	m_LiveSettingRoot;
	[SerializeField]
	public GameObject	m_LiveSettingBlue;
	[SerializeField]
	public GameObject	m_LiveSettingRed;

	/// <summary>
	/// Indexed by group id minus one, so group 1 reads m_RespawnPoint1 and group 2 reads
	/// m_RespawnPoint2; Awake builds it.
	/// </summary>
	private Transform[][]		m_RespawnList;
	private Transform[][]		m_ResultList;

	/// <summary>
	/// Lands kept as a list for scans and as a dictionary by LandId; SetupLandPoints rebuilds both
	/// together.
	/// </summary>
	private List<AcStageLand>	m_LandList = new List<AcStageLand>();
	private Dictionary<int, AcStageLand>	m_LandDic = new Dictionary<int, AcStageLand>();
	private List<AcStageRelayPoint>	m_RelayList = new List<AcStageRelayPoint>();
	/// <summary>
	/// Filled once in Start; Dictionary.Add throws on a duplicate relay id.
	/// </summary>
	private Dictionary<int, AcStageRelayPoint>	m_RelayDic = new Dictionary<int, AcStageRelayPoint>();

	private float				m_syncTimer;
	/// <summary>
	/// Seconds between land broadcasts once the countdown or game is running, and before that.
	/// </summary>
	private float				SEND_LAND_INTERVAL = 0.5f;
	private float				SEND_LAND_INTERVAL_BEFORE_START = 5f;
	private AcStageLightSetting	m_stageLightSetting = null;

	[SerializeField]
	public float				m_minAreaUpSpeed = 0.1f;		// エリア取得スピード - 最小 - ステージ[セットアイランド]用
	[SerializeField]
	public float				m_maxAreaUpSpeed = 1.0f;		// エリア取得スピード - 最大 - ステージ[セットアイランド]用
	[SerializeField]
	public float				m_minAreaDownSpeed = 1.0f;		// エリア取得スピード - 最小 - ステージ[セットアイランド]用
	[SerializeField]
	public float				m_maxAreaDownSpeed = 1.0f;		// エリア取得スピード - 最大 - ステージ[セットアイランド]用
	[SerializeField]
	public float				m_fastCaptureRate = 1.5f;		// エリア効果上昇率
	[SerializeField]
	public float				m_groundGridSize = 3.0f;		// グラウンドグリッド最小検索単位

	/// <summary>
	/// Only StopSyncLand changes this, and no method here sets it back.
	/// </summary>
	private bool m_bSync = true;


	/// <summary>
	/// Probe usage a renderer had before low quality turned it off.
	/// </summary>
	private class StageQualitySettingProbeParam
	{
		public UnityEngine.Rendering.ReflectionProbeUsage	reflectionProbeUsage = default(UnityEngine.Rendering.ReflectionProbeUsage);
		public UnityEngine.Rendering.LightProbeUsage		lightProbeUsage      = default(UnityEngine.Rendering.LightProbeUsage);
	}
	/// <summary>
	/// Filled on the first low-quality pass and read when quality goes back up.
	/// </summary>
	Dictionary<MeshRenderer, StageQualitySettingProbeParam>	m_StageQualitySettingProbeParams = new Dictionary<MeshRenderer, StageQualitySettingProbeParam>();


	/// <summary>
	/// Both ids are 1-based: (2, 1) returns m_RespawnPoint2[0], while group 0, group 3 or an
	/// out-of-range point returns null. Requires Awake to have built the tables.
	/// </summary>
	public Transform GetRespawnPoint(int aGroupId, int aPointId)
	{
		if (aGroupId < 1 || aGroupId - 1 >= m_RespawnList.Length) return null;
		Transform[]	list = m_RespawnList[aGroupId - 1];
		if (aPointId < 1 || aPointId - 1 >= list.Length) return null;
		return list[aPointId - 1];
	}

	public List<AcStageLand> GetLandPointList()
	{
		return m_LandList;
	}

	public AcStageLand GetLandPoint(int aLandId)
	{
		AcStageLand	res = null;
		m_LandDic.TryGetValue(aLandId, out res);
		return res;
	}

	public List<AcStageRelayPoint> GetRelayPointList()
	{
		return m_RelayList;
	}

	public AcStageRelayPoint GetRelayPoint(int aRelayId)
	{
		AcStageRelayPoint	res = null;
		m_RelayDic.TryGetValue(aRelayId, out res);
		return res;
	}

	/// <summary>
	/// Returns true only when every land is held by aGroupId, and also when the stage has no lands.
	/// </summary>
	public bool IsAllLandDestroyed(int aGroupId)
	{
		int	n = m_LandList.Count;
		for (int i = 0; i < n; ++i)
		{
			if (m_LandList[i].GroupId != aGroupId) return false;
		}
		return true;
	}

	public int GetCapturedLandNum(int aGroupId)
	{
		int	num = 0;
		for (int i = 0; i < m_LandList.Count; ++i)
		{
			if (m_LandList[i].GroupId == aGroupId) ++num;
		}
		return num;
	}

	public Transform GetResultPoint(int aGroupId, int aPointId)
	{
		if (aGroupId < 1 || aGroupId - 1 >= m_ResultList.Length) return null;
		Transform[]		list = m_ResultList[aGroupId - 1];
		if (aPointId < 1 || aPointId - 1 >= list.Length) return null;
		return list[aPointId - 1];
	}

	/// <summary>
	/// Returns the serialized array itself, so changes by callers reach the stage.
	/// </summary>
	public Transform[] GetResultPositionList(int aGroupId)
	{
		if (aGroupId < 1 || aGroupId - 1 >= m_ResultList.Length)
		{
			return null;
		}
		
		return m_ResultList[aGroupId - 1];
	}

	private void Awake()
	{
		// Awake runs before Start and any getter use, so the group tables exist before points are
		// looked up.
		m_RespawnList = new Transform[][] { m_RespawnPoint1, m_RespawnPoint2 };
		m_ResultList = new Transform[][] { m_ResultPoint1, m_ResultPoint2 };

		// With no camera controller assigned, the first child camera is switched off instead.
		if (m_StageCameraController == null)
		{
			Camera camera = GetComponentInChildren<Camera>();

			if (camera != null)
			{
				Transform cameraTransform = camera.transform;
				
				if (cameraTransform.parent != null && cameraTransform.parent.gameObject.GetComponent<Animation>() != null)
				{
					// 親にアニメーションが付いていれば親を非表示にして配下のカメラを非表示
					cameraTransform.parent.gameObject.SetActive(false);
				}
				else
				{
					camera.gameObject.SetActive(false);
				}
			}
		}

		m_stageLightSetting = GetComponent<AcStageLightSetting>();

		// The callback is static, so OnDestroy must remove it to stop packets reaching a destroyed
		// stage.
		AcNetworkController.MltSyncLandCallback += OnMltSyncLand;
	}

	/**
	 * @brief 念のため稼働中のみカメラをOFFにする
	 */
	private void OnEnable()
	{
		if (Singleton<AcBattleController>.IsValid == true)
		{
			StopCamera();
		}
	}

	private void Start()
	{
		// 念のため稼働中のみカメラをOFFにする
		if (Singleton<AcBattleController>.IsValid == true)
		{
			StopCamera();
		}

		if (m_LandPoints != null)
		{
			// Lands are registered without starting their effects; EnableAllLand starts them
			// later.
			SetupLandPoints(m_LandPoints, false);
		}

		if (m_RelayPoints != null)
		{
			AcStageRelayPoint[]	relayPoint = m_RelayPoints.GetComponentsInChildren<AcStageRelayPoint>();
			int	relayPoint_length = relayPoint.Length;
			for (int i = 0; i < relayPoint_length; i++)
			{
				AcStageRelayPoint relay = relayPoint[i];
				// Dictionary.Add throws if two relay points share an Id.
				m_RelayDic.Add(relay.Id, relay);
				m_RelayList.Add(relay);
			}
		}

		if (Singleton<AcConfigParam>.IsValid == true)
		{
			// Applied once here; later changes come through OnQualityLevelChanged as the config
			// event receiver.
			OnQualityLevelChanged(AcConfigParam.QualityLevel);
		}
	}

	private void OnDestroy()
	{
		AcNetworkController.MltSyncLandCallback -= OnMltSyncLand;
		m_StageQualitySettingProbeParams.Clear();
	}

	public bool IsValidCamera()
	{
		return m_StageCameraController != null;
	}
	
	public void PlayCamera(int aGroupId)
	{
		if (m_StageCameraController == null)
		{
			return;
		}

		m_StageCameraController.gameObject.SetActive(true);
		
		for (int i = 0; i < m_DisableObjectInGame.Count; i++)
		{
			GameObject	gameObject = m_DisableObjectInGame[i];
			
			if (gameObject != null)
			{
				gameObject.SetActive(true);
			}
		}
		
		// A group id above the clip count rewinds and plays the default clip. Otherwise the
		// aGroupId-th state in enumeration order is played: with 3 clips and aGroupId 2, the first
		// state is skipped and the second plays, and aGroupId 0 or 1 plays the first.
		if (m_StageCameraController.GetClipCount() < aGroupId)
		{
			m_StageCameraController.Rewind();
			m_StageCameraController.Play(PlayMode.StopAll);
		}
		else
		{
			int	i = 0;
			foreach (AnimationState state in m_StageCameraController)
			{
				if (++i < aGroupId)
				{
					continue;
				}
				
				m_StageCameraController.Play(state.name, PlayMode.StopAll);
				break;
			}
		}
	}

	public void StopCamera()
	{
		if (m_StageCameraController == null)
		{
			return;
		}

		for (int i = 0; i < m_DisableObjectInGame.Count; i++)
		{
			GameObject	gameObject = m_DisableObjectInGame[i];
			
			if (gameObject != null)
			{
				gameObject.SetActive(false);
			}
		}
		
		m_StageCameraController.Stop();
		m_StageCameraController.gameObject.SetActive(false);
	}

	/// <summary>
	/// Counts lands held by groups 1 and 2, ignoring any other GroupId. A tie returns 0; 3 lands
	/// against 2 returns 1. After the tie check, the &gt;= behaves as &gt;.
	/// </summary>
	public int CalcWinnerGroup()
	{
		int[]	count = new int[2];
		for (int i = 0; i < m_LandList.Count; ++i)
		{
			AcStageLand	land = m_LandList[i];
			switch (land.GroupId)
			{
				case 1:		++count[0]; break;
				case 2:		++count[1]; break;
			}
		}
		if (count[0] == count[1]) return 0;
		return count[1] >= count[0] ? 2 : 1;
	}

	public void GetEnteredBattleObjectArea(AcBattleObject aObj, List<AcStageLand> buffer)
	{
		// The buffer belongs to the caller and is cleared first, so it can be reused across calls.
		buffer.Clear();
		int	length = m_LandList.Count;
		for (int i = 0; i < length; ++i)
		{
			AcStageLand	land = m_LandList[i];
			if (land.IsIn(aObj))
			{
				buffer.Add(land);
			}
		}
	}

	/// <summary>
	/// ポジションから一番近いポイントの取得
	/// </summary>
	public AcStageLand GetNearestLand(ref Vector3 aPos, int aGroupId)
	{
		int				n = m_LandList.Count;
		AcStageLand		conquer = null;
		float			len = float.MaxValue;
		for (int i = 0; i < n; ++i)
		{
			AcStageLand	land = m_LandList[i];
			// aGroupId 0 accepts every land. Squared distance keeps the same ordering as distance,
			// and the strict < keeps the earlier land on a tie; no match returns null.
			if (aGroupId != 0 && land.GroupId != aGroupId) continue;
			float		d = Vector3.SqrMagnitude(land.trans.position - aPos);
			if (d < len)
			{
				conquer = land;
				len = d;
			}
		}
		return conquer;
	}

	/// <summary>
	/// ポジションから一番近いポイントの取得
	/// </summary>
	public AcStageLand GetNearestDangerLand(ref Vector3 aPos, int aGroupId)
	{
		int				n = m_LandList.Count;
		AcStageLand		conquer = null;
		float			len = float.MaxValue;
		for (int i = 0; i < n; ++i)
		{
			AcStageLand	land = m_LandList[i];
			
			// 敵側で占拠のフラグが立っていない場合は飛ばす
			if ((aGroupId != 0) && (land.GroupId != aGroupId) && (!land.IsCapturingArea))
			{
				continue;
			}

			float		d = Vector3.SqrMagnitude(land.trans.position - aPos);
			if (d < len)
			{
				conquer = land;
				len = d;
			}
		}
		return conquer;
	}

	public Transform GetOverheadCameraPosition()
	{
		return m_OverheadPosition;
	}

	public float GetGroundGridSize()
	{
		return m_groundGridSize;
	}

	public MinimapInfo GetMinimapInfo()
	{
		return m_MinimapInfo;
	}

	public void AdatpFogDensity()
	{
		// Every lighting method below does nothing, or returns null, when the stage has no
		// AcStageLightSetting component.
		if (m_stageLightSetting == null)
		{
			return;
		}

		m_stageLightSetting.AdatpFogDensity();
	}

	public void AdatpFogDensityStart()
	{
		if (m_stageLightSetting == null)
		{
			return;
		}

		m_stageLightSetting.AdatpFogDensityStart();
	}

	public void AdaptDirectionalLightRotationDefault()
	{
		if (m_stageLightSetting == null)
		{
			return;
		}

		m_stageLightSetting.AdaptDirectionalLightRotationDefault();
	}

	public void AdaptDirectionalLightRotationWinBlue(Quaternion? winLightRotation = null)
	{
		if (m_stageLightSetting == null)
		{
			return;
		}

		m_stageLightSetting.AdaptDirectionalLightRotationWinBlue(winLightRotation);
	}

	public void AdaptDirectionalLightRotationWinRed(Quaternion? winLightRotation = null)
	{
		if (m_stageLightSetting == null)
		{
			return;
		}

		m_stageLightSetting.AdaptDirectionalLightRotationWinRed(winLightRotation);
	}
	
	public void AdaptDirectionalLightIntensityHeroSpecial()
	{
		if (m_stageLightSetting == null)
		{
			return;
		}

		m_stageLightSetting.AdaptDirectionalLightIntensityHeroSpecial();
	}

	public void RevertDirectionalLightDefault()
	{
		if (m_stageLightSetting == null)
		{
			return;
		}

		m_stageLightSetting.RevertToDefault();
	}

	public Light GetDireactionalLight()
	{
		if (m_stageLightSetting == null)
		{
			return null;
		}

		return m_stageLightSetting.GetDirectionalLight();
	}

	public void DisableAllLand()
	{
		// Requires m_LandPoints to be assigned.
		m_LandPoints.SetActive(false);
	}

	public void EnableAllLand()
	{
		m_LandPoints.SetActive(true);

		// Land effects are started here for the current root, which is how the lands registered in
		// Start get them.
		AcStageLand[]	stageLands = m_LandPoints.GetComponentsInChildren<AcStageLand>();
		
		Singleton<AcStageLandFxManager>.Instance.InitLandFx(stageLands);
	}

	/// <summary>
	/// A null root changes nothing. The new root takes the old root's active state and the old root
	/// is switched off; calling this with the current root, as Start does, switches it off and back
	/// to its prior state.
	/// </summary>
	public void SetupLandPoints(GameObject aLandRoot, bool aIsInitFx = true)
	{
		if (aLandRoot != null)
		{
			bool	active = true;

			if (m_LandPoints != null)
			{
				active = m_LandPoints.activeSelf;
				m_LandPoints.SetActive(false);
			}

			m_LandPoints = aLandRoot;

			m_LandPoints.SetActive(active);

			AcStageLand[]	lands = aLandRoot.GetComponentsInChildren<AcStageLand>();
			int				length = lands.Length;

			// List and dictionary are cleared and rebuilt together; Dictionary.Add throws on a
			// duplicate LandId.
			m_LandDic.Clear();
			m_LandList.Clear();

			for (int i = 0; i < length; i++)
			{
				AcStageLand land = lands[i];
				
				m_LandDic.Add(land.LandId, land);
				// Every land gets the stage-wide capture speed tuning.
				land.MinAreaUpSpeed		= m_minAreaUpSpeed;
				land.MaxAreaUpSpeed		= m_maxAreaUpSpeed;
				land.MinAreaDownSpeed	= m_minAreaDownSpeed;
				land.MaxAreaDownSpeed	= m_maxAreaDownSpeed;
				land.FastCaptureRate	= m_fastCaptureRate;
				m_LandList.Add(land);
			}

			// Effects start only when the root is active and the caller asked for them.
			if (active)
			{
				if (aIsInitFx == true)
				{
					// ランド上のエフェクト管理
					Singleton<AcStageLandFxManager>.Instance.InitLandFx(lands);
				}
			}
		}
	}

	public void DisableLiveArea()
	{
		if (m_LiveSettingRoot != null)
		{
			m_LiveSettingRoot.SetActive(false);
		}
	}

	public void EnableLiveArea()
	{
		if (m_LiveSettingRoot != null)
		{
			m_LiveSettingRoot.SetActive(true);
		}
	}

	public void SetEnableLiveArea(bool aIsEnable)
	{
		if (aIsEnable)
		{
			EnableLiveArea();
		}
		else
		{
			DisableLiveArea();
		}
	}

	/// <summary>
	/// The blue and red settings are switched as a pair, so only one of them is active afterwards.
	/// </summary>
	public void EnableLiveAreaBlue()
	{
		if (m_LiveSettingBlue != null)
		{
			m_LiveSettingBlue.SetActive(true);
		}
		if (m_LiveSettingRed != null)
		{
			m_LiveSettingRed.SetActive(false);
		}
	}

	public void EnableLiveAreaRed()
	{
		if (m_LiveSettingBlue != null)
		{
			m_LiveSettingBlue.SetActive(false);
		}
		if (m_LiveSettingRed != null)
		{
			m_LiveSettingRed.SetActive(true);
		}
	}

	public void StopSyncLand()
	{
		m_bSync = false;
	}

	private void Update()
	{
		// Only the host sends land state; clients receive it in OnMltSyncLand.
		if (AcBattleController.IsHost() == false) return;

		if (m_bSync == false) return;

		m_syncTimer += AcGameTimer.System.deltaTime;

		float sendInterval = SEND_LAND_INTERVAL;

		// スタートしてない場合
		if (!AcBattleController.IsGameStarted && !AcBattleController.IsCountdown)
		{
			// Before the countdown or game starts, state is sent every 5 s instead of every 0.5 s.
			sendInterval = SEND_LAND_INTERVAL_BEFORE_START;
		}

		// Epsilon absorbs float rounding. With 0.2 s frames the timer reads 0.2, 0.4, then 0.6,
		// which sends and resets to 0, dropping the extra 0.1 s.
		if (m_syncTimer >= sendInterval - Mathf.Epsilon)
		{
			AcNetworkController.SendSyncLand(m_LandList);
			m_syncTimer = 0f;
		}
	}

	private void OnMltSyncLand(int aClientId, MltSyncLand aPacket)
	{
		if (AcBattleController.IsClient())
		{
			for (int i = 0; i < aPacket.land.Count; i++)
			{
				AcStageLand	l = null;
				// Entries whose landId is not on this stage are skipped.
				if (m_LandDic.TryGetValue(aPacket.land[i].landId, out l))
				{
					l.SyncCapture(aPacket.land[i]);
				}
			}
		}
	}

	public void OnQualityLevelChanged(int aLevel)
	{
		// ライトを有効にするか設定
		if (m_stageLight != null)
		{
			// Each object's active state is recomputed from the config on every call.
			m_stageLight.gameObject.SetActive(AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_POINT_LIGHT));
		}

		// パーティクルを有効にするか設定
		if (m_StageParticles != null)
		{
			for (int i = 0; i < m_StageParticles.Length; i++)
			{
				Transform	stageParitcle = m_StageParticles[i];

				// Nullチェック
				if (stageParitcle != null)
				{
					stageParitcle.gameObject.SetActive(AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_MAP_PARTICLE));
				}
			}
		}

		// クオリティ低い時はReflection Probes無効,Light Probes無効
		if (AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_MAP_SHADER_HIGH))
		{
			// If no low-quality pass has run, nothing was saved, so the renderer scan is skipped.
			if (m_StageQualitySettingProbeParams.Count > 0)
			{
				MeshRenderer[]	meshRenderers = this.GetComponentsInChildren<MeshRenderer>(includeInactive: true);
				
				for (int i = 0; i < meshRenderers.Length; i++)
				{
					MeshRenderer							meshRenderer = meshRenderers[i];
					// A null result means the renderer was never saved, and such renderers are
					// left as they are.
					StageQualitySettingProbeParam	param = HashMap.Get<MeshRenderer, StageQualitySettingProbeParam>(m_StageQualitySettingProbeParams, meshRenderer);
					
					if (param != null)
					{
						meshRenderer.reflectionProbeUsage	= param.reflectionProbeUsage;
						meshRenderer.lightProbeUsage		= param.lightProbeUsage;
					}
				}
			}
		}
		else
		{
			// Inactive children are included so hidden renderers change too.
			MeshRenderer[]	meshRenderers = this.GetComponentsInChildren<MeshRenderer>(includeInactive: true);
			
			for (int i = 0; i < meshRenderers.Length; i++)
			{
				MeshRenderer	meshRenderer = meshRenderers[i];

				// Only the first low-quality pass saves a renderer's settings; the dictionary is
				// never cleared here, so later passes keep the original values rather than the
				// switched-off ones.
				if (m_StageQualitySettingProbeParams.ContainsKey(meshRenderer) == false)
				{
					StageQualitySettingProbeParam	param = new StageQualitySettingProbeParam
					{
						reflectionProbeUsage = meshRenderer.reflectionProbeUsage,
						lightProbeUsage      = meshRenderer.lightProbeUsage,
					};

					m_StageQualitySettingProbeParams.Add(meshRenderer, param);
				}

				meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
				meshRenderer.lightProbeUsage      = UnityEngine.Rendering.LightProbeUsage.Off;
			}
		}
	}
}
