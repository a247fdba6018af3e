/*
 * Implements a charge-and-release hero action. When the local owner sends it, it damages and
 * pushes forward every affected object that passes the raycast check. After warpDelay it teleports
 * the hero beside the nearest surviving, visible target, facing it. A coroutine started in
 * Initialize checks each frame for the pending warp and drops it if the hero dies. Network sync
 * uses SendActionSendSkillSync with target type 0 for each damage hit and 1 for the warp, and
 * SendSkillForSync replays each kind on remote clients.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using battle;

/// <summary>
/// ワープ右クリック.
/// </summary>
public class AcHeroActionEndAttackWarp : AcHeroAction
{
    // チャージ時間(秒)
    private float chargeTime;
    // 突進の強さ
    private float force;
    // ワープのディレイ
    private float warpDelay;

    // 現在のチャージ時間
    private float currentChargeTime;
    // 溜まったかどうか
    private bool isCharged;

    /// <summary>
    /// Index of the "Default" layer. It is static, so all instances share it, and every constructor
    /// call sets it; both warp raycasts build their mask from it.
    /// </summary>
    private static int LAYER_ID_DEFAULT;
    /// <summary>
    /// Scratch list passed by ref to CalcSkillPower.
    /// </summary>
    private List<float> dummyParamsBuffer = new List<float>();
    /// <summary>
    /// Six-value parameter list sent with every damage hit; built by InitializeParamsBuffer.
    /// </summary>
    private List<float> paramsBuffer = new List<float>();
    /// <summary>
    /// Set by SendSkillInternal; UpdateCoroutine clears it once the warp runs or the hero dies.
    /// </summary>
    private bool warpTimerEnabled;
    /// <summary>
    /// Time since the last send, counted in hero deltaTime by UpdateCoroutine and compared against
    /// warpDelay.
    /// </summary>
    private float elapsedTimeForWarp;
    /// <summary>
    /// Nearest valid hero chosen in SendSkillInternal; while it is null no warp happens, even
    /// though the timer runs.
    /// </summary>
    private AcBattleObject targetForWarp;

    public AcHeroActionEndAttackWarp(float chargeTime, float force, float warpDelay)
    {
        this.chargeTime = chargeTime;
        this.force = force;
        this.warpDelay = warpDelay;
        LAYER_ID_DEFAULT = LayerMask.NameToLayer("Default");
    }

    protected override void Initialize()
    {
        // Runs on heroControl every frame and drives the delayed warp, separately from the
        // action's own update calls.
        heroControl.StartCoroutine(UpdateCoroutine());
        CreateChargeFx();
        SetAllChargeEffectEnabled(false);

        InitializeParamsBuffer();
    }

    /// <summary>
    /// パラメータバッファを初期化.
    /// </summary>
    private void InitializeParamsBuffer() {
        // Layout: attack kind, an unused attribute slot, push force at index 2, two unused
        // attribute slots, then the skill record id.
        paramsBuffer.Clear();
        paramsBuffer.Add(13f);                                      // 攻撃種類
        paramsBuffer.Add(0f);                                       // Attribute
        paramsBuffer.Add(force);                                    // 突進の強さ
        paramsBuffer.Add(0f);                                       // Attribute
        paramsBuffer.Add(0f);                                       // Attribute
        paramsBuffer.Add(heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id);  // スキルレコードID
    }

    protected override void StartInternal()
    {
        SetAllChargeEffectEnabled(true);
        currentChargeTime = 0.0f;
        isCharged = false;
    }

    protected override void CancelInternal()
    {
        SetAllChargeEffectEnabled(false);
        HideActionRange();
    }

    protected override void EndInternal(float totalElapsedTime, Vector3 toPosition)
    {
        SetAllChargeEffectEnabled(false);
        HideActionRange();

        // Only a full charge counts; an early release only hides the charge effect and the range.
        if (totalElapsedTime >= chargeTime)
        {
            // 攻撃発動
            RunAttack(toPosition);
        }
    }

    protected override void UpdateInternal(float elapsedTime)
    {
        currentChargeTime += elapsedTime;

        if (currentChargeTime >= chargeTime && isCharged == false)
        {
            isCharged = true;
            ShowActionRange();
        }
    }

    private void RunAttack(Vector3 targetPosition)
    {
        SetHeroDirection(targetPosition);
        heroControl.Hero.HeroActionAfter();

        if (AcBattleController.IsManualPlayer(heroControl))
        {
            AcBattleController.AddHeroActionCount();
            heroControl.BattlePlayer.BattlePlayerScore.AddHeroActionCount();
        }
    }

    protected override void SendSkillInternal(float attackRate, int attribute)
    {
        // Only the local owner resolves the hits and the warp target; remote clients receive each
        // hit and the warp through sync messages.
        if (!heroControl.IsLocalPlayer) {
            return;
        }

        elapsedTimeForWarp = 0;
        warpTimerEnabled = true;
        targetForWarp = null;
        List<AcBattleObject> objects = GetAffectObjects();
        float warpTargetDistance = float.MaxValue;
        // The push is this hero's forward direction scaled by force; each hit uses the same vector
        // as its to_pos offset.
        Vector3 pushVector = heroControl.Hero.trans.TransformDirection(Vector3.forward) * force;
        for (int i = 0, count = objects.Count; i < count; i++)
        {
            AcBattleObject targetObject = objects[i];
            // Only objects that pass the hero control's raycast check are hit; that check decides
            // damage, not distance.
            if (heroControl.CheckRaycastTarget(targetObject, float.MaxValue))
            {
                AcBattlePlayer targetPlayer = TrySendDamage(targetObject.Id, pushVector, attackRate, attribute);
                // A hit object qualifies as the warp target only if it maps to a player whose hero
                // has Hp of 0 or more and is not hidden. Because the distance test is <=, an
                // equally near later target replaces the earlier one.
                if (targetPlayer != null && targetPlayer.HeroLink.Hp >= 0 && !targetPlayer.HeroLink.IsHide())
                {
                    float distance = Vector3.Distance(targetPlayer.HeroLink.trans.position, heroControl.Hero.trans.position);
                    if (distance <= warpTargetDistance)
                    {
                        targetForWarp = targetPlayer.HeroLink;
                        warpTargetDistance = distance;
                    }
                }
            }
        }

        if (targetForWarp != null)
        {
            warpTimerEnabled = true;
        }
    }
    public override bool IsChargeComplete
    {
        get
        {
            return IsStarted && currentChargeTime >= chargeTime;
        }
    }

    /// <summary>
    /// ダメージを送信する.
    /// </summary>
    private AcBattlePlayer TrySendDamage(int targetId, Vector3 pushVector, float attackRate, int attribute) {
        // Each hit is broadcast as target type 0 with pushVector in the destination field; remote
        // copies call this method with IsLocalPlayer false, so they apply the damage without
        // re-sending.
        if (heroControl.IsLocalPlayer) {
            // 送信
            AcNetworkController.SendActionSendSkillSync(heroControl.UserId, ActionTypeNumber, Vector3.zero,
                pushVector, attackRate, attribute, targetId, 0);
        }

        // ダメージ
        AcBattlePlayer targetPlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(targetId);
        // Damage is applied on every client that runs this method, with this hero's current
        // position as from_pos and that position plus pushVector as to_pos.
        if (targetPlayer != null) {
            dummyParamsBuffer.Clear();
            AttackParam param = new AttackParam();
            param.attr = (ATK_ATTR)(attribute | ((int)ATK_ATTR.UNDER_ATTACK | (int)ATK_ATTR.PASSIVE_SKILL));	// ダメージ属性
            param.power = AcBattleUtility.CalcSkillPower(heroControl.BattlePlayer,
                                                         heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink,
                                                         heroControl.HeroReal.HeroActionParamGrowth,
                                                         attackRate, ref dummyParamsBuffer, attribute);	// 攻撃力
            param.owner = heroControl.Hero;	    // 攻撃者
            param.sender = heroControl.Hero;    // 送り主
            param.param = paramsBuffer;	        // パラメータ
            param.from_pos = heroControl.Hero.trans.position;
            param.to_pos = heroControl.Hero.trans.position + pushVector;
            param.hit_pos = GetHitPosition(targetPlayer.HeroLink);
            AcBattleController.NotifyAttack(heroControl, targetPlayer.HeroLink, ref param);
        }

        // Null when the id maps to no player; the caller checks for this before choosing a warp
        // target.
        return targetPlayer;
    }
    
    // ターゲットにワープする
    private void WarpToTarget(AcBattleObject target)
    {
        // Places the hero on the target's side facing it, at the distance where their discharge
        // radii meet, and turns the hero toward the target.
        Vector3 position = target.trans.position;
        // 向き
        Vector3 direction = heroControl.Hero.trans.position - target.trans.position;
        // Flattening to the horizontal plane keeps the offset level; if both heroes stand at the
        // same spot, the reverse of this hero's forward is used instead.
        direction.y = 0f;
        if(direction.sqrMagnitude > 0f) {
            direction.Normalize();
        }
        else {
            direction = -heroControl.Hero.trans.forward;
        }
        // 射出する距離
        float dischargeRange = target.DischargeRadius + heroControl.Hero.DischargeRadius;
        // 障害物が無いかチェック
        int layerMask = 1 << LAYER_ID_DEFAULT;
        RaycastHit hit = new RaycastHit();
        // Probes from the target, at half this hero's height, toward this hero; a wall closer than
        // the offset shortens it to the hit distance minus this hero's radius. Radii 0.5 and 0.6
        // give 1.1, and a wall at 0.8 with radius 0.3 shortens it to 0.5.
        if(Physics.Raycast(target.trans.position + new Vector3(0f, heroControl.Hero.Height * 0.5f), direction, out hit, dischargeRange, layerMask)) {
            // 障害物によって移動距離が縮められた
            dischargeRange = hit.distance - heroControl.Hero.Radius;
        }
        // 射出させた位置を求める
        position = position + (direction * dischargeRange);

        // 地面の高さに補正する
        if(Physics.Raycast(position + new Vector3(0f, heroControl.Hero.Height), Vector3.down, out hit, 200f, layerMask)) {
            position = hit.point;
        }

        // The facing is -direction, pointing from the new position toward the target.
        WarpAndShowEffect(position, -direction);
    }

    /// <summary>
    /// ワープエフェクトを表示する.
    /// </summary>
    private void WarpAndShowEffect(Vector3 position, Vector3 direction) {
        // The warp is synced as target type 1 with the position and facing; a remote copy reaches
        // this method through SendSkillForSync and does not re-send.
        if(heroControl.IsLocalPlayer) {
            AcNetworkController.SendActionSendSkillSync(heroControl.UserId, ActionTypeNumber, position,
                direction, 0f, 0, 0, 1);
        }

        heroControl.Warp(position, Quaternion.LookRotation(direction, Vector3.up), false);

        // Only the camera owner gets position interpolation, so its camera glides to the
        // teleported hero instead of snapping.
        if(AcBattleController.IsPlayerCameraOwner(heroControl)) {
            Singleton<AcBattleController>.Instance.CameraManager.EnablePositionInterpolation(Singleton<AcBattleParam>.Instance.CAMERA_HERO_TELEPORT_INTER);
        }

        ShowEffect();
    }

    public override void SendSkillForSync(Vector3 position, Vector3 to, float attackRate, int attribute, int targetId, int targetType) {
        base.SendSkillForSync(position, to, attackRate, attribute, targetId, targetType);

        // ターゲットタイプ
        // 0 = ダメージ　|　1 = ワープ
        if(targetType == 0) {
            // On a remote copy the received to is the push vector, so the damage is recomputed
            // locally with the sender's attack rate and attribute.
            TrySendDamage(targetId, to, attackRate, attribute);
        }
        else if(targetType == 1) {
            WarpAndShowEffect(position, to);
        }
    }

    private IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            // Remote copies never warp from this loop; they warp only through type 1 sync
            // messages.
            if (heroControl.IsLocalPlayer)
            {
                // Counting continues only while the hero is alive and neither dying nor
                // dead-waiting; otherwise any pending warp is dropped.
                if (heroControl.Hero.Hp > 0 && !heroControl.Hero.IsDeading() && !heroControl.Hero.IsDeadWaiting())
                {
                    if (warpTimerEnabled)
                    {
                        elapsedTimeForWarp += heroControl.Hero.deltaTime;
                        if (targetForWarp != null && elapsedTimeForWarp >= warpDelay)
                        {
                            WarpToTarget(targetForWarp);
                            // Clearing the flag makes the warp run only once per send.
                            warpTimerEnabled = false;
                        }
                    }
                }
                else
                {
                    if (warpTimerEnabled)
                    {
                        warpTimerEnabled = false;
                    }
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// エフェクトを表示する.
    /// </summary>
    private void ShowEffect() {
        // Spawned at zero offset under the hero's reference transform on every warp, whether local
        // or replayed.
        Singleton<AcBattleFactory>.Instance.CreateEffect("fx_nt00_action_01",
                                                        Vector3.zero, Quaternion.identity, Vector3.one, 1f,
                                                        heroControl.Hero.HeroAnimation.FindTransform("Character1_Reference"), true, false);
    }
}
