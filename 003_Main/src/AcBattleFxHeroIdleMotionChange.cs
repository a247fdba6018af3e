/*
 * Moves the animator float param_idle_weight of a hero toward 1 while a buff or debuff matching
 * TargetWorkRecordId is enabled, and toward 0 otherwise. Initialize finds the child AcBattleHero
 * and subscribes to its four buff/debuff events, each recomputing isWorkEnabled; Update then steps
 * the weight every frame.
 */
using System;
using UnityEngine;
using UniRx;

public class AcBattleFxHeroIdleMotionChange : MonoBehaviour, IHeroComponent
{
	public int TargetWorkRecordId;
	public float TransitionDuration;
	private AcBattleHero battleHero;

	private bool isWorkEnabled;

	private int animatorVariableHash;

	public void Initialize(int heroId, int heroVariationo)
	{
		battleHero = GetComponentInChildren<AcBattleHero>();
		// AddTo(this) disposes these subscriptions when this component's GameObject is destroyed.
		battleHero.OnBuffDebuffAdded.Subscribe(_ => UpdateWorkState()).AddTo(this);
		battleHero.OnBuffDebuffDestroyed.Subscribe(_ => UpdateWorkState()).AddTo(this);
		battleHero.OnBuffDebuffEnabled.Subscribe(_ => UpdateWorkState()).AddTo(this);
		battleHero.OnBuffDebuffRemoved.Subscribe(_ => UpdateWorkState()).AddTo(this);

		animatorVariableHash = Animator.StringToHash("param_idle_weight");
	}

	private void Update()
	{
		UpdateAnimator();
	}

	private void UpdateAnimator()
	{
		if (battleHero != null)
		{
			var weight = battleHero.GetAnimatorFloatVariable(animatorVariableHash);
			if (isWorkEnabled && weight < 1f)
			{
				if (TransitionDuration <= 0f)
				{
					battleHero.SetAnimatorFloatVariable(animatorVariableHash, 1f);
				}
				else
				{
					// Step is hero deltaTime over TransitionDuration: 0.5 with 0.1 frames adds 0.2
					// per frame, reaching 1 in five frames; a duration of 0 or less snaps.
					battleHero.SetAnimatorFloatVariable(animatorVariableHash, Math.Min(1f, weight + battleHero.deltaTime * (1f / TransitionDuration)));
				}
			}
			else if (!isWorkEnabled && weight > 0f)
			{
				if (TransitionDuration <= 0f)
				{
					battleHero.SetAnimatorFloatVariable(animatorVariableHash, 0f);
				}
				else
				{
					battleHero.SetAnimatorFloatVariable(animatorVariableHash, Math.Max(0f, weight - battleHero.deltaTime * (1f / TransitionDuration)));
				}
			}
		}
	}

	/// <summary>
	/// True when any enabled entry's skill param id equals TargetWorkRecordId; stays false until
	/// one of the events fires.
	/// </summary>
	private void UpdateWorkState()
	{
		if (battleHero != null)
		{
			var buffDebuffList = battleHero.GetBuffDebuffList();
			foreach(var buffDebuff in buffDebuffList)
			{
				if(buffDebuff.IsEnable && buffDebuff.ParamLink.SkillParamLink.id == TargetWorkRecordId)
				{
					isWorkEnabled = true;
					return;
				}
			}
		}
		isWorkEnabled = false;
	}
}
