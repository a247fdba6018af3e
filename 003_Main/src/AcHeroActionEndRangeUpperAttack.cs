/*
 * Implements a charged hero action that strikes a circular area ahead of the hero with attacks
 * tagged as an upper skill. While charging, UpdateInternal grows the strike distance from
 * minDistance toward maxDistance and draws the range circle for the manual player. It also forces
 * a non-AI hero to release at maxChargeTime. On the local client, SendSkillInternal drops the
 * strike point onto the ground with TryGetApplyPosition, applies it locally through
 * SendSkillForSync and broadcasts it. SendSkillForSync spawns the effect and either calls Invoke
 * at once or queues the hit in invokeList, which Update counts down each frame. Invoke computes
 * power once and notifies every valid target inside the strike volume, sharing paramsBuffer.
 */
using UnityEngine;
using System.Collections.Generic;

public class AcHeroActionEndRangeUpperAttack : AcHeroAction
{
	/// <summary>
	/// Scales the area radius in IsChargeComplete, so a target counts as reachable only within 80%
	/// of the radius beyond the current strike distance.
	/// </summary>
	private const float RangeModifierForAI = 0.8f;

	private float chargeTime;
	private float maxChargeTime;
	private float currentChargeTime;
	/// <summary>
	/// Layer mask for the Default layer. It is filled in Initialize and used by both physics
	/// queries in TryGetApplyPosition.
	/// </summary>
	private int LAYER_MASK_DEFAULT;

	private float range;
	private float minDistance;
	private float maxDistance;
	/// <summary>
	/// Forward distance from the hero to the strike centre. It is reset to minDistance on start and
	/// grows in UpdateInternal once the base charge is done.
	/// </summary>
	private float currentDistanceToTarget;

	private float upperForce;

	/// <summary>
	/// Targets may stand at most half the hero's height below the strike point, and at most one
	/// full hero height above it.
	/// </summary>
	private readonly float OverwrapHeightBelowThresholdRatio = 0.5f;
	/// <summary>
	/// TryGetApplyPosition raises its probe in steps of 2 up to 6 (so 2, 4 and 6). Each downward
	/// ray reaches the raised height plus NegativeStopHeightThreshold, so the probe at 4 casts 14
	/// units down.
	/// </summary>
	private readonly float PositiveStopHeightThreshold = 6f;
	private readonly float PositiveHeightCheckStep = 2f;
	private readonly float NegativeStopHeightThreshold = 10f;

	/// <summary>
	/// Radius the effect asset is scaled against: a range of 2.4 gives a uniform effect scale of 2.
	/// </summary>
	private readonly float EffectReferenceRadius = 1.2f;

	/// <summary>
	/// Scratch list handed by ref to CalcSkillPower; it is cleared before each call.
	/// </summary>
	private List<float> dummyFloatList = new List<float>();
	/// <summary>
	/// One list instance is attached to every AttackParam that Invoke sends, so all targets hit
	/// receive the same list.
	/// </summary>
	private List<float> paramsBuffer = new List<float>();

	/// <summary>
	/// A hit waiting in invokeList. Time is the remaining delay in seconds, which Update counts
	/// down.
	/// </summary>
	private struct InvokeItem
	{
		public Vector3 Position;
		public float Time;
		public float AttackRate;
		public int Attribute;
	}

	public AcHeroActionEndRangeUpperAttack(float chargeTime, float maxChargeTime, float freezingTime)
	{
		this.chargeTime = chargeTime;
		this.maxChargeTime = maxChargeTime;
		this.upperForce = freezingTime;
	}

	/// <summary>
	/// With no target, the charge is complete as soon as chargeTime passes. With a target, the flat
	/// XZ distance must also be below currentDistanceToTarget + 0.8 × range. Example: distance 5,
	/// strike distance 2, range 3 gives 5 &lt; 4.4, which is false, so charging continues.
	/// </summary>
	public override bool IsChargeComplete
	{
		get
		{
			if (IsStarted && currentChargeTime >= chargeTime)
			{
				if (heroControl.TargetObj != null)
				{
					var toTarget = heroControl.TargetObj.trans.position - heroControl.Hero.trans.position;
					toTarget.y = 0;
					var distance = toTarget.magnitude;
					if (distance < currentDistanceToTarget + range * RangeModifierForAI)
					{
						return true;
					}
				}
				else
				{
					return true;
				}
			}
			return false;
		}
	}

