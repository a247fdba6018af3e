/*
 * Collects the stage's non-directional lights once the stage is ready and turns them on or off by
 * the point-light quality flag. Update polls each frame until AcBattleController reports the stage
 * ready, gathers the lights once, applies the flag and then goes idle.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ステージ読込後、Lightの設定を切り替える
/// </summary>
public class AcStagePointLightManager : Singleton<AcStagePointLightManager>,
AcConfigParam.IEventReceiver
{
	private enum EWaitStageLoadState
	{
		None = 0,
		Complete,
	}

	/// <summary>
	/// Once Complete, Update returns at once, so lights added to the stage later are never
	/// collected.
	/// </summary>
	private EWaitStageLoadState m_waitStageLoadState = EWaitStageLoadState.None;

	private List<Light> m_pointLightList = new List<Light>();

	#region mono
	protected override void OnDestroy()
	{
		m_pointLightList.Clear();

		base.OnDestroy();
	}

	private void Start()
	{
		// Start runs before the first Update, so this call acts on a still-empty light list.
		if (Singleton<AcConfigParam>.IsValid)
		{
			OnQualityLevelChanged(AcConfigParam.QualityLevel);
		}
	}

	private void Update()
	{
		if (m_waitStageLoadState == EWaitStageLoadState.Complete)
		{
			return;
		}

		if (!AcBattleController.IsReadyStage())
		{
			return;
		}

		Light[] arr = AcBattleController.StageManager.gameObject.GetComponentsInChildren<Light>();
		if (LcUtility.IsNullOrEmptyArray<Light>(arr))
		{
			m_waitStageLoadState = EWaitStageLoadState.Complete;
			return;
		}

		for (int i = 0; i < arr.Length; i++)
		{
			Light light = arr[i];
			// Directional lights are left alone; every other light type, including spot lights, is
			// controlled.
			if (light.type == LightType.Directional)
			{
				continue;
			}
			m_pointLightList.Add(light);
		}

		OnQualityLevelChanged(AcConfigParam.QualityLevel);

		m_waitStageLoadState = EWaitStageLoadState.Complete;
	}
	#endregion mono

	#region interface method IEventReceiver
	public void OnQualityLevelChanged(int aLevel)
	{
		// Without AcConfigParam nothing changes, so collected lights keep their current enabled
		// state.
		if (!Singleton<AcConfigParam>.IsValid)
		{
			return;
		}

		if (AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_POINT_LIGHT))
		{
			for (int i = 0; i < m_pointLightList.Count; i++)
			{
				m_pointLightList[i].enabled = true;
			}
		}
		else
		{
			for (int i = 0; i < m_pointLightList.Count; i++)
			{
				m_pointLightList[i].enabled = false;
			}
		}
	}
	#endregion interface method IEventReceiver
}
