/*
 * Behaviour-tree action that turns the hero horizontally toward the EnemyNo-th player of the
 * opposing group, then reports Running for an estimated turn time. Each OnUpdate reissues
 * MoveRotation toward the enemy's current position. The first frame that still needs turning
 * derives lookTime from InterRotY, and elapsedTime counts up to it. While the hero owns the player
 * camera and auto reset is on, it installs its own camera record copied from the previous one.
 * OnEnd restores that record only while this task's record is still the active one.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using CpsProtocol;

[TaskCategory("Cps/Look")]
[TaskDescription("指定した相手方向に振り向く。")]
[TaskName("相手XXを見る")]
public class BtActLookEnemy : BtActHasAiParam
{
  public SharedInt EnemyNo;

  /// <summary>
  /// Reference identity of this record marks the camera setting as this task's own. It is created
  /// once in OnAwake.
  /// </summary>
  private AcMasterDataHeroCameraRecord lookCameraParameter;
  /// <summary>
  /// Camera record that was active before this task took over; OnEnd restores it.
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
    // A negative value means lookTime still has to be computed in this run.
    lookTime = -1.0f;
  }

  public override void OnEnd()
  {
    // カメラワークの適用状態の設定と比較する。
    if (ReferenceEquals(AcBattleController.GetCurrentPlayerCameraParam(), this.lookCameraParameter))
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

    // ゼロ番もしくはBtActNop等の指定で弾かれている場合は、nullを返却している
    AcBattlePlayer enemyPlayer = AcAIUtility.GetPlayerByIndexInTeam(EnemyNo.Value - 1, AcBattleUtility.GetGroupIdInverse(this._groupId));
    // Fails when no player is found, when the found player is the hero itself, or when its HP is 0
    // or less.
    if (enemyPlayer != null && enemyPlayer.Id != this._hero.Id && enemyPlayer.HeroLink.Hp > 0)
    {
      Vector3 lookDir = enemyPlayer.HeroLink.trans.position - this._hero.trans.position;
      // NOTE: 距離0の場合の方向は定まらない
      if (Mathf.Abs(lookDir.x) < float.Epsilon && Mathf.Abs(lookDir.z) < float.Epsilon)
      {
        return TaskStatus.Success;
      }

      // Yaw is measured from +z toward +x: a direction of (0,0,1) gives 0 degrees and (-1,0,0)
      // gives -90.
      float lookRotY = Mathf.Atan2(lookDir.x, lookDir.z) * Mathf.Rad2Deg;

      this._hero.MoveRotation(lookRotY);

      // 正確に光線を飛ばしたい時は自動で向きは調節されないので、この指定で合わせる
      // モーションに重なるとおかしな調子になるので、モーション上で立派にターン出来る度数には近寄せておく。
      // すごく近い場合はおかしな調子にならないので近寄せずに振り向く。
      if (Mathf.Abs(this._hero.DeltaRotY) < lookStopThresholdAngleDegree)
      {
        return TaskStatus.Success;
      }

      // リターン毎に目標角度を必要に応じて設定し直す
      this._hero.MoveRotation(lookRotY);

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
          // On later frames the current record is lookCameraParameter itself, so the first saved
          // record stays.
          this.lastCameraParameter = camPrm;
        }
        AcAIUtility.CopyCameraParameter(this.lastCameraParameter, this.lookCameraParameter);
        // The record is refreshed from the saved one every frame, then reset is set to 15.
        this.lookCameraParameter.reset = 15;

        AcBattleController.SetPlayerCameraParamFromAI(this._heroControl, this.lookCameraParameter);
      }

      // Running is returned until the accumulated deltaTime reaches lookTime; the frame that finds
      // it reached returns Success.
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

    // Reached when the enemy is missing, is the hero itself, or has no HP left.
    return TaskStatus.Failure;
  }
}
