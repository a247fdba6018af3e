/*
 * Drives one battle hero's Rigidbody and Animator. Action methods such as Move, Attack and Down
 * either fire animator triggers at once or fill the MoveParam snapshot, which UpdateAnimator
 * copies into animator bools and floats on each onUpdate unless a freeze debuff stops it. Yaw is
 * kept in its own fields: the Set methods snap it, while ApplyExtraTurnRotation eases it toward a
 * target every frame. FixedUpdate checks the ground and adds gravity. Rigidbody velocity is stored
 * multiplied by localTimeScale, so Speed, ChangeLocalTimeScale and FixedUpdate divide it back out.
 * The Animator only exists after the coroutine started by Init finishes, so IsReady stays false
 * until then and animator-dependent calls must wait.
 */
using battle;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Both required components are fetched in onAwake; the Animator itself lives on the model's
/// instanced object and is found later in WaitInit.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(LcLinkModel))]
public class AcBattleHero : AcBattleHeroBase, LiIsReady,IAnimatorHolder
{
	private LcLinkModel m_Model = null;
	private Rigidbody	m_Rigidbody = null;

	/// <summary>
	/// Taken from the animator's GameObject in WaitInit, and added there if it is missing; it stays
	/// null if the instanced model has no Animator.
	/// </summary>
	private AcBattleHeroAnimation m_heroAnim = null;
	private LODSwitcher m_lodSwitcher = null;

	/// <summary>
	/// Set from the "Damage Layer" index in WaitInit. StatePlayDamage ramps this layer's weight,
	/// and IsDamaging reads it.
	/// </summary>
	private int m_damageLayerIndex;
	private int m_lookAtLayerIndex;

	private AnimatorStateInfo m_mainAnimatorState;
	/// <summary>
	/// These three values are written at the end of onUpdate, after UpdateAnimator. During the next
	/// frame they hold the previous frame's state, which the change-detection methods compare
	/// against.
	/// </summary>
	private int m_preStateHash = 0;
	private int m_preStateTagHash = 0;
	private bool m_isPreInTransition = false;


	//Movement
	private float m_GroundCheckDistance = 1.0f;

	/// <summary>
	/// Recomputed by CheckGroundStatus on every FixedUpdate; true only until the first check runs.
	/// </summary>
	private bool m_IsGrounded = true;
	private bool m_IsFrontGrounded = false;

	/// <summary>
	/// Set only while grounded, when the forward sphere cast finds no floor and a horizontal sphere
	/// cast toward the movement direction hits the stage.
	/// </summary>
	public bool IsCheckGroundedFrontWall
	{
		private set; get;
	}
	private Vector3 m_GroundNormal = Vector3.up;
	/// <summary>
	/// Copy of the starting check distance taken in onAwake. It is restored on landing and when
	/// falling, after the distance was shrunk to 0.01 to skip ground detection while rising.
	/// </summary>
	private float m_OrigGroundCheckDistance = 0;

	private float m_TargetRotY  = 0f; // Rotation of heros based on input.
	private float m_RotY        = 0f; // Actual Rotation of hero.
	/// <summary>
	/// This frame's applied yaw step in degrees; m_TurnAmount eases toward it at rate
	/// m_TurnAmountInter and is sent to the move_turn parameter.
	/// </summary>
	private float m_TurnAmountTarget = 0f;
	private float m_TurnAmount = 0f;
	private float m_ForwardAmount = 0f;
	private float m_SlideAmount = 0f;
	private float m_MoveSpeed = 0f;

	[SerializeField]
	private float m_TurnAmountInter = 2f;
	private float m_InterRotY       = 0.5f;    // Interpolation of heros rotation.
	/// <summary>
	/// Upper limit on turning in degrees per second, applied in ApplyExtraTurnRotation.
	/// </summary>
	private float m_MaxRotYSpeed    = 180f;

	/// <summary>
	/// Horizontal velocity saved by StashGroundSpeed. The flag expires after one second of onUpdate
	/// time, after which UnstashGroundSpeed restores nothing.
	/// </summary>
	private Vector3 m_StashGroundSpeed;
	private bool m_IsStashGroundSpeed = false;
	private float m_StashGroundSpeedTimer = 0f;

	//animator
	MoveParam	m_moveParam;

	public bool IsReady()
	{
		// False until WaitInit has found an Animator on the instanced model.
		return ( animator != null );
	}

	public void SetPlayerInfo( structure.Player aInfo )
	{
		SetObjectInfo( TARGET_TYPE.PLAYER, aInfo.user.userId, aInfo.groupId, aInfo.playerIndex );
	}

	[SerializeField]
	private float m_hitEffectPosDistRate = 1f;
	public override float HitEffectPosDistRate { get { return m_hitEffectPosDistRate; } }

	[SerializeField]
	private float m_warpDischargeRadiusRate = 1f;
	public override float WarpDischargeRadiusRate { get { return m_warpDischargeRadiusRate; } }

	// Hit stop.
	private bool	m_isHitStop		= false;
	/// <summary>
	/// The timer counts up toward m_hitstopTime in onUpdate while m_isHitStop holds the animator at
	/// speed 0.
	/// </summary>
	private float	m_hitstopTimer	= 0;
	private float	m_hitstopTime	= 0;

	/// <summary>
	/// Damage summed in onDamage until ResetDashDamageAmount sets it back to zero.
	/// </summary>
	private int 	m_dashDamageAmount	= 0;

	//target
	AcBattleObject m_nearObj = null;
	public AcBattleObject NearObj
	{
		get
		{
			return m_nearObj;
		}
		set
		{
			m_nearObj = value;
		}
	}

