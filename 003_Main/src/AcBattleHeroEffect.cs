/*
 * Spawns and tracks the visual and sound effects of one battle hero: hit effects, skill and
 * animation-event effects, sound effects and voice, a ring of reusable card-stock effects, and
 * stacked long-lived effects. SetupInfo must supply the hero control and group before effects are
 * sent, because most senders read the link's user id, hero and targets. Start indexes the child
 * transforms by name and starts a coroutine that, once the hero is ready, builds the card-stock
 * ring and finds the timeline override. Guard and general tracked effects share one pool of
 * StackableEffect entries, taken on first creation and returned when an entry is removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AcBattleHeroEffect : MonoBehaviour
{
	/// <summary>
	/// Filled once in Start; before that every lookup misses and callers fall back to the root
	/// emitter.
	/// </summary>
	private Dictionary<string, Transform> m_transDic = new Dictionary<string, Transform>();

	/// <summary>
	/// Set to this component's transform in Awake; the default parent and origin for effects,
	/// sounds and voice.
	/// </summary>
	private Transform m_rootEmitter;

	/// <summary>
	/// Origin for animation-event effects and sounds, chosen by SetEmitterPos.
	/// </summary>
	private Transform m_effectEmitterPos;

	private EGroupId m_groupId;

	private AcBattleHeroControl m_heroControlLink;

	/// <summary>
	/// Ring built in StateWaitInit; its size is how many stocks can be shown at once.
	/// </summary>
	private List<AcBattleFxCardStock> m_reservedCardEffectList = new List<AcBattleFxCardStock>();

	/// <summary>
	/// Pushes not yet popped; it may exceed the ring size, and the extra stocks are shown only as
	/// slots free up.
	/// </summary>
	private int m_useReservedCardEffectCount;

	/// <summary>
	/// Ring slot of the oldest shown stock; PopCardStock hides it and advances this index.
	/// </summary>
	private int m_topReservedCardEffectIndex;

	/// <summary>
	/// Assigned at the end of StateWaitInit, so override ids are ignored until initialisation
	/// finishes.
	/// </summary>
	private AcBattleTimelineEffectOverride effectOverride;

	/// <summary>
	/// Keyed by skill record id; filled by SendSkillEffect for skill filter type 50.
	/// </summary>
	private Dictionary<int, AcBattleHeroEffect.StackableEffect> m_guardEffects = new Dictionary<int, AcBattleHeroEffect.StackableEffect>();

	/// <summary>
	/// Keyed by the caller's id from CreateTrackableEffect.
	/// </summary>
	private Dictionary<string, AcBattleHeroEffect.StackableEffect> m_generalEffects = new Dictionary<string, AcBattleHeroEffect.StackableEffect>();

	/// <summary>
	/// Pool of entries released from both dictionaries, reused before new ones are allocated.
	/// </summary>
	private Stack<AcBattleHeroEffect.StackableEffect> stackableEffectStack = new Stack<AcBattleHeroEffect.StackableEffect>();

	/// <summary>
	/// Creates the named effect at aPos with no parent and, unlike _playHit, plays no sound.
	/// </summary>
	public GameObject PlayMuteki(ref Vector3 aPos, string aName, int aHeroId)
	{
		return Singleton<AcBattleFactory>.Instance.CreateEffect(aName, aPos, Quaternion.identity, Vector3.one, 1f, null, false, false);
	}

	/// <summary>
	/// Plays the hit sound found in master data with aHeroId and 20, using a random value between
	/// -data00 and data00 in the argument SendSE fills with a pitch, then spawns the effect unless
	/// isSeOnly. The sound plays even if the effect then fails to spawn, and null is returned both
	/// for sound-only calls and for failed spawns.
	/// </summary>
	private GameObject _playHit(ref Vector3 aPos, string aName, int aHeroId, Transform parent = null, bool isSeOnly = false)
	{
		AcMasterDataSoundSeRecord record = AcMasterDataSoundSe.GetRecord(aHeroId, 20);
		if (record != null)
		{
			AcAudioManager.PlaySe3D(record.file, aPos, 0f, UnityEngine.Random.Range(-record.data00, record.data00), false);
		}
		if (isSeOnly)
		{
			return null;
		}
		return Singleton<AcBattleFactory>.Instance.CreateEffect(aName, aPos, Quaternion.identity, Vector3.one, 1f, parent, false, false);
	}

	/// <summary>
	/// Skill-like attacks first try the hit effect named by the skill record's file_hit; a non-null
	/// result returns early, while a missing record, empty name or failed spawn falls through to
	/// the generic hit effect.
	/// </summary>
	public void PlayHit(ref Vector3 aPos, bool aIsWeak, EAttributeType aAttributeType, AttackParam aAttackParam, int aHeroId, Transform parent = null)
	{
		if (AcBattleUtility.HasAttackAttribute(aAttackParam.attr, battle.ATK_ATTR.SPECIAL) || AcBattleUtility.HasAttackAttribute(aAttackParam.attr, battle.ATK_ATTR.SKILL) || AcBattleUtility.HasAttackAttribute(aAttackParam.attr, battle.ATK_ATTR.DOT) || AcBattleUtility.HasAttackAttribute(aAttackParam.attr, battle.ATK_ATTR.DASH) || AcBattleUtility.HasAttackAttribute(aAttackParam.attr, battle.ATK_ATTR.HERO_ACTION))
		{
			int skillRecordId = aAttackParam.GetSkillRecordId();
			AcMasterDataCardSkillRecord recordById = Singleton<AcMasterDataCardSkill>.Instance.GetRecordById(skillRecordId);
			if (recordById != null)
			{
				// Skill record 7160 parents its hit to the hips bone instead of the caller's
				// parent.
				if (skillRecordId == 7160)
				{
					parent = this.m_heroControlLink.Hero.HeroAnimation.FindTransform("Character1_Hips");
				}
				// aPos is passed by ref, so for "fx_reset" the caller's vector is also changed to
				// the hero's position.
				if (recordById.file_hit == "fx_reset")
				{
					parent = this.m_heroControlLink.Hero.HeroAnimation.FindTransform("Character1_Reference");
					aPos = this.m_heroControlLink.Hero.trans.position;
				}
				// Names starting with "fx_" are used as given; any other name gets a prefix, so
				// "abc" becomes "fx_skill_hit_abc".
				if (recordById.file_hit.StartsWith("fx_"))
				{
					if (this._playHit(ref aPos, recordById.file_hit, aHeroId, parent, false) != null)
					{
						return;
					}
				}
				else if (!string.IsNullOrEmpty(recordById.file_hit) && this._playHit(ref aPos, "fx_skill_hit_" + recordById.file_hit, aHeroId, parent, false) != null)
				{
					return;
				}
			}
		}
		// isSeOnly is true only when a link with HeroReal exists and that hero's record id is not
		// enabled for hit effects; then only the sound plays. The generic hit is never parented.
		bool isSeOnly = this.m_heroControlLink != null && this.m_heroControlLink.HeroReal != null && !AcBattleController.IsHitEffectEnabledHero(this.m_heroControlLink.HeroReal.HeroRecordLink.id);
		this._playHit(ref aPos, "fx_ch_00_hit_atk_0001", aHeroId, null, isSeOnly);
	}

	/// <summary>
	/// NO_DAMAGE_EFFECT skips both effect and sound; aIsMuteki spawns a fixed effect with no sound;
	/// any other hit goes to the skill-aware overload.
	/// </summary>
	public void PlayHit(ref Vector3 aPos, bool aIsDash, bool aIsWeak, bool aIsMuteki, EAttributeType aAttributeType, AttackParam aAttackParam, int aHeroId, bool isGuarded, Transform parent = null)
	{
		if (AcBattleUtility.HasAttackAttribute(aAttackParam.attr, battle.ATK_ATTR.NO_DAMAGE_EFFECT))
		{
			return;
		}
		if (aIsMuteki)
		{
			this.PlayMuteki(ref aPos, "fx_hit_0002", aHeroId);
		}
		else
		{
			this.PlayHit(ref aPos, aIsWeak, aAttributeType, aAttackParam, aHeroId, parent);
		}
	}

	/// <summary>
	/// Spawns the skill effect under the root emitter and passes it the card if it carries
	/// AcFxHeroSkill.
	/// </summary>
	public void PlaySkill(AcCardReal aCard)
	{
		GameObject gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect("fx_hero_skill00", Vector3.zero, Quaternion.identity, Vector3.one, 1f, this.m_rootEmitter, true, false);
		if (gameObject != null)
		{
			AcFxHeroSkill component = gameObject.GetComponent<AcFxHeroSkill>();
			if (component != null)
			{
				component.Play(aCard);
			}
		}
	}

	/// <summary>
	/// TryGetValue sets m_effectEmitterPos to null on a miss, so the fallback to the root emitter
	/// is needed before the next animation event reads it.
	/// </summary>
	public void SetEmitterPos(string aBoneName)
	{
		if (!this.m_transDic.TryGetValue(aBoneName, out this.m_effectEmitterPos))
		{
			this.m_effectEmitterPos = this.m_rootEmitter;
		}
	}

	/// <summary>
	/// Uses the emitter's world pose at call time; the effect is not parented, so it does not
	/// follow the bone afterwards.
	/// </summary>
	public void PlayAnimationEventEffect(string aName)
	{
		Singleton<AcBattleFactory>.Instance.CreateEffect(aName, this.m_effectEmitterPos.position, this.m_effectEmitterPos.rotation, Vector3.one, 1f, null, false, false);
	}

	/// <summary>
	/// The frame transform is aBase only when aBase is named "Camera", otherwise the root emitter,
	/// and a null aBase becomes that frame too. The attach type decides how aOffset and aOffrot
	/// combine with these; any other attach type creates nothing.
	/// </summary>
	public void SendEffect(Transform aBase, string aName, ref Vector3 aOffset, ref Vector3 aOffrot, ref Vector3 aOffscale, float aParticleScale, bool aIsAttach, HeroAttachType aAttachType, int overrideId)
	{
		Transform transform = null;
		if (aBase != null && aBase.name == "Camera")
		{
			transform = aBase;
		}
		else
		{
			transform = this.m_rootEmitter;
		}
		if (aBase == null)
		{
			aBase = transform;
		}
		GameObject gameObject = null;
		switch (aAttachType)
		{
		// The offset is added in world axes without rotation, the rotation is relative to the
		// frame, and the effect is left unparented.
		case HeroAttachType.None:
		{
			Quaternion rotation = transform.rotation * Quaternion.Euler(aOffrot);
			Vector3 position = transform.position + aOffset;
			gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, position, rotation, aOffscale, aParticleScale, null, false, false);
			break;
		}
		// Attached, aBase becomes the parent and aOffset and aOffrot are passed unchanged.
		// Detached, the offset is turned by aBase's rotation: offset (0,0,1) on a base turned 90
		// degrees about Y lands one unit along +X.
		case HeroAttachType.All:
			if (aIsAttach)
			{
				gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, aOffset, Quaternion.Euler(aOffrot), aOffscale, aParticleScale, aBase, true, false);
			}
			else
			{
				Quaternion rotation2 = aBase.rotation * Quaternion.Euler(aOffrot);
				Vector3 position2 = aBase.position + aBase.rotation * aOffset;
				gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, position2, rotation2, aOffscale, aParticleScale, null, false, false);
			}
			break;
		// The offset is turned by the frame's rotation but based at aBase; when attached,
		// AcAttachPosition keeps following aBase while using the frame for rotation.
		case HeroAttachType.Position:
		{
			Vector3 position3 = aBase.position + transform.rotation * aOffset;
			Quaternion rotation3 = transform.rotation * Quaternion.Euler(aOffrot);
			if (aIsAttach)
			{
				gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, position3, rotation3, aOffscale, aParticleScale, transform, false, false);
				if (gameObject != null)
				{
					AcAttachPosition orAddComponent = gameObject.GetOrAddComponent<AcAttachPosition>();
					orAddComponent.enabled = true;
					orAddComponent.RotationTransform = transform;
					orAddComponent.AttachTransform = aBase;
					orAddComponent.OffsetPosition = aOffset;
					orAddComponent.IsAutoDisable = true;
				}
			}
			else
			{
				gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, position3, rotation3, aOffscale, aParticleScale, null, false, false);
			}
			break;
		}
		// Like Position, but the offset follows aBase's own rotation, and the follower uses aBase
		// for both rotation and position.
		case HeroAttachType.LocalPosition:
		{
			Vector3 position4 = aBase.position + aBase.rotation * aOffset;
			Quaternion rotation4 = transform.rotation * Quaternion.Euler(aOffrot);
			if (aIsAttach)
			{
				gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, position4, rotation4, aOffscale, aParticleScale, transform, false, false);
				if (gameObject != null)
				{
					AcAttachPosition orAddComponent2 = gameObject.GetOrAddComponent<AcAttachPosition>();
					orAddComponent2.enabled = true;
					orAddComponent2.RotationTransform = aBase;
					orAddComponent2.AttachTransform = aBase;
					orAddComponent2.OffsetPosition = aOffset;
					orAddComponent2.IsAutoDisable = true;
				}
			}
			else
			{
				gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, position4, rotation4, aOffscale, aParticleScale, null, false, false);
			}
			break;
		}
		}
		// Team colour and colour filter read m_heroControlLink, so SetupInfo must have run before
		// any effect is sent.
		if (gameObject != null)
		{
			AcBattleUtility.AdaptTeamColor(gameObject, this.m_groupId);
			AcBattleUtility.AdaptColorFilterOwner(gameObject, this.m_heroControlLink.UserId, this.m_groupId);
		}
		if (gameObject != null)
		{
			// TargetObj takes precedence; AttackTargetObj is used only when it is null.
			AcBattleObject acBattleObject = this.m_heroControlLink.TargetObj ?? this.m_heroControlLink.AttackTargetObj;
			if (acBattleObject != null)
			{
				AcBattleFxMoveToTarget component = gameObject.GetComponent<AcBattleFxMoveToTarget>();
				if (component != null)
				{
					component.SetTarget(acBattleObject);
				}
				AcBattleFxChangeAnimatorSpeedByTargetInverseDistance component2 = gameObject.GetComponent<AcBattleFxChangeAnimatorSpeedByTargetInverseDistance>();
				if (component2 != null)
				{
					// Measured once at spawn, from the hero to the target.
					float distance = Vector3.Distance(this.m_heroControlLink.Hero.trans.position, acBattleObject.trans.position);
					component2.SetDistance(distance);
				}
			}
			// Overrides apply only to positive ids and only after StateWaitInit has found the
			// override component.
			if (this.effectOverride != null && overrideId > 0)
			{
				this.effectOverride.Apply(overrideId, gameObject);
			}
		}
	}

	/// <summary>
	/// Places effects like SendEffect, but first resolves the name through GetSkillEffectName, then
	/// adds attribute colour, skill collider and sub-object setup, per-effect setup and guard
	/// stacking. Unlike SendEffect it does not aim effects at a target.
	/// </summary>
	public void SendSkillEffect(Transform aBase, string aName, ref Vector3 aOffset, ref Vector3 aOffrot, ref Vector3 aOffscale, float aParticleScale, bool aIsAttach, HeroAttachType aAttachType, EAttributeType aAttributeType, AcSkillParamGrowth aSkillParam, int aCardSlotNo, bool aIsSpecial, int overrideId = 0)
	{
		Transform transform = null;
		if (aBase != null && aBase.name == "Camera")
		{
			transform = aBase;
		}
		else
		{
			transform = this.m_rootEmitter;
		}
		if (aBase == null)
		{
			aBase = transform;
		}
		GameObject gameObject = null;
		aName = AcBattleUtility.GetSkillEffectName(aName, (aSkillParam == null) ? null : aSkillParam.SkillParamLink, this.m_heroControlLink);
		switch (aAttachType)
		{
		case HeroAttachType.None:
		{
			Quaternion rotation = transform.rotation * Quaternion.Euler(aOffrot);
			Vector3 position = transform.position + aOffset;
			gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, position, rotation, aOffscale, aParticleScale, null, false, false);
			break;
		}
		case HeroAttachType.All:
			if (aIsAttach)
			{
				gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, aOffset, Quaternion.Euler(aOffrot), aOffscale, aParticleScale, aBase, true, false);
			}
			else
			{
				Quaternion rotation2 = aBase.rotation * Quaternion.Euler(aOffrot);
				Vector3 position2 = aBase.position + aBase.rotation * aOffset;
				gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, position2, rotation2, aOffscale, aParticleScale, null, false, false);
			}
			break;
		case HeroAttachType.Position:
		{
			Vector3 position3 = aBase.position + transform.rotation * aOffset;
			Quaternion rotation3 = transform.rotation * Quaternion.Euler(aOffrot);
			if (aIsAttach)
			{
				gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, position3, rotation3, aOffscale, aParticleScale, transform, false, false);
				if (gameObject != null)
				{
					AcAttachPosition orAddComponent = gameObject.GetOrAddComponent<AcAttachPosition>();
					orAddComponent.enabled = true;
					orAddComponent.RotationTransform = transform;
					orAddComponent.AttachTransform = aBase;
					orAddComponent.OffsetPosition = aOffset;
					orAddComponent.IsAutoDisable = true;
				}
			}
			else
			{
				gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, position3, rotation3, aOffscale, aParticleScale, null, false, false);
			}
			break;
		}
		case HeroAttachType.LocalPosition:
		{
			Vector3 position4 = aBase.position + aBase.rotation * aOffset;
			Quaternion rotation4 = transform.rotation * Quaternion.Euler(aOffrot);
			if (aIsAttach)
			{
				gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, position4, rotation4, aOffscale, aParticleScale, transform, false, false);
				if (gameObject != null)
				{
					AcAttachPosition orAddComponent2 = gameObject.GetOrAddComponent<AcAttachPosition>();
					orAddComponent2.enabled = true;
					orAddComponent2.RotationTransform = aBase;
					orAddComponent2.AttachTransform = aBase;
					orAddComponent2.OffsetPosition = aOffset;
					orAddComponent2.IsAutoDisable = true;
				}
			}
			else
			{
				gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(aName, position4, rotation4, aOffscale, aParticleScale, null, false, false);
			}
			break;
		}
		}
		if (gameObject != null)
		{
			AcBattleUtility.AdaptTeamColor(gameObject, this.m_groupId);
			AcBattleUtility.AdaptAttributeColor(gameObject, aAttributeType);
			AcBattleUtility.AdaptSkillFxCollider(gameObject, this.m_heroControlLink, aSkillParam, aCardSlotNo, aIsSpecial);
			AcBattleUtility.AdaptFxSubObject(gameObject, this.m_heroControlLink, aSkillParam, aCardSlotNo, aIsSpecial, this.m_groupId, aAttributeType);
			AcBattleUtility.AdaptColorFilterOwner(gameObject, this.m_heroControlLink.UserId, this.m_groupId);
			// Matches the resolved name, not the one passed in.
			switch (aName)
			{
			case "fx_cm00_special_03":
			case "fx_sr00_special_01":
			{
				AcBattleSkillBullet componentInChildren = gameObject.GetComponentInChildren<AcBattleSkillBullet>();
				if (componentInChildren != null)
				{
					componentInChildren.Setup(this.m_heroControlLink, aSkillParam, null, 0);
				}
				break;
			}
			case "fx_ig00_special_01":
			{
				AcBattleSkillFreezingWave component = gameObject.GetComponent<AcBattleSkillFreezingWave>();
				if (component != null)
				{
					component.Initialize(this.m_heroControlLink, aSkillParam);
				}
				break;
			}
			case "fx_sl00_special_05":
			{
				AcBattleSkillPullField component2 = gameObject.GetComponent<AcBattleSkillPullField>();
				if (component2 != null)
				{
					component2.Begin(this.m_heroControlLink, aSkillParam);
				}
				AcBattleFxCollisionEnter component3 = gameObject.GetComponent<AcBattleFxCollisionEnter>();
				if (component3 != null)
				{
					component3.Owner = this.m_heroControlLink;
				}
				break;
			}
			}
			// For skill filter type 50 the effect's own out-timer is turned off, so it stays until
			// PlayDefaultGuardOutEffect or PlayBreakGuardOutEffect ends it. A repeat of the same
			// skill id raises the stack and replaces the shown instance, playing out the old one;
			// two casts give Stack 2 with only the newer effect visible.
			if (aSkillParam != null && aSkillParam.SkillParamLink.skill_filter_type == 50)
			{
				AcBattleFxInOutEffect component4 = gameObject.GetComponent<AcBattleFxInOutEffect>();
				if (component4 != null)
				{
					component4.OutTimer.IsEnabled = false;
					if (this.m_guardEffects.ContainsKey(aSkillParam.SkillParamLink.id))
					{
						AcBattleHeroEffect.StackableEffect stackableEffect = this.m_guardEffects[aSkillParam.SkillParamLink.id];
						stackableEffect.Stack++;
						if (stackableEffect.InOutEffect != null)
						{
							stackableEffect.InOutEffect.PlayOut(false, 0);
						}
						stackableEffect.InOutEffect = component4;
					}
					else
					{
						// A pooled entry is reused when one is available; both fields are
						// overwritten, so stale values do not carry over.
						AcBattleHeroEffect.StackableEffect stackableEffect2 = null;
						if (this.stackableEffectStack.Count > 0)
						{
							stackableEffect2 = this.stackableEffectStack.Pop();
						}
						else
						{
							stackableEffect2 = new AcBattleHeroEffect.StackableEffect();
						}
						stackableEffect2.InOutEffect = component4;
						stackableEffect2.Stack = 1;
						this.m_guardEffects.Add(aSkillParam.SkillParamLink.id, stackableEffect2);
					}
				}
			}
			if (this.effectOverride != null && overrideId > 0)
			{
				this.effectOverride.Apply(overrideId, gameObject);
			}
			AcBattleFxFitParticleSpeedToHero component5 = gameObject.GetComponent<AcBattleFxFitParticleSpeedToHero>();
			if (component5 != null)
			{
				component5.SetBattleHero(this.m_heroControlLink.Hero);
			}
		}
	}

	/// <summary>
	/// Uses the pose chosen by SetEmitterPos.
	/// </summary>
	public void PlayAnimationEventSE(string aName)
	{
		AcAudioManager.PlaySe3D(aName, this.m_effectEmitterPos.position, 0f, 0f, false);
	}

	/// <summary>
	/// A null aBase falls back to the root emitter; the offset is added in world axes, unrotated.
	/// </summary>
	public void SendSE(Transform aBase, string aName, float aPitch, ref Vector3 aOffset, bool aIsAttach)
	{
		if (aBase == null)
		{
			aBase = this.m_rootEmitter;
		}
		AcAudioManager.PlaySe3D(aName, aBase.position + aOffset, 0f, aPitch, false);
	}

	public void SendVoice(string aName)
	{
		AcAudioManager.PlayVoice3D(aName, this.m_rootEmitter.position, 0f, 0f);
	}

	/// <summary>
	/// Must run before StateWaitInit can finish and before any Send method is called.
	/// </summary>
	public void SetupInfo(AcBattleHeroControl aHeroControl, EGroupId aGroupId)
	{
		this.m_heroControlLink = aHeroControl;
		this.m_groupId = aGroupId;
	}

	/// <summary>
	/// Shows the stock at ring position top plus count when a slot is free, otherwise only counts
	/// it. With a ring of 3, top 1 and count 1, slot 2 is shown; with count 3 nothing is shown and
	/// count becomes 4. The count is raised after PlayCardStock, so PlayCardStock sees how many
	/// were already shown.
	/// </summary>
	public void PushCardStock()
	{
		if (this.m_useReservedCardEffectCount < this.m_reservedCardEffectList.Count)
		{
			int index = (this.m_topReservedCardEffectIndex + this.m_useReservedCardEffectCount) % this.m_reservedCardEffectList.Count;
			this.PlayCardStock(index);
		}
		this.m_useReservedCardEffectCount++;
	}

	/// <summary>
	/// If another stock is already shown, this one's animation time is set 0.125 behind the
	/// previous slot, adding 1 to wrap. Previous at 0.5 gives 0.375; previous at 0.05 gives 1.05 -
	/// 0.125 = 0.925. The first stock keeps its own time.
	/// </summary>
	private void PlayCardStock(int index)
	{
		AcBattleFxCardStock acBattleFxCardStock = this.m_reservedCardEffectList[index];
		acBattleFxCardStock.Show();
		if (this.m_useReservedCardEffectCount > 0)
		{
			int index2 = (index - 1 + this.m_reservedCardEffectList.Count) % this.m_reservedCardEffectList.Count;
			float num = this.m_reservedCardEffectList[index2].GetAnimationTime();
			if (num < 0.125f - Mathf.Epsilon)
			{
				num += 1f;
			}
			acBattleFxCardStock.SetAnimationTime(num - 0.125f);
		}
	}

	/// <summary>
	/// A pop with nothing pushed is ignored. The oldest slot is hidden and top advances; if pushes
	/// still outnumber the ring (ring 3, count 4 dropping to 3), the hidden slot is replayed once
	/// inactive, now as the newest stock.
	/// </summary>
	public void PopCardStock()
	{
		if (this.m_useReservedCardEffectCount <= 0)
		{
			return;
		}
		this.m_useReservedCardEffectCount--;
		this.m_reservedCardEffectList[this.m_topReservedCardEffectIndex].Hide();
		if (this.m_useReservedCardEffectCount >= this.m_reservedCardEffectList.Count)
		{
			base.StartCoroutine(this.StateWaitCardStockEnd(this.m_topReservedCardEffectIndex));
		}
		this.m_topReservedCardEffectIndex = (this.m_topReservedCardEffectIndex + 1) % this.m_reservedCardEffectList.Count;
	}

	/// <summary>
	/// Waits until the slot's GameObject is inactive, so Show is not called while it is still
	/// active.
	/// </summary>
	private IEnumerator StateWaitCardStockEnd(int index)
	{
		while (this.m_reservedCardEffectList[index].gameObject.activeSelf)
		{
			yield return null;
		}
		this.PlayCardStock(index);
		yield break;
	}

	/// <summary>
	/// Hides every slot and resets the ring, so the next push starts again at slot 0.
	/// </summary>
	public void ClearCardStock()
	{
		for (int i = 0; i < this.m_reservedCardEffectList.Count; i++)
		{
			this.m_reservedCardEffectList[i].Hide();
		}
		this.m_useReservedCardEffectCount = 0;
		this.m_topReservedCardEffectIndex = 0;
	}

	/// <summary>
	/// Lowers the stack for the skill id; only when it reaches zero is the effect played out with
	/// index 0 and the entry returned to the pool. Unknown ids are ignored.
	/// </summary>
	public void PlayDefaultGuardOutEffect(int skillRecordId)
	{
		AcBattleHeroEffect.StackableEffect stackableEffect;
		if (this.m_guardEffects.TryGetValue(skillRecordId, out stackableEffect))
		{
			stackableEffect.Stack--;
			if (stackableEffect.Stack <= 0)
			{
				if (stackableEffect.InOutEffect != null)
				{
					stackableEffect.InOutEffect.PlayOut(false, 0);
				}
				this.m_guardEffects.Remove(skillRecordId);
				this.stackableEffectStack.Push(stackableEffect);
			}
		}
	}

	/// <summary>
	/// Ends the guard at once whatever its stack, plays out with index 1 and plays the guard-break
	/// sound; unknown ids are ignored.
	/// </summary>
	public void PlayBreakGuardOutEffect(int skillRecordId)
	{
		AcBattleHeroEffect.StackableEffect stackableEffect;
		if (this.m_guardEffects.TryGetValue(skillRecordId, out stackableEffect))
		{
			if (stackableEffect.InOutEffect != null)
			{
				stackableEffect.InOutEffect.PlayOut(false, 1);
			}
			this.m_guardEffects.Remove(skillRecordId);
			this.stackableEffectStack.Push(stackableEffect);
			AcAudioManager.PlaySe3D("se_game_skill_guardbreak00", this.m_rootEmitter.position, 0f, 0f, false);
		}
	}

	/// <summary>
	/// Returns the largest value from the third argument of GetSkillParam among the three skill
	/// slots whose id is 210, 220 or 230, or 0 when none match.
	/// </summary>
	private float GetGuardSkillDuration(AcSkillParamGrowth skillParam)
	{
		float num = 0f;
		for (int i = 0; i < 3; i++)
		{
			int num2 = 0;
			float num3 = 0f;
			float num4 = 0f;
			skillParam.GetSkillParam(i, ref num2, ref num3, ref num4);
			int skillId = skillParam.GetSkillId(i);
			if (skillId != 210)
			{
				if (skillId != 220)
				{
					if (skillId != 230)
					{
						continue;
					}
				}
			}
			num = Mathf.Max(num, num3);
		}
		return num;
	}

	/// <summary>
	/// The parent is the named child transform when known, else the root emitter. Only effects
	/// carrying AcBattleFxInOutEffect are tracked under id; others spawn untracked. A repeated id
	/// replaces the shown instance and either raises the stack or, with isReplaceStack, resets it
	/// to 1.
	/// </summary>
	public void CreateTrackableEffect(string id, string name, Vector3 position, Quaternion rotation, Vector3 size, string parentTransformName, bool isLocal, bool isReplaceStack)
	{
		Transform transform = this.m_rootEmitter;
		if (!string.IsNullOrEmpty(parentTransformName) && this.m_transDic.ContainsKey(parentTransformName))
		{
			transform = this.m_transDic[parentTransformName];
		}
		GameObject gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(name, position, rotation, size, 1f, transform, isLocal, false);
		if (gameObject == null)
		{
			return;
		}
		AcBattleFxInOutEffect component = gameObject.GetComponent<AcBattleFxInOutEffect>();
		if (component != null)
		{
			component.OutTimer.IsEnabled = false;
			if (this.m_generalEffects.ContainsKey(id))
			{
				AcBattleHeroEffect.StackableEffect stackableEffect = this.m_generalEffects[id];
				if (isReplaceStack)
				{
					stackableEffect.Stack = 1;
				}
				else
				{
					stackableEffect.Stack++;
				}
				if (stackableEffect.InOutEffect != null)
				{
					stackableEffect.InOutEffect.PlayOut(false, 0);
				}
				stackableEffect.InOutEffect = component;
			}
			else
			{
				AcBattleHeroEffect.StackableEffect stackableEffect2 = null;
				if (this.stackableEffectStack.Count > 0)
				{
					stackableEffect2 = this.stackableEffectStack.Pop();
				}
				else
				{
					stackableEffect2 = new AcBattleHeroEffect.StackableEffect();
				}
				stackableEffect2.InOutEffect = component;
				stackableEffect2.Stack = 1;
				this.m_generalEffects.Add(id, stackableEffect2);
			}
		}
	}

	/// <summary>
	/// Ends the tracked effect whatever its stack, playing out with playOutIndex; returns false
	/// when the id is not tracked.
	/// </summary>
	public bool RemoveTrackableEffect(string id, int playOutIndex = 0)
	{
		AcBattleHeroEffect.StackableEffect stackableEffect;
		if (this.m_generalEffects.TryGetValue(id, out stackableEffect))
		{
			if (stackableEffect.InOutEffect != null)
			{
				stackableEffect.InOutEffect.PlayOut(false, playOutIndex);
			}
			this.m_generalEffects.Remove(id);
			this.stackableEffectStack.Push(stackableEffect);
			return true;
		}
		return false;
	}

	private void OnDestroy()
	{
		this.m_heroControlLink = null;
	}

	/// <summary>
	/// Runs before Start and any SetEmitterPos call, so both emitters point at this transform from
	/// the start.
	/// </summary>
	private void Awake()
	{
		this.m_rootEmitter = (this.m_effectEmitterPos = base.transform);
	}

	private void Start()
	{
		// GetComponentsInChildren includes this object. The first transform with a given name is
		// kept; later ones with the same name are skipped.
		foreach (Transform transform in base.GetComponentsInChildren<Transform>())
		{
			if (!this.m_transDic.ContainsKey(transform.name))
			{
				this.m_transDic.Add(transform.name, transform);
			}
		}
		base.StartCoroutine(this.StateWaitInit());
	}

	/// <summary>
	/// Waits frame by frame until SetupInfo has supplied a link and the hero reports ready, then
	/// one more frame. A created stock effect without AcBattleFxCardStock is destroyed and a failed
	/// spawn is skipped, so the ring may hold fewer than three. Each stock is hidden and added a
	/// frame later, so the ring grows over several frames.
	/// </summary>
	private IEnumerator StateWaitInit()
	{
		while (this.m_heroControlLink == null || !this.m_heroControlLink.Hero.IsReady())
		{
			yield return null;
		}
		yield return null;
		Transform attach_trans = this.m_rootEmitter;
		string[] stock_card_effects = new string[]
		{
			"fx_card_stock01",
			"fx_card_stock01",
			"fx_card_stock01"
		};
		foreach (string id in stock_card_effects)
		{
			GameObject effect = Singleton<AcBattleFactory>.Instance.CreateEffect(id, Vector3.zero, Quaternion.identity, Vector3.one, 1f, attach_trans, true, true);
			if (!(effect == null))
			{
				AcBattleFxCardStock fx = effect.GetComponent<AcBattleFxCardStock>();
				if (fx == null)
				{
					UnityEngine.Object.Destroy(effect);
				}
				else
				{
					fx.Hide();
					yield return null;
					this.m_reservedCardEffectList.Add(fx);
				}
			}
		}
		this.effectOverride = base.GetComponentInChildren<AcBattleTimelineEffectOverride>();
		yield break;
	}

	/// <summary>
	/// Stack counts repeats for one key and InOutEffect is the instance currently shown; entries
	/// are pooled, so both fields are set again on reuse.
	/// </summary>
	private class StackableEffect
	{
		public int Stack;

		public AcBattleFxInOutEffect InOutEffect;
	}
}
