/*
 * Runs a guard action that, while started, adds one shared guard work object to every affected
 * object's HeroActionWorks and removes it on end or cancel. The work object is built from the
 * damage ratio. Initialize creates the barrier effect once and parks its scale and in-out pieces
 * inactive at time 0. Start plays those pieces forward, and end and cancel play them back.
 */
using System.Collections.Generic;
using UnityEngine;

public class AcHeroActionContinueGuard : AcHeroAction
{
	public AcHeroActionContinueGuard(float damageRatio)
	{
		this.work = new AcHeroActionGuardWork(damageRatio);
	}

	protected override void Initialize()
	{
		this.targetTransformForFx = this.heroControl.Hero.HeroAnimation.FindTransform("Character1_Reference");
		if (this.targetTransformForFx == null)
		{
			this.targetTransformForFx = this.heroControl.Hero.trans;
		}
		this.fxObject = Singleton<AcBattleFactory>.Instance.CreateEffectWithOffset("fx_jt00_barrier_02", Vector3.zero, Quaternion.identity, Vector3.one, 1f, this.targetTransformForFx, true, true);
		this.battleFxScaleChanges = this.fxObject.GetComponentsInChildren<AcBattleFxScaleChangeForScript>();
		if (this.battleFxScaleChanges != null)
		{
			for (int i = 0; i < this.battleFxScaleChanges.Length; i++)
			{
				this.battleFxScaleChanges[i].SetCurrentTime(0f);
				this.battleFxScaleChanges[i].gameObject.SetActive(false);
			}
		}
		this.battleFxObjects = this.fxObject.GetComponentsInChildren<AcBattleFxInOutEffect>();
		if (this.battleFxObjects != null)
		{
			for (int j = 0; j < this.battleFxObjects.Length; j++)
			{
				this.battleFxObjects[j].SetCurrentTime(0f, true);
				this.battleFxObjects[j].gameObject.SetActive(false);
				// Pieces go inactive instead of being destroyed after playing out, so the same
				// effect serves every later start.
				this.battleFxObjects[j].InactivateInsteadDestroyWhenOut = true;
				this.battleFxObjects[j].PlayInWhenEnabled = false;
			}
		}
	}

	protected override void StartInternal()
	{
		// This is the base class's reused list, so it reflects whatever the last GetAffectObjects
		// call produced, and removal walks this same list.
		this.targets = base.GetAffectObjects();
		for (int i = 0; i < this.targets.Count; i++)
		{
			// The same work instance is added to each target, so removal by reference takes out
			// exactly this action's entry.
			this.targets[i].HeroActionWorks.Add(this.work);
		}
		this.FxScaleForward();
	}

	protected override void CancelInternal()
	{
		this.RemoveWorks();
		this.FxScaleBackward();
	}

	protected override void EndInternal(float totalElapsedTime, Vector3 toPosition)
	{
		this.RemoveWorks();
		this.FxScaleBackward();
	}

	protected override void UpdateInternal(float elapsedTime)
	{
	}

	private void FxScaleForward()
	{
		if (this.battleFxScaleChanges != null)
		{
			for (int i = 0; i < this.battleFxScaleChanges.Length; i++)
			{
				this.battleFxScaleChanges[i].Forward(false);
			}
		}
		if (this.battleFxObjects != null)
		{
			for (int j = 0; j < this.battleFxObjects.Length; j++)
			{
				this.battleFxObjects[j].PlayIn(false);
			}
		}
	}

	private void FxScaleBackward()
	{
		if (this.battleFxScaleChanges != null)
		{
			for (int i = 0; i < this.battleFxScaleChanges.Length; i++)
			{
				this.battleFxScaleChanges[i].Backward(false);
			}
		}
		if (this.battleFxObjects != null)
		{
			for (int j = 0; j < this.battleFxObjects.Length; j++)
			{
				this.battleFxObjects[j].PlayOut(false, 0);
			}
		}
	}

	private void RemoveWorks()
	{
		// targets is null until the first start, so an end or cancel before then removes nothing.
		if (this.targets != null)
		{
			for (int i = 0; i < this.targets.Count; i++)
			{
				this.targets[i].HeroActionWorks.Remove(this.work);
			}
		}
	}

	public override bool IsChargeComplete
	{
		get
		{
			return base.IsStarted;
		}
	}

	private AcHeroActionWork work;

	private List<AcBattleObject> targets;

	private GameObject fxObject;

	private Transform targetTransformForFx;

	private AcBattleFxScaleChangeForScript[] battleFxScaleChanges;

	private AcBattleFxInOutEffect[] battleFxObjects;
}
