/*
 * Turns a turret toward its target and hits it on a fixed interval. Update first spends
 * PrepareFrame frames idle, then yaws the turret axis at most 5 degrees per frame and runs
 * UpdateFire. UpdateFire plays a charge effect chargeTime ahead of the shot and spawns the muzzle
 * flash, sound and a homing bullet 0.05 seconds early. It then sends the stored AttackParam
 * straight to the target when the interval is reached.
 */
using UnityEngine;
using battle;

public class AcBattleSkillTurretControl : MonoBehaviour
{
	/// <summary>攻撃側阵营</summary>
	public EGroupId GroupId { get; set; }
	/// <summary>攻撃目标</summary>
	public AcBattleObject TargetObject { get; set; }
	/// <summary>攻击间隔</summary>
	public float AttackInterval { get; set; }
	/// <summary>准备期(frame)</summary>
	public float PrepareFrame { get; set; }
	/// <summary>旋转基准点</summary>
	[SerializeField]
	private Transform m_trRotAxis;
	/// <summary>炮口位置</summary>
	[SerializeField]
	private Transform m_trMuzzle;
	/// <summary>弾プレハブ名</summary>
	[SerializeField]
	private string bulletPrefabName;
	/// <summary>溜めプレハブ名</summary>
	[SerializeField]
	private string chargePrefabName = string.Empty;
	/// <summary>溜め时间</summary>
	[SerializeField]
	private float chargeTime;
	/// <summary>发射プレハブ名</summary>
	[SerializeField]
	private string firingPrefabName;
	/// <summary>発射SE</summary>
	[SerializeField]
	private string firingSoundName = "se_fg00_sp01";
	/// <summary>アタックパラメータ</summary>
	private AttackParam m_attackParam;
	/// <summary>攻撃间隔</summary>
	private float m_attackIntervalWork;
	/// <summary>弾エフェクト再生済みフラグ</summary>
	private bool m_bPlayedEffect;
	private bool m_bPlayedChargeEffect;

	/// <summary>アタックパラメータ設定</summary>
	public void SetAttackParam( ref AttackParam aAttackParam )
	{
		m_attackParam = aAttackParam;
	}

	/// <summary>攻撃対象の座標取得</summary>
	public Vector3 getTargetPos()
	{
		if ( TargetObject != null )
		{
			return TargetObject.trans.position;
		}
		return m_trRotAxis.position + m_trRotAxis.forward;
	}

	public void Charge()
	{
		// An empty name turns the charge effect off; the effect is parented to the turret.
		if ( chargePrefabName != string.Empty )
		{
			GameObject go = Singleton<AcBattleFactory>.Instance.CreateEffect( chargePrefabName, m_trMuzzle.position, m_trMuzzle.rotation, m_trMuzzle.lossyScale, 1.0f, transform, false, false );
			AcBattleUtility.AdaptTeamColor( go, GroupId );
		}
	}
	/// <summary>砲口へエフェクトを発生させる</summary>
	public void Fire()
	{
		if ( firingPrefabName != string.Empty )
		{
			GameObject firingGameObject = Singleton<AcBattleFactory>.Instance.CreateEffect( firingPrefabName, m_trMuzzle.position, m_trMuzzle.rotation, m_trMuzzle.lossyScale, 1f, null, false, false );
			AcBattleUtility.AdaptTeamColor( firingGameObject, GroupId );
		}

		AcAudioManager.PlaySe3D( firingSoundName, m_trMuzzle.position, 0f, 0f, false );

		// The bullet is only visual, flying at a fixed speed of 100; the hit itself is sent in
		// UpdateFire.
		GameObject go = Singleton<AcBattleFactory>.Instance.CreateEffect( bulletPrefabName, m_trMuzzle.position, m_trMuzzle.rotation, m_trMuzzle.lossyScale, 1f, null, false, false );
		AcBattleUtility.AdaptTeamColor( go, GroupId );
		AcBattleFxMoveToTarget fx = go.GetComponent<AcBattleFxMoveToTarget>();
		fx.Speed = 100f;
		fx.FallbackSpeed = new Vector3( 0f, 0f, fx.Speed );
		fx.SetTarget( TargetObject );
		fx.IsParticleSystemEmitOffWhenArrival = true;
	}

	private void Start()
	{
		m_attackIntervalWork = 0f;
		m_bPlayedEffect = false;
	}

	private void Update()
	{
		if ( IsPrepare() ) { return; }

		LookAt();
		UpdateFire();
	}

	/// <summary>回転制御</summary>
	private void LookAt()
	{
		Vector3 targetDirection = getTargetPos() - m_trRotAxis.position;
		targetDirection.y = 0f;
		// The limit is per frame, so the turn rate depends on frame rate; y is zeroed, so the
		// turret only yaws.
		Vector3 lookForward = Vector3.RotateTowards( m_trRotAxis.forward, targetDirection, 5f * Mathf.Deg2Rad, 0f );
		m_trRotAxis.rotation = Quaternion.LookRotation( lookForward );
	}

	/// <summary>準備期制御</summary>
	private bool IsPrepare()
	{
		// Counts frames, not seconds. Example: 30 skips aiming and firing for the first 30 Update
		// calls.
		if ( PrepareFrame <= 0f ) { return false; }

		PrepareFrame -= 1f;
		return true;
	}

	/// <summary>発射制御</summary>
	private void UpdateFire()
	{
		// Losing the target resets the cycle, so a new target waits a full interval.
		if ( TargetObject == null )
		{
			m_bPlayedEffect = false;
			m_bPlayedChargeEffect = false;
			m_attackIntervalWork = 0f;
			return;
		}

		if ( chargePrefabName != string.Empty && !m_bPlayedChargeEffect )
		{
			// Checked before this frame's time is added. Example: interval 2 and chargeTime 0.5
			// start the charge once 1.45 seconds have built up.
			if ( m_attackIntervalWork >= AttackInterval - chargeTime - 0.05f )
			{
				m_bPlayedChargeEffect = true;
				Charge();
			}
		}

		m_attackIntervalWork += AcGameTimer.Game.deltaTime;
		// 少しだけ前の時刻にしてエフェクトと揃える。フレームレートが遅い場合はエフェクトと攻撃タイミングが揃わなくなります。
		if ( !m_bPlayedEffect && m_attackIntervalWork >= AttackInterval - 0.05f )
		{
			m_bPlayedEffect = true;
			Fire();
		}
		// At most one hit per frame. Subtracting the interval keeps the overshoot: 2.03 with
		// interval 2 starts the next cycle at 0.03.
		if ( m_attackIntervalWork >= AttackInterval )
		{
			m_attackParam.hit_pos = TargetObject.GetHitPosition();
			m_attackParam.from_pos = transform.position;
			m_attackParam.to_pos = TargetObject.trans.position;
			TargetObject.SendAttack( ref m_attackParam );
			m_attackIntervalWork -= AttackInterval;
			m_bPlayedEffect = false;
			m_bPlayedChargeEffect = false;
		}
	}
}
