/*
 * Shows and hides the visual effects for buffs and debuffs on each battle player. Players are
 * registered through a coroutine that waits until the hero is ready, then gets a per-player record
 * holding a shared base effect. A state table clears all records on entering Setup and moves to
 * Running once the battle runs. While the buff/debuff quality level is on, each Running update
 * reads every hero's buff/debuff list. It then shows paired up/down effects for attack, defence,
 * speed and clock, creates and toggles unique effects, and finally opens or closes the base
 * effect. Effects are created on first need and then only tweened in and out; they are destroyed
 * by Clear, on entering Setup or in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The static entry points forward to the instance only while the Singleton reports it valid;
/// otherwise the call is dropped.
/// </summary>
public class AcBattleBuffDebuffEffectManager : Singleton<AcBattleBuffDebuffEffectManager>, AcConfigParam.IEventReceiver
{
	/// <summary>
	/// Only Setup and Running have tasks. Setup is the initial state, and Empty reaches Setup on
	/// Rematch. Exception and Ignore are passed to the state table constructor.
	/// </summary>
	private enum EMainState
	{
		Exception,
		Empty,
		Setup,
		Running,
		Ignore
	}

	private enum EMainStateEvent
	{
		Rematch,
		EndSetup
	}

	/// <summary>
	/// One spawned effect object and its show/hide state. Entries made by _playEffect have EffectId
	/// equal to the skill type and an empty EffectName. Entries made by _createUniqueEffect have
	/// EffectId 0 and a non-empty EffectName.
	/// </summary>
	private class AcEffectInfo
	{
		public string EffectName = string.Empty;

		public int SkillType;

		public bool IsCommonBuffDebuff;

		public GameObject GoEffect;

		public BuffDebuffEffectHideType hideType;

		public AcTweenScale TwScale;

		public Renderer[] Renderers;

		public float InAreaTime;

		public bool IsEnable;

		public float Param;

		public int EffectId;

		public EBuffOrDebuff BuffOrDebuff;

		/// <summary>
		/// When false, _updateUniqueEffect hides this unique effect even while its buff is active;
		/// _enableUniqueEffect sets it.
		/// </summary>
		public bool IsEnableUniqueFromCustomEvent = true;

		public ParticleSystem[] ParticleSystemList;

		public AcRotateThis RotateThis;

		/// <summary>
		/// Turns emission off or on for every particle system in the effect. Particles already
		/// emitted are not cleared by this, so they fade out naturally.
		/// </summary>
		public void SetIsParticleEmitterEnable(bool aIsEnable)
		{
			if (!LcUtility.IsNullOrEmptyArray(ParticleSystemList))
			{
				for (int i = 0; i < ParticleSystemList.Length; i++)
				{
					ParticleSystem.EmissionModule emission = ParticleSystemList[i].emission;
					emission.enabled = aIsEnable;
				}
			}
		}

		/// <summary>
		/// Copies the base effect's rotation so a common effect lines up with the base effect. Does
		/// nothing when the effect has no AcRotateThis.
		/// </summary>
		public void SetCommonBuffRotateion(Quaternion aRot)
		{
			if (!(RotateThis == null))
			{
				RotateThis.TransformLink.localRotation = aRot;
			}
		}

		/// <summary>
		/// True once the entry is hidden and its hide tween has finished. The Running task uses it
		/// to avoid re-issuing a hide. TwScale must be set.
		/// </summary>
		public bool IsDisableComplete()
		{
			return !IsEnable && TwScale.IsComplete;
		}
	}

	/// <summary>
	/// Per-player record: the player, every effect entry spawned for that player, and the base
	/// effect that is shown while any common effect is enabled.
	/// </summary>
	private class AcBuffDebuffPlayerEffectInfo
	{
		public AcBattlePlayer BattlePlayerLink;

		public List<AcEffectInfo> EffectInfoList;

		public GameObject GoBuffEffectBase;

		public bool IsDirtyEffectEnable;

		public AcTweenScale TwScaleEffectBase;

		/// <summary>
		/// Tracks the base effect tween as Open, Opening, Closing or Close. Only LastUpdate and
		/// _cbTweenScaleEffectBase change it.
		/// </summary>
		public EWidgetState WidgetStateTweenScaleEffectBase;

		public AcRotateThis RotateThisEffectBase;

		public AcBuffDebuffPlayerEffectInfo()
		{
			EffectInfoList = new List<AcEffectInfo>();
		}

		public void Clear()
		{
			if (0 < EffectInfoList.Count)
			{
				for (int i = 0; i < EffectInfoList.Count; i++)
				{
					GameObject goEffect = EffectInfoList[i].GoEffect;
					if (!(goEffect == null))
					{
						UnityEngine.Object.Destroy(goEffect);
					}
				}
				EffectInfoList.Clear();
			}
			BattlePlayerLink = null;
		}

		/// <summary>
		/// Matches EffectId, not SkillType, and returns the first match. Unique entries carry
		/// EffectId 0, so lookups by a non-zero skill type reach only common entries.
		/// </summary>
		public AcEffectInfo GetEffectInfo(int aSkillType)
		{
			for (int i = 0; i < EffectInfoList.Count; i++)
			{
				if (EffectInfoList[i].EffectId == aSkillType)
				{
					return EffectInfoList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Common entries keep an empty name, so a lookup by a real effect name reaches only unique
		/// entries.
		/// </summary>
		public AcEffectInfo GetEffectInfo(string aEffectName)
		{
			for (int i = 0; i < EffectInfoList.Count; i++)
			{
				if (EffectInfoList[i].EffectName == aEffectName)
				{
					return EffectInfoList[i];
				}
			}
			return null;
		}

		public bool IsContaintsEffectId(int aSkillType)
		{
			return GetEffectInfo(aSkillType) != null;
		}

		public void PlayTweenScale(AcEffectInfo aEffectInfo, bool aIsForward, Action<Transform> aCallback)
		{
			_playTweenScale(aEffectInfo, aIsForward, aCallback);
		}

		public void PlayTweenScale(int aSkillType, bool aIsForward, Action<Transform> aCallback)
		{
			_playTweenScale(GetEffectInfo(aSkillType), aIsForward, aCallback);
		}

		public void PlayTweenScale(string aEffectName, bool aIsForward, Action<Transform> aCallback)
		{
			_playTweenScale(GetEffectInfo(aEffectName), aIsForward, aCallback);
		}

		/// <summary>
		/// Starts a show (forward) or hide (reverse) tween unless the tween is already in, or
		/// heading to, the requested direction. A hide requested during a running show tween is
		/// allowed and turns it around.
		/// </summary>
		private void _playTweenScale(AcEffectInfo aEffectInfo, bool aIsForward, Action<Transform> aCallback)
		{
			if (aEffectInfo == null)
			{
				return;
			}
			if (aEffectInfo.GoEffect == null)
			{
				return;
			}
			// Already finished in this direction, e.g. fully shown and asked to show: nothing to
			// do.
			if (aEffectInfo.TwScale.IsComplete && aEffectInfo.TwScale.IsForward == aIsForward)
			{
				return;
			}
			// Already playing toward this direction: restarting would make the effect pop.
			if (aEffectInfo.TwScale.IsPlay && aEffectInfo.TwScale.IsForward == aIsForward)
			{
				return;
			}
			if (aIsForward)
			{
				SetIsDirtyEffectEnable(true);
			}
			if (aEffectInfo.IsCommonBuffDebuff)
			{
				// RotateThisEffectBase is set only when registration created the base effect.
				aEffectInfo.SetCommonBuffRotateion(RotateThisEffectBase.TransformLink.localRotation);
			}
			// The object is activated even for a hide, so the reverse tween can run. The hide
			// callbacks passed in by callers deactivate it when the tween ends.
			LcUtility.SetIsGameObjectActive(aEffectInfo.GoEffect, true);
			aEffectInfo.SetIsParticleEmitterEnable(aIsForward);
			aEffectInfo.TwScale.Play(aIsForward, aCallback, aEffectInfo.GoEffect.transform);
			// For RendererOff settings the renderers switch at once, regardless of the tween.
			if (aEffectInfo.hideType == BuffDebuffEffectHideType.RendererOff)
			{
				int num = aEffectInfo.Renderers.Length;
				for (int i = 0; i < num; i++)
				{
					aEffectInfo.Renderers[i].enabled = aIsForward;
				}
			}
			aEffectInfo.IsEnable = aIsForward;
		}

		public void SetParam(int aSkillType, float aParam)
		{
			AcEffectInfo effectInfo = GetEffectInfo(aSkillType);
			if (effectInfo != null)
			{
				effectInfo.Param = aParam;
			}
		}

		public void Update(float aDt)
		{
		}

		/// <summary>
		/// Opens the base effect if any enabled entry has a live object and a common skill type,
		/// and closes it otherwise. For example, an enabled entry with skill type 50 opens the base
		/// effect; only a unique entry such as 30 leaves it closing.
		/// </summary>
		public void LastUpdate()
		{
			bool flag = false;
			for (int i = 0; i < EffectInfoList.Count; i++)
			{
				AcEffectInfo acEffectInfo = EffectInfoList[i];
				if (!acEffectInfo.IsEnable)
				{
					continue;
				}
				if (acEffectInfo.GoEffect != null && _isComonBuffDebuff(acEffectInfo.SkillType))
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				// Closing starts only from Open or Opening, so a close already under way is not
				// restarted each frame.
				if (WidgetStateTweenScaleEffectBase == EWidgetState.Open || WidgetStateTweenScaleEffectBase == EWidgetState.Opening)
				{
					LcUtility.SetIsGameObjectActive(GoBuffEffectBase, true);
					WidgetStateTweenScaleEffectBase = EWidgetState.Closing;
					TwScaleEffectBase.Play(false, _cbTweenScaleEffectBase, GoBuffEffectBase.transform);
				}
			}
			else if (WidgetStateTweenScaleEffectBase == EWidgetState.Close || WidgetStateTweenScaleEffectBase == EWidgetState.Closing)
			{
				LcUtility.SetIsGameObjectActive(GoBuffEffectBase, true);
				WidgetStateTweenScaleEffectBase = EWidgetState.Opening;
				TwScaleEffectBase.Play(true, _cbTweenScaleEffectBase, GoBuffEffectBase.transform);
			}
			IsDirtyEffectEnable = false;
		}

		/// <summary>
		/// Tween completion: Opening settles to Open, and Closing deactivates the base object and
		/// settles to Close.
		/// </summary>
		private void _cbTweenScaleEffectBase(Transform aTf)
		{
			if (WidgetStateTweenScaleEffectBase == EWidgetState.Opening)
			{
				WidgetStateTweenScaleEffectBase = EWidgetState.Open;
			}
			else if (WidgetStateTweenScaleEffectBase == EWidgetState.Closing)
			{
				LcUtility.SetIsGameObjectActive(GoBuffEffectBase, false);
				WidgetStateTweenScaleEffectBase = EWidgetState.Close;
			}
		}

		public void SetIsDirtyEffectEnable(bool aIsDirty)
		{
			IsDirtyEffectEnable = aIsDirty;
		}

		/// <summary>
		/// Inspects only the first entry with this name. If its object has been destroyed, the
		/// entry is removed and false is returned, so the caller can create the effect again.
		/// </summary>
		public bool HasEffect(string aEffectName)
		{
			for (int i = 0; i < EffectInfoList.Count; i++)
			{
				if (EffectInfoList[i].EffectName == aEffectName)
				{
					if (EffectInfoList[i].GoEffect != null)
					{
						return true;
					}
					EffectInfoList.RemoveAt(i);
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Matches SkillType, unlike the id lookup, so unique entries with EffectId 0 are found
		/// here. Stale entries are pruned as in the name overload.
		/// </summary>
		public bool HasEffect(int aSkillType)
		{
			for (int i = 0; i < EffectInfoList.Count; i++)
			{
				if (EffectInfoList[i].SkillType == aSkillType)
				{
					if (EffectInfoList[i].GoEffect != null)
					{
						return true;
					}
					EffectInfoList.RemoveAt(i);
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Skill types whose enabled effects keep the shared base effect open in LastUpdate.
		/// </summary>
		private bool _isComonBuffDebuff(int aSkillType)
		{
			switch (aSkillType)
			{
			case 20:
			case 50:
			case 60:
			case 70:
			case 80:
			case 90:
			case 100:
			case 110:
			case 120:
			case 430:
			case 440:
			case 450:
			case 460:
			case 470:
			case 480:
			case 490:
			case 500:
			case 710:
			case 790:
			case 800:
			case 810:
			case 820:
			case 830:
			case 840:
			case 10051:
				return true;
			default:
				return false;
			}
		}
	}

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effAttackUp;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effDeffenceUp;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effHeal;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effSpeedUp;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effAttackDown;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effDefenceDown;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effSpeedDown;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effHeroTeamBuff;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effHeroRebirthBuff;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effHeroSetHpPer;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effBuffBase;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting[] m_effHeroModeChange;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effHeroFreezeTime;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effStun;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effSilent;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effTimeUp;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effTimeDown;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effDamageOverTime;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting[] m_effHeroModeChangeDragonInstall;

	[SerializeField]
	private AcBattleBuffDebuffEffectSetting m_effFlash;

	/// <summary>
	/// Skill types passed to the clock ratio calculation in _updateTimeBuffDebuffEffect.
	/// </summary>
	[SerializeField]
	private int[] m_timeEffectIgnoreSkills;

	private LcStateTableTask<EMainState, EMainStateEvent> m_mainStateTableTask;

	private List<AcBattlePlayer> m_battlePlayerListLink;

	/// <summary>
	/// One record per registered player, in registration order. Records are added only by
	/// _registPlayerCoroutine and emptied by _destroyAll.
	/// </summary>
	private List<AcBuffDebuffPlayerEffectInfo> m_playerInfoList;

	public static void RegistPlayer(AcBattlePlayer aBattlePlayer)
	{
		if (Singleton<AcBattleBuffDebuffEffectManager>.IsValid)
		{
			Singleton<AcBattleBuffDebuffEffectManager>.Instance._registPlayer(aBattlePlayer);
		}
	}

	public static void EnableUniqueEffect(AcBattlePlayer aBattlePlayer, string aEffectName, bool aIsEnable)
	{
		if (Singleton<AcBattleBuffDebuffEffectManager>.IsValid)
		{
			Singleton<AcBattleBuffDebuffEffectManager>.Instance._enableUniqueEffect(aBattlePlayer, aEffectName, aIsEnable);
		}
	}

	protected override void OnDestroy()
	{
		_destroyAll();
		base.OnDestroy();
	}

	/// <summary>
	/// Destroys every record's effect objects before dropping the records.
	/// </summary>
	private void _destroyAll()
	{
		for (int i = 0; i < m_playerInfoList.Count; i++)
		{
			m_playerInfoList[i].Clear();
		}
		m_playerInfoList.Clear();
	}

	private void _initializeMember()
	{
		m_playerInfoList = new List<AcBuffDebuffPlayerEffectInfo>();
		m_mainStateTableTask = new LcStateTableTask<EMainState, EMainStateEvent>(EMainState.Exception, EMainState.Ignore);
		// Each transition pairs an event with the state it leads to: Empty plus Rematch gives
		// Setup, and Setup plus EndSetup gives Running.
		m_mainStateTableTask.RegistStateTransition(EMainState.Empty, new object[2]
		{
			EMainStateEvent.Rematch,
			EMainState.Setup
		});
		m_mainStateTableTask.RegistStateTransition(EMainState.Setup, new object[2]
		{
			EMainStateEvent.EndSetup,
			EMainState.Running
		});
		// The first delegate clears all player records; the last moves to Running as soon as the
		// battle reports it is running.
		m_mainStateTableTask.RegistStateTask(EMainState.Setup, delegate
		{
			_destroyAll();
		}, null, delegate
		{
			if (AcBattleUtility.IsBattleRunning())
			{
				m_mainStateTableTask.TransitionState(EMainStateEvent.EndSetup);
			}
		});
		m_mainStateTableTask.RegistStateTask(EMainState.Running, delegate
		{
		}, null, delegate(float aDt)
		{
			// With the quality level off, records are not updated at all. Effects keep their last
			// state, and OnQualityLevelChanged is what hides them.
			if (AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_FX_BUFF_DEBUFF))
			{
				for (int i = 0; i < m_playerInfoList.Count; i++)
				{
					AcBuffDebuffPlayerEffectInfo playerInfo = m_playerInfoList[i];
					if (playerInfo == null)
					{
						continue;
					}
					if (playerInfo.BattlePlayerLink == null)
					{
						continue;
					}
					// Records whose hero controller is not linked yet are skipped this frame and
					// retried on the next.
					if (!playerInfo.BattlePlayerLink.IsHeroControllerLinked())
					{
						continue;
					}
					List<AcBattleObjectBuffDebuff> buffDebuffList = playerInfo.BattlePlayerLink.HeroLink.GetBuffDebuffList();
					// No buffs or debuffs: every entry not already fully hidden is tweened out and
					// deactivated, then the base effect is closed by LastUpdate.
					if (LcUtility.IsNullOrEmptyList(buffDebuffList))
					{
						for (int j = 0; j < playerInfo.EffectInfoList.Count; j++)
						{
							AcEffectInfo acEffectInfo = playerInfo.EffectInfoList[j];
							if (!acEffectInfo.IsDisableComplete())
							{
								playerInfo.PlayTweenScale(acEffectInfo, false, delegate(Transform aTf)
								{
									aTf.gameObject.SetActive(false);
								});
							}
						}
						playerInfo.LastUpdate();
					}
					else
					{
						// The four paired checks and the unique pass set each entry's IsEnable
						// first. LastUpdate then runs last so the base effect reflects this
						// frame's state.
						_updateAttackBuffDebuffEffect(playerInfo);
						_updateDefenceBuffDebuffEffect(playerInfo);
						_updateSpeedBuffDebuffEffect(playerInfo);
						_updateTimeBuffDebuffEffect(playerInfo);
						_updateUniqueEffect(playerInfo);
						playerInfo.LastUpdate();
					}
				}
				for (int k = 0; k < m_playerInfoList.Count; k++)
				{
					m_playerInfoList[k].Update(aDt);
				}
			}
		});
		m_mainStateTableTask.SetInitialState(EMainState.Setup);
	}

	protected override void Awake()
	{
		base.Awake();
		_initializeMember();
	}

	private void Start()
	{
		OnQualityLevelChanged(AcConfigParam.QualityLevel);
	}

	private void Update()
	{
		m_mainStateTableTask.Update(AcTimer.GetTimer(TIMER.GAME).deltaTime);
	}

	/// <summary>
	/// Appends the settings for a skill type to the list. Types 10051 and any unlisted type add
	/// nothing. Types 10040 and 100100 add whole arrays, so one skill type can produce several
	/// entries.
	/// </summary>
	private void _getEffectSetting(int aSkillType, ref List<AcBattleBuffDebuffEffectSetting> oEffectSetting)
	{
		switch (aSkillType)
		{
		case 10051:
			break;
		case 10050:
			oEffectSetting.Add(m_effHeroFreezeTime);
			break;
		case 50:
		case 470:
		case 580:
		case 650:
		case 790:
			oEffectSetting.Add(m_effAttackUp);
			break;
		case 60:
		case 480:
		case 830:
			oEffectSetting.Add(m_effDeffenceUp);
			break;
		case 20:
			oEffectSetting.Add(m_effHeal);
			break;
		case 70:
		case 490:
		case 820:
			oEffectSetting.Add(m_effSpeedUp);
			break;
		case 90:
		case 430:
		case 810:
			oEffectSetting.Add(m_effAttackDown);
			break;
		case 100:
		case 440:
		case 840:
			oEffectSetting.Add(m_effDefenceDown);
			break;
		case 110:
		case 450:
		case 800:
			oEffectSetting.Add(m_effSpeedDown);
			break;
		case 10030:
			oEffectSetting.Add(m_effHeroTeamBuff);
			break;
		case 10060:
			oEffectSetting.Add(m_effHeroRebirthBuff);
			break;
		case 10040:
			oEffectSetting.AddRange(m_effHeroModeChange);
			break;
		case 100100:
			oEffectSetting.AddRange(m_effHeroModeChangeDragonInstall);
			break;
		case 10120:
			oEffectSetting.Add(m_effHeroSetHpPer);
			break;
		case 30:
			oEffectSetting.Add(m_effStun);
			break;
		case 40:
			oEffectSetting.Add(m_effSilent);
			break;
		case 80:
		case 500:
			oEffectSetting.Add(m_effTimeUp);
			break;
		case 120:
		case 460:
			oEffectSetting.Add(m_effTimeDown);
			break;
		case 340:
			oEffectSetting.Add(m_effDamageOverTime);
			break;
		case 320:
			oEffectSetting.Add(m_effFlash);
			break;
		}
	}

	/// <summary>
	/// An existing entry for the skill type is reused and only shown again. Otherwise one entry is
	/// created for each setting the type maps to whose effect object is made. Entries sharing an EffectId are reached by id
	/// only through the first match.
	/// </summary>
	private void _playEffect(AcBuffDebuffPlayerEffectInfo aPlayerEffectInfo, int aSkillType, int aParam)
	{
		// Reuse path: the entry already exists, so it is only tweened back in.
		if (aPlayerEffectInfo.IsContaintsEffectId(aSkillType))
		{
			aPlayerEffectInfo.SetParam(aSkillType, aParam);
			aPlayerEffectInfo.PlayTweenScale(aSkillType, true, null);
			return;
		}
		List<AcBattleBuffDebuffEffectSetting> oEffectSetting = new List<AcBattleBuffDebuffEffectSetting>();
		_getEffectSetting(aSkillType, ref oEffectSetting);
		if (oEffectSetting.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < oEffectSetting.Count; i++)
		{
			AcBattleBuffDebuffEffectSetting acBattleBuffDebuffEffectSetting = oEffectSetting[i];
			// Picks the effect name for the hero's costume number; settings with no name are
			// skipped.
			string effectNameOrVariationEffectName = acBattleBuffDebuffEffectSetting.GetEffectNameOrVariationEffectName(aPlayerEffectInfo.BattlePlayerLink.BattleHeroReal.HeroRealLink.HeroInfo.costumeNo);
			if (string.IsNullOrEmpty(effectNameOrVariationEffectName))
			{
				continue;
			}
			AcEffectInfo acEffectInfo = new AcEffectInfo();
			acEffectInfo.SkillType = aSkillType;
			acEffectInfo.IsCommonBuffDebuff = true;
			aPlayerEffectInfo.SetParam(aSkillType, aParam);
			acEffectInfo.EffectId = aSkillType;
			acEffectInfo.BuffOrDebuff = _getBuffOrDebuffByEffectId(aSkillType);
			GameObject goEffect = _createEffect(aPlayerEffectInfo, acBattleBuffDebuffEffectSetting);
			// An entry is added only when its object was created, so a failed creation is retried
			// on a later frame.
			if (!(goEffect == null))
			{
				aPlayerEffectInfo.EffectInfoList.Add(acEffectInfo);
				AcBattleUtility.AdaptTeamColor(goEffect, (EGroupId)aPlayerEffectInfo.BattlePlayerLink.GroupId);
				acEffectInfo.hideType = acBattleBuffDebuffEffectSetting.hideType;
				acEffectInfo.TwScale = goEffect.GetComponentInChildren<AcTweenScale>(true);
				if (acEffectInfo.hideType == BuffDebuffEffectHideType.RendererOff)
				{
					acEffectInfo.Renderers = goEffect.GetComponentsInChildren<Renderer>();
				}
				acEffectInfo.RotateThis = goEffect.GetComponentInChildren<AcRotateThis>(true);
				// A prefab without its own AcTweenScale gets one that grows the root from zero to
				// one scale. Otherwise the root is set to full scale and the existing tween's
				// object starts at zero before playing forward.
				if (acEffectInfo.TwScale == null)
				{
					acEffectInfo.TwScale = goEffect.AddComponent<AcTweenScale>();
					acEffectInfo.TwScale.Play(goEffect.transform, Vector3.zero, Vector3.one, 0.5f, true, null, goEffect.transform);
				}
				else
				{
					goEffect.transform.localScale = Vector3.one;
					acEffectInfo.TwScale.gameObject.transform.localScale = Vector3.zero;
					acEffectInfo.TwScale.Play(true, null, goEffect.transform);
				}
				acEffectInfo.GoEffect = goEffect;
				acEffectInfo.ParticleSystemList = goEffect.GetComponentsInChildren<ParticleSystem>(true);
				acEffectInfo.IsEnable = true;
				acEffectInfo.SetCommonBuffRotateion(aPlayerEffectInfo.RotateThisEffectBase.TransformLink.localRotation);
				aPlayerEffectInfo.SetIsDirtyEffectEnable(true);
			}
		}
	}

	/// <summary>
	/// Shows at most one of the pair and hides the other. For example, for attack, Buff creates or
	/// shows 50 and hides 90; Debuff hides 50 and shows 90; None hides both.
	/// </summary>
	private void _updateUpDownEffect(AcBuffDebuffPlayerEffectInfo aPlayerEffectInfo, EBuffOrDebuff aBuffOrDebuff, int aSkillTypeUp, int aSkillTypeDown)
	{
		switch (aBuffOrDebuff)
		{
		case EBuffOrDebuff.None:
			aPlayerEffectInfo.PlayTweenScale(aSkillTypeUp, false, delegate(Transform aTf)
			{
				aTf.gameObject.SetActive(false);
			});
			aPlayerEffectInfo.PlayTweenScale(aSkillTypeDown, false, delegate(Transform aTf)
			{
				aTf.gameObject.SetActive(false);
			});
			break;
		case EBuffOrDebuff.Debuff:
			aPlayerEffectInfo.PlayTweenScale(aSkillTypeUp, false, delegate(Transform aTf)
			{
				aTf.gameObject.SetActive(false);
			});
			_playEffect(aPlayerEffectInfo, aSkillTypeDown, 0);
			break;
		case EBuffOrDebuff.Buff:
			_playEffect(aPlayerEffectInfo, aSkillTypeUp, 0);
			aPlayerEffectInfo.PlayTweenScale(aSkillTypeDown, false, delegate(Transform aTf)
			{
				aTf.gameObject.SetActive(false);
			});
			break;
		}
	}

	/// <summary>
	/// Compares against exactly 1: 1.2 gives Buff, 0.8 gives Debuff, and only an exact 1 gives
	/// None.
	/// </summary>
	private EBuffOrDebuff _getBuffOrDebuff(float aRatio)
	{
		if (aRatio == 1f)
		{
			return EBuffOrDebuff.None;
		}
		if (aRatio < 1.0)
		{
			return EBuffOrDebuff.Debuff;
		}
		return EBuffOrDebuff.Buff;
	}

	private EBuffOrDebuff _getBuffOrDebuffByEffectId(int aSkillType)
	{
		return AcBattleUtility.GetBuffOrDebuff(aSkillType);
	}

	private void _updateAttackBuffDebuffEffect(AcBuffDebuffPlayerEffectInfo aPlayerEffectInfo)
	{
		if (aPlayerEffectInfo == null)
		{
			return;
		}
		if (!(aPlayerEffectInfo.BattlePlayerLink == null))
		{
			float aRatio = AcBattleUtility.CalcBuffDebuffParam(1f, aPlayerEffectInfo.BattlePlayerLink.HeroLink.GetBuffDebuffList(), EBuffDebuffPotencyType.Attack);
			// While the hero is special-attacking, the result is forced to None, which hides both
			// attack effects. The other three checks do the same.
			EBuffOrDebuff aBuffOrDebuff = (!aPlayerEffectInfo.BattlePlayerLink.HeroLink.IsSpecialAttaking()) ? _getBuffOrDebuff(aRatio) : EBuffOrDebuff.None;
			_updateUpDownEffect(aPlayerEffectInfo, aBuffOrDebuff, 50, 90);
		}
	}

	private void _updateDefenceBuffDebuffEffect(AcBuffDebuffPlayerEffectInfo aPlayerEffectInfo)
	{
		if (aPlayerEffectInfo == null)
		{
			return;
		}
		if (!(aPlayerEffectInfo.BattlePlayerLink == null))
		{
			float aRatio = AcBattleUtility.CalcBuffDebuffParam(1f, aPlayerEffectInfo.BattlePlayerLink.HeroLink.GetBuffDebuffList(), EBuffDebuffPotencyType.Defence);
			EBuffOrDebuff aBuffOrDebuff = (!aPlayerEffectInfo.BattlePlayerLink.HeroLink.IsSpecialAttaking()) ? _getBuffOrDebuff(aRatio) : EBuffOrDebuff.None;
			_updateUpDownEffect(aPlayerEffectInfo, aBuffOrDebuff, 60, 100);
		}
	}

	private void _updateSpeedBuffDebuffEffect(AcBuffDebuffPlayerEffectInfo aPlayerEffectInfo)
	{
		if (aPlayerEffectInfo == null)
		{
			return;
		}
		if (!(aPlayerEffectInfo.BattlePlayerLink == null))
		{
			float aRatio = AcBattleUtility.CalcBuffDebuffParam(1f, aPlayerEffectInfo.BattlePlayerLink.HeroLink.GetBuffDebuffList(), EBuffDebuffPotencyType.Speed);
			EBuffOrDebuff aBuffOrDebuff = (!aPlayerEffectInfo.BattlePlayerLink.HeroLink.IsSpecialAttaking()) ? _getBuffOrDebuff(aRatio) : EBuffOrDebuff.None;
			_updateUpDownEffect(aPlayerEffectInfo, aBuffOrDebuff, 70, 110);
		}
	}

	private void _updateTimeBuffDebuffEffect(AcBuffDebuffPlayerEffectInfo aPlayerEffectInfo)
	{
		if (aPlayerEffectInfo == null)
		{
			return;
		}
		if (!(aPlayerEffectInfo.BattlePlayerLink == null))
		{
			// The clock ratio excludes the skill types in m_timeEffectIgnoreSkills.
			float aRatio = AcBattleUtility.CalcBuffDebuffParam(1f, aPlayerEffectInfo.BattlePlayerLink.HeroLink.GetBuffDebuffList(), EBuffDebuffPotencyType.Clock, 0, null, m_timeEffectIgnoreSkills);
			EBuffOrDebuff aBuffOrDebuff = (!aPlayerEffectInfo.BattlePlayerLink.HeroLink.IsSpecialAttaking()) ? _getBuffOrDebuff(aRatio) : EBuffOrDebuff.None;
			_updateUpDownEffect(aPlayerEffectInfo, aBuffOrDebuff, 80, 120);
		}
	}

	private void _updateRecoverLifeBuffDebuffEffect(AcBuffDebuffPlayerEffectInfo aPlayerEffectInfo)
	{
	}

	/// <summary>
	/// Runs in two passes: it first creates missing unique effects for the current buffs, then
	/// shows or hides every unique entry.
	/// </summary>
	private void _updateUniqueEffect(AcBuffDebuffPlayerEffectInfo aPlayerEffectInfo)
	{
		List<AcBattleObjectBuffDebuff> buffDebuffList = aPlayerEffectInfo.BattlePlayerLink.HeroLink.GetBuffDebuffList();
		if (LcUtility.IsNullOrEmpty(buffDebuffList))
		{
			return;
		}
		for (int i = 0; i < buffDebuffList.Count; i++)
		{
			AcBattleObjectBuffDebuff acBattleObjectBuffDebuff = buffDebuffList[i];
			if (_isEnableUniqueEffect(acBattleObjectBuffDebuff.AffectType) && !aPlayerEffectInfo.HasEffect(acBattleObjectBuffDebuff.AffectType))
			{
				// The coroutine never yields a value, so StartCoroutine runs it to the end at
				// once. Its entries therefore already exist for the second pass.
				StartCoroutine(_createUniqueEffect(aPlayerEffectInfo, acBattleObjectBuffDebuff));
			}
		}
		for (int j = 0; j < aPlayerEffectInfo.EffectInfoList.Count; j++)
		{
			AcEffectInfo acEffectInfo = aPlayerEffectInfo.EffectInfoList[j];
			// Only named entries with a unique skill type are handled, which means only the
			// entries made by _createUniqueEffect.
			if (!(acEffectInfo.EffectName == string.Empty) && _isEnableUniqueEffect(acEffectInfo.SkillType))
			{
				bool flag = false;
				// Shown only when the custom-event flag allows it and some buff with the same
				// AffectType reports IsEnable. In every other case the entry is tweened out and
				// deactivated.
				if (acEffectInfo.IsEnableUniqueFromCustomEvent)
				{
					for (int k = 0; k < buffDebuffList.Count; k++)
					{
						if (acEffectInfo.SkillType == buffDebuffList[k].AffectType && buffDebuffList[k].IsEnable)
						{
							flag = true;
							break;
						}
					}
				}
				if (flag)
				{
					aPlayerEffectInfo.PlayTweenScale(acEffectInfo, true, null);
				}
				else
				{
					aPlayerEffectInfo.PlayTweenScale(acEffectInfo, false, delegate(Transform aTf)
					{
						LcUtility.SetIsGameObjectActive(aTf.gameObject, false);
					});
				}
			}
		}
	}

	/// <summary>
	/// Creates one entry per setting of the buff's AffectType. Each gets EffectId 0, the
	/// costume-specific name, and a newly added tween that grows from zero to one scale.
	/// </summary>
	private IEnumerator _createUniqueEffect(AcBuffDebuffPlayerEffectInfo aPlayerEffectInfo, AcBattleObjectBuffDebuff aBuffDebuff)
	{
		AcSkillParamGrowth param = aBuffDebuff.ParamLink;
		if (aPlayerEffectInfo == null)
		{
			yield break;
		}
		if (param == null)
		{
			yield break;
		}
		if (aBuffDebuff == null)
		{
			yield break;
		}
		List<AcBattleBuffDebuffEffectSetting> effectSetting = new List<AcBattleBuffDebuffEffectSetting>();
		_getEffectSetting(aBuffDebuff.AffectType, ref effectSetting);
		if (effectSetting.Count <= 0)
		{
			yield break;
		}
		for (int j = 0; j < effectSetting.Count; j++)
		{
			AcBattleBuffDebuffEffectSetting setting = effectSetting[j];
			GameObject go = _createEffect(aPlayerEffectInfo, setting);
			if (!(go == null))
			{
				AcBattleUtility.AdaptTeamColor(go, (EGroupId)aPlayerEffectInfo.BattlePlayerLink.GroupId);
				AcEffectInfo effectInfo = new AcEffectInfo();
				aPlayerEffectInfo.EffectInfoList.Add(effectInfo);
				effectInfo.SkillType = aBuffDebuff.AffectType;
				effectInfo.IsEnable = true;
				effectInfo.EffectId = 0;
				effectInfo.BuffOrDebuff = EBuffOrDebuff.None;
				effectInfo.EffectName = setting.GetEffectNameOrVariationEffectName(aPlayerEffectInfo.BattlePlayerLink.BattleHeroReal.HeroRealLink.HeroInfo.costumeNo);
				effectInfo.GoEffect = go;
				effectInfo.hideType = setting.hideType;
				effectInfo.TwScale = go.AddComponent<AcTweenScale>();
				effectInfo.TwScale.Play(go.transform, Vector3.zero, Vector3.one, 0.5f, true, null, go.transform);
				if (effectInfo.hideType == BuffDebuffEffectHideType.RendererOff)
				{
					effectInfo.Renderers = go.GetComponentsInChildren<Renderer>();
				}
			}
		}
	}

	/// <summary>
	/// Skill types handled as unique effects by _updateUniqueEffect and _enableUniqueEffect.
	/// </summary>
	private bool _isEnableUniqueEffect(int aSkillType)
	{
		switch (aSkillType)
		{
		case 30:
		case 40:
		case 320:
		case 340:
		case 10030:
		case 10040:
		case 10050:
		case 10060:
		case 10120:
		case 100100:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Returns null when no attach transform is found. The effect is parented to the attach
	/// transform, and gets an AcAttachPosition only when a follow bone was found.
	/// </summary>
	private GameObject _createEffect(AcBuffDebuffPlayerEffectInfo aPlayerEffectInfo, AcBattleBuffDebuffEffectSetting aEffectSetting)
	{
		Transform attachTransform = _getAttachTransform(aPlayerEffectInfo, aEffectSetting);
		if (attachTransform == null)
		{
			return null;
		}
		Transform parent = attachTransform;
		Transform followTransform = null;
		if (aEffectSetting.isFollowBone)
		{
			followTransform = _getFollowTransform(aPlayerEffectInfo, aEffectSetting);
		}
		string effectNameOrVariationEffectName = aEffectSetting.GetEffectNameOrVariationEffectName(aPlayerEffectInfo.BattlePlayerLink.BattleHeroReal.HeroRealLink.HeroInfo.costumeNo);
		GameObject gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(effectNameOrVariationEffectName, Vector3.zero, Quaternion.identity, Vector3.zero, 1f, parent, true, true);
		if (followTransform != null)
		{
			AcAttachPosition acAttachPosition = gameObject.AddComponent<AcAttachPosition>();
			acAttachPosition.AttachTransform = attachTransform;
			FollowParam followParam = acAttachPosition.FollowParam;
			followParam.followTransform = followTransform;
			followParam.followInter = aEffectSetting.followInter;
			followParam.flag = aEffectSetting.followFlag;
			followParam.isIgnoreTimeScale = aEffectSetting.isIgnoreFollowTimeScale;
			acAttachPosition.InitFollowY();
		}
		return gameObject;
	}

	/// <summary>
	/// Chooses the attach point in this order: the animator bone, then the named transform, then
	/// the hero's root transform.
	/// </summary>
	private Transform _getAttachTransform(AcBuffDebuffPlayerEffectInfo aPlayerEffectInfo, AcBattleBuffDebuffEffectSetting aEffectSetting)
	{
		if (aEffectSetting.IsAttachBone)
		{
			return aPlayerEffectInfo.BattlePlayerLink.HeroLink.HeroAnimation.AnimatorLink.GetBoneTransform(aEffectSetting.AttachBone);
		}
		if (aEffectSetting.IsAttachTransform)
		{
			return aPlayerEffectInfo.BattlePlayerLink.HeroLink.HeroAnimation.FindTransform(aEffectSetting.TransformName);
		}
		return aPlayerEffectInfo.BattlePlayerLink.HeroLink.trans;
	}

	private Transform _getFollowTransform(AcBuffDebuffPlayerEffectInfo aPlayerEffectInfo, AcBattleBuffDebuffEffectSetting aEffectSetting)
	{
		if (aEffectSetting.isFollowBone)
		{
			return aPlayerEffectInfo.BattlePlayerLink.HeroLink.HeroAnimation.AnimatorLink.GetBoneTransform(aEffectSetting.followBone);
		}
		return null;
	}

	/// <summary>
	/// Returns at once when the level is at or above the buff/debuff threshold. Otherwise every
	/// entry is tweened out through an EffectId lookup.
	/// </summary>
	public void OnQualityLevelChanged(int aLevel)
	{
		if (AcConfigQualityLevelDefine.ENABLE_FX_BUFF_DEBUFF <= aLevel)
		{
			return;
		}
		for (int i = 0; i < m_playerInfoList.Count; i++)
		{
			AcBuffDebuffPlayerEffectInfo acBuffDebuffPlayerEffectInfo = m_playerInfoList[i];
			for (int j = 0; j < acBuffDebuffPlayerEffectInfo.EffectInfoList.Count; j++)
			{
				AcEffectInfo acEffectInfo = acBuffDebuffPlayerEffectInfo.EffectInfoList[j];
				acBuffDebuffPlayerEffectInfo.PlayTweenScale(acEffectInfo.EffectId, false, delegate(Transform aTf)
				{
					aTf.gameObject.SetActive(false);
				});
			}
		}
	}

	private void _registPlayer(AcBattlePlayer aBattlePlayer)
	{
		// A null player is ignored; a valid one is added after its hero is ready.
		if (aBattlePlayer != null)
		{
			StartCoroutine(_registPlayerCoroutine(aBattlePlayer));
		}
	}

	private IEnumerator _registPlayerCoroutine(AcBattlePlayer aBattlePlayer)
	{
		// Polls once a frame until the hero reports ready.
		while (!aBattlePlayer.HeroLink.IsReady())
		{
			yield return null;
		}
		AcBuffDebuffPlayerEffectInfo playerInfo = new AcBuffDebuffPlayerEffectInfo();
		playerInfo.BattlePlayerLink = aBattlePlayer;
		// The record is added before the base effect is created, so it stays registered even if
		// that creation returns null.
		m_playerInfoList.Add(playerInfo);
		GameObject go = _createEffect(playerInfo, m_effBuffBase);
		if (!(go == null))
		{
			go.transform.localScale = Vector3.one;
			playerInfo.GoBuffEffectBase = go;
			playerInfo.RotateThisEffectBase = go.GetComponentInChildren<AcRotateThis>(true);
			AcBattleUtility.AdaptTeamColor(go, (EGroupId)playerInfo.BattlePlayerLink.GroupId);
			playerInfo.TwScaleEffectBase = go.GetComponentInChildren<AcTweenScale>(true);
			// The base tween starts at zero scale and the object starts inactive. LastUpdate opens
			// it only when a common effect is enabled.
			playerInfo.TwScaleEffectBase.transform.localScale = Vector3.zero;
			go.SetActive(false);
		}
	}

	/// <summary>
	/// Sets the custom-event flag on every unique entry with this name, for the first record that
	/// belongs to the player.
	/// </summary>
	private void _enableUniqueEffect(AcBattlePlayer aBattlePlayer, string aEffectName, bool aIsEnable)
	{
		for (int i = 0; i < m_playerInfoList.Count; i++)
		{
			AcBuffDebuffPlayerEffectInfo acBuffDebuffPlayerEffectInfo = m_playerInfoList[i];
			// The cast to object makes this a plain reference comparison.
			if ((object)acBuffDebuffPlayerEffectInfo.BattlePlayerLink != aBattlePlayer)
			{
				continue;
			}
			for (int j = 0; j < acBuffDebuffPlayerEffectInfo.EffectInfoList.Count; j++)
			{
				AcEffectInfo acEffectInfo = acBuffDebuffPlayerEffectInfo.EffectInfoList[j];
				if (_isEnableUniqueEffect(acEffectInfo.SkillType) && !(acEffectInfo.EffectName != aEffectName))
				{
					acEffectInfo.IsEnableUniqueFromCustomEvent = aIsEnable;
				}
			}
			break;
		}
	}
}