	/// <summary>
	/// Bit mask of the "Default" and "StageCollider" layers, built in onAwake and used by every
	/// ground cast.
	/// </summary>
	private int LAYER_MASK_BG;

	public bool IsGround()
	{
		return m_IsGrounded;
	}

	public Vector3 GetGroundNormal()
	{
		return m_GroundNormal;
	}

	public bool IsFrontGround()
	{
	    return m_IsFrontGrounded;
	}

	public AcBattleHeroAnimation HeroAnimation
	{
		get
		{
			return m_heroAnim;
		}
	}
	bool isHeroActionAfterTriggered = false;

	public virtual float Mass { get { return m_Rigidbody.mass; } }

	public bool IsHpZero()
	{
		return Hp <= 0;
	}
	public float RotY
	{
		get { return m_RotY; }
	}
	public float TargetRotY
	{
		get { return m_TargetRotY; }
	}
	public float MaxRotYSpeed
	{
		get { return m_MaxRotYSpeed; }
	}
	public float InterRotY
	{
		get { return m_InterRotY; }
	}
	public float DeltaRotY
	{
		get
		{
			// Wraps the difference into (-180, 180] so turns take the short way; e.g. target 170
			// and current -170 give 340, which becomes -20.
			float deltaRotY = m_TargetRotY - m_RotY;
			for (; deltaRotY > 180; deltaRotY -= 360) { }
			for (; deltaRotY <= -180; deltaRotY += 360) { }
			return deltaRotY;
		}
	}
	public bool IsHeroActionAfterTriggered
	{
		get { return isHeroActionAfterTriggered; }
	}

	public void SetRadius( float aRadius )
	{
		m_radius = aRadius;
	}
	public void SetDischargeRadius( float aRadius )
	{
		m_dischargeRadius = aRadius;
	}
	public void SetHeight( float aHeight )
	{
		m_height = aHeight;
	}
	public void SetAnimationUpdateAlways( bool isAlways )
	{
		if ( isAlways )
		{
			// AlwaysAnimate keeps the Animator updating while off screen; CullUpdateTransforms
			// skips transform writes when culled.
			animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		}
		else
		{
			animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
		}
	}
	public void SetRenderUpdateAlways( bool isAlways )
	{
		// Requires the instanced model, so call it only after WaitInit has run; a model without a
		// SkinnedMeshRenderer on its root is left unchanged.
		SkinnedMeshRenderer smr = m_Model.InstancedGameObject.GetComponent<SkinnedMeshRenderer>();
		if ( smr != null )
		{
			smr.updateWhenOffscreen =  isAlways;
		}
	}

	public void SetAttackSpeed( float a_attackSpeed )
	{
		m_attackSpeed = a_attackSpeed;
	}

	private float m_attackSpeed = 1.0f;
	public float AttackSpeed { get{ return m_attackSpeed; } }

	public override float animSpeed
	{
		get
		{
			// Attack speed only scales states tagged Attack; e.g. attack speed 1.2 with base speed
			// 1 gives 1.2, while skill and dash attacks keep the base speed.
			return ( IsAttacking() ) ? ( m_attackSpeed * base.animSpeed ) : base.animSpeed;
		}
	}

	public float GetAnimatonNormalizedTime()
	{
		float normalizedTime;

		// During a transition the destination state is read, so callers see the state being
		// entered; GetStateHash and GetStateTagHash follow the same rule.
		if ( animator.IsInTransition( 0 ) )
		{
			AnimatorStateInfo asinfo = animator.GetNextAnimatorStateInfo( 0 );
			normalizedTime = asinfo.normalizedTime;
		}
		else
		{
			AnimatorStateInfo asinfo = animator.GetCurrentAnimatorStateInfo( 0 );

			normalizedTime = asinfo.normalizedTime;
		}
		return normalizedTime;
	}

	public int GetStateHash()
	{
		int stateHash;
		if ( animator.IsInTransition( 0 ) )
		{
			AnimatorStateInfo asinfo = animator.GetNextAnimatorStateInfo( 0 );
			stateHash = asinfo.shortNameHash;
		}
		else
		{
			AnimatorStateInfo asinfo = animator.GetCurrentAnimatorStateInfo( 0 );
			stateHash = asinfo.shortNameHash;
		}
		return stateHash;
	}
	public int GetStateTagHash()
	{
		int stateTagHash;
		if ( animator.IsInTransition( 0 ) )
		{
			AnimatorStateInfo asinfo = animator.GetNextAnimatorStateInfo( 0 );
			stateTagHash = asinfo.tagHash;
		}
		else
		{
			AnimatorStateInfo asinfo = animator.GetCurrentAnimatorStateInfo( 0 );
			stateTagHash = asinfo.tagHash;
		}
		return stateTagHash;
	}
	public bool TrigChangeState()
	{
		// True when the state hash differs from last frame's, or when a layer-0 transition began
		// this frame.
		return m_preStateHash != GetStateHash() || IsChangeState();
	}
	public bool TrigChangeStateTag()
	{
		bool change = false;
		// Compares the current tag, which is the destination's during a transition, with the tag
		// recorded at the end of the last onUpdate.
		if ( m_preStateTagHash != GetStateTagHash() )
		{
			change = true;
		}
		else
		{
			if ( IsChangeState() && !TrigChangeState() )
			{
				change = true;
			}
		}
		return change;
	}
	public bool IsChangeState()
	{
		// True only on the first frame a transition is seen, because m_isPreInTransition holds
		// last frame's flag.
		return ( !m_isPreInTransition && animator.IsInTransition( 0 ) );
	}
	public int GetPreStateHash()
	{
		return m_preStateHash;
	}
	public int GetPreStateTagHash()
	{
		return m_preStateTagHash;
	}
	/// <summary>
	/// Built on GetStateTagHash, so every tag and name query below tests the destination state
	/// while a transition is under way.
	/// </summary>
	public bool IsTag( int aTagHash )
	{
		return GetStateTagHash() == aTagHash;
	}
	public bool IsName( int aNameHash)
	{
		return GetStateHash() == aNameHash;
	}

