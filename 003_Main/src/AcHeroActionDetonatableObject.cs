/*
 * Base for battle objects that act on others from a distance. It provides a line-of-sight test
 * against the Default layer, a hit-effect point on a target and the direction a target is pushed.
 * The layer index is looked up in onAwake, so RayCast depends on that having run.
 */
using UnityEngine;
using battle;
[RequireComponent(typeof(AutoDestroyMaterials))]
public class AcHeroActionDetonatableObject : AcBattleObject
{
    protected int LAYER_ID_BG;


    protected override void onAwake()
    {
        base.onAwake();
        LAYER_ID_BG =LayerMask.NameToLayer("Default");
    }

    protected bool RayCast(Vector3 sourcePosition, AcBattleObject target)
    {
        // The ray starts at this object's own position and aims at the target's mid-height.
        Vector3 start = trans.position;
        
        Vector3 targetPosition = target.trans.position;
        targetPosition.y += target.Height * 0.5f;
        Vector3 delta = (targetPosition - start);

        int layerMask = 1 << LAYER_ID_BG;
        // Returns true when nothing on the Default layer lies between the two points, meaning the
        // line is clear.
        return (!Physics.Raycast(start, delta.normalized, delta.magnitude, layerMask));
    }

    protected Vector3 GetHitPosition(AcBattleObject targetBattleObject)
    {
        Vector3 dir = -targetBattleObject.trans.forward;
        dir.Normalize();
        // The point sits behind the target, along its negative forward, at radius times
        // HitEffectPosDistRate, and is then lifted to half its height.
        Vector3 position = targetBattleObject.trans.position + dir * targetBattleObject.Radius * targetBattleObject.HitEffectPosDistRate;
        position.y += targetBattleObject.Height * 0.5f;
        return position;
    }
    /// <summary>
    /// 送信側、受信側両方で必要な処理
    /// </summary>
    protected Vector3 GetPushDirection(Vector3 sourcePosition, Vector3 targetPosition, ATK_ATTR attackAttribute)
    {
        //吹き飛ばす方向、角度をそれぞれ決める
        Vector3 pushDirection = targetPosition - sourcePosition;

        // Below 0.001 the source is effectively on the target and no direction exists, so the push
        // goes straight up.
        if (pushDirection.magnitude > 0.001f)
        {
            //ダメージ上昇属性が指定されていたら、アクションの対象がもつ縦方向、横方向の成分を合成して
            //上方向に飛んでいくように調整する
            if ((attackAttribute & ATK_ATTR.DAMAGE_RISING) == ATK_ATTR.DAMAGE_RISING)
            {
                pushDirection.Normalize();
                // Example: a unit direction (1,0,0) becomes (1,3,0) and normalizes to about
                // (0.32,0.95,0), which gives a steep upward launch.
                pushDirection.y += 3.0f;
            }
            return pushDirection.normalized;
        }
        return Vector3.up;
    }
}
