/*
 * Runs a charged ground-targeted area attack that fires after a delay. Charging maps time onto a
 * distance ahead of the hero, as in the jumping attack. On SendSkillInternal the local player
 * finds a ground point there by two raycasts, then spawns an effect and queues a delayed hit
 * through SendSkillForSync, also sending the same data over the network. Update counts down the
 * queued hits. Each one that expires runs Invoke, which collects colliders in a capsule at the
 * point, filters them by height and target rules, and sends each survivor an attack carrying
 * paramsBuffer. invokeList is the state shared between SendSkillForSync and Update.
 */
using System.Collections.Generic;
using UnityEngine;
using battle;

[System.Obsolete]
public class AcHeroActionEndRangeFreezingAttack : AcHeroAction
{
	private const float RangeModifierForAI = 0.8f;

	private float chargeTime = 0.0f;
	private float maxChargeTime = 0.0f;
	private float currentChargeTime = 0.0f;
	/// <summary>
	/// Holds a layer index and is shifted into a mask in Invoke.
	/// </summary>
	private int LAYER_ID_BATTLE_OBJ;
	/// <summary>
	/// Unlike LAYER_ID_BATTLE_OBJ, this already holds a mask from GetMask and is passed straight to
	/// Raycast.
	/// </summary>
	private int LAYER_ID_DEFAULT;
	private float range = 0.0f;
	private float minDistance = 0.0f;
	private float maxDistance = 0.0f;
	private float currentDistanceToTarget = 0.0f;
	private List<float> dummyFloatList = new List<float>();
	private float freezingTime = 0.0f;
	private List<float> paramsBuffer = new List<float>();

	public AcHeroActionEndRangeFreezingAttack(float chargeTime, float maxChargeTime, float freezingTime)
	{
		this.chargeTime = chargeTime;
		this.maxChargeTime = maxChargeTime;
		this.freezingTime = freezingTime;
	}

	public override bool IsChargeComplete
	{
		get
		{
			if (this.IsStarted && this.currentChargeTime >= this.chargeTime)
			{
				if (this.heroControl.TargetObj != null)
				{
					Vector3 position = this.heroControl.TargetObj.trans.position;
					Vector3 position2 = this.heroControl.Hero.trans.position;
					position.y = 0f;
					position2.y = 0f;
					float magnitude = (position - position2).magnitude;
					if (magnitude < currentDistanceToTarget + range * RangeModifierForAI)
					{
						return true;
					}
					return false;
				}
				return true;
			}
			return false;
		}
	}

	protected override void Initialize()
	{
		base.Initialize();

		this.LAYER_ID_BATTLE_OBJ = LayerMask.NameToLayer("BattleObj");
		this.LAYER_ID_DEFAULT = LayerMask.GetMask(new string[] { "Default" });

		// SkillParamGrowth
		AcSkillParamGrowth skillParamGrowth = this.heroControl.HeroReal.HeroActionParamGrowth;
		this.range = skillParamGrowth.AreaRange;
		this.minDistance = skillParamGrowth.SkillParamLink.area_param2;
		this.maxDistance = skillParamGrowth.SkillParamLink.area_param3;

		this.CreateChargeFx();
		this.SetAllChargeEffectEnabled(false);

		// Built once per Initialize as six values: a fixed first value, freezingTime, three zeros
		// and the linked skill id. Every attack shares this list instance.
		paramsBuffer.Clear();
		paramsBuffer.Add(740f);
		paramsBuffer.Add(freezingTime);
		paramsBuffer.Add(0f);
		paramsBuffer.Add(0f);
		paramsBuffer.Add(0f);
		paramsBuffer.Add((float)skillParamGrowth.SkillParamLink.id);
	}

	private void InitializeAttackParams()
	{
		this.paramsBuffer.Clear();
		this.paramsBuffer.Add((float)this.heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id);
	}

	protected override void StartInternal()
	{
		this.SetAllChargeEffectEnabled(true);
		this.currentChargeTime = 0.0f;
		this.currentDistanceToTarget = this.minDistance;
	}

	protected override void CancelInternal()
	{
		this.SetAllChargeEffectEnabled(false);
		this.HideActionRange(false);
	}

	protected override void EndInternal(float totalElapsedTime, Vector3 toPosition)
	{
		this.SetAllChargeEffectEnabled(false);
		this.HideActionRange(false);
		if (totalElapsedTime >= this.chargeTime)
		{
			// アクション実行
			this.SetHeroDirection(toPosition);
			
			// アクション終了
			this.heroControl.Hero.HeroActionAfter();
		}
	}

	/// <summary>
	/// Delayed hits waiting to fire. Entries are added by SendSkillForSync and drained by Update.
	/// </summary>
	private List<InvokeItem> invokeList = new List<InvokeItem>();

