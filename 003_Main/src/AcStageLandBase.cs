/*
 * Provides the Animator plumbing shared by capture points. Fixed hash ids are passed to the
 * trigger and bool parameter calls, and state hashes are compared with layer 0's shortNameHash by
 * subclasses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using battle;
using structure;

public class AcStageLandBase : AcBattleObject {
	/// <summary>
	/// These ids are passed directly to SetTrigger, ResetTrigger, GetBool and SetBool.
	/// </summary>
	protected static readonly int trg_captureHash = 1968615844;
	protected static readonly int bool_onHash = 1039844768;
	protected static readonly int bool_cooldownHash = 624959993;
	protected static readonly int bool_capturingHash = 1195560966;

	// ステート
	public static readonly int GameStartHash	= 1786373151;
	public static readonly int CaptureSucsessHash = 1849781548;
	public static readonly int OnHash			= -1674441366;
	public static readonly int OffHash			= 334568355;
	public static readonly int CoolDownHash		= -2027429455;
	public static readonly int CaptureWaitHash	= -1757305521;

	// アニメパラメーター
	public void trg_capture() {
		animator.SetTrigger(trg_captureHash );
	}
	/// <summary>
	/// Clears a pending capture trigger so it does not fire later.
	/// </summary>
	public void Resettrg_capture() {
		animator.ResetTrigger(trg_captureHash );
	}

	public bool bool_on {
		get {
			return animator.GetBool(bool_onHash);
		}
		set {
			animator.SetBool(bool_onHash, value);
		}
	}
	public bool bool_cooldown {
		get {
			return animator.GetBool(bool_cooldownHash);
		}
		set {
			animator.SetBool(bool_cooldownHash, value);
		}
	}
	public bool bool_capturing {
		get {
			return animator.GetBool(bool_capturingHash);
		}
		set {
			animator.SetBool(bool_capturingHash, value);
		}
	}
}
