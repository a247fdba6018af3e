/*
 * Spawns a physics-driven bomb that flies for a set time, then plays an end effect and, after a
 * further delay, damages enemy heroes in range once. Create builds the GameObject facing the
 * target and calls Initialize. Initialize stores the settings, spawns the team-colored start
 * effect and prepares the attack parameter buffer. onUpdate then runs the fuse, Execute and
 * NotifyDamage in that order and schedules destruction.
 */
using System.Collections.Generic;
using battle;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AutoDestroyMaterials))]
public class AcHeroActionBombObject : AcHeroActionDetonatableObject
{
	public AcHeroActionBombObject()
	{
	}

	/// <summary>
	/// position is the spawn point, and to only sets the initial facing. Movement comes from the
	/// rigidbody, for example through SetVelocity.
	/// </summary>
	public static AcHeroActionBombObject Create(Vector3 position, Vector3 to, AcBattleHeroControl ownerHeroControl, float time, float damage, float force, float range, float delay, ATK_ATTR attackAttribute, string startFxName, string endFxName)
	{
		GameObject gameObject = new GameObject("HeroActionBomb");
		gameObject.transform.position = position;
		gameObject.transform.LookAt(to, Vector3.up);
		AcHeroActionBombObject acHeroActionBombObject = gameObject.AddComponent<AcHeroActionBombObject>();
		acHeroActionBombObject.Initialize(ownerHeroControl, time, damage, force, range, delay, attackAttribute, startFxName, endFxName);
		return acHeroActionBombObject;
	}

	/// <summary>
	/// Uses rigidBody fetched in onAwake, so onAwake must already have run. The buffer is handed to
	/// every attack as its param list, and its sixth entry is the linked skill record id.
	/// </summary>
	private void Initialize(AcBattleHeroControl ownerHeroControl, float time, float damage, float force, float range, float delay, ATK_ATTR attackAttribute, string startFxName, string endFxName)
	{
		this.ownerHeroControl = ownerHeroControl;
		this.time = time;
		this.damage = damage;
		this.force = force;
		this.range = range;
		this.delay = delay;
		this.attackAttribute = attackAttribute;
		this.startFxName = startFxName;
		this.endFxName = endFxName;
		this.startFxObject = this.CreateStartFx();
		this.paramsBuffer.Clear();
		this.paramsBuffer.Add(12f);
		this.paramsBuffer.Add(0f);
		this.paramsBuffer.Add(this.force * 0.949f);
		this.paramsBuffer.Add(this.force * 0.316f);
		this.paramsBuffer.Add(0f);
		this.paramsBuffer.Add((float)this.ownerHeroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id);
		this.isFired = false;
		this.isDamaged = false;
		// Gives an initial upward speed of 2 units per second; SetVelocity adds to it rather than
		// replacing it.
		this.rigidBody.velocity = Vector3.up * 2f;
	}

	protected override void onAwake()
	{
		base.onAwake();
		this.LAYER_ID_BG = LayerMask.NameToLayer("Default");
		this.rigidBody = base.GetComponent<Rigidbody>();
	}

	public void SetVelocity(Vector3 velocity)
	{
		Rigidbody rigidbody = base.GetComponent<Rigidbody>();
		if (rigidbody != null)
		{
			rigidbody.AddForce(velocity, ForceMode.VelocityChange);
		}
	}

	/// <summary>
	/// Example with time 2 and delay 0.5: the first frame at or after 2 s calls Execute, and later
	/// frames subtract their delta from delay. On the frame delay reaches 0, damage is sent once
	/// and the object is destroyed 3 s later. Delay only starts counting on the frame after
	/// Execute.
	/// </summary>
	protected override void onUpdate()
	{
		base.onUpdate();
		this.totalElapsedTime += this.deltaTime;
		if (this.totalElapsedTime >= this.time)
		{
			if (!this.isFired)
			{
				this.Execute();
				this.isFired = true;
			}
			else
			{
				this.delay -= this.deltaTime;
				if (this.delay <= 0f)
				{
					if (!this.isDamaged)
					{
						this.NotifyDamage();
						Object.Destroy(base.gameObject, 3f);
						this.isDamaged = true;
					}
				}
			}
		}
	}

	private void Execute()
	{
		this.CreateEndFx();
		if (this.startFxObject != null)
		{
			this.startFxObject.SetActive(false);
		}
		// With gravity off, the bomb is no longer pulled down during the delay.
		this.rigidBody.useGravity = false;
	}

	/// <summary>
	/// Only acts while the game is running. It skips the owner's own player and every player in the
	/// owner's group. Each remaining hero is hit if its distance is within range and RayCast from
	/// the bomb returns true. Damage is truncated to int.
	/// </summary>
	private void NotifyDamage()
	{
		if (AcBattleController.IsGameRunning)
		{
			for (int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; i++)
			{
				AcBattlePlayer acBattlePlayer = AcBattlePlayerManager.BattlePlayerList[i];
				if (!(acBattlePlayer.HeroControlLink == this.ownerHeroControl))
				{
					if (acBattlePlayer.GroupId != this.ownerHeroControl.Hero.GroupId)
					{
						Vector3 vector = acBattlePlayer.HeroLink.trans.position - base.trans.position;
						if (vector.magnitude <= this.range)
						{
							if (this.RayCast(base.trans.position, acBattlePlayer.HeroLink))
							{
								AttackParam attackParam = default(AttackParam);
								attackParam.sender = this.ownerHeroControl.Hero;
								attackParam.owner = this.ownerHeroControl.Hero;
								attackParam.power = (int)this.damage;
								attackParam.attr = (this.attackAttribute | (ATK_ATTR.HERO_ACTION | ATK_ATTR.DAMAGE_SKILL));
								attackParam.hit_pos = this.GetHitPosition(acBattlePlayer.HeroLink);
								attackParam.param = this.paramsBuffer;
								attackParam.from_pos = base.trans.position;
								attackParam.to_pos = acBattlePlayer.HeroLink.trans.position;
								AcBattleController.NotifyAttack(this.ownerHeroControl, acBattlePlayer.HeroLink, ref attackParam, null);
							}
						}
					}
				}
			}
		}
	}

	private GameObject CreateStartFx()
	{
		GameObject gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(this.startFxName, Vector3.zero, Quaternion.identity, Vector3.one, 1f, base.transform, true, false);
		AcBattleUtility.AdaptTeamColor(gameObject, (EGroupId)this.ownerHeroControl.Hero.GroupId);
		return gameObject;
	}

	private GameObject CreateEndFx()
	{
		GameObject gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(this.endFxName, Vector3.zero, Quaternion.identity, Vector3.one, 1f, base.transform, true, false);
		AcBattleUtility.AdaptTeamColor(gameObject, (EGroupId)this.ownerHeroControl.Hero.GroupId);
		return gameObject;
	}

	private AcBattleHeroControl ownerHeroControl;

	private float totalElapsedTime;

	private float time;

	private float damage;

	private float force;

	private float range;

	private float delay;

	private ATK_ATTR attackAttribute;

	private string startFxName;

	private string endFxName;

	private GameObject startFxObject;

	private Rigidbody rigidBody;

	private bool isFired;

	private bool isDamaged;

	private List<float> paramsBuffer = new List<float>();
}
