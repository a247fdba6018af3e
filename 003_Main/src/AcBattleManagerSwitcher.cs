/*
 * Chooses the battle manager for the current scene. In Awake it reads the battle mode from
 * AcGameStatus and adds the matching manager component to its own GameObject, and other code
 * reaches that manager through battleManager. Each Is*Battle check compares the stored mode with
 * one enum value.
 */
using UnityEngine;

/// <summary>
/// チーム対戦マネージャとシングル対戦マネージャの切り替え用
/// </summary>
public class AcBattleManagerSwitcher : Singleton<AcBattleManagerSwitcher> {
    /// <summary>
    /// Keeps whatever value it had before Awake when the mode matches none of the branches.
    /// </summary>
    public AcBattleManagerBase m_battleManager;
    //----------------------------
    // Public
    //----------------------------
    public AcBattleManagerBase battleManager
    {
        get
        {
            return m_battleManager;
        }
    }

    public bool IsMultiBattle()
    {
        return Singleton<AcGameStatus>.Instance.battleMode == AcGameStatus.EBattleMode.Multi;
    }
    
    public bool IsSingleBattle()
    {
        return Singleton<AcGameStatus>.Instance.battleMode == AcGameStatus.EBattleMode.Single;
    }
    
    public bool IsTrialBattle()
    {
        return Singleton<AcGameStatus>.Instance.battleMode == AcGameStatus.EBattleMode.Trial;
    }
    
    public bool IsReplayBattle()
    {
        return Singleton<AcGameStatus>.Instance.battleMode == AcGameStatus.EBattleMode.Replay;
    }
    
    public bool IsTutorialBattle()
    {
        return Singleton<AcGameStatus>.Instance.battleMode == AcGameStatus.EBattleMode.Tutorial;
    }
    
    public bool IsSpectateBattle()
    {
        return Singleton<AcGameStatus>.Instance.battleMode == AcGameStatus.EBattleMode.Spectate;
    }
    
    //----------------------------
    // Unity 挙動
    //----------------------------
    void Start () {
    }

    void Update () {

    }

    //----------------------------
    // Override Signleton
    //----------------------------
    protected override void Awake()
    {
        base.Awake();

        // The menu destination is reset to Top each time this Awake runs, before the manager is
        // chosen.
        Singleton<AcGameStatus>.Instance.menuDestination = AcGameStatus.EMenuDestination.Top;

        // BattleManagerAdapter 分岐
        if (IsMultiBattle())
        {
            m_battleManager = gameObject.AddComponent<AcBattleManager>();
        }

        else if (IsSingleBattle())
        {
            m_battleManager = gameObject.AddComponent<AcBattleManagerSingle>();
        }

        else if (IsTrialBattle())
        {
            m_battleManager = gameObject.AddComponent<AcBattleManagerTrial>();
        }

        else if(IsReplayBattle())
        {
            m_battleManager = gameObject.AddComponent<AcBattleManagerReplay>();
        }

        else if(IsTutorialBattle())
        {
            m_battleManager = gameObject.AddComponent<AcBattleManagerTutorial>();
        }

        else if(IsSpectateBattle())
        {
            // Spectate mode reuses the replay manager component.
            m_battleManager = gameObject.AddComponent<AcBattleManagerReplay>();
        }
    }
}
