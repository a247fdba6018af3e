/*
 * Behavior-tree conditions on battle state and remaining time. The running check goes through the
 * AI param link, while the two time checks derive from Conditional directly and read the static
 * AcBattleAiBtCommonParam.GameTime, so they evaluate even without a link.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// ゲームが進行中かの判定
/// </summary>
[TaskCategory("Cps/Game")]
[TaskDescription("現在ゲームが進行中であった場合はTrue。開始前カウントダウンや終了した場合はFalse。")]
[TaskName("進行中?")]
public class BtCndGamePlaying : BtCndHasAiParamLink
{
	public BtCndGamePlaying()
	{
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}
		// Depends only on the battle-wide running state, not on this AI's hero.
		return AcBattleUtility.IsBattleRunning() ? TaskStatus.Success : TaskStatus.Failure;
	}
}

/// <summary>
/// ゲーム時間が一定値以上の場合の判定
/// </summary>
[TaskCategory("Cps/Game")]
[TaskDescription("残り時間がXX秒以上の場合")]
[TaskName("残りXX秒以上?")]
public class BtCndGameTimeGEqual : Conditional
{
	/// <summary>
	/// ゲーム終了まで、残りこの値以上の場合<see cref="TaskStatus.Success"/>、未満の場合<see cref="TaskStatus.Failure"/>になる。
	/// </summary>
	[UnityEngine.Tooltip("m_lastGameTime <= GameTime")]
	public SharedFloat m_lastGameTime = 60.0f;

	public BtCndGameTimeGEqual()
	{
	}

	public override TaskStatus OnUpdate()
	{
		// Inclusive: with the default 60, a GameTime of exactly 60.0 succeeds here and fails in
		// BtCndGameTimeLess.
		return ((m_lastGameTime.Value <= AcBattleAiBtCommonParam.GameTime) ? TaskStatus.Success : TaskStatus.Failure);
	}
}

/// <summary>
/// ゲーム時間が一定値以下の場合の判定
/// </summary>
[TaskCategory("Cps/Game")]
[TaskDescription("残り時間がXX秒未満の場合")]
[TaskName("残りXX秒未満?")]
public class BtCndGameTimeLess : Conditional
{
	/// <summary>
	/// ゲーム終了まで、残りこの値未満の場合<see cref="TaskStatus.Success"/>、以上の場合<see cref="TaskStatus.Failure"/>になる。
	/// </summary>
	[UnityEngine.Tooltip("GameTime < m_lastGameTime")]
	public SharedFloat m_lastGameTime = 60.0f;

	public BtCndGameTimeLess()
	{
	}

	public override TaskStatus OnUpdate()
	{
		// The strict comparison makes this the exact complement of BtCndGameTimeGEqual for the
		// same threshold.
		return ((AcBattleAiBtCommonParam.GameTime < m_lastGameTime.Value) ? TaskStatus.Success : TaskStatus.Failure);
	}
}