	public override void Update(float elapsedTime)
	{
		base.Update(elapsedTime);

		// Iterating backward lets RemoveAt drop an entry without skipping the next one.
		for (int i = this.invokeList.Count - 1; i >= 0; i--)
		{
			InvokeItem invokeItem = this.invokeList[i];
			invokeItem.Time -= elapsedTime;
			if (invokeItem.Time <= 0f)
			{
				Invoke(invokeItem.Position, invokeItem.AttackRate, invokeItem.Attribute);
				this.invokeList.RemoveAt(i);
			}
			else
			{
				// InvokeItem is a struct, so the decremented copy has to be written back into the
				// list.
				this.invokeList[i] = invokeItem;
			}
		}
	}

	protected override void UpdateInternal(float elapsedTime)
	{
		this.currentChargeTime += elapsedTime;

		if (this.currentChargeTime >= this.chargeTime)
		{
			// Same linear mapping as in the jumping attack. For example, chargeTime 1,
			// maxChargeTime 3, min 2 and max 6 give a distance of 4 at a charge of 2.
			this.currentDistanceToTarget = this.minDistance + (this.maxDistance - this.minDistance) * ((System.Math.Min(this.currentChargeTime, this.maxChargeTime) - this.chargeTime) / (this.maxChargeTime - this.chargeTime));

			// 範囲指示の移動
			if (AcBattleController.IsManualPlayer(this.heroControl))
			{
				AcBattleGuiUtility.OpenSkillRangeCircleOwner(heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id, this.range, new Vector3(0f, this.currentDistanceToTarget, 0f));
			}
		}

		// 最大溜め時間を超えた場合は、自動でゲージMAXにして打つ
		if (!this.heroControl.IsEnableAI() && this.currentChargeTime >= this.maxChargeTime)
		{
			if (this.heroControl.IsLocalPlayer)
			{
				// Auto-release aim for a human-controlled local hero at full charge. The placement
				// distance still comes from currentDistanceToTarget.
				Vector3 toPosition = this.heroControl.Hero.trans.TransformPoint(Vector3.forward * 10f);
				this.heroControl.EndHeroAction(toPosition, -1f);
			}
		}
	}

	protected override void SendSkillInternal(float attackRate, int attribute)
	{
		if (this.heroControl.IsLocalPlayer)
		{
			Vector3 position = this.heroControl.Hero.trans.position; // 自分の位置
			Vector3 to = this.heroControl.Hero.trans.TransformPoint(Vector3.forward * this.currentDistanceToTarget); // 設置位置候補
			Vector3 applyPosition;
			// If no ground is found under the candidate point, nothing is placed and nothing is
			// sent.
			if (TryGetApplyPosition(position, to, out applyPosition))
			{
				this.SendSkillForSync(position, applyPosition, attackRate, attribute, 0, 0);
				AcNetworkController.SendActionSendSkillSync(this.heroControl.UserId, this.ActionTypeNumber, position, applyPosition, attackRate, attribute, 0, 0);
			}
		}
	}

	private readonly float EffectReferenceRadius = 1.2f;	// 参照した魔方陣の半径

	public override void SendSkillForSync(Vector3 position, Vector3 to, float attackRate, int attribute, int targetId, int targetType)
	{
		base.SendSkillForSync(position, to, attackRate, attribute, targetId, targetType);

		// Example: a range of 2.4 scales the effect by 2.4 / 1.2 = 2, so it matches the hit
		// radius.
		float effectScale = this.range / this.EffectReferenceRadius;

		// 指定された座標にエフェクト生成
		Singleton<AcBattleFactory>.Instance.CreateEffect("fx_ig00_action_01", to, this.heroControl.transform.rotation, new Vector3(effectScale, effectScale, effectScale), 1.0f, null, false, false);

		// The hit fires after the skill's area_active seconds, counted down in Update.
		this.invokeList.Add(new InvokeItem(){ Position = to, Time = this.heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.area_active, AttackRate = attackRate, Attribute = attribute });
	}
	
	private readonly float OverwrapHeightBelowThresholdRatio = 0.5f;
	private readonly float RaycastHeightUpperThresholdRatio = 2.0f;
	private readonly float RaycastHeightBelowThresholdRatio = 5.0f;
	/// <summary>
	/// OverlapCapsuleNonAlloc fills at most this many colliders, so any beyond 32 are not
	/// considered.
	/// </summary>
	private Collider[] colliderBuffer = new Collider[32];

