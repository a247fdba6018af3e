/*
 * Manages the hero death voxel effect. It keeps one info record per battle player and hands each
 * player's death and revive to that record. Update builds the list lazily while a battle runs, and
 * replaces a record when its player link is gone or points at a different player object. On death,
 * a record freezes the hero's rigidbody, turns off its colliders, hides its renderers and spawns a
 * tilted cube burst in team colour. Revive and EndBattle undo those changes. The static entry
 * points do nothing once the singleton is gone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class AcBattleFxHeroDeathVoxel : Singleton<AcBattleFxHeroDeathVoxel> {
	[SerializeField]
	private float m_angleLerpAmount					= 0.2f;
	[SerializeField]
	private string[] m_skipInvisibleGameObjectNameList;

    /// <summary>
    /// Built in Awake and filled by Update; each record is disposed in OnDestroy.
    /// </summary>
    private List<AcBattleFxHeroDeathVoxelInfo> m_battleFxHeroDeathVoxelInfoList;	

    /// <summary>
    /// Per-player record: the player link, whether that hero is currently treated as dead, and the
    /// physics and LOD components taken from the hero object.
    /// </summary>
    private class AcBattleFxHeroDeathVoxelInfo : LcDisposable {
		public AcBattlePlayer BattlePlayerLink;
		public bool IsDead;

		public Collider[] ColliderLinkList;
		public Rigidbody RigidbodyLink;
		public LODSwitcher LodSwitcherLink;

		public AcBattleFxHeroDeathVoxelInfo() {
			this.BattlePlayerLink = null;
			this.IsDead = false;
		}

		/// <summary>
		/// Drops every link so a disposed record holds no scene objects.
		/// </summary>
		protected override void _onDisposeManaged() {
			this.BattlePlayerLink = null;
			this.ColliderLinkList = null;
			this.RigidbodyLink = null;
			this.LodSwitcherLink = null;

			base._onDisposeManaged();
		}

		/// <summary>
		/// Reverses Death: colliders back on, rigidbody simulated again, LOD switcher and renderers
		/// re-enabled.
		/// </summary>
		public void Revive() {
			IsDead = false;

			if (!LcUtility.IsNullOrEmptyArray<Collider>(this.ColliderLinkList)) {
				LcUtility.SetColliderEnabledArray(true, this.ColliderLinkList);
			}
			if (this.RigidbodyLink != null) {
				this.RigidbodyLink.isKinematic = false;
			}
			// The link checks run first, so the hero record id is read only when every link in the
			// chain exists.
			if (this.IsInvalidPlayerLink() || IsHeroDisableRendererWhenDead(this.BattlePlayerLink.BattleHeroReal.HeroRecordLink.id)) {
				if (this.LodSwitcherLink != null) {
					this.LodSwitcherLink.enabled = true;
				}
				if (this.BattlePlayerLink != null && this.BattlePlayerLink.HeroLink != null) {
					LcUtility.SetRendererEnable(this.BattlePlayerLink.HeroLink.gameObject, true, Singleton<AcBattleFxHeroDeathVoxel>.Instance.m_skipInvisibleGameObjectNameList);
				}
			}
		}

		/// <summary>
		/// IsDead is set before the skip and quality checks, so a later Revive still runs even when
		/// no effect was shown.
		/// </summary>
		public void Death() {
			IsDead = true;

			// When either check below returns early, physics and renderers are left untouched.
			if (AcBattleGuiController.IsSkipDeathVoxel) {
				return;
			}
			if (!AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_DEATH_VOXEL)) {
				return;
			}
			// A kinematic rigidbody with colliders off keeps the dead hero from being moved or
			// hit.
			if (this.RigidbodyLink != null) {
				this.RigidbodyLink.isKinematic = true;
			}
			if (!LcUtility.IsNullOrEmptyArray<Collider>(this.ColliderLinkList)) {
				LcUtility.SetColliderEnabledArray(false, this.ColliderLinkList);
			}

			// The killer's hero position sets the direction the burst leans away from.
			var attackerPosition = AcBattlePlayerManager.GetBattlePlayerHeroPosition(this.BattlePlayerLink.GetLastKilledUserId());
			if (this.IsInvalidPlayerLink() || IsHeroDisableRendererWhenDead(this.BattlePlayerLink.BattleHeroReal.HeroRecordLink.id)) {
				if (this.LodSwitcherLink != null) {
					this.LodSwitcherLink.enabled = false;
				}
				if (this.BattlePlayerLink != null && this.BattlePlayerLink.HeroLink != null) {
					LcUtility.SetRendererEnable(this.BattlePlayerLink.HeroLink.gameObject, false, Singleton<AcBattleFxHeroDeathVoxel>.Instance.m_skipInvisibleGameObjectNameList);
				}
			}
			else {
				attackerPosition = this.BattlePlayerLink.HeroLink.trans.position;
			}

			this.Emit(attackerPosition);
		}

		/// <summary>
		/// Only the player link is stored when no hero controller is linked; the component links
		/// then stay null and every use of them is null-checked.
		/// </summary>
		public void SetBattlePlayer(AcBattlePlayer aBattlePlayer) {
			this.BattlePlayerLink = aBattlePlayer;

			if (!aBattlePlayer.IsHeroControllerLinked()) {
				return;
			}
			this.ColliderLinkList  = aBattlePlayer.HeroLink.GetComponentsInChildren<Collider>();
			this.RigidbodyLink     = aBattlePlayer.HeroLink.GetComponentInChildren<Rigidbody>();
			this.LodSwitcherLink   = aBattlePlayer.HeroLink.GetComponentInChildren<LODSwitcher>();
		}

		/// <summary>
		/// Places the burst at half the hero's height above its position and leans it away from the
		/// attacker.
		/// </summary>
		private void Emit(Vector3 attackerPosition) {
			if (this.BattlePlayerLink == null || this.BattlePlayerLink.HeroLink == null) {
				return;
			}
			if (!Singleton<AcBattleFactory>.IsValid) {
				return;
			}
			var effectPosition	= this.BattlePlayerLink.HeroLink.trans.position + (Vector3.up * this.BattlePlayerLink.HeroLink.Height * 0.5f);
            var effectRotation	= Quaternion.identity;
			// Only the horizontal direction counts. If the attacker stands at the hero's XZ
			// position the vector is zero, Normalize leaves it zero, and the burst keeps the
			// identity rotation.
			var effectDirection = (effectPosition - attackerPosition);
			effectDirection.y = 0.0f;
			effectDirection.Normalize();
            if (effectDirection.sqrMagnitude > 0.0f && Singleton<AcBattleFxHeroDeathVoxel>.IsValid) {
				// Example with the default 0.2 and direction (1,0,0): the lerp gives (0.2,0.8,0),
				// which normalises to about (0.24,0.97,0), a tilt of about 14 degrees from
				// vertical.
				var lerp = Vector3.Lerp(Vector3.up, effectDirection, Singleton<AcBattleFxHeroDeathVoxel>.Instance.AngleLerpAmount);
                var dir = lerp.normalized;
                effectRotation = Quaternion.FromToRotation(Vector3.up, dir);
            }
			var effect	= Singleton<AcBattleFactory>.Instance.CreateEffect("fx_death_cube_new", effectPosition, effectRotation, Vector3.one, 1.0f, null, false, false);
			// Group 1 gets blue; every other group id gets red.
			if (this.BattlePlayerLink.GroupId == 1) {
				ExecuteEvents.Execute<ITeamColorEffectHandler>(effect, null, (target, arg) => target.SetTeamColor(EGroupId.Blue));
			}
			else {
				ExecuteEvents.Execute<ITeamColorEffectHandler>(effect, null, (target, arg) => target.SetTeamColor(EGroupId.Red));
			}
		}

		/// <summary>
		/// True when any link from the player down to the hero's real object or record is null.
		/// </summary>
		public bool IsInvalidPlayerLink() {
			return (this.BattlePlayerLink == null || this.BattlePlayerLink.BattleHeroReal == null || this.BattlePlayerLink.BattleHeroReal.HeroRealLink == null || this.BattlePlayerLink.BattleHeroReal.HeroRecordLink == null);
		}
    }

    //
    // Public singleton method 
    //
	public float AngleLerpAmount { get { return m_angleLerpAmount; } }


    /// <summary>
    /// Revives every record still marked dead so heroes come back visible with physics restored.
    /// </summary>
    public static void EndBattle() {
        if (!Singleton<AcBattleFxHeroDeathVoxel>.IsValid) {
            return;
        }

        for (int i = 0; i < Singleton<AcBattleFxHeroDeathVoxel>.Instance.m_battleFxHeroDeathVoxelInfoList.Count; i++) {
            var battleFxHeroDeathVoxelInfo = Singleton<AcBattleFxHeroDeathVoxel>.Instance.m_battleFxHeroDeathVoxelInfoList[i];
            if (battleFxHeroDeathVoxelInfo.IsDead) {
                battleFxHeroDeathVoxelInfo.Revive();
            }
        }
    }

    /// <summary>
    /// The IsDead guard makes repeated death calls for the same user spawn only one burst.
    /// </summary>
    public static void Death(int aUserId) {
        if (!Singleton<AcBattleFxHeroDeathVoxel>.IsValid) {
            return;
        }

		var battleFxHeroDeathVoxelInfo = Singleton<AcBattleFxHeroDeathVoxel>.Instance._getInfo(aUserId);
		if (battleFxHeroDeathVoxelInfo != null && !battleFxHeroDeathVoxelInfo.IsDead) {
			battleFxHeroDeathVoxelInfo.Death();
		}
    }

    public static void Revive(int aUserId) {
        if (!Singleton<AcBattleFxHeroDeathVoxel>.IsValid) {
            return;
        }

        var battleFxHeroDeathVoxelInfo = Singleton<AcBattleFxHeroDeathVoxel>.Instance._getInfo(aUserId);
        if (battleFxHeroDeathVoxelInfo != null && battleFxHeroDeathVoxelInfo.IsDead) {
            battleFxHeroDeathVoxelInfo.Revive();
        }
    }


	/// <summary>
	/// Returns true for every hero id.
	/// </summary>
	private static bool IsHeroDisableRendererWhenDead(int heroId) {
		return true;
	}

    //
    // Protected singleton method
    //
    protected override void OnDestroy() {
		for (var i = 0; i < this.m_battleFxHeroDeathVoxelInfoList.Count; i++) {
			this.m_battleFxHeroDeathVoxelInfoList[i].Dispose();
		}
		this.m_battleFxHeroDeathVoxelInfoList.Clear();

        base.OnDestroy();
    }

    protected override void Awake() {
        base.Awake();

		// Created after base.Awake so the list exists before Update or the static calls use it.
		this.m_battleFxHeroDeathVoxelInfoList = new List<AcBattleFxHeroDeathVoxelInfo>();
    }

    //
    // Unity methods
    //
    private void Update() {
        // Records are rebuilt only while a battle runs and the effect is enabled by the skip flag
        // and quality level.
        if (!AcBattleUtility.IsBattleRunning()) {
            return;
        }
        if (AcBattleGuiController.IsSkipDeathVoxel) {
            return;
        }
        if (!AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_DEATH_VOXEL)) {
            return;
        }
        var battlePlayerList = AcBattlePlayerManager.BattlePlayerList;
        if (LcUtility.IsNullOrEmptyList(battlePlayerList)) {
            return;
        }
        // The scan runs only while there are fewer records than players; once counts match, stale
        // records are no longer checked.
        if (m_battleFxHeroDeathVoxelInfoList.Count < battlePlayerList.Count) {
            for (var i = 0; i < battlePlayerList.Count; i++) {
                var battlePlayer = battlePlayerList[i];

                var battleFxHeroDeathVoxelInfo = this._getInfo(battlePlayer.Id);
                if (battleFxHeroDeathVoxelInfo != null) {
                    // PVE mode에서 user replace를 할 때마다 링크 해줄 필요 없이 그대로 있어도 되는 코드 : 유저가 바뀌어서 BattlePlayerLink가 null 이거나 오브젝트 자체가 없어져버린 경우
                    if (battleFxHeroDeathVoxelInfo.IsInvalidPlayerLink() || battleFxHeroDeathVoxelInfo.BattlePlayerLink != battlePlayer) {
                        // A stale record is disposed and removed, then a fresh one is built from
                        // the current player below.
                        m_battleFxHeroDeathVoxelInfoList.Remove(battleFxHeroDeathVoxelInfo);
                        battleFxHeroDeathVoxelInfo.Dispose();
                        battleFxHeroDeathVoxelInfo = null;
                    }
                }
                if (battleFxHeroDeathVoxelInfo == null) {
                    _addDeathVoxelInfo(battlePlayer);
                }
            }
        }
    }

	/// <summary>
	/// Null players are ignored, so they never get a record.
	/// </summary>
	private void _addDeathVoxelInfo(AcBattlePlayer aBattlePlayer) {
		if (aBattlePlayer == null) {
			return;
		}
		var battleFxHeroDeathVoxelInfo = new AcBattleFxHeroDeathVoxelInfo();
		battleFxHeroDeathVoxelInfo.SetBattlePlayer(aBattlePlayer);

		this.m_battleFxHeroDeathVoxelInfoList.Add(battleFxHeroDeathVoxelInfo);
	}

	/// <summary>
	/// Linear search that returns the first record whose player's user id matches, or null if none
	/// does.
	/// </summary>
	private AcBattleFxHeroDeathVoxelInfo _getInfo(int aUserId) {
        for (int i = 0; i < Singleton<AcBattleFxHeroDeathVoxel>.Instance.m_battleFxHeroDeathVoxelInfoList.Count; i++) {
            var battleFxHeroDeathVoxelInfo = Singleton<AcBattleFxHeroDeathVoxel>.Instance.m_battleFxHeroDeathVoxelInfoList[i];
            if (battleFxHeroDeathVoxelInfo.BattlePlayerLink.PlayerInfoLink.user.userId == aUserId) {
                return battleFxHeroDeathVoxelInfo;
            }
        }
        return null;
	}
}