	protected override void Initialize()
	{
		base.Initialize();

		LAYER_MASK_DEFAULT = LayerMask.GetMask("Default");

		var param = heroControl.HeroReal.HeroActionParamGrowth;
		range = param.AreaRange;
		minDistance = param.SkillParamLink.area_param2;
		maxDistance = param.SkillParamLink.area_param3;

		CreateChargeFx();
		SetAllChargeEffectEnabled(false);

		// With upperForce 10 the two force components become 9.49 and 3.16. The list is built once
		// per initialization and reused for every hit.
		paramsBuffer.Clear();
		paramsBuffer.Add(12);										// skillType = UPPER
		paramsBuffer.Add(0);										// velocity.xz
		paramsBuffer.Add(upperForce * 0.949f);					// param2.x
		paramsBuffer.Add(upperForce * 0.316f);					// param2.y
		paramsBuffer.Add(0);										// param3
		paramsBuffer.Add(param.SkillParamLink.id);					// param4
	}
	private void InitializeAttackParams()
	{
		paramsBuffer.Clear();
		paramsBuffer.Add(heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id);
	}

	protected override void StartInternal()
	{
		SetAllChargeEffectEnabled(true);

		currentChargeTime = 0;
		// Every use starts at the minimum strike distance, whatever the previous charge reached.
		currentDistanceToTarget = minDistance;
	}

	protected override void CancelInternal()
	{
		SetAllChargeEffectEnabled(false);
		HideActionRange(false);
	}

	protected override void EndInternal(float totalElapsedTime, Vector3 toPosition)
	{
		SetAllChargeEffectEnabled(false);
		HideActionRange(false);

		// The hero is turned and put into the after-action state only when the hold reached
		// chargeTime; a shorter hold just ends.
		if (totalElapsedTime >= chargeTime)
		{
			SetHeroDirection(toPosition);
			heroControl.Hero.HeroActionAfter();
		}
	}

	public override void Update(float elapsedTime)
	{
		base.Update(elapsedTime);

		// コールバック関数発動遅延
		for (var i = invokeList.Count - 1; i >= 0; i--)
		{
			// The list is walked from the end, so RemoveAt on a fired item does not skip the next
			// one.
			var item = invokeList[i];

			item.Time -= elapsedTime;
			if (item.Time <= 0f)
			{
				Invoke(item.Position, item.AttackRate, item.Attribute);
				invokeList.RemoveAt(i);
			}
			else
			{
				// InvokeItem is a struct, so the decremented copy must be written back or the
				// timer would never advance.
				invokeList[i] = item;
			}
		}
	}

	protected override void UpdateInternal(float elapsedTime)
	{
		currentChargeTime += elapsedTime;
		if (currentChargeTime >= chargeTime)
		{
			// Linear interpolation between chargeTime and maxChargeTime. Example: chargeTime 1,
			// maxChargeTime 3, min 2, max 8 and 2 s charged gives 2 + 6 × (2 − 1) / 2 = 5.
			// Mathf.Min holds the distance at maxDistance after maxChargeTime.
			currentDistanceToTarget = minDistance + (maxDistance - minDistance) * (Mathf.Min(currentChargeTime, maxChargeTime) - chargeTime) / (maxChargeTime - chargeTime);
			if (AcBattleController.IsManualPlayer(heroControl))
			{
				AcBattleGuiUtility.OpenSkillRangeCircleOwner(heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id, range, new Vector3(0f, currentDistanceToTarget, 0f));
			}
		}

		// A hero not under AI control cannot hold past maxChargeTime: the local client ends the
		// action aimed 10 units straight ahead.
		if (!heroControl.IsEnableAI() && currentChargeTime >= maxChargeTime)
		{
			if (heroControl.IsLocalPlayer)
			{
                var targetPosition = heroControl.Hero.trans.TransformPoint(Vector3.forward * 10f);
                heroControl.EndHeroAction(targetPosition);
			}
		}
	}

	/// <summary>
	/// Only the local client picks and broadcasts the point; other clients apply it when the synced
	/// call reaches SendSkillForSync. If no ground is found, nothing is sent and the skill has no
	/// effect.
	/// </summary>
	protected override void SendSkillInternal(float attackRate, int attribute)
	{
		if (heroControl.IsLocalPlayer)
		{
            var position = heroControl.Hero.trans.position;
            var to = heroControl.Hero.trans.TransformPoint(Vector3.forward * currentDistanceToTarget);

            Vector3 applyPosition;
            if (TryGetApplyPosition(position, to, out applyPosition))
            {
                SendSkillForSync(position, applyPosition, attackRate, attribute, 0, 0);
                AcNetworkController.SendActionSendSkillSync(heroControl.UserId, ActionTypeNumber, position, applyPosition, attackRate, attribute, 0, 0);
            }
		}
	}