	public bool IsIdle()
	{
		return IsTag( IdleHash );
	}
	public bool IsLandCaptureStart()
	{
		return IsName( Capture_StartHash );
	}
	public bool IsLandCaptureLoopStart()
	{
		return IsName( Capture_LoopStartHash );
	}
	public bool IsLandCapturing()
	{
		return IsTag( CaptureHash );
	}
	public bool IsLandCaptureLooping()
	{
		return IsName( Capture_LoopHash );
	}
	public bool IsLandCaptureFastLooping()
	{
		return IsName( Capture_Loop_FastHash );
	}
	public bool IsLandCaptureSuccess()
	{
		return IsName( Capture_SuccessHash );
	}
	public bool IsLandCaptureFailed()
	{
		return IsTag( Capture_FailHash );
	}
	public bool IsSpecialAttackEnding()
	{
		return IsTag( SpecialSkill_EndHash );
	}
	public bool IsRespawning()
	{
		return IsTag( RespawnHash );
	}
	public bool IsDashing()
	{
		return IsTag( DashHash );
	}
	public bool IsDashSkillJumping()
	{
		return IsTag( DashSkillJumpHash );
	}
	public bool IsMoving()
	{
		return IsTag( MoveHash );
	}
	public bool HasDash()
	{
		// Asks layer 0 of the animator whether it holds DashHash, independent of the current
		// state.
		return animator.HasState( 0, DashHash );
	}
	public bool IsJump()
	{
		return IsTag( JumpHash );
	}
	public bool IsDashJump()
	{
		return IsTag( DashJumpHash );
	}
	public bool IsAir()
	{
		return IsTag( AirHash );
	}
	public bool IsLanding()
	{
		return IsTag( LandingHash );
	}
	public bool IsAttacking()
	{
		return IsTag( AttackHash );
	}
	public bool IsDashAttacking()
	{
		return IsTag( DashAttackHash );
	}
	public bool IsSkillAttacking()
	{
		return IsTag( SkillHash );
	}
	public bool IsSpecialAttaking()
	{
		return IsTag( SpecialSkillHash );
	}
	public bool IsAnyAttacking()
	{
		return IsAttacking() || IsDashAttacking() || IsSkillAttacking() || IsSpecialAttaking();
	}
	public bool IsDashDamaging()
	{
		return IsTag( DashDamageHash );
	}
	public bool IsDamaging()
	{
		// Judged by the damage layer's weight rather than a tag; that weight is above zero only
		// while StatePlayDamage is ramping it.
		return animator.GetLayerWeight( m_damageLayerIndex ) > Mathf.Epsilon;
	}
	public bool IsDowning()
	{
		return IsTag( DownHash );
	}
	public bool IsDeading()
	{
		return IsTag( DeadHash );
	}
	public bool IsStan()
	{
		return IsTag( StanHash );
	}
	public bool IsLargeDamage()
	{
		return IsTag( LargeDamageHash );
	}
	public bool IsMidDamage()
	{
		return IsTag( MidDamageHash );
	}
	public bool IsUpperDamage()
	{
		return IsTag( UpperDamageHash );
	}
	public bool IsDeadWaiting()
	{
		return IsName( DeadWaitingHash );
	}
	public bool IsTaunting()
	{
		return IsName( TauntHash );
	}
	public bool IsGameWin1st()
	{
		return IsName( GameWin1stHash );
	}
	public bool IsGameStartWait()
	{
		return IsName( GameStartHash ) || IsName( GameStart_EventHash );
	}
	public bool IsHeroAction()
	{
		return IsTag(HeroActionHash);
	}
	/// <summary>
	/// Uses last frame's tag, so it can be compared with IsHeroAction to catch entering or leaving
	/// that tag.
	/// </summary>
	public bool IsPreHeroAction()
	{
		return m_preStateTagHash == HeroActionHash;
	}
	public bool IsHeroActionAfter()
	{
		return IsTag( HeroActionAfterHash );
	}
	public bool IsPreHeroActionAfter()
	{
		return m_preStateTagHash == HeroActionAfterHash;
	}

	public void ChangeLocalTimeScale( float aScale )
	{
		// Converts the stored velocity back to unscaled speed before changing the scale; e.g.
		// velocity 4 at scale 0.5 is 8 unscaled, which becomes 8 at scale 1. At scale 0 the
		// unscaled speed is unknown and becomes zero.
		Vector3 vel = ( localTimeScale > 0f ) ? m_Rigidbody.velocity / localTimeScale : Vector3.zero;
		localTimeScale = aScale;
		m_Rigidbody.velocity = vel * aScale;
	}
	public void Warp( Vector3 aPos )
	{
		m_transform.position = aPos;
	}
	public Vector3 Speed
	{
		get
		{
			// Unscaled velocity, which is zero while localTimeScale is 0 or below.
			return ( localTimeScale > 0f ) ? m_Rigidbody.velocity / localTimeScale : Vector3.zero;
		}
	}
	public void SetMove( ref Vector3 aMove )
	{
		// The local-space copy feeds the forward and side animator parameters; the world velocity
		// is scaled by localTimeScale.
		m_moveParam.move = trans.InverseTransformDirection( aMove );

		m_Rigidbody.velocity = aMove * localTimeScale;
	}
	public void AddMove( ref Vector3 aMove )
	{
		// Moves the position by aMove through the Rigidbody, without time scaling and without
		// touching velocity.
		m_Rigidbody.MovePosition( trans.position + aMove );
	}
	public void AddForce( Vector3 aForce )
	{
		// VelocityChange applies the force immediately, ignoring mass, scaled like every other
		// stored velocity.
		m_Rigidbody.AddForce( aForce * localTimeScale, ForceMode.VelocityChange );
	}
	public void ClearGroundSpeed()
	{
		// Only the vertical part survives, so falling and jumping continue.
		m_Rigidbody.velocity = new Vector3( 0f, m_Rigidbody.velocity.y, 0f );
	}
	
