/*
 * Attaches visual effects to a hero's bones and shows or hides them as the hero's animator state,
 * damage flag and buffs/debuffs change. Initialize finds the hero and animator holder and
 * subscribes to buff/debuff events when needed. It then creates each configured effect under a
 * root bone, runs one activation pass and one placement pass. Each Update re-evaluates activation
 * only when the tag hash, state hash or damaging flag differs from the last values seen, while
 * buff events force a re-evaluation. LateUpdate then moves every visible effect onto its bone
 * after animation has posed the skeleton.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

public class AcBattleFxUniqueHeroEffect : MonoBehaviour, IHeroComponent, IEventSystemHandler
{
	/// <summary>
	/// Both leaves the match result unchanged, Damaged additionally requires the hero to be
	/// damaging, and NonDamaged requires it not to be.
	/// </summary>
	public enum DamageBehaviorType
	{
		Both = 0,
		Damaged = 1,
		NonDamaged = 2
	}

	/// <summary>
	/// One effect's inspector settings, plus runtime-only lookup sets and instance references that
	/// CreateEffects fills in.
	/// </summary>
	[Serializable]
	public class EffectWrapper
	{
		public string EffectName;

		public string BoneName;

		public string[] AnimationTagNames;

		public string[] AnimationNames;

		/// <summary>
		/// Inverts the animation match, so the effect shows in every state except the listed tags
		/// and names.
		/// </summary>
		public bool IsExclusive;

		/// <summary>
		/// When this or WorkTypeIds yields any nonzero id, an effect that otherwise matches shows
		/// only while the hero carries a buff/debuff with a listed skill id or effect id.
		/// </summary>
		public int[] WorkSkillIds;

		public int[] WorkTypeIds;

		public DamageBehaviorType DamageBehaviorType;

		public Vector3 Scale = Vector3.one;

		[Header("Offsets")]
		public Vector3 Position;

		public bool FixPosition;

		public bool NotUseRootRotationForPosition;

		public Vector3 Rotation;

		public bool FixRotation;

		public bool NotUseRootRotationForRotation;

		public bool FixScale;

		/// <summary>
		/// Built from the arrays above in CreateEffects, with empty names and zero ids dropped and
		/// duplicates collapsed, so zero never matches.
		/// </summary>
		[NonSerialized]
		public HashSet<int> AnimationTagHashes = new HashSet<int>();

		[NonSerialized]
		public HashSet<int> AnimationHashes = new HashSet<int>();

		[NonSerialized]
		public HashSet<int> WorkSkillIdHashes = new HashSet<int>();

		[NonSerialized]
		public HashSet<int> WorkTypeIdHashes = new HashSet<int>();

		[NonSerialized]
		public GameObject EffectObject;

		[NonSerialized]
		public Transform EffectTransform;

		[NonSerialized]
		public Transform BoneTransform;
	}

	public EffectWrapper[] Effects;

	private IAnimatorHolder heroAnimatorHolder;

	private AcBattleHero heroWorkHolder;

	private Transform transformCache;

	private Transform parentTransform;

	private List<IDisposable> workSubscriptions;

	/// <summary>
	/// Last animator and damage values seen by UpdateState; they start at 0, 0 and false, matching
	/// the initial activation pass.
	/// </summary>
	private int lastTagHash;

	private int lastHash;

	private bool lastIsDamaging;

	private int variationIndex;

	/// <summary>
	/// heroId is not read; the null prefab list makes CreateEffects obtain each effect from the
	/// battle factory.
	/// </summary>
	public void Initialize(int heroId, int heroVariation)
	{
		Initialize(null, heroVariation);
	}

	public void Initialize(IList<GameObject[]> effectPrefabs, int heroVariation)
	{
		variationIndex = heroVariation;
		AcBattleHero component = GetComponent<AcBattleHero>();
		heroAnimatorHolder = component;
		heroWorkHolder = component;
		// Buff/debuff subscriptions exist only if some effect has a skill or type condition;
		// earlier ones are disposed first so a repeated Initialize does not stack handlers.
		if (HasWorkCondition())
		{
			if (workSubscriptions != null)
			{
				using (List<IDisposable>.Enumerator enumerator = workSubscriptions.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						IDisposable current = enumerator.Current;
						current.Dispose();
					}
				}
				workSubscriptions.Clear();
			}
			else
			{
				workSubscriptions = new List<IDisposable>();
			}
			// Buff changes do not alter animator hashes, so each handler forces UpdateState to
			// skip its change check.
			if (component != null)
			{
				workSubscriptions.Add(component.OnBuffDebuffAdded.Subscribe(delegate
				{
					UpdateState(true);
				}));
				workSubscriptions.Add(component.OnBuffDebuffRemoved.Subscribe(delegate
				{
					UpdateState(true);
				}));
				workSubscriptions.Add(component.OnBuffDebuffEnabled.Subscribe(delegate
				{
					UpdateState(true);
				}));
				workSubscriptions.Add(component.OnBuffDebuffDestroyed.Subscribe(delegate
				{
					UpdateState(true);
				}));
			}
		}
		// Without an AcBattleHero, an animator holder is added to the linked model's instance;
		// heroWorkHolder stays null, so buff conditions are then ignored.
		if (heroAnimatorHolder == null)
		{
			LcLinkModel component2 = GetComponent<LcLinkModel>();
			if (component2 != null && component2.InstancedGameObject != null)
			{
				heroAnimatorHolder = component2.InstancedGameObject.AddComponent<AcHeroAnimatorHolder>();
			}
		}
		transformCache = base.transform;
		// Effects are parented to this root bone, and fixed offsets are rotated by it; this object
		// is the fallback.
		parentTransform = GetTargetBone("Character1_Reference");
		if (parentTransform == null)
		{
			parentTransform = base.gameObject.transform;
		}
		CreateEffects(effectPrefabs);
		// Zero hashes never match, so non-exclusive effects start hidden while exclusive ones
		// show, subject to buff and non-damaged conditions.
		UpdateEffectsActivation(0, 0, false);
		UpdateEffectsTransform();
	}

	private bool HasWorkCondition()
	{
		EffectWrapper[] effects = Effects;
		for (int i = 0; i < effects.Length; i++)
		{
			EffectWrapper effectWrapper = effects[i];
			if ((effectWrapper.WorkSkillIds != null && effectWrapper.WorkSkillIds.Length > 0) || (effectWrapper.WorkTypeIds != null && effectWrapper.WorkTypeIds.Length > 0))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// For each named effect, "{variation}" is replaced by the two-digit variation (3 becomes
	/// "03"). The effect is created from the prefab lists or the factory under parentTransform, its
	/// hash sets are built, team colour is applied, and it is deactivated. Creation failures leave
	/// EffectObject null, and later passes skip that effect.
	/// </summary>
	private void CreateEffects(IList<GameObject[]> effectPrefabs = null)
	{
		if (Effects == null)
		{
			return;
		}
		for (int i = 0; i < Effects.Length; i++)
		{
			EffectWrapper effectWrapper = Effects[i];
			if (string.IsNullOrEmpty(effectWrapper.EffectName))
			{
				continue;
			}
			Transform targetBone = GetTargetBone(effectWrapper.BoneName);
			GameObject gameObject = null;
			string name = effectWrapper.EffectName.Replace("{variation}", variationIndex.ToString("D2"));
			gameObject = ((effectPrefabs != null) ? CreateEffectFromPrefabs(effectPrefabs, name, effectWrapper.Position, Quaternion.Euler(effectWrapper.Rotation), effectWrapper.Scale, parentTransform) : Singleton<AcBattleFactory>.Instance.CreateEffect(name, effectWrapper.Position, Quaternion.Euler(effectWrapper.Rotation), effectWrapper.Scale, 1f, parentTransform, true, true));
			if (gameObject == null)
			{
				continue;
			}
			effectWrapper.EffectObject = gameObject;
			effectWrapper.EffectTransform = gameObject.transform;
			effectWrapper.BoneTransform = targetBone;
			// In/out effects are deactivated rather than destroyed when played out, so a later
			// PlayIn can reuse the same instance.
			AcBattleFxInOutEffect component = gameObject.GetComponent<AcBattleFxInOutEffect>();
			if (component != null)
			{
				component.DestroyWhenOut = true;
				component.InactivateInsteadDestroyWhenOut = true;
			}
			effectWrapper.AnimationTagHashes.Clear();
			if (effectWrapper.AnimationTagNames != null)
			{
				for (int j = 0; j < effectWrapper.AnimationTagNames.Length; j++)
				{
					int num = ((!string.IsNullOrEmpty(effectWrapper.AnimationTagNames[j])) ? Animator.StringToHash(effectWrapper.AnimationTagNames[j]) : 0);
					if (num != 0 && !effectWrapper.AnimationTagHashes.Contains(num))
					{
						effectWrapper.AnimationTagHashes.Add(num);
					}
				}
			}
			effectWrapper.AnimationHashes.Clear();
			if (effectWrapper.AnimationNames != null)
			{
				for (int k = 0; k < effectWrapper.AnimationNames.Length; k++)
				{
					int num2 = ((!string.IsNullOrEmpty(effectWrapper.AnimationNames[k])) ? Animator.StringToHash(effectWrapper.AnimationNames[k]) : 0);
					if (num2 != 0 && !effectWrapper.AnimationHashes.Contains(num2))
					{
						effectWrapper.AnimationHashes.Add(num2);
					}
				}
			}
			effectWrapper.WorkSkillIdHashes.Clear();
			if (effectWrapper.WorkSkillIds != null)
			{
				for (int l = 0; l < effectWrapper.WorkSkillIds.Length; l++)
				{
					int num3 = effectWrapper.WorkSkillIds[l];
					if (num3 != 0 && !effectWrapper.WorkSkillIdHashes.Contains(num3))
					{
						effectWrapper.WorkSkillIdHashes.Add(num3);
					}
				}
			}
			effectWrapper.WorkTypeIdHashes.Clear();
			if (effectWrapper.WorkTypeIds != null)
			{
				for (int m = 0; m < effectWrapper.WorkTypeIds.Length; m++)
				{
					int num4 = effectWrapper.WorkTypeIds[m];
					if (num4 != 0 && !effectWrapper.WorkTypeIdHashes.Contains(num4))
					{
						effectWrapper.WorkTypeIdHashes.Add(num4);
					}
				}
			}
			// Passes the hero's group as team colour to every ITeamColorEffectHandler on the
			// effect object.
			ExecuteEvents.Execute(gameObject, null, delegate(ITeamColorEffectHandler target, BaseEventData args)
			{
				target.SetTeamColor((EGroupId)heroAnimatorHolder.GroupId);
			});
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Instantiates the first prefab, scanning lists in order, whose name equals name exactly.
	/// SetParent with worldPositionStays false turns the given position and rotation into local
	/// values under the parent. The scale is also stored as the in/out effect's InitialScale.
	/// Returns null when no name matches.
	/// </summary>
	private GameObject CreateEffectFromPrefabs(IList<GameObject[]> prefabs, string name, Vector3 position, Quaternion rotation, Vector3 scale, Transform parentTransform)
	{
		for (int i = 0; i < prefabs.Count; i++)
		{
			GameObject[] array = prefabs[i];
			foreach (GameObject gameObject in array)
			{
				if (gameObject.name != name)
				{
					continue;
				}
				GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject, position, rotation);
				if (gameObject2 != null)
				{
					Transform transform = gameObject2.transform;
					transform.localScale = scale;
					if (parentTransform != null)
					{
						transform.SetParent(parentTransform, false);
					}
					AcBattleFxInOutEffect component = gameObject2.GetComponent<AcBattleFxInOutEffect>();
					if (component != null)
					{
						component.InitialScale = scale;
					}
					return gameObject2;
				}
				return null;
			}
		}
		return null;
	}

	private Transform GetTargetBone(string name)
	{
		return transformCache.FindDeepChild(name);
	}

	private void Update()
	{
		UpdateState(false);
	}

	/// <summary>
	/// isForce bypasses the change check so that buff events re-evaluate even when the animator is
	/// unchanged.
	/// </summary>
	private void UpdateState(bool isForce)
	{
		if (!(heroAnimatorHolder == null))
		{
			int stateTagHash = heroAnimatorHolder.GetStateTagHash();
			int stateHash = heroAnimatorHolder.GetStateHash();
			bool flag = heroAnimatorHolder.IsDamaging();
			if (isForce || stateTagHash != lastTagHash || stateHash != lastHash || flag != lastIsDamaging)
			{
				UpdateEffectsActivation(stateTagHash, stateHash, flag);
				lastTagHash = stateTagHash;
				lastHash = stateHash;
				lastIsDamaging = flag;
			}
		}
	}

	private void LateUpdate()
	{
		UpdateEffectsTransform();
	}

	/// <summary>
	/// Example: a non-exclusive effect listing an "Attack" animation with NonDamaged shows during
	/// Attack while not damaging, and hides if the hero is hit mid-attack. An exclusive effect
	/// would instead show in every other state.
	/// </summary>
	private void UpdateEffectsActivation(int tagHash, int hash, bool isDamaging)
	{
		if (Effects == null)
		{
			return;
		}
		for (int i = 0; i < Effects.Length; i++)
		{
			EffectWrapper effectWrapper = Effects[i];
			if (!(effectWrapper.EffectObject == null))
			{
				bool flag = false;
				if (effectWrapper.AnimationTagHashes.Contains(tagHash) || effectWrapper.AnimationHashes.Contains(hash))
				{
					if (!effectWrapper.IsExclusive)
					{
						flag = true;
					}
				}
				else if (effectWrapper.IsExclusive)
				{
					flag = true;
				}
				// A buff check can only turn a shown effect off, never turn on one the animation
				// rule rejected.
				if (heroWorkHolder != null && flag && (effectWrapper.WorkSkillIdHashes.Count != 0 || effectWrapper.WorkTypeIdHashes.Count != 0))
				{
					flag = false;
					List<AcBattleObjectBuffDebuff> buffDebuffList = heroWorkHolder.GetBuffDebuffList();
					for (int j = 0; j < buffDebuffList.Count; j++)
					{
						AcBattleObjectBuffDebuff acBattleObjectBuffDebuff = buffDebuffList[j];
						// The skill id match requires an enabled buff with skill parameters; the
						// effect id match checks neither.
						if (acBattleObjectBuffDebuff.IsEnable && acBattleObjectBuffDebuff.ParamLink != null && acBattleObjectBuffDebuff.ParamLink.SkillParamLink != null && effectWrapper.WorkSkillIdHashes.Contains(acBattleObjectBuffDebuff.ParamLink.SkillParamLink.id))
						{
							flag = true;
							break;
						}
						if (effectWrapper.WorkTypeIdHashes.Contains(acBattleObjectBuffDebuff.EffectId))
						{
							flag = true;
							break;
						}
					}
				}
				switch (effectWrapper.DamageBehaviorType)
				{
				case DamageBehaviorType.Damaged:
					flag = flag && isDamaging;
					break;
				case DamageBehaviorType.NonDamaged:
					flag = flag && !isDamaging;
					break;
				}
				if (flag)
				{
					// Effects with an in/out handler animate via PlayIn/PlayOut, called on every
					// re-evaluation; others are toggled directly.
					if (ExecuteEvents.CanHandleEvent<IInOutEffectHandler>(effectWrapper.EffectObject))
					{
						ExecuteEvents.Execute(effectWrapper.EffectObject, null, delegate(IInOutEffectHandler target, BaseEventData args)
						{
							target.PlayIn(false);
						});
					}
					else if (!effectWrapper.EffectObject.activeSelf)
					{
						effectWrapper.EffectObject.SetActive(true);
					}
				}
				else if (ExecuteEvents.CanHandleEvent<IInOutEffectHandler>(effectWrapper.EffectObject))
				{
					ExecuteEvents.Execute(effectWrapper.EffectObject, null, delegate(IInOutEffectHandler target, BaseEventData args)
					{
						target.PlayOut(false, 0);
					});
				}
				else if (effectWrapper.EffectObject.activeSelf)
				{
					effectWrapper.EffectObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// FixPosition adds the offset, rotated and scaled by the root unless opted out, to the bone's
	/// world position; otherwise the offset is in bone space. Rotation follows the same choice.
	/// Unless FixScale is set, scale is the bone's lossy scale times Scale, so a bone at 2 with
	/// Scale 1 gives localScale 2.
	/// </summary>
	private void UpdateEffectsTransform()
	{
		for (int i = 0; i < Effects.Length; i++)
		{
			EffectWrapper effectWrapper = Effects[i];
			// Only created, active effects with a found bone are placed.
			if (!(effectWrapper.EffectObject == null) && effectWrapper.EffectObject.activeSelf && !(effectWrapper.BoneTransform == null))
			{
				Vector3 vector = effectWrapper.Position;
				if (effectWrapper.FixPosition)
				{
					vector = effectWrapper.BoneTransform.position + ((!effectWrapper.NotUseRootRotationForPosition) ? parentTransform.TransformVector(vector) : vector);
				}
				else
				{
					vector = effectWrapper.BoneTransform.TransformPoint(vector);
				}
				effectWrapper.EffectTransform.position = vector;
				Quaternion quaternion = Quaternion.Euler(effectWrapper.Rotation);
				if (effectWrapper.FixRotation)
				{
					quaternion = ((!effectWrapper.NotUseRootRotationForRotation) ? (parentTransform.rotation * quaternion) : quaternion);
				}
				else
				{
					quaternion = effectWrapper.BoneTransform.rotation * quaternion;
				}
				effectWrapper.EffectTransform.rotation = quaternion;
				Vector3 localScale = effectWrapper.Scale;
				if (!effectWrapper.FixScale)
				{
					localScale = Vector3.Scale(effectWrapper.BoneTransform.lossyScale, localScale);
				}
				effectWrapper.EffectTransform.localScale = localScale;
			}
		}
	}

	/// <summary>
	/// Disposes the buff/debuff subscriptions so their handlers stop calling into this destroyed
	/// component.
	/// </summary>
	private void OnDestroy()
	{
		if (workSubscriptions != null)
		{
			using (List<IDisposable>.Enumerator enumerator = workSubscriptions.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IDisposable current = enumerator.Current;
					current.Dispose();
				}
			}
			workSubscriptions.Clear();
			workSubscriptions = null;
		}
	}
}
