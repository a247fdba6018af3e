/*
 * Runs a battle tutorial as a chain of steps: setup, spawning a dummy enemy, approaching and
 * attacking it, waiting for its HP to reach zero, and teardown. Each public step method starts a
 * coroutine and returns a Subject that emits once and then completes when the step finishes, so
 * the caller sequences steps by subscribing. CreateDummyEnemy fills m_enemyHero and
 * m_enemyPosition, and StartAttack and WaitDestroy read both, so they must run after it has
 * completed. Each subject completes after its single emission, so calling the same step a second
 * time returns a subject that has already finished.
 */
using UnityEngine;
using System.Collections;
using UniRx;

public class AcBattleAttackTutorial : AcBattleTutorialBase
{
	[SerializeField]
	private Transform		m_transPlayerPosition;
	[SerializeField]
	private Transform		m_transEnemyPosition;
	[SerializeField]
	private int				m_enemyHeroId				= 50;
	[SerializeField]
	private int				m_enemyCostumeId			= 0;
	[SerializeField]
	private int[]			m_enemyCardIds				= new int[] { 10, 20, 30, 40 };

	private AcBattleHeroControl	m_enemyHero				= null;
	private AcBattleHeroMoveToPosition	m_enemyPosition	= null;

	private Subject<Unit>	onSetupCompleteSubject		= new Subject<Unit>();
	private Subject<Unit>	onCreateDummyEnemySubject	= new Subject<Unit>();
	private Subject<Unit>	onMoveCompleteSubject		= new Subject<Unit>();
	private Subject<Unit>	onWaitDestroySubject		= new Subject<Unit>();
	private Subject<Unit>	onTutorialEndSubject		= new Subject<Unit>();
	private bool			m_canSkip					= true;

	private AcTutorialGuide m_guideCacheStick			= null;

	public AcTutorialGuide GuideCacheStick
	{
		set { m_guideCacheStick = value; }
	}

	/// <summary>
	/// The setup work runs inside the coroutine; subscribe to the returned subject to learn when
	/// the opening transition has finished.
	/// </summary>
	public IObservable<Unit> SetupTutorial()
	{
		StartCoroutine( StateSetup() );
		return onSetupCompleteSubject;
	}

	public IObservable<Unit> CreateDummyEnemy()
	{
		StartCoroutine( StateCreateDummyEnemy() );
		return onCreateDummyEnemySubject;
	}

	public IObservable<Unit> StartAttack( AcTutorialProgressBar aProgress )
	{
		StartCoroutine( StateAttack( aProgress ) );
		return onMoveCompleteSubject;
	}

	public IObservable<Unit> WaitDestroy( AcTutorialProgressBar aProgress )
	{
		StartCoroutine( StateWaitDestroy( aProgress ) );
		return onWaitDestroySubject;
	}

	public IObservable<Unit> EndTutorial()
	{
		StartCoroutine( StateEndTutorial() );
		return onTutorialEndSubject;
	}

	public override bool CanSkip()
	{
		return m_canSkip;
	}

	private IEnumerator StateSetup()
	{
		// Polls once per frame until a manual player exists, because every later setup step acts
		// on that hero.
		while ( AcBattleController.GetManualPlayer() == null )
		{
			yield return null;
		}

		AcBattleController.DisableStickInput();

		AcBattleController.HideAllStageLand();

		AcBattleHeroControl hero = AcBattleController.GetManualPlayer();

		// Locks the special skill, card equipping and card skills, hides chat and stage land
		// names, and turns on the skip button for the rest of the tutorial.
		AcBattleDeckHeroManager.BlockSpecialSkill( true );
		AcBattleDeckCardManager.BlockCardEquip( true );
		AcBattleDeckCardManager.BlockCardSkill( true, -1 );
		AcBattleGuiChat.SetIsActive( false );
		AcBattleGuiStageLandNameManager.SetIsVisible( false );
		AcBattlePlayerManager.SetIsEnableSpecial( false );
		AcBattleGuiTutorialSkipButton.SetIsEnable( true );

		hero.Warp( m_transPlayerPosition.position, m_transPlayerPosition.rotation );
		AcBattleController.SetPlayerCameraFromTeamCamera();

		// Completion is signalled only once the scene's opening transition reports back, not when
		// the coroutine reaches its end.
		Singleton<AcSceneManager>.Instance.PlayOpenTransitionAsObservable().Subscribe( _ =>
		{
			onSetupCompleteSubject.OnNext( Unit.Default );
			onSetupCompleteSubject.OnCompleted();
		} );
	}