	public void StashGroundSpeed()
	{
		// A second call while already stashed is ignored, so the first saved speed is kept.
		if(!m_IsStashGroundSpeed)
		{
			m_IsStashGroundSpeed = true;
			m_StashGroundSpeedTimer = 1f;
			m_StashGroundSpeed = new Vector3( m_Rigidbody.velocity.x, 0f, m_Rigidbody.velocity.z );
			ClearGroundSpeed();
		}
	}
	
	public void UnstashGroundSpeed()
	{
		if(m_IsStashGroundSpeed)
		{
			m_IsStashGroundSpeed = false;
			m_Rigidbody.velocity = new Vector3(m_StashGroundSpeed.x, m_Rigidbody.velocity.y, m_StashGroundSpeed.z);
		}
	}
		
	public void SetRotation( ref Vector3 aDir )
	{
		// Atan2(x, z) measures yaw from +z toward +x; e.g. direction (1,0,0) gives 90. The
		// rotation snaps at once and turn amounts are cleared, so no easing follows.
		m_TargetRotY = Mathf.Atan2( aDir.x, aDir.z ) * Mathf.Rad2Deg;
		m_RotY = m_TargetRotY;
		m_TurnAmountTarget = 0f;
		m_TurnAmount = 0f;

		Vector3 angle = trans.eulerAngles;
		angle.y = m_RotY;
		trans.eulerAngles = angle;
	}

	public void SetRotation( float aRotY )
	{
		Vector3 angle = trans.eulerAngles;
		angle.y = aRotY;
		trans.eulerAngles = angle;
		m_RotY = aRotY;
		// Maps eulerAngles-style values above 180 into the negative range; e.g. 270 becomes -90.
		if ( m_RotY > 180 )
		{
			m_RotY -= 360;
		}
		m_TargetRotY = m_RotY;
		m_TurnAmountTarget = 0f;
		m_TurnAmount = 0f;
	}

	public void SetRotation( Quaternion aRot )
	{
		trans.rotation = aRot;
		// eulerAngles.y lies in [0, 360), so the single subtraction lands it in (-180, 180].
		m_RotY = trans.eulerAngles.y;
		if ( m_RotY > 180 )
		{
			m_RotY -= 360;
		}
		m_TargetRotY = m_RotY;
		m_TurnAmountTarget = 0f;
		m_TurnAmount = 0f;
	}

	public void MoveRotation( ref Vector3 aDir )
	{
		// With no horizontal input the target becomes the current yaw and turning stops. Otherwise
		// the target is shifted by 360 so the gap is at most 180; e.g. RotY 170 and input yaw -170
		// give -340, so the target becomes 190 and the hero turns +20.
		if ( Mathf.Abs( aDir.x ) > 0f || Mathf.Abs( aDir.z ) > 0f )
		{
			float targetRotY = Mathf.Atan2( aDir.x, aDir.z ) * Mathf.Rad2Deg;
			float dif = targetRotY - RotY;
			if ( dif <= -180f )
			{
				targetRotY += 360f;
			}
			else if ( dif > 180f )
			{
				targetRotY -= 360f;
			}
			m_TargetRotY = targetRotY;
		}
		else
		{
			m_TargetRotY = m_RotY;
		}
	}

	public void MoveRotation( float aTargetRotY )
	{
		// Taken as given; DeltaRotY wraps the difference later, so any angle works.
		m_TargetRotY = aTargetRotY;
	}
	public void SetRotationSpeed( float aInter, float aMaxSpeed )
	{
		m_InterRotY = aInter;
		m_MaxRotYSpeed = aMaxSpeed;
	}

	public void WaitStart()
	{
		m_moveParam.ResetState();
		// While either start-event state plays, isGameStart stays false.
		m_moveParam.isGameStart = !( IsName( GameStart_EventHash ) || IsName( GameStart_Event_BackHash ) );
	}

	public void GameStartEvent( bool isFront )
	{
		if ( isFront )
		{
			trg_ganestart_event();
		}
		else
		{
			trg_gamestart_event_back();
		}
	}

	public void GameWin( int aRank )
	{
		// Ranks other than 1, 2 and 3 fire no trigger.
		switch ( aRank )
		{
		case 1:
			trg_gamewin1st();
			break;
		case 2:
			trg_gamewin2nd();
			break;
		case 3:
			trg_gamewin3rd();
			break;
		}
	}

