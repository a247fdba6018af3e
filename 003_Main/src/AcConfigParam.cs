/*
 * Keeps per-device settings in one singleton and exposes them as static properties that read and
 * write the instance's fields. Awake loads every field through AcSave, and Save writes them all
 * back, but only while the instance is valid. Changing QualityLevel broadcasts the new level to
 * IEventReceiver components. The UI offset values come from master data according to their levels,
 * and Update pushes the saved BGM volume into the audio players once they exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 端末固有の設定保存
/// </summary>
public class AcConfigParam : Singleton<AcConfigParam>
{
	// NOTE : Singleton通しで良い値は値をstaticで参照可能に定義
	/// <summary> クオリティレベル </summary> 
	public static int QualityLevel
	{
		get { return Instance.m_qualityLevel; }
		set
		{
			// Only a real change notifies, so setting the same level does nothing; _load writes
			// the field directly and also sends no notification.
			if (Instance.m_qualityLevel != value)
			{
				Instance.m_qualityLevel = value;
				// Only active root objects are found, but GetComponentsInChildren(true) also
				// reaches inactive children under them.
				IEnumerable<GameObject> objs = FindObjectsOfType<GameObject>().Where(o => o.transform.parent == null);
				foreach (GameObject go in objs)
				{
					IEventReceiver[] comps = go.GetComponentsInChildren<IEventReceiver>(true);
					foreach (IEventReceiver comp in comps)
					{
						comp.OnQualityLevelChanged(value);
					}
				}
			}
		}
	}
	private int m_qualityLevel;

	/// <summary> 音声設定 </summary> 
	public static SoundSetting Sound
	{
		get { return Instance.m_SoundSetting; }
	}

	[SerializeField]
	private SoundSetting m_SoundSetting = new SoundSetting();


	/// <summary> 旋回速度 </summary> 
	public static int TurnAroundSpeed
	{
		get { return Instance.m_turnAroundSpeed; }
		set { Instance.m_turnAroundSpeed = value; }
	}
	private int m_turnAroundSpeed;

	/// <summary> カメラ:左右旋回反転 </summary>
	public static bool IsCameraReverseLR
	{
		get { return Instance.m_isCameraReverseLR; }
		set { Instance.m_isCameraReverseLR = value; }
	}
	private bool m_isCameraReverseLR;


	/// <summary> カメラ:左右旋回正面戻し </summary>
	public static bool IsCameraAutoReset
	{
		get { return Instance.m_isCameraAutoReset; }
		set { Instance.m_isCameraAutoReset = value; }
	}
	private bool m_isCameraAutoReset;

	/// <summary> ミニマップ:回転 </summary>
	public static bool IsMinimapRotate
	{
		get { return Instance.m_isMinimapRotate; }
		set { Instance.m_isMinimapRotate = value; }
	}
	private bool m_isMinimapRotate;

	/// <summary> フレンドコンパス:表示 </summary>
	public static bool IsVisibleFriend
	{
		get { return Instance.m_isVisibleFriend; }
		set { Instance.m_isVisibleFriend = value; }
	}
	private bool m_isVisibleFriend;

	public static int CompassOffset
	{
		get { return Instance.m_compassOffset; }
		set { Instance.m_compassOffset = value; }
	}
	private int m_compassOffset;

	/// <summary>
	/// 戦闘中UI 上座標レベル
	/// </summary>
	public static int TopMenuOffsetLevel
	{
		get { return Instance.m_topMenuOffset; }
		set { Instance.m_topMenuOffset = value; }
	}
	private int m_topMenuOffset;

	/// <summary>
	/// 戦闘中UI 上座標レベルから取得される値
	/// </summary>
	public static float TopMenuOffsetValue
	{
		get
		{
			if (AcMasterDataAll.IsValid && AcMasterDataAll.Instance.IsReady())
			{
				// Levels 0–3 pick param1–param4, so level 2 returns param3. Any other level, a
				// missing record or master data that is not ready gives 0.
				AcMasterDataAllRecord record = AcMasterDataAll.GetById("BATTLE_TOPUI_OFFSET");
				if (record != null)
				{
					switch (TopMenuOffsetLevel)
					{
						case 0: return (float)record.param1;
						case 1: return (float)record.param2;
						case 2: return (float)record.param3;
						case 3: return (float)record.param4;
					}
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// 戦闘中UI 下座標レベル
	/// </summary>
	public static int BottomMenuOffsetLevel
	{
		get { return Instance.m_bottomMenuOffset; }
		set { Instance.m_bottomMenuOffset = value; }
	}
	private int m_bottomMenuOffset;

	/// <summary>
	/// 戦闘中UI 下座標レベルから取得される値
	/// </summary>
	public static float BottomMenuOffsetValue
	{
		get
		{
			if (AcMasterDataAll.IsValid && AcMasterDataAll.Instance.IsReady())
			{
				// Same mapping as TopMenuOffsetValue, using the bottom record and
				// BottomMenuOffsetLevel.
				AcMasterDataAllRecord record = AcMasterDataAll.GetById("BATTLE_BOTTOMUI_OFFSET");
				if (record != null)
				{
					switch (BottomMenuOffsetLevel)
					{
						case 0: return (float)record.param1;
						case 1: return (float)record.param2;
						case 2: return (float)record.param3;
						case 3: return (float)record.param4;
					}
				}
			}
			return 0;
		}
	}

	public static void Save()
	{
		// Returns without saving when no valid instance exists.
		if (!IsValid)
		{
			return;
		}
		Instance._save();
	}

	/// <summary>
	/// Set once the saved BGM volume has been applied, so Update stops applying it.
	/// </summary>
	private bool IsSoundSettingInitialized
	{
		get;
		set;
	}

	// 保存
	private void _save()
	{
		AcSave.SaveGraphicLevel(this.m_qualityLevel);		// クオリティレベル
		AcSave.SaveSoundSetting(this.m_SoundSetting);		// 音声設定
		AcSave.SaveTurnAroundSpeed(this.m_turnAroundSpeed);	// 旋回速度
		AcSave.SaveIsCameraReverseLR(this.m_isCameraReverseLR);
		AcSave.SaveIsCameraAutoReset(m_isCameraAutoReset);
		AcSave.SaveIsMinimapRotate(this.m_isMinimapRotate);
		AcSave.SaveIsVisibleFriend(this.m_isVisibleFriend);
		AcSave.SaveCompassOffset(this.m_compassOffset);
		AcSave.SaveTopMenuOffset(this.m_topMenuOffset);
		AcSave.SaveBottomMenuOffset(this.m_bottomMenuOffset);
	}

	// ロード
	private void _load()
	{
		m_qualityLevel = AcSave.LoadGraphicLevel();
		// Replaces the SoundSetting object, so anything holding the earlier Sound reference keeps
		// the old values.
		m_SoundSetting = AcSave.LoadSoundSetting();
		m_turnAroundSpeed = AcSave.LoadTurnAroundSpeed();
		m_isCameraReverseLR = AcSave.LoadIsCameraReverseLR();
		m_isCameraAutoReset = AcSave.LoadIsCameraAutoReset();
		m_isMinimapRotate = AcSave.LoadIsMinimapRotate();
		m_isVisibleFriend = AcSave.LoadIsVisibleFriend();
		m_compassOffset = AcSave.LoadCompassOffset();
		m_topMenuOffset = AcSave.LoadTopMenuOffset();
		m_bottomMenuOffset = AcSave.LoadBottomMenuOffset();
	}

	protected override void Awake()
	{
		base.Awake();
		_load();
	}

	private void Update()
	{
		// Waits until the audio manager exists and has at least one BGM player, then applies the
		// volume once.
		if (!IsSoundSettingInitialized && AcAudioManager.IsValid)
		{
			List<AcAudioPlayer> bgmPlayers = AcAudioManager.Instance.AudioBgmPlayers;
			if (bgmPlayers.Count > 0)
			{
				// 保存されているのでBGM出力調整値を反映しておく
				foreach (AcAudioPlayer player in bgmPlayers)
				{
					player.BaseVolume = Sound.BGM.Volume;
					// A player in the middle of a fade only gets the new base volume; its current
					// source volume is left unchanged.
					if (!player.IsFadePlaying)
					{
						player.Source.volume = Sound.BGM.Volume;
					}
				}
				IsSoundSettingInitialized = true;
			}
		}
	}

	/// <summary> 【Graphic】指定クオリティレベルが有効であるかを取得 </summary>
	/// <param name="aLevel">クオリティレベル</param>
	/// <returns>true:有効 false:無効</returns>
	public static bool IsEnableQualityLevel(int aLevel)
	{
		int nowQualityLevel = Instance.m_qualityLevel;
		// A feature is on when its required level is at or below the current one; e.g. at level 2,
		// ENABLE_SELF_IK (2) is on and ENABLE_BLOOM (3) is off.
		return aLevel <= nowQualityLevel;
	}



	/// <summary> 音声設定 </summary> 
	[Serializable]
	public class SoundSetting
	{
		/// <summary> 効果音 </summary> 
		public VolumeSetting SE
		{
			get { return m_SE; }
		}

		/// <summary> BGM </summary> 
		public VolumeSetting BGM
		{
			get { return m_BGM; }
		}

		/// <summary> ボイス </summary> 
		public VolumeSetting Voice
		{
			get { return m_Voice; }
		}

		/// <summary> システムボイス </summary> 
		public VolumeSetting SystemVoice
		{
			get { return m_SystemVoice; }
		}

		[SerializeField]
		private VolumeSetting m_SE = new VolumeSetting();
		[SerializeField]
		private VolumeSetting m_BGM = new VolumeSetting();
		[SerializeField]
		private VolumeSetting m_Voice = new VolumeSetting();
		[SerializeField]
		private VolumeSetting m_SystemVoice = new VolumeSetting();

		/// <summary>
		/// Levels run from 0 to 10 and start at 10, which is full volume.
		/// </summary>
		public static readonly int VOLUME_MAX = 10;
		public static readonly int VOLUME_MIN = 0;
		public static readonly int VOLUME_DEFAULT = 10;

		/// <summary> ボリューム設定 </summary> 
		[Serializable]
		public class VolumeSetting
		{
			[SerializeField]
			public int Level = VOLUME_DEFAULT;

			/// <summary> レベル加算 </summary> 
			/// <remarks> レベルの範囲は VOLUME_MIN ～ VOLUME_MAX </remarks> 
			public void AddLevel(int addLevel)
			{
				// Clamped to the range, e.g. 8 + 5 gives 10 and 2 - 5 gives 0.
				Level = Mathf.Clamp(Level + addLevel, VOLUME_MIN, VOLUME_MAX);
			}

			/// <summary> 音量取得 </summary> 
			public float Volume
			{
				// Level divided by VOLUME_MAX as a float, so 7 gives 0.7. Because Level is a
				// public field it can be set outside the range, and the clamp keeps the result
				// within 0–1.
				get { return Mathf.Clamp01((float)Level / VOLUME_MAX); }
			}
		}
	}


	/// <summary> イベントを受け渡すインターフェイス </summary> 
	/// <remarks> コールバック内の処理は重くしないように注意すること </remarks> 
	public interface IEventReceiver
	{
		/// <summary>クオリティレベル変更通知</summary>
		/// <param name="qualityLevel">クオリティレベル</param>
		void OnQualityLevelChanged(int qualityLevel);
	}
}