	private IEnumerator StateCreateDummyEnemy()
	{
		bool isEnd	= false;
		// Skipping is blocked until the spawn callback below runs, and that callback sets it back
		// to true.
		m_canSkip	= false;
		AcBattleController.GetTutorialManager().CreateDummyPlayer(
			CreateDummyPlayerInfo(),
			m_transEnemyPosition.position,
			m_transEnemyPosition.rotation,
			( AcBattleHeroControl ctrl ) =>
			{
				// Adds a move-to-position component pinned to the spawn point; WaitDestroy later
				// retargets it to a respawn point.
				m_enemyPosition					= ctrl.gameObject.AddComponent<AcBattleHeroMoveToPosition>();
				m_enemyPosition.TargetPosition	= m_transEnemyPosition.position;
				m_enemyHero						= ctrl;
				isEnd	= true;
				m_canSkip	= true;
			},
			( AcBattleHeroControl ctrl ) =>
			{
				// The second callback marks the spawned hero as controllable by script AI.
				ctrl.SetIsScriptControllableAI( true );
			} );

		while ( !isEnd )
		{
			yield return null;
		}

		// Holds for two seconds after the spawn before reporting completion.
		yield return new WaitForSeconds( 2.0f );

		onCreateDummyEnemySubject.OnNext( Unit.Default );
		onCreateDummyEnemySubject.OnCompleted();
	}

	private IEnumerator StateAttack( AcTutorialProgressBar aProgress )
	{
		AcBattleController.EnableStickInput();
		AcBattleController.DisableDashInput();

		AcBattleHeroControl hero	= AcBattleController.GetManualPlayer();

		// The bar runs from 0 to 100; "{0:#}" prints no digits for a value of zero.
		aProgress.SetMaxParam( "100" );
		aProgress.SetParamFormat( "{0:#}" );
		aProgress.SetParam( 0, 0.0f );
		{
			Transform	trans_range = hero.TargetUI.transform;
			// Starting gap between the enemy's edge and the edge of the player's search-range
			// ring: centre distance minus ring radius minus enemy radius. For example, 10 − 3 − 1
			// = 6.
			float		max_dist	= Vector3.Distance( m_enemyHero.Hero.trans.position, trans_range.position );
							max_dist -= hero.TargetUI.SearchRangeAreaUIRadius;
							max_dist -= m_enemyHero.Hero.Radius;

			// Loops until the player starts an attack, whether or not the enemy is in range.
			while ( !hero.Hero.IsAttacking() )
			{
				yield return null;

				float dist	= Vector3.Distance( m_enemyHero.Hero.trans.position, trans_range.position );
						dist -= hero.TargetUI.SearchRangeAreaUIRadius;
						dist -= m_enemyHero.Hero.Radius;
						// Clamped at zero, so once the enemy is inside the ring the rate reaches 1
						// and stays there.
						dist	= Mathf.Max( dist, 0 );

				// If the player backs away, the reference distance grows so the rate never goes
				// negative.
				if ( max_dist < dist )
				{
					max_dist	= dist;
				}

				// Fraction of the starting gap that has been closed. With max_dist 6 and dist 3,
				// the rate is 0.5 and the bar shows 50.
				float rate	= 1 - ( dist / max_dist );
				aProgress.SetParam( rate, Mathf.Clamp( rate * 100.0f, 0, 100 ) );

				// ボタン入力ガイドのチェック
				if ( m_guideCacheStick != null )
				{
					// The stick guide stays visible on every frame with no stick input and is
					// hidden on frames with input.
					if ( AcBattleController.IsInputStick() )	// ボタン入力終了したなら
					{
						m_guideCacheStick.SetIsShowGuide( false );
					}
					else										// ガイド表示中に入力が一度も無ければ
					{
						m_guideCacheStick.SetIsShowGuide( true );
					}
				}
			}
		}

		// The bar is forced to full as soon as an attack begins, whatever the remaining distance.
		aProgress.SetParam( 1, 100.0f );
		if ( m_guideCacheStick != null )
		{
			m_guideCacheStick.SetIsShowGuide( false );	// ボタン入力ガイドを消す
		}

		onMoveCompleteSubject.OnNext( Unit.Default );
		onMoveCompleteSubject.OnCompleted();
	}