	public void Idle()
	{
		// These MoveParam-based actions take effect only when UpdateAnimator copies the flags at
		// the next onUpdate; ResetState clears earlier flags first.
		m_moveParam.ResetState();
		m_moveParam.isMove = false;
		m_moveParam.isDash = false;
		m_moveParam.isWall = false;
	}
	public void Move( bool aIsDash, bool aIsWall )
	{
		m_moveParam.ResetState();
		m_moveParam.isMove = true;
		m_moveParam.isDash = aIsDash;
		m_moveParam.isWall = aIsWall;
	}
	public void BackStep()
	{
		trg_back_step();
	}
	public void Jump()
	{
		trg_jump();
	}
	public void CancelJump()
	{
		Resettrg_jump();
	}
	public void Attack( int aType )
	{
		m_moveParam.ResetState();
		m_moveParam.isAttack = true;
		param_attack_type = aType;
	}
	public void DashAttack()
	{
		m_moveParam.ResetState();
		m_moveParam.isAttack = true;
		m_moveParam.isMove = true;
		m_moveParam.isDash = true;
		trg_dash_attack();
	}
	public void DashSkillJump()
	{
		trg_dash_skilljump();
	}
	public void Taunt()
	{
		trg_taunt();
	}
	public void CancelTaunt()
	{
		Resettrg_taunt();
	}
	public void Stan()
	{
		m_moveParam.ResetState();
		m_moveParam.isStan = true;
	}
	public void MidiumDamage()
	{
		trg_mid_damage();
	}
	public void CancelMediumDamage()
	{
		Resettrg_mid_damage();
	}
	public void LargeDamage()
	{
		trg_large_damage();
	}
	public void CancelLargeDamage()
	{
		Resettrg_large_damage();
	}
	public void UpperDamage()
	{
		trg_upper_damage();
	}
	public void CancelUpperDamage()
	{
		Resettrg_upper_damage();
	}
	public void DashDamage()
	{
		trg_dash_damage();
	}
	public void Down()
	{
		m_moveParam.ResetState();
		m_moveParam.isDown = true;
	}
	public void Dead()
	{
		m_moveParam.ResetState();
		m_moveParam.isDead = true;
	}
	public void Rebirth()
	{
		m_moveParam.ResetState();
		m_moveParam.isRebirth = true;
	}

	public void Skill( int aSkillType, int aSkillStartType )
	{
		trg_skill();
		param_skill_type = aSkillType;
		param_skill_event_type = aSkillStartType;
	}
	
	/// <summary>
	/// Maps skill type codes to state hashes for ForceSkill; codes not listed here are ignored
	/// there.
	/// </summary>
	private static Dictionary<int, int> s_SkillAttackStateDic = new Dictionary<int, int>()
	{
		{ 10, Skill_FrontAttack00Hash },
		{ 20, Skill_FrontAttack01Hash },
		{ 30, Skill_AreaAttackHash },
		{ 40, Skill_LongAttackHash },
		{ 50, Skill_TeleportHash },
		{ 60, Skill_TeleportAttackHash },
		{ 70, Skill_SupportHash },
		{ 80, Skill_GuardHash },
		{ 90, Skill_SetHash },
	};

	public void CancelSkill()
	{
		Resettrg_skill();
	}
	public void ForceSkill(int aSkillType,float aTransitionDuration)
	{
		
		// Cross-fades straight into the state, so no trigger is needed, and the event type is set
		// to 0.
		if(s_SkillAttackStateDic.ContainsKey(aSkillType))
		{
			animator.CrossFadeInFixedTime(s_SkillAttackStateDic[aSkillType], aTransitionDuration, 0);
			param_skill_type = aSkillType;
			param_skill_event_type = 0;
		}
	}
	public void Special()
	{
		trg_sp_skill();
	}
	public void EndSpecial()
	{
		trg_sp_skill_end();
	}
	public void LandCapture()
	{
		// Clears outcome triggers left from an earlier capture so they cannot fire on the new one.
		trg_capture();
		Resettrg_capture_fail();
		Resettrg_capture_success();
	}
	public void LandCapturing( bool aIsFast )
	{
		bool_capture_fast = aIsFast;
	}
	public void LandCaptureSuccess()
	{
		trg_capture_success();
	}
	public void LandCaptureFailed()
	{
		trg_capture_fail();
	}
	public void HeroAction( bool value )
	{
		bool_hero_action = value;

	}

	public void HeroActionAfter()
	{
		trg_hero_action_after();
		// Cleared again in LateUpdate, so IsHeroActionAfterTriggered reads true only for the rest
		// of this frame.
		isHeroActionAfterTriggered = true;
	}

	public void Respawn()
	{
		trg_respawn();
	}
	public void HitStop( float aTime )
	{
		m_isHitStop = true;
		// onUpdate holds speed at 0 until aTime has passed, then restores timeScale.
		animator.speed = 0f;
		m_hitstopTimer = 0f;
		m_hitstopTime = aTime;
	}

	public int GetDashDamageAmount()
	{
		return m_dashDamageAmount;
	}

	public void ResetDashDamageAmount()
	{
		m_dashDamageAmount = 0;
	}

	public void SetSpecialSkillIntParam( int aParam )
	{
		int_sp_skill_param = aParam;
	}

	public void FixLODLevel( int aFixedLevel )
	{
		if(m_lodSwitcher != null)
		{
			// The LOD is recomputed at once so the fixed level shows without waiting for the
			// switcher's own update.
			m_lodSwitcher.SetFixedLODLevel(aFixedLevel);
			m_lodSwitcher.ComputeLODLevel(false);
		}
	}

	public void ReleaseFixedLODLevel()
	{
		if(m_lodSwitcher != null)
		{
			if( m_lodSwitcher.IsFixedLODLevel() )
			{
				m_lodSwitcher.ReleaseFixedLODLevel();
				m_lodSwitcher.ComputeLODLevel(false);
			}
		}
	}

