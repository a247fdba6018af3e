/*
 * A lobbed projectile. Create spawns the effect prefab, stores the attack data and calls
 * Initialize, which swaps Unity gravity for a constant downward force of 20 and launches the
 * projectile at 45 degrees toward the target. On touching the background layer, or after 8
 * seconds, it spawns one explosion in the owner's team color. After damageDelay it damages enemy
 * players in range that pass RayCast, then destroys itself. All timing uses the owning hero's
 * deltaTime.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(ConstantForce))]
public class AcHeroActionMissileObject : AcHeroActionDetonatableObject
{
	private const float GravityOverride = 20f;

	/// <summary>
	/// Seconds the missile flies before it explodes where it is without hitting anything.
	/// </summary>
	private readonly float Life = 8f;

	private Rigidbody rigidiBodyCache;

	private ConstantForce constantForceCache;

	private Vector3 startPosition;

	private Vector3 targetPosition;

	private AcBattleHeroControl parentHeroControl;

	private float attackPower;

	private int attackAttribute;

	private float range;

	private string explosionFxName;

	private bool isNaturalRotation;

	private float damageDelay;

	private System.Collections.Generic.List<float> paramBuffer;

	private bool isCollided;

	private Vector3 collisionPosition;

	private float elapsedTimeAfterCollision;

	private float totalElapsedTime;

	/// <summary>
	/// The sphere collider's radius, added to the aim height; it stays 0 for other collider types.
	/// </summary>
	private float targetPositionYOffset;

	public bool IsNaturalRotation
	{
		get
		{
			return isNaturalRotation;
		}
		set
		{
			isNaturalRotation = value;
		}
	}

	protected override void onAwake()
	{
		base.onAwake();
		rigidiBodyCache = GetComponent<Rigidbody>();
		constantForceCache = GetComponent<ConstantForce>();
		Collider component = GetComponent<Collider>();
		if (component != null && component is SphereCollider)
		{
			targetPositionYOffset = ((SphereCollider)component).radius;
		}
	}

	public static AcHeroActionMissileObject Create(string prefabName, Vector3 startPosition, Vector3 targetPosition, AcBattleHeroControl parentHeroControl, float attackPower, int attackAttribute, float range, float force, float damageDelay, int skillId, string exposionFxName)
	{
		GameObject gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(prefabName, Vector3.zero, Quaternion.identity, Vector3.one, 1f, null, false, true);
		AcHeroActionMissileObject acHeroActionMissileObject = gameObject.GetOrAddComponent<AcHeroActionMissileObject>();
		acHeroActionMissileObject.startPosition = startPosition;
		acHeroActionMissileObject.targetPosition = targetPosition;
		acHeroActionMissileObject.parentHeroControl = parentHeroControl;
		acHeroActionMissileObject.attackPower = attackPower;
		acHeroActionMissileObject.attackAttribute = attackAttribute;
		acHeroActionMissileObject.range = range;
		acHeroActionMissileObject.damageDelay = damageDelay;
		acHeroActionMissileObject.explosionFxName = exposionFxName;
		acHeroActionMissileObject.paramBuffer = new System.Collections.Generic.List<float>();
		acHeroActionMissileObject.paramBuffer.Add(11f);
		acHeroActionMissileObject.paramBuffer.Add(0f);
		acHeroActionMissileObject.paramBuffer.Add(force);
		acHeroActionMissileObject.paramBuffer.Add(0f);
		acHeroActionMissileObject.paramBuffer.Add(0f);
		acHeroActionMissileObject.paramBuffer.Add(skillId);
		acHeroActionMissileObject.Initialize();
		return acHeroActionMissileObject;
	}

	private void Initialize()
	{
		rigidiBodyCache.useGravity = false;
		rigidiBodyCache.collisionDetectionMode = CollisionDetectionMode.Continuous;
		// The force is scaled by mass, so the downward acceleration is 20 whatever the body
		// weighs.
		constantForceCache.force = new Vector3(0f, -20f * rigidiBodyCache.mass, 0f);
		isCollided = false;
		elapsedTimeAfterCollision = 0f;
		totalElapsedTime = 0f;
		SetInitialPositionAndVelocity(45f);
	}

	private void SetInitialPositionAndVelocity(float angle)
	{
		trans.position = startPosition;
		// Aims at the target raised by the collider radius, passing 20, the same value as the
		// constant force's acceleration.
		rigidiBodyCache.velocity = PhysicsEx.GetBallisticVelocityByFixedAngle(trans.position, targetPosition + new Vector3(0f, targetPositionYOffset, 0f), angle, 20f);
		if (isNaturalRotation)
		{
			trans.rotation = Quaternion.LookRotation(rigidiBodyCache.velocity);
		}
	}

	/// <summary>
	/// Keeps the missile facing along its velocity each frame when natural rotation is on.
	/// </summary>
	protected override void onUpdate()
	{
		base.onUpdate();
		if (isNaturalRotation)
		{
			trans.rotation = Quaternion.LookRotation(rigidiBodyCache.velocity);
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		// Only background-layer hits count, and the first contact point is used.
		if (collision.collider.gameObject.layer == LAYER_ID_BG)
		{
			Collide(collision.contacts[0].point);
		}
	}

	private void Collide(Vector3 position)
	{
		// The flag ensures one explosion and a single collision point, even if a bg hit and the
		// timeout both occur.
		if (!isCollided)
		{
			collisionPosition = position;
			CreateExplosionEffect(collisionPosition);
			isCollided = true;
		}
	}

	private void CreateExplosionEffect(Vector3 position)
	{
		GameObject gameObject = Singleton<AcBattleFactory>.Instance.CreateEffect(explosionFxName, Vector3.zero, Quaternion.identity, Vector3.one, 1f, null, false, false);
		gameObject.transform.position = position;
		AcBattleUtility.AdaptTeamColor(gameObject, (EGroupId)parentHeroControl.Hero.GroupId);
	}

	private void SendDamage(Vector3 center)
	{
		if (AcBattleController.IsGameRunning)
		{
			for (int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; i++)
			{
				AcBattlePlayer acBattlePlayer = AcBattlePlayerManager.BattlePlayerList[i];
				if (!(acBattlePlayer.HeroControlLink == parentHeroControl) && acBattlePlayer.GroupId != parentHeroControl.Hero.GroupId && !((acBattlePlayer.HeroLink.trans.position - center).magnitude > range) && RayCast(center, acBattlePlayer.HeroLink))
				{
					AttackParam attackParam = default(AttackParam);
					attackParam.sender = parentHeroControl.Hero;
					attackParam.owner = parentHeroControl.Hero;
					// Power is truncated to an int, and extra flag bits are ORed into the given
					// attribute.
					attackParam.power = (int)attackPower;
					attackParam.attr = (battle.ATK_ATTR)(attackAttribute | 32776);
					attackParam.hit_pos = GetHitPosition(acBattlePlayer.HeroLink);
					attackParam.param = paramBuffer;
					attackParam.from_pos = trans.position;
					attackParam.to_pos = acBattlePlayer.HeroLink.trans.position;
					AcBattleController.NotifyAttack(parentHeroControl, acBattlePlayer.HeroLink, ref attackParam, null);
				}
			}
		}
	}

	private void Update()
	{
		totalElapsedTime += parentHeroControl.Hero.deltaTime;
		if (isCollided)
		{
			elapsedTimeAfterCollision += parentHeroControl.Hero.deltaTime;
			// With damageDelay 0.5, the explosion appears on impact and the damage and destroy
			// follow 0.5 seconds later; with 0, they happen on the first Update after the
			// collision.
			if (elapsedTimeAfterCollision >= damageDelay)
			{
				SendDamage(collisionPosition);
				Object.Destroy(base.gameObject);
			}
		}
		else if (totalElapsedTime >= Life)
		{
			Collide(trans.position);
		}
	}
}
