/*
 * Behaviour-tree action that turns the hero horizontally toward the base picked by BaseNo, then
 * reports Running for an estimated turn time. Each OnUpdate resolves the base to a stage land
 * point, works out the yaw and reissues MoveRotation. On the first frame that still needs turning,
 * it derives lookTime from InterRotY and then counts elapsedTime up to it. While the hero owns the
 * player camera and auto reset is on, it installs its own camera record copied from the previous
 * one, and OnEnd restores that previous record. OnStart resets both timers for each run.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using CpsProtocol;

[TaskCategory("Cps/Look")]
[TaskDescription("指定した拠点方向に振り向く。")]
[TaskName("拠点XXを見る")]
public class BtActLookBase : BtActHasAiParam
{
  public SharedInt BaseNo;

  /// <summary>
  /// Created once in OnAwake and kept for the task's lifetime. Its reference identity is how
  /// OnUpdate and OnEnd tell whether this task's camera setting is the active one.
  /// </summary>
  private AcMasterDataHeroCameraRecord lookCameraParameter;
  /// <summary>
  /// Camera record that was active before this task took over; OnEnd puts it back.
  /// </summary>
  private AcMasterDataHeroCameraRecord lastCameraParameter;
  private float elapsedTime;
  private float lookTime;

  // 振り向きモーションの何倍で切り上げるかを示す数値。
  // 角速度は最大値からゆるやかに増加する挙動をするので、高々0.5をちょっと上回る必要がある。
  private const float LookTimeModifier = 0.9f;

  // 内部的に正確にはならないので、多少猶予を持たせる
  private const float lookStopThresholdAngleDegree = 1.0f;

  public override void OnAwake()
  {
    lookCameraParameter = new AcMasterDataHeroCameraRecord();
  }

  public override void OnStart()
  {
    elapsedTime = 0.0f;
    // A negative value marks lookTime as not yet computed for this run.
    lookTime = -1.0f;
  }

  public override void OnEnd()
  {
    // 自機になっていて、設定した時と同じカメラワークの場合、元に戻す。
    if (AcBattleController.IsValid && ReferenceEquals(AcBattleController.GetCurrentPlayerCameraParam(), this.lookCameraParameter))
    {
      AcBattleController.SetPlayerCameraParamFromAI(this._heroControl, lastCameraParameter);
    }
  }

  public override TaskStatus OnUpdate()
  {
    if (!this._isValid())
    {
      return TaskStatus.Failure;
    }

    // NOTE: 汎用的に行きたいが判断がつかないのでガチャ特化とする
    EStageLandId landId = AcAIUtility.BaseNoToLandId(this._groupId, BaseNo.Value);
    if (landId == EStageLandId.NONE)
    {
      return TaskStatus.Failure;
    }

    AcStageLand landPoint = AcBattleController.GetLandPoint((int)landId);
    if (landPoint != null)
    {
      // NOTE: 距離0の場合の方向は定まらない
      Vector3 lookDir = landPoint.trans.position - this._hero.trans.position;
	    // Only x and z are tested, so a target straight above or below the hero counts as already
	    // faced.
	    if (Mathf.Abs(lookDir.x) < float.Epsilon && Mathf.Abs(lookDir.z) < float.Epsilon)
      {
        return TaskStatus.Success;
      }

      // Yaw is measured from +z toward +x: a direction of (1,0,0) gives 90 degrees and (0,0,-1)
      // gives 180.
      float lookRotY = Mathf.Atan2(lookDir.x, lookDir.z) * Mathf.Rad2Deg;

      // リターン毎に目標角度を設定し直す
      this._hero.MoveRotation(lookRotY);

      // モーションに重なるとおかしな調子になるので、モーション上で立派にターン出来る度数には近寄せておく。
      // すごく近い場合はおかしな調子にならないので近寄せずに振り向く。
      if (Mathf.Abs(this._hero.DeltaRotY) < lookStopThresholdAngleDegree)
      {
        return TaskStatus.Success;
      }

      // 一度で切り上げる場合でない場合
      if (lookTime < 0.0f)
      {
        // 角速度が毎ターン設定されるのでゼロ除算になることはないかもしれないが念の為
        if (this._hero.InterRotY > 0.0f)
        {
          // 振り向き動作中の前回遷移先の角速度がInterRotYの値になっているので、ここから動作終了までの時間を算出。
          // NOTE: 角速度は毎秒の角度なので、回転した時間から回転角度を求める等価な式は-> 角度 ÷ 角速度 ＝ 時間
          // この値は回転挙動が求められた直後しか機能しない。
          lookTime = (2.0f * Mathf.PI) / Mathf.Sqrt(this._hero.InterRotY) * LookTimeModifier;
        }
        // Infinityになることの検査
        else
        {
          return TaskStatus.Failure;
        }
      }

      // ロックオン中オフ中は関係ないので、カメラの形状にのみ依存
      if (AcConfigParam.IsCameraAutoReset && AcBattleController.IsPlayerCameraOwner(this._heroControl))
      {
        AcMasterDataHeroCameraRecord camPrm = AcBattleController.GetCurrentPlayerCameraParam();
        // 一番目の呼び出しの時のみ取る
        if (!ReferenceEquals(camPrm, this.lookCameraParameter))
        {
          // From the second frame on, the current record is lookCameraParameter itself, so the
          // saved record is kept.
          this.lastCameraParameter = camPrm;
        }
        AcAIUtility.CopyCameraParameter(this.lastCameraParameter, this.lookCameraParameter);
        // Copying first and then writing reset leaves the installed record equal to the saved one
        // except for reset.
        this.lookCameraParameter.reset = 15;

        AcBattleController.SetPlayerCameraParamFromAI(this._heroControl, this.lookCameraParameter);
      }

      // elapsedTime grows after the check. With 0.5 s frames and a lookTime of 1.2, the task
      // returns Running at 0, 0.5 and 1.0 and succeeds on the fourth frame.
      if (this.elapsedTime < lookTime)
      {
        this.elapsedTime += Time.deltaTime;
        return TaskStatus.Running;
      }
      else
      {
        return TaskStatus.Success;
      }
    }

    // Reached when the resolved land id has no land point.
    return TaskStatus.Failure;
  }
}