	protected override void onAwake()
	{
		base.onAwake();

		m_Model = GetComponent<LcLinkModel>();
		m_Rigidbody = GetComponent<Rigidbody>();

		// Freeze all rigidbody rotation.
		// Rotation of Hero is set directly on the transform.
		m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;

		m_OrigGroundCheckDistance = m_GroundCheckDistance;

		// Brings the starting yaw into the same (-180, 180] range that DeltaRotY expects.
		m_RotY = trans.eulerAngles.y;
		if ( m_RotY > 180f )
		{
			m_RotY -= 360f;
		}
		m_TargetRotY = m_RotY;

		EnableDamageList();

		// Layer Mask
		int defLayer01 = LayerMask.NameToLayer( "Default" );
		int defLayer02 = LayerMask.NameToLayer( "StageCollider" );
		// Shifts bind tighter than |, so this yields one mask with both layer bits set.
		LAYER_MASK_BG = 1 << defLayer01 | 1 << defLayer02; 
	
	}

	public void Init( AiBattleHeroAnimationEventReceiver aReceiver , AiBattleHeroCustomEventReceiver  aCustomEventReceiver )
	{
		// Init components are depended on instanced model's animator component,
		// So wait about instance is complete.
		StartCoroutine(WaitInit( aReceiver ,  aCustomEventReceiver ));
	}

	IEnumerator WaitInit( AiBattleHeroAnimationEventReceiver aReceiver ,  AiBattleHeroCustomEventReceiver aCustomEventReceiver  )
	{
		// Polls once per frame until the linked model has been instanced.
		while( m_Model.InstancedGameObject == null ) { yield return null; }

		animator = m_Model.InstancedGameObject.GetComponent<Animator>();

		if ( animator != null )
		{
			//add heroAnimationScript
			m_heroAnim = animator.gameObject.GetComponent<AcBattleHeroAnimation>();
			if ( m_heroAnim == null )
			{
				m_heroAnim = animator.gameObject.AddComponent<AcBattleHeroAnimation>();
			}
			m_heroAnim.SetParentBehaviour( this );
			m_heroAnim.SetEventReciver( aReceiver );
			m_heroAnim.SetCustomReceiver( aCustomEventReceiver );
			m_heroAnim.SetFootstepParam( m_heroAnim.transform );

			m_damageLayerIndex = animator.GetLayerIndex( "Damage Layer" );
			m_lookAtLayerIndex = animator.GetLayerIndex( "LookAt Layer" );
			// A layer index of -1 means the layer is absent, so its weight is left alone.
			if ( m_lookAtLayerIndex >= 0 )
			{
				animator.SetLayerWeight( m_lookAtLayerIndex, 1f );
			}
		}
		m_lodSwitcher = m_Model.InstancedGameObject.GetComponent<LODSwitcher>();
		springManagers = m_Model.InstancedGameObject.GetComponentsInChildren<SpringManager>();
		lookAtIk = m_Model.InstancedGameObject.GetComponentInChildren<RootMotion.FinalIK.LookAtIK>();
	}

	public void SetBattleParam( int aLifeMax )
	{
		SetObjectGaugeParam( aLifeMax );
	}

	public void SetMaxHp( int aMaxHp )
	{
		m_MaxHp.Set( aMaxHp );
	}

	protected override void onUpdate()
	{
		base.onUpdate();

		var dt = deltaTime;

		// Sums both magnitudes; e.g. move (0,0,3) plus addMove (1,0,0) gives speed 4, forward 3
		// and side 1.
		m_MoveSpeed = m_moveParam.move.magnitude + m_moveParam.addMove.magnitude;
		if ( m_MoveSpeed > Mathf.Epsilon )
		{
			m_ForwardAmount = m_moveParam.move.z + m_moveParam.addMove.z;
			m_SlideAmount = m_moveParam.move.x + m_moveParam.addMove.x;
		}
		else
		{
			m_ForwardAmount = 0f;
			m_SlideAmount = 0f;
		}

		// Process hit stop.
		if ( animator.IsInTransition( 0 ) )
		{
			// Any transition fills the timer, so the check just below ends a pending hit stop in
			// this same frame.
			m_hitstopTimer = m_hitstopTime;
		}
		if ( m_isHitStop )
		{
			m_hitstopTimer += dt;
			if ( m_hitstopTimer >= m_hitstopTime - Mathf.Epsilon )
			{
				animator.speed = timeScale;
				m_hitstopTimer = 0f;
				m_hitstopTime = 0f;
				m_isHitStop = false;
			}
			else
			{
				animator.speed = 0f;
			}
		}

		ApplyExtraTurnRotation( dt );

		if (!m_IsGrounded)
		{
			HandleAirborneMovement();
		}

		// While the after-action rises, the check distance shrinks to 0.01 so the hero is not
		// snapped onto ground above; once it is falling, the distance is capped at 0.5.
		if( IsHeroActionAfter() )
		{
			if(m_Rigidbody.velocity.y > 0)
			{
				// GroundChecker Off.
				// When the character player not want to go down from upper.
				m_GroundCheckDistance = 0.01f;
			}
			else
			{
				m_GroundCheckDistance = Mathf.Min(0.5f, m_OrigGroundCheckDistance);
			}
		}

		UpdateAnimator(dt);

		// Recorded after the animator parameters are set, so next frame's queries compare against
		// this frame's state.
		m_preStateHash = GetStateHash();
		m_preStateTagHash = GetStateTagHash();
		m_isPreInTransition = animator.IsInTransition( 0 );

		UpdateBuffDebuff();
		
		if(m_IsStashGroundSpeed)
		{
			m_StashGroundSpeedTimer -= dt;
			if(m_StashGroundSpeedTimer <= 0f)
			{
				m_IsStashGroundSpeed = false;
			}
		}
	}
	/// <summary>
	/// Ground status is updated before gravity, so the flags used in onUpdate and OnAnimatorMove
	/// come from the latest physics step.
	/// </summary>
	void FixedUpdate()
	{
		// Check ground status.
		CheckGroundStatus( Time.fixedDeltaTime );

		// Gravity.
		Vector3 gravity = Physics.gravity * ( Time.fixedDeltaTime * localTimeScale );
		Vector3 vel = ( localTimeScale > 0f ) ? m_Rigidbody.velocity / localTimeScale : Vector3.zero;
		vel += gravity;
		// Gravity is added in unscaled space and then rescaled; at scale 1 this simply adds
		// gravity times fixedDeltaTime.
		m_Rigidbody.velocity = vel * localTimeScale;
	}

