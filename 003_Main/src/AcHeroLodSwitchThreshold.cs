/*
 * Switches a LODSwitcher's screen-size thresholds between two sets, following the config's hero
 * high-polygon quality flag. The high set is the array the switcher holds at awake, and the low
 * set is serialized. Start applies the current quality once if the config singleton exists, and
 * OnQualityLevelChanged reapplies it on later config events. The applied level is cached, so a
 * call that changes nothing writes nothing.
 */
using System;
using UnityEngine;

/// <summary>
/// コンフィグレーションの設定に伴い、ヒーロー操作で使用する MeshLOD モデルの
/// LODを切り替える閾値を動的に変更する。
/// </summary>
public class AcHeroLodSwitchThreshold : LcMonoBehaviour, AcConfigParam.IEventReceiver {

	[SerializeField]
	private LODSwitcher m_lodSwitcher = null;

	/// <summary>
	/// 閾値リスト（ Low スペック）
	/// </summary>
	[SerializeField]
	private float[] m_thresholdListLow = null;

	enum EQualityLevel {
		High,
		Low,
	}

	/// <summary>
	/// Defaults to High, the first enum value, which matches the thresholds the switcher already
	/// holds. So the first High request is skipped, and only a move to Low writes new thresholds.
	/// </summary>
	EQualityLevel m_currentQualityLevel;

	/// <summary>
	/// 閾値リスト（ High スペック）
	/// </summary>
	float[] m_thresholdListHigh = null;

	/// <summary>
	/// <para>パラメータコピー</para>
	/// </summary>
	/// <param name="aDst">コピー先クラス</param>
	public void CopyParam(AcHeroLodSwitchThreshold aDst)
	{
		if (aDst == null) {
			return;
		}
		// The destination's switcher is looked up in its own children, not copied from this one.
		// The low list is copied element by element, and a null or empty source list leaves the
		// destination's list as it was.
		aDst.m_lodSwitcher = aDst.GetComponentInChildren<LODSwitcher>();
		if (LcUtility.IsNullOrEmptyArray (this.m_thresholdListLow) == false) {
			aDst.m_thresholdListLow = new float[this.m_thresholdListLow.Length];
			this.m_thresholdListLow.CopyTo (aDst.m_thresholdListLow, 0);
		}
	}

	protected override void _onAwake ()
	{
		base._onAwake ();

		if( null != m_lodSwitcher ) {
			// Captures the thresholds present at awake as the high set. This must run before any
			// switch to Low replaces them.
			m_thresholdListHigh = m_lodSwitcher.lodScreenSizes;
		}
	}

	void Start()
	{
		if (Singleton<AcConfigParam>.IsValid) {
			OnQualityLevelChanged (AcConfigParam.QualityLevel);
		}
	}

	public void OnQualityLevelChanged( int aLevel )
	{
		if (null == m_lodSwitcher) {
			return;
		}
		
		// The set is chosen from the config's quality flag; the passed level is not examined here.
		if( AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_HERO_HIGH_POLYGON)) {
			if (m_currentQualityLevel == EQualityLevel.High) {
				return;
			}
			_setLodScreenSizes( m_thresholdListHigh );

			m_currentQualityLevel = EQualityLevel.High;
		} else {
			if (m_currentQualityLevel == EQualityLevel.Low) {
				return;
			}
			_setLodScreenSizes( m_thresholdListLow );

			m_currentQualityLevel = EQualityLevel.Low;
		}
	}

	private void _setLodScreenSizes( float[] aThresholdList )
	{
		if (null == m_lodSwitcher) {
			return;
		}

		m_lodSwitcher.lodScreenSizes = aThresholdList;
	}
}
