/*
 * Attaches one shared land-expansion work object to every object in the action's affect set when
 * the action starts, and detaches it when the action is cancelled or ends. An effect is kept on
 * the hero for as long as the action runs. The work is built once in the constructor, and the same
 * instance is added to each target and later removed by reference. The targets are collected once
 * at start and never re-queried.
 */
using battle;
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 再使用可能になるまで、一定時間ごとに領域が広がる
/// </summary>
public class AcHeroActionContinueLandExpansion : AcHeroAction
{
    /// <summary>
    /// One instance shared by all targets for the life of this action; RemoveWorks relies on
    /// removing this same reference from each list.
    /// </summary>
    private AcHeroActionWork work;
    private List<AcBattleObject> targets;
    private GameObject fxObject;
    public AcHeroActionContinueLandExpansion(float expansionRatio)
    {
        work = new AcHeroActionLandExpansionWork(expansionRatio);
    }
    protected override void Initialize()
    {

    }
    protected override void StartInternal()
    {
        // Clearing any earlier effect first means a restart leaves only one effect.
        DisposeFx();
        CreateFx();
        //入力開始後にヒーローの進行方向が変わると、起点となる隕石もずれる。それを防止する為、エフェクト生成時点の隕石を保持しておく。
        targets = GetAffectObjects();
        for (int i = 0; i < targets.Count; ++i)
        {
            targets[i].HeroActionWorks.Add(work);
        }
    }
    protected override void CancelInternal()
    {
        DisposeFx();
        // Works only on the list captured at start, so objects that entered the range afterwards
        // are never touched.
        RemoveWorks();
    }
    protected override void EndInternal(float totalElapsedTime, Vector3 toPosition)
    {
        DisposeFx();
        RemoveWorks();
    }
    protected override void UpdateInternal(float elapsedTime)
    {
    }
    private void RemoveWorks()
    {
        // The list is null until the first start, so a cancel or end before any start removes
        // nothing.
        if (targets != null)
        {
            for (int i = 0; i < targets.Count; ++i)
            {
                targets[i].HeroActionWorks.Remove(work);
            }
        }
    }
    public override bool IsChargeComplete
    {
        // Charge counts as complete as soon as the action has started, because this action has no
        // charge time.
        get { return IsStarted; }
    }
    void CreateFx()
    {
        //エフェクト生成
        Transform effectTransform = heroControl.Hero.HeroAnimation.FindTransform("Character1_Reference");
        //エフェクト用の座標を発見できなかった場合は、ヒーロ自身を対象とする
        if (effectTransform == null)
        {
            effectTransform = heroControl.Hero.trans;
        }
        fxObject = Singleton<AcBattleFactory>.Instance.CreateEffectWithOffset("fx_gd00_action_01", Vector3.zero, Quaternion.identity, Vector3.one, 1.0f, effectTransform, true, true);
    }
    void DisposeFx()
    {
        if (fxObject != null)
        {
            AcBattleFxDisableEmitterThenDestroyForScript fx = fxObject.GetComponent<AcBattleFxDisableEmitterThenDestroyForScript>();
            if (fx != null)
            {
                fx.StartDestroy();
                fx.transform.SetParent(null);
            }
            else
            {
                GameObject.Destroy(fxObject);
            }
            fxObject = null;
        }

    }
}