	void LateUpdate()
	{
		if(isHeroActionAfterTriggered)
		{
			isHeroActionAfterTriggered = false;
		}
	}

	protected override void onDamage( int aDamage )
	{
		base.onDamage( aDamage );
		m_dashDamageAmount += aDamage;
	}

	public override void ChangeModelLayer( int aLayer )
	{
		m_Model.InstancedGameObject.layer = aLayer;
	}

	bool ShouldStopAnimator()
	{
		// Parameters freeze only while a freeze debuff is active on a living hero that is not
		// reserved for death.
		if( IsFreezeDebuff() && Hp > 0 && !IsDeadReserve() )
		{
			return true;
		}
		return false;
	}

	void UpdateAnimator( float dt )
	{
		if(ShouldStopAnimator())
		{
			return;
		}

		// update the animator parameters
		animator.SetFloat( move_frontHash, m_ForwardAmount, 0.1f, dt );
		animator.SetFloat( move_turnHash,  m_TurnAmount, 0.1f, dt );
		animator.SetFloat( move_speedHash, m_MoveSpeed, 0.1f, dt );
		animator.SetFloat( move_sideHash, m_SlideAmount, 0.1f, dt );

		bool_attack = m_moveParam.isAttack;
		bool_stan = m_moveParam.isStan;
		bool_down = m_moveParam.isDown;
		bool_dead = m_moveParam.isDead;
		bool_heroskill_jd = m_moveParam.isRebirth;
		bool_move = m_moveParam.isMove;
		bool_dash = m_moveParam.isDash;
		bool_touch_wall = m_moveParam.isWall;
		bool_gamestart = m_moveParam.isGameStart;
		bool_air = !m_IsGrounded;
	}

	void ApplyExtraTurnRotation(float dt)
	{
		float deltaRotY = DeltaRotY;

		// The step is a fraction of the remaining gap; e.g. gap 90, rate 0.5, dt 0.02 give 0.9
		// degrees. When the step would reach the target, yaw snaps; otherwise it is capped at max
		// speed times dt, e.g. 180 × 0.02 = 3.6.
		float rotYFrame = deltaRotY * m_InterRotY * dt;
		m_TurnAmountTarget = 0f;

		if ( Mathf.Abs( rotYFrame ) > Mathf.Epsilon )
		{
			if ( Mathf.Abs( rotYFrame ) >= Mathf.Abs( deltaRotY ) - Mathf.Epsilon )
			{
				m_RotY = m_TargetRotY;
				Vector3 angle = trans.eulerAngles;
				angle.y = m_RotY;
				trans.eulerAngles = angle;
			}
			else
			{
				if ( rotYFrame < 0f )
				{
					rotYFrame = Mathf.Max( rotYFrame, -m_MaxRotYSpeed * dt );
				}
				else
				{
					rotYFrame = Mathf.Min( rotYFrame, m_MaxRotYSpeed * dt );
				}
				trans.Rotate( 0f, rotYFrame, 0f );

				m_TurnAmountTarget = rotYFrame;

				// Yaw is read back after Rotate so m_RotY matches the transform, then brought into
				// (-180, 180].
				m_RotY = trans.eulerAngles.y;
				if ( m_RotY > 180 )
				{
					m_RotY -= 360;
				}
			}
		}

		m_TurnAmount = AcGameUtility.CalcInterpolation(m_TurnAmount, m_TurnAmountTarget, m_TurnAmountInter, dt);
	}

	void HandleAirborneMovement()
	{
		// Falling or level flight restores the full check distance; rising shortens it to 0.01 so
		// take-off is not read as landing.
		if (m_Rigidbody.velocity.y <= Mathf.Epsilon)
		{   
			m_GroundCheckDistance = m_OrigGroundCheckDistance;
		}
		else
		{
			m_GroundCheckDistance = 0.01f;
		}
	}

