// --------------------------------------------------
// Script.
// --------------------------------------------------
using System.Collections;
using UnityEngine;
using BehaviorDesigner.Runtime;
using UniRx;


/// <summary>
/// AI.赖 BT赖
/// </summary>
public class AcBattleHeroAIBt :
	AcBattleObjectAI
{
	// Private.
	private AcBattleHeroControl heroControl;
	/// <summary>
	/// Stays null until LoadCoroutine adds the component at runtime, which is why SetGroupId and
	/// OnDestroy check it for null; onUpdate does not check, because it returns early until isReady
	/// is set, and that happens only after this field is assigned.
	/// </summary>
	private BehaviorTree behaviorTree;
	private BtVarBattleAiParam m_btVarBattleAiParam;
	/// <summary>
	/// Set only at the very end of LoadCoroutine, after the tree has initialized; if the asset
	/// comes back null, the coroutine stops early and this stays false, so onUpdate keeps doing
	/// nothing.
	/// </summary>
	private bool isReady;
	/// <summary>
	/// The Load argument seeds this flag; any of it being false, or either of the two flags below
	/// being true, makes onUpdate switch the tree off.
	/// </summary>
	private bool isEnabledAI;
	private bool isScriptControllableAI;
	private bool isNonControllableAI;

	/// <summary>
	/// Property.赖有效赖
	/// </summary>
	public bool IsEnableAI
	{
		get { return isEnabledAI; }
		set { isEnabledAI = value; }
	}

	/// <summary>
	/// 赖赖赖赖
	/// </summary>
	public bool IsReady
	{
		get { return isReady; }
	}

	/// <summary>
	/// Property.赖赖AI赖控赖 "赖"
	/// </summary>
	public bool IsScriptControllableAI
	{
		get { return isScriptControllableAI; }
		set { isScriptControllableAI = value; }
	}

	/// <summary>
	/// Property.赖AI赖桄魔 "赖"
	/// </summary>
	public bool IsNonControllableAI
	{
		get { return isNonControllableAI; }
		set { isNonControllableAI = value; }
	}

	/// <summary>
	/// Before loading, this call has no effect, because behaviorTree is still null; LoadCoroutine
	/// writes GroupId from its own argument anyway.
	/// </summary>
	public void SetGroupId( EGroupId aGroupId )
	{
		if( behaviorTree == null )
		{
			return;
		}
		behaviorTree.SetVariableValue( "GroupId", (int)aGroupId );
	}

	/// <summary>
	/// A component that is already ready ignores later calls, so the tree is loaded only once per
	/// ready component.
	/// </summary>
	public void Load( string aResourceName, bool aIsEnableAi, EGroupId aGroupId, int aAiLevel )
	{
		if( isReady )
		{
			return;
		}

		StartCoroutine( LoadCoroutine( aResourceName, aIsEnableAi, aGroupId, aAiLevel ) );
	}

	/// <summary>
	/// Unlinks the parameter object from the tree before clearing it, so the tree no longer refers
	/// to a cleared object; it then drops the external behavior.
	/// </summary>
	private void OnDestroy()
	{
		// Parameter.
		heroControl = null;
		if( behaviorTree != null )
		{
			behaviorTree.SetVariableValue( "BattleAiParamLink", null );
		}
		if( m_btVarBattleAiParam != null )
		{
			m_btVarBattleAiParam.Clear();
		}
		m_btVarBattleAiParam = null;

		// Behavior.
		if( behaviorTree != null )
		{
			behaviorTree.ExternalBehavior = null;
		}
	}

	protected override void onAwake()
	{
		base.onAwake();
		heroControl = gameObject.GetComponent<AcBattleHeroControl>();
	}

	protected override void onStart()
	{
		base.onStart();
		if( AcBattleDebugAi.IsDefaultEnableAiMyself )
		{
			AcBattlePlayerManager.SetIsEnableBattleHeroAiMyself( true );
		}
	}

	/// <summary>
	/// Checks run in priority order: a stopped battle or zero HP disables the tree and pins the
	/// hero's target at its own position; next, any flag that blocks AI disables it; otherwise the
	/// tree is switched on and the move target is issued again every frame.
	/// </summary>
	protected override void onUpdate()
	{
		if( ! isReady )
		{
			return;
		}

		if( ! AcBattleUtility.IsBattleRunning() ||
			heroControl.Hero.IsHpZero() )
		{
			if( behaviorTree.enabled )
			{
				SetBehaviorTreeEnabled( false );
				// "赖疚晒濒蚤队搽庞赖赖赖赖饰"
				heroControl.SetTarget( heroControl.Hero.trans.position, null, false );
			}
			return;
		}

		// Effective AI, Update.
		if( ! isEnabledAI ||
			IsScriptControllableAI ||
			IsNonControllableAI )
		{
			if( behaviorTree.enabled )
			{
				SetBehaviorTreeEnabled( false );
			}
			return;
		}

		if( ! behaviorTree.enabled )
		{
			SetBehaviorTreeEnabled( true );
		}

		// Target.
		if( heroControl.TargetObj != null )
		{
			// Follows the target object's current position each frame and passes the dash input
			// through.
			heroControl.SetTarget( heroControl.TargetObj.trans.position, heroControl.TargetObj, heroControl.IsInputDash );
		}
		else
		{
			// 濒晒疚晒濒蚤队赖纳库赖赖赖饰"赖"赖赖疚晒赖
			heroControl.SetTarget( heroControl.Hero.trans.position, null, heroControl.IsInputDash );
		}
	}

	/// <summary>
	/// 赖BT墕桄疚赖
	/// </summary>
	/// <param name="value">赖</param>
	private void SetBehaviorTreeEnabled( bool value )
	{
		// Sets both the component's enabled flag and the BehaviorTree enable and disable calls, so
		// the two stay in step.
		if( behaviorTree != null )
		{
			if( value )
			{
				behaviorTree.enabled = true;
				behaviorTree.EnableBehavior();
			}
			else
			{
				behaviorTree.enabled = false;
				behaviorTree.DisableBehavior();
			}
		}
	}

	/// <summary>
	/// 赖
	/// </summary>
	/// <param name="aResourceName"></param>
	/// <param name="aIsEnableAi"></param>
	/// <param name="aGroupId"></param>
	/// <param name="aAiLevel"></param>
	private IEnumerator LoadCoroutine( string aResourceName, bool aIsEnableAi, EGroupId aGroupId, int aAiLevel )
	{
		// Falls back to a name built from the hero; for a NameShortcut of "abc" this gives
		// "bt_abc_cpt", which is then loaded from "Battle/AI/bt_abc_cpt".
		if( string.IsNullOrEmpty( aResourceName ) )
		{
			aResourceName	= _getBtFileName();
		}
		isEnabledAI			= aIsEnableAi;

		m_btVarBattleAiParam							= new BtVarBattleAiParam();
		m_btVarBattleAiParam.BattleHeroControlLink	= heroControl;

		behaviorTree = heroControl.gameObject.AddComponent<BehaviorTree>();
		// Keeps the tree from starting before its variables are assigned below.
		behaviorTree.enabled = false;
		behaviorTree.StartWhenEnabled = false;

		// Target AI.
		if( AcBattleDebugAi.TestBt != null )
		{
			// Debug AI.
			behaviorTree.ExternalBehavior = AcBattleDebugAi.TestBt;
			// Waits one frame, like the asynchronous path does.
			yield return null;
		}
		else
		{
			bool isLoaded = false;
			// AddTo ties the subscription to this component, so the subscription goes away when
			// the component is destroyed.
			LcAssetBundleLoaderEx.LoadAssetAsObservable( "Battle/AI/" + aResourceName, true ).Subscribe( ( aObj ) =>
			{
				if( aObj != null )
				{
					// Gives this hero its own copy of the loaded asset; if the asset is not an
					// ExternalBehaviorTree, the "as" cast gives null.
					behaviorTree.ExternalBehavior = GameObject.Instantiate( aObj ) as ExternalBehaviorTree;
				}
				isLoaded = true;
			} ).AddTo(this);

			// Polls once per frame until the load callback has run, whether or not it produced an
			// asset.
			while( ! isLoaded )
			{
				yield return null;
			}

			if( behaviorTree.ExternalBehavior == null )
			{
				yield break;
			}
		}

		// Variables/Param.
		behaviorTree.SetVariableValue( "BattleAiParamLink", m_btVarBattleAiParam );
		// The integer Random.Range excludes its upper bound, so the seed falls in 0 to 999.
		behaviorTree.SetVariableValue( "RandomSeed", Random.Range( 0, 1000 ) );
		behaviorTree.SetVariableValue( "GroupId", (int)aGroupId );
		// Limits the level to 1 to 4; for example, 0 becomes 1 and 7 becomes 4.
		behaviorTree.SetVariableValue( "I_AI_LEVEL", Mathf.Clamp( aAiLevel, 1, 4 ) );

		// Enables the tree only long enough for it to initialize, then disables it again below;
		// from then on, onUpdate decides when it runs.
		SetBehaviorTreeEnabled( true );

		while( ! behaviorTree.IsInitialized )
		{
			yield return null;
		}

		SetBehaviorTreeEnabled( false );

		// 赖"赖"赖赖晒赖赖队搽庞赖赖赖赖饰"赖"赖疚晒赖
		heroControl.SetTarget( heroControl.Hero.trans.position, null, false );

		// This is set only after the variables are assigned and the tree has initialized.
		this.isReady = true;
	}

	/// <summary>
	/// AI赖牟赖赖赖赖赖赖赖赖赖碑
	/// </summary>
	/// <returns></returns>
	private string _getBtFileName()
	{
		return "bt_" + heroControl.BattlePlayer.BattleHeroReal.HeroRecordLink.NameShortcut + "_" + "cpt";
	}
}