	private IEnumerator StateWaitDestroy( AcTutorialProgressBar aProgress )
	{
		// Stick input is off while the enemy's HP drains and is turned back on after it reaches
		// zero.
		AcBattleController.DisableStickInput();

		aProgress.SetMaxParam( "100" );
		aProgress.SetParamFormat( "{0}" );
		aProgress.SetParam( 0, 0 );
		while ( m_enemyHero != null && m_enemyHero.Hero.Hp > 0 )
		{
			// Fraction of HP already lost. Hp 30 of MaxHp 120 gives a rate of 0.75, shown as 75.
			float rate	= 1 - (float)m_enemyHero.Hero.Hp / m_enemyHero.Hero.MaxHp;

			aProgress.SetParam( rate, (int)( rate * 100 ) );

			yield return null;
		}

		// Group 2 matches the groupId given to the dummy player, so the enemy walks to one of its
		// own group's respawn points.
		Transform point			= AcBattleController.GetRespawnPoint( 2, m_enemyHero.RespawnPointId );
		m_enemyPosition.TargetPosition	= point.position;

		aProgress.SetParam( 1, 100 );

		AcBattleController.EnableStickInput();

		onWaitDestroySubject.OnNext( Unit.Default );
		onWaitDestroySubject.OnCompleted();
	}

	private IEnumerator StateEndTutorial()
	{
		AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
		// Returns the player to the start point and waits one frame before the dummy players are
		// removed.
		hero.Warp( m_transPlayerPosition.position, m_transPlayerPosition.rotation);
		yield return null;
		AcBattleController.GetTutorialManager().RemoveAllDummyPlayer();

		onTutorialEndSubject.OnNext( Unit.Default );
		onTutorialEndSubject.OnCompleted();
	}

	private structure.Player CreateDummyPlayerInfo()
	{
		// Builds the enemy's player data; m_enemyCardIds needs at least four entries, or the
		// indexing below throws.
		structure.Player player			= new structure.Player();
		structure.BattleDeckInfo deck	= new structure.BattleDeckInfo();

		deck.card1					= new structure.CardInfo();
		deck.card2					= new structure.CardInfo();
		deck.card3					= new structure.CardInfo();
		deck.card4					= new structure.CardInfo();

		deck.card1.cardId			= m_enemyCardIds[ 0 ];
		deck.card2.cardId			= m_enemyCardIds[ 1 ];
		deck.card3.cardId			= m_enemyCardIds[ 2 ];
		deck.card4.cardId			= m_enemyCardIds[ 3 ];

		player.heroInfo				= new structure.HeroInfo();
		player.heroInfo.heroId		= m_enemyHeroId;
		player.heroInfo.costumeNo	= m_enemyCostumeId;

		player.battleDeckInfo		= deck;

		// This groupId is the same group that StateWaitDestroy passes when it looks up the respawn
		// point.
		player.groupId				= 2;
		player.deckId				= 1;

		player.user					= new structure.User();
		player.user.name			= AcMasterDataText.GetText( TEXT_ID_BATTLE.TX_BATTLE_DUMMY_1 );

		return player;
	}
}