	/// <summary>
	/// Runs on the caster and on each receiving client with the same ground point. The effect's
	/// optional "delay" value decides between an immediate hit and a queued one; a missing effect
	/// or data component means no delay.
	/// </summary>
	public override void SendSkillForSync(Vector3 position, Vector3 to, float attackRate, int attribute, int targetId, int targetType)
	{
		base.SendSkillForSync(position, to, attackRate, attribute, targetId, targetType);

		var size = range / EffectReferenceRadius;
		var rotation = heroControl.transform.rotation;

		// コールバック関数発動遅延
		var delay = 0f;
		var effect = Singleton<AcBattleFactory>.Instance.CreateEffect("fx_ig00_action_01", to, rotation, new Vector3(size, size, size), 1f, null, false, false);
		if (effect != null)
		{
			var handle = effect.GetComponent<AcCustomDataStorage>();
			if (handle != null)
			{
				delay = handle.Get<float>("delay", 0f);
			}
		}

		if (delay > 0)
		{
			invokeList.Add(new InvokeItem()
			{
				Position = to,
				Time = delay,
				AttackRate = attackRate,
				Attribute = attribute,
			});
		}
		else
		{
			Invoke(to, attackRate, attribute);
		}
	}

	private List<InvokeItem> invokeList = new List<InvokeItem>();
	/// <summary>
	/// Power is computed once per hit. The action is counted for the manual player. Then each
	/// battle player's hero that passes IsValidTarget and IsIntersected gets an attack whose origin
	/// is the strike point.
	/// </summary>
	private void Invoke(Vector3 to, float attackRate, int attribute)
	{
		dummyFloatList.Clear();
		var power = AcBattleUtility.CalcSkillPower(heroControl.BattlePlayer, heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink, heroControl.HeroReal.HeroActionParamGrowth, attackRate, ref dummyFloatList, attribute);

		if (AcBattleController.IsManualPlayer(heroControl))
		{
			AcBattleController.AddHeroActionCount();
			heroControl.BattlePlayer.BattlePlayerScore.AddHeroActionCount(1);
		}

		for (var i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; i++)
		{
			var battlePlayer = AcBattlePlayerManager.BattlePlayerList[i];
			var battleObject = battlePlayer.HeroLink;
			if (!IsValidTarget(battleObject)) continue;
			if (!IsIntersected(to, battleObject)) continue;

			var atk = new AttackParam()
			{
				power = (int)power,
				owner = heroControl.Hero,
				sender = heroControl.Hero,
				attr = battle.ATK_ATTR.HERO_ACTION | battle.ATK_ATTR.DAMAGE_SKILL,
				hit_pos = battleObject.GetHitPosition(),
				from_pos = to,
				to_pos = battleObject.trans.position,
				param = paramsBuffer,
			};
			AcBattleController.NotifyAttack(heroControl, battleObject, ref atk);
		}
	}

	/// <summary>
	/// Cylinder test around the strike point: the height difference must lie within −0.5 × hero
	/// height and +1 × hero height, then the flat distance must be at most range. With hero height
	/// 2, a target 1.5 above passes and one 1.5 below fails.
	/// </summary>
	private bool IsIntersected(Vector3 position, AcBattleObject battleObject)
	{
		var battleObjectPosition = battleObject.trans.position;
		var heightDiff = battleObjectPosition.y - position.y;
		if (heightDiff > heroControl.Hero.Height || heightDiff < -heroControl.Hero.Height * OverwrapHeightBelowThresholdRatio) return false;

		var toPosition = battleObjectPosition - position;
		toPosition.y = 0;
		if (toPosition.magnitude > range) return false;

		return true;
	}

	/// <summary>
	/// Objects flagged IsDeadReserve or IsMuteki, or with zero or less Hp, are rejected first. The
	/// skill's target code then picks self, same group or other group; any other code rejects
	/// everything.
	/// </summary>
	private bool IsValidTarget(AcBattleObject battleObject)
	{
		if (battleObject.IsDeadReserve() || battleObject.Hp <= 0 || battleObject.IsMuteki()) return false;

        switch (heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.target)
        {
            case 40:   if (battleObject.Id == heroControl.Hero.Id) return true; break;                  // self
            case 30:   if (battleObject.GroupId == heroControl.Hero.GroupId) return true; break;        // ally
            case 20:   if (battleObject.GroupId != heroControl.Hero.GroupId) return true; break;        // enemy
        }

		return false;
	}

	private bool TryGetApplyPosition(Vector3 fromPosition, Vector3 toPosition, out Vector3 applyPosition)
	{
		// If every probe fails, the method returns false and applyPosition stays at toPosition.
		applyPosition = toPosition;

		RaycastHit hit;
		for (var height = PositiveHeightCheckStep; height <= PositiveStopHeightThreshold; height += PositiveHeightCheckStep)
		{
			var raisedPosition = applyPosition + new Vector3(0f, height, 0f);
			// A probe that starts inside Default-layer geometry is skipped, because a raycast does
			// not report the collider it starts in.
			if (Physics.CheckSphere(raisedPosition, 0.001f, LAYER_MASK_DEFAULT)) continue;

			if (Physics.Raycast(raisedPosition, -Vector3.up, out hit, height + NegativeStopHeightThreshold, LAYER_MASK_DEFAULT))
			{
				applyPosition = hit.point;
				return true;
			}

		}

		return false;
	}
}