	public void OnAnimatorMove()
	{
		float dt = deltaTime;
		// A zero delta would divide by zero below, so the frame is skipped.
		if ( dt < Mathf.Epsilon )
		{
			return;
		}

		if (m_IsGrounded)
		{
			// Root motion becomes horizontal velocity; e.g. 0.1 over dt 0.02 gives 5. Vertical
			// speed is kept, and while airborne root motion is ignored.
			Vector3 velocity = animator.deltaPosition / dt;
			velocity.y = m_Rigidbody.velocity.y;
			m_Rigidbody.velocity = velocity;
		}

	}
	void CheckGroundStatus( float dt )
	{
		m_GroundNormal= Vector3.up;
		// Every flag is cleared first, so each result depends only on this call's casts.
		m_IsGrounded = m_IsFrontGrounded =IsCheckGroundedFrontWall = false;
		if ( m_GroundCheckDistance > Mathf.Epsilon )
		{
			int layer = LAYER_MASK_BG;
			RaycastHit info;

			// The ray starts 0.1 above the feet and is 0.1 longer, so it still hits ground the
			// hero has sunk slightly into.
			if ( Physics.Raycast( trans.position + Vector3.up * 0.1f,  Vector3.down, out info, m_GroundCheckDistance + 0.1f, layer ) )
			{
				m_GroundNormal = info.normal;

				m_IsGrounded = true;
				m_GroundCheckDistance = m_OrigGroundCheckDistance;

				//前方地面確認
				float groundchecktheta = 0.5f;//厳しさ：大きいほど甘い
			    float spherecastradius = Radius * 0.8f;	// スフィアキャストの半径
			    float spherecastdistance = Radius + spherecastradius + groundchecktheta;	// スフィアキャストの距離
				// While stashed, the Rigidbody's horizontal speed is zero, so the saved speed
				// gives the direction; with no speed at all the direction is zero and the cast
				// starts over the hero.
				var vec = m_Rigidbody.velocity;
				if(m_IsStashGroundSpeed)
				{
					vec = m_StashGroundSpeed;
				}
			    Vector3 direction = vec.normalized;	// スフィアキャストの向き
			    Vector3 castpos = trans.position + direction * spherecastdistance + vec * dt;	// スフィアキャストの発射位置
			    castpos.y += Height;

				// The cast starts Height above the probe point and reaches Height plus the check
				// distance downward.
				if (Physics.SphereCast(castpos, spherecastradius, Vector3.down, out info,  Height + m_GroundCheckDistance, layer))
				{
					m_IsFrontGrounded = true;
				}
		    	else
		    	{
					// When there is no floor ahead, a slightly wider sphere at half height is
					// swept forward to look for a wall.
					castpos = trans.position;
		    		castpos.y += Height * 0.5f;
			 		spherecastradius = Radius * 0.95f;

					if (Physics.SphereCast(castpos, spherecastradius, direction, out info , spherecastdistance, layer))
		    		{
						IsCheckGroundedFrontWall = true;
		    		}
		    	}
			}
		}
		if ( !m_IsGrounded )
		{
			m_GroundNormal = Vector3.up;
		}
	}

	public void PlayDamage( Vector3 aFrom, Vector3 aHitPos, battle.ATK_ATTR aAtkAttr )
	{
		// Attacks flagged with no damage effect, and heroes under a freeze debuff, play no
		// reaction.
		if (( aAtkAttr & ATK_ATTR.NO_DAMAGE_EFFECT ) == ATK_ATTR.NO_DAMAGE_EFFECT || IsFreezeDebuff())
		{
			return;
		}
		
		// mode demage
		bool_damage_up = ( ( aAtkAttr & ATK_ATTR.DAMAGE_UPPER ) == ATK_ATTR.DAMAGE_UPPER );
		bool_damage_down = ( ( aAtkAttr & ATK_ATTR.DAMAGE_LOWER ) == ATK_ATTR.DAMAGE_LOWER );

		// Restarts the named coroutine so a new hit begins its weight ramp from the start.
		StopCoroutine("StatePlayDamage");
		StartCoroutine("StatePlayDamage", aFrom);
	}
	IEnumerator StatePlayDamage( Vector3 aFrom )
	{
		// Signed direction to the attacker, divided by 180: a source directly to the right gives
		// -0.5, to the left 0.5, and directly behind -1.
		Vector3 dir = aFrom - trans.position;
		dir.y = 0f;
		dir.Normalize();
		float angle = Vector3.Angle( trans.forward, dir );
		angle /= 180f;
		Vector3 cross = Vector3.Cross( trans.forward, dir );
		angle *= ( cross.y < 0f ) ? 1f : -1f;
		dir_damage = angle;
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(m_damageLayerIndex);
		trg_damage();

		float rate = 0.0001f;
		float speed = 50f;
		// The weight rises at 50 per second, about 0.02 seconds to full, then falls at 2.5 per
		// second, about 0.4 seconds, and ends at exactly 0.
		while ( rate < 1f )
		{
			animator.SetLayerWeight( m_damageLayerIndex, rate );
			rate += speed * deltaTime;
			if ( rate >= 1f - Mathf.Epsilon )
			{
				rate = 1f;
			}
			yield return null;
		}
		speed = 2.5f;
		while ( rate > Mathf.Epsilon )
		{
			animator.SetLayerWeight( m_damageLayerIndex, rate );
			rate -= speed * deltaTime;
			if ( rate < Mathf.Epsilon )
			{
				rate = 0f;
			}
			yield return null;
		}
		animator.SetLayerWeight( m_damageLayerIndex, 0f );
	}

	public void SetAnimatorFloatVariable(int hash,float value)
	{
		animator.SetFloat(hash,value);
	}
	
	public float GetAnimatorFloatVariable(int hash)
	{
		return animator.GetFloat(hash);
	}

	public void EndSkillTurretMoveMySelf(int heroId)
	{
		// Only hero id 290 is handled. The effect spawns only if that bone is found, while the
		// bone scale is set back to one either way.
		if(heroId == 290)
		{
			Transform trans = HeroAnimation.FindTransform("pack_bone_Hips");
			if (trans != null)
			{
				Singleton<AcBattleFactory>.Instance.CreateEffect("fx_re00_pack_appear", Vector3.zero, Quaternion.identity, Vector3.one, 1f, trans, true, true);
			}
			HeroAnimation.SetBoneScale("pack_bone_Reference1",new Vector3(1,1,1));
		}
	}
}
