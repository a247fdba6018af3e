/*
 * Plays 3D sound effects tied to a hero's animator state, damage flag and buffs/debuffs. Each
 * SeStateEvent decides whether it is activated and reacts only to changes: a sound can play on
 * entering or leaving, or repeat on a loop while active. Initialize finds the hero, subscribes to
 * buff events when an event has a work condition, then sets up each event's bone, asset name and
 * hash sets before a first activation pass. Update re-evaluates activation when the animator or
 * damage flag changes, then advances the timer of every activated event, which drives looping
 * playback.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

public class AcBattleFxUniqueHeroState : MonoBehaviour, IHeroComponent, IEventSystemHandler
{
	public enum DamageBehaviorType
	{
		Both = 0,
		Damaged = 1,
		NonDamaged = 2
	}

	/// <summary>
	/// Tracks one state condition; UpdateActivation calls the virtual OnActivated/OnDeactivated
	/// hooks only when the result flips.
	/// </summary>
	[Serializable]
	public class StateEvent
	{
		public string AssetName;

		[NonSerialized]
		public string ReplacedAssetName;

		public string BoneName;

		public string[] AnimationTagNames;

		public string[] AnimationNames;

		public bool IsExclusive;

		public int[] WorkSkillIds;

		public int[] WorkTypeIds;

		public DamageBehaviorType DamageBehaviorType;

		[NonSerialized]
		public HashSet<int> AnimationTagHashes = new HashSet<int>();

		[NonSerialized]
		public HashSet<int> AnimationHashes = new HashSet<int>();

		[NonSerialized]
		public HashSet<int> WorkSkillIdHashes = new HashSet<int>();

		[NonSerialized]
		public HashSet<int> WorkTypeIdHashes = new HashSet<int>();

		[NonSerialized]
		public bool IsInitialized;

		[NonSerialized]
		public bool IsActivated;

		[NonSerialized]
		public float ElapsedTime;

		[NonSerialized]
		public Transform BoneTransform;

		/// <summary>
		/// Falls back to the root when the bone is missing. It replaces "{variation}" with the
		/// two-digit variation (7 becomes "07") and rebuilds the hash sets, dropping empty names,
		/// zero ids and duplicates.
		/// </summary>
		public void Initialize(Transform parentTransform, int variationIndex)
		{
			BoneTransform = parentTransform.FindDeepChild(BoneName);
			if (BoneTransform == null)
			{
				BoneTransform = parentTransform;
			}
			ReplacedAssetName = AssetName.Replace("{variation}", variationIndex.ToString("D2"));
			AnimationTagHashes.Clear();
			if (AnimationTagNames != null)
			{
				for (int i = 0; i < AnimationTagNames.Length; i++)
				{
					int num = ((!string.IsNullOrEmpty(AnimationTagNames[i])) ? Animator.StringToHash(AnimationTagNames[i]) : 0);
					if (num != 0 && !AnimationTagHashes.Contains(num))
					{
						AnimationTagHashes.Add(num);
					}
				}
			}
			AnimationHashes.Clear();
			if (AnimationNames != null)
			{
				for (int j = 0; j < AnimationNames.Length; j++)
				{
					int num2 = ((!string.IsNullOrEmpty(AnimationNames[j])) ? Animator.StringToHash(AnimationNames[j]) : 0);
					if (num2 != 0 && !AnimationHashes.Contains(num2))
					{
						AnimationHashes.Add(num2);
					}
				}
			}
			WorkSkillIdHashes.Clear();
			if (WorkSkillIds != null)
			{
				for (int k = 0; k < WorkSkillIds.Length; k++)
				{
					int num3 = WorkSkillIds[k];
					if (num3 != 0 && !WorkSkillIdHashes.Contains(num3))
					{
						WorkSkillIdHashes.Add(num3);
					}
				}
			}
			WorkTypeIdHashes.Clear();
			if (WorkTypeIds != null)
			{
				for (int l = 0; l < WorkTypeIds.Length; l++)
				{
					int num4 = WorkTypeIds[l];
					if (num4 != 0 && !WorkTypeIdHashes.Contains(num4))
					{
						WorkTypeIdHashes.Add(num4);
					}
				}
			}
		}

		/// <summary>
		/// Shows when an animation tag or name matches, or when none matches for an exclusive
		/// event. A listed skill or effect id on the hero's buffs then narrows this, and the damage
		/// setting filters the result.
		/// </summary>
		public void UpdateActivation(int tagHash, int hash, bool isDamaging, AcBattleHero heroWorkHolder)
		{
			bool flag = false;
			if (AnimationTagHashes.Contains(tagHash) || AnimationHashes.Contains(hash))
			{
				if (!IsExclusive)
				{
					flag = true;
				}
			}
			else if (IsExclusive)
			{
				flag = true;
			}
			if (heroWorkHolder != null && flag && (WorkSkillIdHashes.Count != 0 || WorkTypeIdHashes.Count != 0))
			{
				flag = false;
				List<AcBattleObjectBuffDebuff> buffDebuffList = heroWorkHolder.GetBuffDebuffList();
				for (int i = 0; i < buffDebuffList.Count; i++)
				{
					AcBattleObjectBuffDebuff acBattleObjectBuffDebuff = buffDebuffList[i];
					// Only the skill id match requires the buff to be enabled with skill
					// parameters.
					if (acBattleObjectBuffDebuff.IsEnable && acBattleObjectBuffDebuff.ParamLink != null && acBattleObjectBuffDebuff.ParamLink.SkillParamLink != null && WorkSkillIdHashes.Contains(acBattleObjectBuffDebuff.ParamLink.SkillParamLink.id))
					{
						flag = true;
						break;
					}
					if (WorkTypeIdHashes.Contains(acBattleObjectBuffDebuff.EffectId))
					{
						flag = true;
						break;
					}
				}
			}
			switch (DamageBehaviorType)
			{
			case DamageBehaviorType.Damaged:
				flag = flag && isDamaging;
				break;
			case DamageBehaviorType.NonDamaged:
				flag = flag && !isDamaging;
				break;
			}
			// Hooks fire on edges only, so a condition that stays true does not reset ElapsedTime.
			if (flag)
			{
				if (!IsActivated)
				{
					OnActivated();
				}
			}
			else if (IsActivated)
			{
				OnDeactivated();
			}
			IsActivated = flag;
		}

		public virtual void OnActivated()
		{
			ElapsedTime = 0f;
		}

		public virtual void OnDeactivated()
		{
		}

		public virtual void OnUpdate(float deltaTime)
		{
			ElapsedTime += deltaTime;
		}
	}

	[Serializable]
	public class SeStateEvent : StateEvent
	{
		public bool IsLoop;

		[Tooltip("ループする間隔を設定します。0以下の場合はSEファイルの長さを利用します。")]
		public float LoopDuration;

		[Tooltip("ステイトに入った瞬間再生します。IsLoopが有効な場合は無視されます。")]
		public bool OnPlayActivated;

		[Tooltip("ステイトから出た瞬間再生します。IsLoopが有効な場合は無視されます。")]
		public bool OnPlayDeactivated;

		public Vector3 Offset;

		private void UpdateLoopDuration()
		{
			LoopDuration = AcAudioManager.GetLength(ReplacedAssetName);
		}

		public override void OnActivated()
		{
			base.OnActivated();
			if (LoopDuration <= 0f)
			{
				UpdateLoopDuration();
			}
			// A loop with a known duration starts playing immediately on activation, then repeats
			// from OnUpdate.
			if ((IsLoop && LoopDuration > 0f) || OnPlayActivated)
			{
				Play();
			}
		}

		public override void OnDeactivated()
		{
			base.OnDeactivated();
			if (!IsLoop && OnPlayDeactivated)
			{
				Play();
			}
		}

		public override void OnUpdate(float deltaTime)
		{
			base.OnUpdate(deltaTime);
			// Example: with LoopDuration 1.5 and 0.5 per update, the third update reaches 1.5,
			// plays, and resets to 0, dropping any overshoot.
			if (IsLoop && LoopDuration > 0f && ElapsedTime >= LoopDuration)
			{
				ElapsedTime = 0f;
				Play();
			}
		}

		/// <summary>
		/// Plays at Offset taken in the bone's local space; an empty asset name plays nothing.
		/// </summary>
		private void Play()
		{
			if (!string.IsNullOrEmpty(ReplacedAssetName))
			{
				AcAudioManager.PlaySe3D(ReplacedAssetName, BoneTransform.TransformPoint(Offset), 0f, 0f, false);
			}
		}
	}

	public SeStateEvent[] SeEvents;

	private IAnimatorHolder heroAnimatorHolder;

	private AcBattleHero heroWorkHolder;

	private Transform transformCache;

	private Transform parentTransform;

	private List<IDisposable> workSubscriptions;

	private int lastTagHash;

	private int lastHash;

	private bool lastIsDamaging;

	public void Initialize(int heroId, int heroVariation)
	{
		Initialize(heroVariation);
	}

	/// <summary>
	/// Subscribes to the add, remove and destroy buff streams, each forcing a re-evaluation because
	/// buff changes leave animator hashes unchanged.
	/// </summary>
	public void Initialize(int heroVariation)
	{
		AcBattleHero component = GetComponent<AcBattleHero>();
		heroAnimatorHolder = component;
		heroWorkHolder = component;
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
				workSubscriptions.Add(component.OnBuffDebuffDestroyed.Subscribe(delegate
				{
					UpdateState(true);
				}));
			}
		}
		if (heroAnimatorHolder == null)
		{
			LcLinkModel component2 = GetComponent<LcLinkModel>();
			if (component2 != null && component2.InstancedGameObject != null)
			{
				heroAnimatorHolder = component2.InstancedGameObject.AddComponent<AcHeroAnimatorHolder>();
			}
		}
		transformCache = base.transform;
		parentTransform = GetTargetBone("Character1_Reference");
		if (parentTransform == null)
		{
			// Events whose bone is not found fall back to this root, or to this object.
			parentTransform = transformCache;
		}
		InitializeStateEvents(parentTransform, heroVariation);
		UpdateStateEventActivation(0, 0, false);
	}

	private void InitializeStateEvents(Transform parentTransform, int heroVariation)
	{
		SeStateEvent[] seEvents = SeEvents;
		foreach (SeStateEvent seStateEvent in seEvents)
		{
			seStateEvent.Initialize(parentTransform, heroVariation);
		}
	}

	private bool HasWorkCondition()
	{
		SeStateEvent[] seEvents = SeEvents;
		for (int i = 0; i < seEvents.Length; i++)
		{
			SeStateEvent seStateEvent = seEvents[i];
			if ((seStateEvent.WorkSkillIds != null && seStateEvent.WorkSkillIds.Length > 0) || (seStateEvent.WorkTypeIds != null && seStateEvent.WorkTypeIds.Length > 0))
			{
				return true;
			}
		}
		return false;
	}

	private Transform GetTargetBone(string name)
	{
		return transformCache.FindDeepChild(name);
	}

	private void Update()
	{
		UpdateState(false);
	}

	private void UpdateState(bool isForce)
	{
		if (!(heroAnimatorHolder == null))
		{
			int stateTagHash = heroAnimatorHolder.GetStateTagHash();
			int stateHash = heroAnimatorHolder.GetStateHash();
			bool flag = heroAnimatorHolder.IsDamaging();
			if (isForce || stateTagHash != lastTagHash || stateHash != lastHash || flag != lastIsDamaging)
			{
				UpdateStateEventActivation(stateTagHash, stateHash, flag);
				lastTagHash = stateTagHash;
				lastHash = stateHash;
				lastIsDamaging = flag;
			}
			// Timers advance on every update, not only on change frames, using the game timer's
			// unscaled delta; only activated events advance.
			if (SeEvents != null)
			{
				for (int i = 0; i < SeEvents.Length; i++)
				{
					if (SeEvents[i].IsActivated)
					{
						SeEvents[i].OnUpdate(AcGameTimer.Obj.unscaledDeltaTime);
					}
				}
			}
		}
	}

	private void UpdateStateEventActivation(int tagHash, int hash, bool isDamaging)
	{
		if (SeEvents != null)
		{
			for (int i = 0; i < SeEvents.Length; i++)
			{
				SeEvents[i].UpdateActivation(tagHash, hash, isDamaging, heroWorkHolder);
			}
		}
	}

	/// <summary>
	/// Disposes the buff subscriptions so their handlers stop calling into this destroyed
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