	private void Invoke(Vector3 to, float attackRate, int attribute)
	{
		this.dummyFloatList.Clear();

		float skillPower = AcBattleUtility.CalcSkillPower(this.heroControl.BattlePlayer, this.heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink, this.heroControl.HeroReal.HeroActionParamGrowth, attackRate, ref this.dummyFloatList, attribute);

		// 攻撃カウント
		if (AcBattleController.IsManualPlayer(this.heroControl))
		{
			// Counted once per invocation, whether or not anything is hit.
			AcBattleController.AddHeroActionCount();
			heroControl.BattlePlayer.BattlePlayerScore.AddHeroActionCount(1);
		}
		
		float ownerHeight = this.heroControl.Hero.Height;
		int layerMask = 1 << LAYER_ID_BATTLE_OBJ;
		// A vertical capsule that rises from the placement point by the hero's height, with radius
		// equal to range.
		int validCount = Physics.OverlapCapsuleNonAlloc(to, to + new Vector3(0f, ownerHeight, 0f), this.range, colliderBuffer, layerMask);
		for (int i = 0; i < validCount; i++)
		{
			Collider collider = colliderBuffer[i];
			AcBattleObject targetObject = collider.GetComponent<AcBattleObject>();
			if (targetObject != null)
			{
				// 上下の体積に対してあり得ないスフィアの高さだったら、発生しない。
				float height = (targetObject.trans.position.y - to.y);
				// Example: an owner height of 2 accepts targets whose y offset from the point lies
				// between -1 and 2.
				if (height > ownerHeight || height < - ownerHeight * this.OverwrapHeightBelowThresholdRatio)
				{
					continue;
				}

				if (!this.IsValidTarget(targetObject))
				{
					continue;
				}

				// Attack.
				AttackParam attackParam = new AttackParam();
				// Power is truncated to an int. The attribute only gains the hero-action bit,
				// without the caller's attribute.
				attackParam.power = (int)skillPower;
				attackParam.owner = this.heroControl.Hero;
				attackParam.sender = this.heroControl.Hero;
				attackParam.attr |= ATK_ATTR.HERO_ACTION;
				attackParam.hit_pos = targetObject.GetHitPosition();
				attackParam.param = paramsBuffer;

				AcBattleController.NotifyAttack(this.heroControl, targetObject, ref attackParam);
			}
		}
	}

	private bool IsValidTarget(AcBattleObject battleObject)
	{
		// Dead, dying or invincible objects are never hit, whatever the target setting.
		if (battleObject.IsDeadReserve() || battleObject.Hp <= 0 || battleObject.IsMuteki())
		{
			return false;
		}

		// FRIEND matches the hero itself as well, since it shares its own group. Any target value
		// other than the three listed is rejected.
		switch (this.heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.target)
		{
			case (int)AcSkillData.SKILL_PARAM.Target.SELF:
				{
					if (battleObject.Id == this.heroControl.Hero.Id)
					{
						return true;
					}
					break;
				}
			case (int)AcSkillData.SKILL_PARAM.Target.FRIEND:
				{
					if (battleObject.GroupId == this.heroControl.Hero.GroupId)
					{
						return true;
					}
					break;
				}
			case (int)AcSkillData.SKILL_PARAM.Target.ENEMY:
				{
					if (battleObject.GroupId != this.heroControl.Hero.GroupId)
					{
						return true;
					}
					break;
				}
		}
		return false;
	}

	/// <summary>
	/// Decides the apply position.
	/// </summary>
	/// <param name="fromPosition">Character position.</param>
	/// <param name="toPosition">To position.</param>
	/// <param name="applyPosition">Apply position.</param>
	/// <returns>Return true if you can apply to position. Return false if you can't apply to position.</returns>
	private bool TryGetApplyPosition(Vector3 fromPosition, Vector3 toPosition, out Vector3 applyPosition)
	{
		RaycastHit hit;
		// The first ray starts at twice the hero's height above it and runs horizontally toward
		// the candidate over the flat distance. This finds anything on the Default layer in the
		// way.
		Vector3 raycastStart = fromPosition + new Vector3(0.0f, this.heroControl.Hero.Height * this.RaycastHeightUpperThresholdRatio, 0.0f);
		
		Vector3 dir = toPosition - fromPosition;
		dir.y = 0f;
		float dist = dir.magnitude;
		if (Physics.Raycast(raycastStart, dir, out hit, dist, this.LAYER_ID_DEFAULT))
		{
			// A blocking surface moves the drop point to where the ray hit, so the area cannot be
			// placed beyond it.
			raycastStart = hit.point;
		}
		else
		{
			// With no blocker, the downward ray starts at twice the hero's height above the
			// candidate point.
			raycastStart = toPosition + new Vector3(0.0f, this.heroControl.Hero.Height * this.RaycastHeightUpperThresholdRatio, 0.0f);
		}

		// Example: a height of 2 starts the drop 4 above and searches 10 downward for ground.
		dist = this.heroControl.Hero.Height * this.RaycastHeightBelowThresholdRatio;
		if (Physics.Raycast(raycastStart, -Vector3.up, out hit, dist, this.LAYER_ID_DEFAULT))
		{
			applyPosition = hit.point;
			return true;
		}
		// With no ground below, the unchanged candidate is returned, but the caller discards it
		// because the result is false.
		applyPosition = toPosition;
		return false;
	}

	/// <summary>
	/// A queued delayed hit holding the placement point, the time still left, and the attack rate
	/// and attribute to pass to Invoke.
	/// </summary>
	private struct InvokeItem
	{
		public Vector3 Position;
		public float Time;
		public float AttackRate;
		public int Attribute;
	}
}
