/*
 * Loads a package of competition effect prefabs once, then instantiates them by name under fixed
 * scene anchors (center, blue and red key, snowstorm, text slots) as the public Play and Stop
 * methods ask. A prefab holding a looping ParticleSystem keeps one reusable instance per name,
 * which is hidden and later restarted. Non-looping prefabs get a fresh instance on every play,
 * which is tracked in a list and destroyed when hidden or on Clear. Nothing appears until
 * InitAndPreLoadEffect has completed and SetEnable(true) has been called, because _showEffect
 * returns null while disabled and finds no prefab before loading. While a snowstorm plays,
 * LateUpdate keeps the snowstorm parent on the main camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using common;
using Network;
using Main.CacheData;
using Main.Util;
using message;
using Main;

namespace Main.Competition
{
	public class CompeEffectManager : Singleton<CompeEffectManager>
	{
		#region エフェクト
		private const string EFFECT_PACK_NAME = "Fx/fx_compe_pack";
		private const string EFFECT_NAME_BG_LOOP = "fx_compe_bg_loop";
		private const string EFFECT_NAME_YOURTEAM_LOOP = "fx_compe_yourteam_loop";
		private const string EFFECT_NAME_KEY_BLUE_LOOP = "fx_compe_base_key_blue_loop";
		private const string EFFECT_NAME_KEY_RED_LOOP = "fx_compe_base_key_red_loop";
		private const string EFFECT_NAME_KEY_SPARK_BLUE_LOOP = "fx_compe_base_key_spark_blue_{0:00}_loop";
		private const string EFFECT_NAME_KEY_SPARK_RED_LOOP = "fx_compe_base_key_spark_red_{0:00}_loop";
		private const string EFFECT_NAME_KEY_BLUE_WIN = "fx_compe_base_key_blue_win";
		private const string EFFECT_NAME_KEY_BLUE_WIN_END = "fx_compe_base_key_blue_win_end";
		private const string EFFECT_NAME_KEY_RED_WIN = "fx_compe_base_key_red_win";
		private const string EFFECT_NAME_KEY_RED_WIN_END = "fx_compe_base_key_red_win_end";
		private const string EFFECT_NAME_KEY_BLUE_LOSE = "fx_compe_base_key_blue_lose";
		private const string EFFECT_NAME_KEY_RED_LOSE = "fx_compe_base_key_red_lose";
		private const string EFFECT_NAME_SNOWSTORM_BLUE = "fx_compe_snowstorm_blue";
		private const string EFFECT_NAME_SNOWSTORM_RED = "fx_compe_snowstorm_red";
		private const string EFFECT_NAME_TEXT_WIN = "fx_compe_text_win";
		private const string EFFECT_NAME_TEXT_WIN_LOOP = "fx_compe_text_win_loop";
		private const string EFFECT_NAME_TEXT_LOSE = "fx_compe_text_lose";
		private const string EFFECT_NAME_TEXT_LOSE_LOOP = "fx_compe_text_lose_loop";
		private const string EFFECT_NAME_TEXT_PLUS_BLUE = "fx_compe_text_plus_blue_";
		private const string EFFECT_NAME_TEXT_PLUS_RED = "fx_compe_text_plus_red_";
		private const string EFFECT_NAME_KEY_GET_BLUE = "fx_compe_base_key_get_blue";
		private const string EFFECT_NAME_KEY_GET_RED = "fx_compe_base_key_get_red";
		/// <summary>
		/// Number of spark levels, numbered 1 to this value; names are formatted with {0:00}, so
		/// level 3 gives "fx_compe_base_key_spark_blue_03_loop".
		/// </summary>
		public  const int EFFECT_KEY_SPARK_NUM = 4;

		/// <summary>
		/// _getDestroyTime subtracts this from a timer's DestroyTime, but only when the timer value
		/// is larger than it.
		/// </summary>
		[SerializeField] private float m_destroyTimeAdjuster = 0.1f;

		[SerializeField] private Transform m_tfEffectRoot;
		[SerializeField] private Transform m_tfCenter;
		[SerializeField] private Transform m_tfKeyBlue;
		[SerializeField] private Transform m_tfKeyRed;
		[SerializeField] private Transform m_tfKeyVs;
		[SerializeField] private Transform m_tfSnowstormParent;
		[SerializeField] private Transform m_tfSnowstorm;
		[SerializeField] private Transform m_tfTextWin;
		[SerializeField] private Transform m_tfTextWinLoop;
		[SerializeField] private Transform m_tfTextLose;
		[SerializeField] private Transform m_tfTextLoseLoop;
		[SerializeField] private Transform m_tfTextPlusBlue;
		[SerializeField] private Transform m_tfTextPlusRed;
		[SerializeField] private Transform m_tfCameraParent;
		[SerializeField] private Animation m_cameraAnimation;

		/// <summary>
		/// IsLoop decides where an instance is kept: loops go into m_effectNameToInstance for
		/// reuse, others into m_dontLoopEffectList.
		/// </summary>
		private class CompeEffectPrefabInfo
		{
			public GameObject Prefab;
			public bool IsLoop;
		}

		/// <summary>
		/// Keyed by prefab.name, so the effect names passed to _showEffect must match the asset
		/// names in the package exactly.
		/// </summary>
		private Dictionary<string, CompeEffectPrefabInfo> m_effectNameToPrefab = new Dictionary<string, CompeEffectPrefabInfo>();
		/// <summary>
		/// At most one live instance per looping effect name; it is reparented and restarted on
		/// each play instead of being instantiated again.
		/// </summary>
		private Dictionary<string, GameObject> m_effectNameToInstance = new Dictionary<string, GameObject>();
		/// <summary>
		/// Unity reports destroyed objects as null, so Clear and _hideEffect skip or drop such
		/// entries.
		/// </summary>
		private List<GameObject> m_dontLoopEffectList = new List<GameObject>();
		/// <summary>
		/// Gates only _showEffect; hiding and Clear still work while disabled.
		/// </summary>
		private bool m_isEnable;
		private bool m_isUpdateSnowstorm;
		private IDisposable m_disposableTextWin;
		private IDisposable m_disposableTextLose;

		public Transform CenterTransform { get { return m_tfCenter; } }
		public Transform BlueKeyTransform { get { return m_tfKeyBlue; } }
		public Transform RedKeyTransform { get { return m_tfKeyRed; } }
		public Transform CameraParent { get { return m_tfCameraParent; } }
		public Animation CameraAnimation { get { return m_cameraAnimation; } }

		/// <summary>
		/// Each subscription checks the prefab cache: if anything is already loaded, it emits at
		/// once; otherwise it loads the package, classifies every prefab and then emits, and loader
		/// errors are passed to OnError. Disposable.Empty means that unsubscribing does not stop a
		/// load that has already started.
		/// </summary>
		public UniRx.IObservable<Unit> InitAndPreLoadEffect()
		{
			return Observable.Create<Unit>(obs => {
				if ( m_effectNameToPrefab.Count > 0 )
				{
					// 読み込み済みの場合はスキップ
					obs.OnNext(Unit.Default);
					obs.OnCompleted();
				}
				else
				{
					LcAssetBundleLoaderEx.LoadAssetPackageAsObservable<GameObject>(EFFECT_PACK_NAME, true).Subscribe(prefabs => {
						foreach ( GameObject prefab in prefabs )
						{
							CompeEffectPrefabInfo info = new CompeEffectPrefabInfo();
							info.Prefab = prefab;
							// GetComponentsInChildren also returns the root's own component, so a
							// loop flag on any ParticleSystem in the hierarchy marks the whole
							// prefab as looping.
							foreach( ParticleSystem ps in prefab.GetComponentsInChildren<ParticleSystem>() )
							{
								if( ps.main.loop )
								{
									info.IsLoop = true;
									break;
								}
							}
							// The indexer overwrites, so if two prefabs share a name, the last one
							// loaded wins.
							m_effectNameToPrefab[prefab.name] = info;
						}

						obs.OnNext(Unit.Default);
						obs.OnCompleted();
					}, e => {
						obs.OnError(e);
					});
				}

				return Disposable.Empty;
			});
		}

		/// <summary>
		/// Looping instances are only deactivated, so they stay cached for reuse, while non-looping
		/// ones are destroyed. The destroyed entries stay in the list until the next Clear, where
		/// RemoveAll drops them as Unity-null. m_isEnable is left as it is.
		/// </summary>
		public void Clear()
		{
			_hideAllKeepEffect();
			m_dontLoopEffectList.RemoveAll(x => x == null);
			foreach ( GameObject goEffect in m_dontLoopEffectList )
			{
				GameObject.Destroy(goEffect);
			}
			m_isUpdateSnowstorm = false;
		}

		public void SetEnable(bool aEnable)
		{
			m_isEnable = aEnable;
		}

		public void PlayEffectBg()
		{
			_showEffect(EFFECT_NAME_BG_LOOP, m_tfCenter);
		}

		public void PlayEffectYourTeamBlue()
		{
			_showEffect(EFFECT_NAME_YOURTEAM_LOOP, m_tfKeyBlue);
		}
		public void PlayEffectYourTeamRed()
		{
			_showEffect(EFFECT_NAME_YOURTEAM_LOOP, m_tfKeyRed);
		}
		public void StopEffectYourTeam()
		{
			_hideEffect(EFFECT_NAME_YOURTEAM_LOOP);
		}

		public void PlayEffectKeyBlueLoop()
		{
			_showEffect(EFFECT_NAME_KEY_BLUE_LOOP, m_tfKeyBlue);
		}
		public void PlayEffectKeyRedLoop()
		{
			_showEffect(EFFECT_NAME_KEY_RED_LOOP, m_tfKeyRed);
		}
		/// <summary>
		/// Every level from 1 to EFFECT_KEY_SPARK_NUM is hidden first, so only aLevel stays
		/// visible; if no prefab has the formatted name for aLevel, all levels end up hidden.
		/// </summary>
		public void PlayEffectKeySparkBlueLoop(int aLevel)
		{
			for( int i = 1; i <= EFFECT_KEY_SPARK_NUM; ++i )
			{
				_hideEffect(string.Format(EFFECT_NAME_KEY_SPARK_BLUE_LOOP, i));
			}
			_showEffect(string.Format(EFFECT_NAME_KEY_SPARK_BLUE_LOOP, aLevel), m_tfKeyBlue);
		}
		public void PlayEffectKeySparkRedLoop(int aLevel)
		{
			for( int i = 1; i <= EFFECT_KEY_SPARK_NUM; ++i )
			{
				_hideEffect(string.Format(EFFECT_NAME_KEY_SPARK_RED_LOOP, i));
			}
			_showEffect(string.Format(EFFECT_NAME_KEY_SPARK_RED_LOOP, aLevel), m_tfKeyRed);
		}
		public void StopEffectKeySpark()
		{
			for( int i = 1; i <= EFFECT_KEY_SPARK_NUM; ++i )
			{
				_hideEffect(string.Format(EFFECT_NAME_KEY_SPARK_BLUE_LOOP, i));
				_hideEffect(string.Format(EFFECT_NAME_KEY_SPARK_RED_LOOP, i));
			}
		}

		/// <summary>
		/// The win effect replaces the blue key loop; PlayEffectKeyBlueWinPlayed below hides the
		/// same loop but shows the win_end effect instead.
		/// </summary>
		public void PlayEffectKeyBlueWin()
		{
			_hideEffect(EFFECT_NAME_KEY_BLUE_LOOP);
			_showEffect(EFFECT_NAME_KEY_BLUE_WIN, m_tfKeyBlue);
		}
		public void PlayEffectKeyRedWin()
		{
			_hideEffect(EFFECT_NAME_KEY_RED_LOOP);
			_showEffect(EFFECT_NAME_KEY_RED_WIN, m_tfKeyRed);
		}
		public void PlayEffectKeyBlueWinPlayed()
		{
			_hideEffect(EFFECT_NAME_KEY_BLUE_LOOP);
			_showEffect(EFFECT_NAME_KEY_BLUE_WIN_END, m_tfKeyBlue);
		}
		public void PlayEffectKeyRedWinPlayed()
		{
			_hideEffect(EFFECT_NAME_KEY_RED_LOOP);
			_showEffect(EFFECT_NAME_KEY_RED_WIN_END, m_tfKeyRed);
		}

		/// <summary>
		/// When the local team is blue, the your-team marker is stopped through the singleton after
		/// a 2 second timer, so it stays up while the lose effect starts.
		/// </summary>
		public void PlayEffectKeyBlueLose(CompetitionTeam aMyTeam = CompetitionTeam.NONE)
		{
			_hideEffect(EFFECT_NAME_KEY_BLUE_LOOP);
			_showEffect(EFFECT_NAME_KEY_BLUE_LOSE, m_tfKeyBlue);

			if( aMyTeam == CompetitionTeam.BLUE)
			{
				Observable.Timer(TimeSpan.FromSeconds(2.0)).Subscribe(_ => {
					CompeEffectManager.Instance.StopEffectYourTeam();
				});
			}
		}
		public void PlayEffectKeyRedLose(CompetitionTeam aMyTeam = CompetitionTeam.NONE)
		{
			_hideEffect(EFFECT_NAME_KEY_RED_LOOP);
			_showEffect(EFFECT_NAME_KEY_RED_LOSE, m_tfKeyRed);

			if( aMyTeam == CompetitionTeam.RED)
			{
				Observable.Timer(TimeSpan.FromSeconds(2.0)).Subscribe(_ => {
					CompeEffectManager.Instance.StopEffectYourTeam();
				});
			}
		}

		/// <summary>
		/// Unlike PlayEffectKeyBlueLose, this shows no lose effect and stops the your-team marker
		/// at once instead of after a delay.
		/// </summary>
		public void PlayEffectKeyBlueLosePlayed(CompetitionTeam aMyTeam)
		{
			_hideEffect(EFFECT_NAME_KEY_BLUE_LOOP);

			if( aMyTeam == CompetitionTeam.BLUE)
			{
				CompeEffectManager.Instance.StopEffectYourTeam();
			}
		}
		public void PlayEffectKeyRedLosePlayed(CompetitionTeam aMyTeam)
		{
			_hideEffect(EFFECT_NAME_KEY_RED_LOOP);

			if( aMyTeam == CompetitionTeam.RED)
			{
				CompeEffectManager.Instance.StopEffectYourTeam();
			}
		}

		/// <summary>
		/// Setting the flag makes LateUpdate start moving the snowstorm parent to the camera; only
		/// Clear resets it.
		/// </summary>
		public void PlayEffectSnowstormBlue()
		{
			_showEffect(EFFECT_NAME_SNOWSTORM_BLUE, m_tfSnowstorm);
			m_isUpdateSnowstorm = true;
		}
		public void PlayEffectSnowstormRed()
		{
			_showEffect(EFFECT_NAME_SNOWSTORM_RED, m_tfSnowstorm);
			m_isUpdateSnowstorm = true;
		}

		/// <summary>
		/// The sound plays even when effects are disabled, because only _showEffect checks
		/// m_isEnable.
		/// </summary>
		public void PlayEffectTextWin()
		{
			_showEffect(EFFECT_NAME_TEXT_WIN, m_tfTextWin);
			MainControl.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_COMP_WIN00);
		}
		public void PlayEffectTextWinLoop()
		{
			_showEffect(EFFECT_NAME_TEXT_WIN_LOOP, m_tfTextWinLoop);
		}
		public void StopEffectTextWin()
		{
			_hideEffect(EFFECT_NAME_TEXT_WIN);
		}
		public void StopEffectTextWinLoop()
		{
			_hideEffect(EFFECT_NAME_TEXT_WIN_LOOP);
		}

		public void PlayEffectTextLose()
		{
			_showEffect(EFFECT_NAME_TEXT_LOSE, m_tfTextLose);
			MainControl.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_COMP_LOSE00);
		}
		public void PlayEffectTextLoseLoop()
		{
			_showEffect(EFFECT_NAME_TEXT_LOSE_LOOP, m_tfTextLoseLoop);
		}
		public void StopEffectTextLose()
		{
			_hideEffect(EFFECT_NAME_TEXT_LOSE);
		}
		public void StopEffectTextLoseLoop()
		{
			_hideEffect(EFFECT_NAME_TEXT_LOSE_LOOP);
		}

		/// <summary>
		/// The effect name ends with the number itself, so aAddNum 2 gives
		/// "fx_compe_text_plus_blue_2"; the sound name is built from aAddNum - 1 through
		/// StringBufferTemporary. Both effects are placed under the blue text anchor.
		/// </summary>
		public void PlayEffectGetPointBlue(int aAddNum)
		{
			_showEffect(EFFECT_NAME_TEXT_PLUS_BLUE + aAddNum, m_tfTextPlusBlue);
			_showEffect(EFFECT_NAME_KEY_GET_BLUE, m_tfTextPlusBlue);
			MainControl.Instance.HomeUtil.PlaySe((string)(StringBufferTemporary.Sbt.i + "se_ui_comp_point" + StringBufferTemporary.Sbt.ToStringBuilder(aAddNum - 1, 2)));
		}
		public void PlayEffectGetPointRed(int aAddNum)
		{
			_showEffect(EFFECT_NAME_TEXT_PLUS_RED + aAddNum, m_tfTextPlusRed);
			_showEffect(EFFECT_NAME_KEY_GET_RED, m_tfTextPlusRed);
			MainControl.Instance.HomeUtil.PlaySe((string)(StringBufferTemporary.Sbt.i + "se_ui_comp_point" + StringBufferTemporary.Sbt.ToStringBuilder(aAddNum - 1, 2)));
		}

		/// <summary>
		/// LateUpdate runs after every Update in the frame, so the snowstorm copies the camera's
		/// final world position and rotation for that frame.
		/// </summary>
		private void LateUpdate()
		{
			if ( m_isUpdateSnowstorm )
			{
				m_tfSnowstormParent.position = MainControl.Instance.MainCamera.transform.position;
				m_tfSnowstormParent.rotation = MainControl.Instance.MainCamera.transform.rotation;
			}
		}

		// 指定したエフェクト名でエフェクトをシーンに生成して返す
		// aParent：エフェクトを登録する親
		private GameObject _showEffect(string aEffectName, Transform aParent)
		{
			// 機能が無効であれば処理をしない
			if ( !m_isEnable )
			{
				return null;
			}

			// Returns the shown instance, or null when disabled or when no prefab with that name
			// is loaded.
			GameObject goEffect = null;
			// The null check catches a cached instance that Unity has destroyed; in that case a
			// new one is instantiated and replaces the entry.
			if ( m_effectNameToInstance.ContainsKey(aEffectName) && m_effectNameToInstance[aEffectName] != null )
			{
				// すでに生成済みのloopエフェクトの場合
				goEffect = m_effectNameToInstance[aEffectName];
				// Switching the object off and on forcibly clears the particles already playing,
				// so the loop restarts from the beginning.
				goEffect.SetActive(false); // 再生中のパーティクルを強制クリアするためにあえてOFF→ONしている
				goEffect.SetActive(true);
				// worldPositionStays false keeps the prefab's local offset under the new anchor,
				// which lets the shared your-team loop move between the blue and red keys.
				goEffect.transform.SetParent(aParent, false);
			}
			else
			{
				if ( m_effectNameToPrefab.ContainsKey(aEffectName) )
				{
					CompeEffectPrefabInfo prefabInfo = m_effectNameToPrefab[aEffectName];
					GameObject goPrefab = prefabInfo.Prefab;
					// Unity names the clone with a "(Clone)" suffix, which is why _hideEffect
					// matches non-looping instances with Contains and not with equality.
					goEffect = GameObject.Instantiate(goPrefab) as GameObject;
					goEffect.transform.SetParent(aParent, false);

					// 登録する対象が異なる
					if ( prefabInfo.IsLoop )
					{
						m_effectNameToInstance[aEffectName] = goEffect;
					}
					else
					{
						m_dontLoopEffectList.Add(goEffect);
					}
				}
			}

			return goEffect;
		}

		/// <summary>
		/// A cached looping effect is only deactivated; otherwise the first non-looping instance
		/// whose name contains aEffectName is removed and destroyed.
		/// </summary>
		private void _hideEffect(string aEffectName)
		{
			if ( m_effectNameToInstance.ContainsKey(aEffectName) )
			{
				m_effectNameToInstance[aEffectName].SetActive(false);
			}
			else
			{
				foreach( GameObject goEffect in m_dontLoopEffectList )
				{
					if ( goEffect != null && goEffect.name.Contains(aEffectName) )
					{
						m_dontLoopEffectList.Remove(goEffect);
						GameObject.Destroy(goEffect);
						// The loop must stop right after Remove, because changing the list during
						// foreach would make the enumerator throw on its next step.
						break;
					}
				}
			}
		}

		private void _hideAllKeepEffect()
		{
			foreach ( KeyValuePair<string, GameObject> efEffect in m_effectNameToInstance )
			{
				if ( efEffect.Value != null )
				{
					efEffect.Value.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Example: DestroyTime 1.5 with the default adjuster 0.1 gives 1.4; 0.05 is returned
		/// unchanged; a null object or a missing AcDestroyTimer gives 0.
		/// </summary>
		private float _getDestroyTime(GameObject goEffect)
		{
			float t = 0.0f;
			if ( goEffect != null )
			{
				AcDestroyTimer effectDestroyTimer = goEffect.GetComponent<AcDestroyTimer>();
				if ( effectDestroyTimer != null )
				{
					t = effectDestroyTimer.DestroyTime;
				}
			}
			if( t > m_destroyTimeAdjuster )
			{
				t -= m_destroyTimeAdjuster;
			}
			return t;
		}
		#endregion

	}
}
