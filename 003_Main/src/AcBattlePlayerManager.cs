/*
 * Keeps the roster of battle players for one battle and reaches it through static wrappers. Each
 * wrapper checks IsValid before touching the instance, so a call made while the manager is
 * unavailable falls back to null, false, zero or an empty value. RegistPlayer builds a player in a
 * fixed order: deck, hero, group, battle start, first equip, hero-control link, face texture,
 * skill range and effects. It then records the owner and focus player and adds the player to the
 * list before handing it to the GUI managers. Damage, death, kill and capture events are routed to
 * the matching player by user id, and Update ticks every player each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class AcBattlePlayerManager : Singleton<AcBattlePlayerManager> 
{
    //===========================================================================================================================
    // [PROPERTIES]
    public static List<AcBattlePlayer> BattlePlayerList
    {
           // Returns the manager's own list object, not a copy. Callers that add or remove entries
           // change the roster that Update, the lookups and the score averages read.
           get 
        { 
            if ( AcBattlePlayerManager.IsValid == false ) 
            { 
                return null; 
            } 

            return AcBattlePlayerManager.Instance.m_battlePlayerList; 
        }
    }

    //===========================================================================================================================
    // [METHODS] Static
    public static AcBattlePlayer RegistPlayer(structure.Player aPlayer, EUserType aUserType, AcBattleHeroControl aHeroControl)
    {
        // Returns null without registering when the manager is not valid. The private method can
        // also return null, for a null player or a null hero control.
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return null;
        }

        return AcBattlePlayerManager.Instance._registPlayer( aPlayer, aUserType, aHeroControl );
    }

    public static bool UnregistPlayer( int aBattlePlayerId )
    {
        // The private method reports true whether or not a player with that id was found, so false
        // here only means the manager was not valid.
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return false;
        }

        return AcBattlePlayerManager.Instance._unregistPlayer( aBattlePlayerId );
    }

    public static bool IsBattlePlayerOwnerSetted()
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return false;
        }

        // Becomes true once a player of type Owner has been registered. Within this class, only
        // OnDestroy drops the roster.
        return ( AcBattlePlayerManager.Instance.m_battlePlayerOwner != null );
    }

    public static int GetBattlePlayerOwnerGroupId()
    {
        // Returns 0 while no owner is registered, so callers comparing group ids before the owner
        // exists compare against 0.
        if ( AcBattlePlayerManager.IsBattlePlayerOwnerSetted() == false )
        {
            return 0;
        }

        return AcBattlePlayerManager.Instance.m_battlePlayerOwner.GroupId;
    }

    public static int GetCardLevelTotalOwner()
    {
        if ( AcBattlePlayerManager.IsBattlePlayerOwnerSetted() == false )
        {
            return 0;
        }

        return AcBattlePlayerManager.Instance.m_battlePlayerOwner.GetCardLevelTotal();
    }

    public static AcBattlePlayer GetBattlePlayerOwner()
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return null;
        }

        return AcBattlePlayerManager.Instance.m_battlePlayerOwner;
    }

    public static AcBattlePlayer GetBattlePlayerForcus()
    {
        // The focus player is assigned only when an Owner-type player is registered, and it is the
        // same object as the owner.
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return null;
        }

        return AcBattlePlayerManager.Instance.m_battlePlayerForcus;
    }

    public static AcBattlePlayer GetBattlePlayerByUserId( int aUserId )
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return null;
        }

        return AcBattlePlayerManager.Instance._getBattlePlayerByUserId( aUserId );
    }

    public static int GetBattlePlayerOwnerUserId()
    {
        if ( AcBattlePlayerManager.IsBattlePlayerOwnerSetted() == false )
        {
            return 0;
        }

        // The owner's user id is read through its hero control link, not from the player object
        // itself.
        return AcBattlePlayerManager.Instance.m_battlePlayerOwner.HeroControlLink.UserId;
    }

    public static bool AddHeroLevelForGroup( int aGroupId, int aValue )
    {
        // Returns false for an invalid manager. The private method also rejects group 0 and values
        // of 0 or less.
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return false;
        }

        return AcBattlePlayerManager.Instance._addHeroLevelForGroup( aGroupId, aValue );
    }

    public static bool CaptureLand(int aCaptureUserId)
    {
	    if ( AcBattlePlayerManager.IsValid == false )
	    {
		    return false;
	    }
	
	    return AcBattlePlayerManager.Instance._captureLand(aCaptureUserId);
    }

    public static bool KillPlayer(int aAttackerUserId, int aDeathUserId, battle.DEATH_REASON aReason)
    {
	    if ( AcBattlePlayerManager.IsValid == false )
	    {
		    return false;
	    }
	
	    return AcBattlePlayerManager.Instance._killPlayer(aAttackerUserId, aDeathUserId, aReason);
    }

    public static void OnDamage(AcBattleObject aReceiver, AttackParam aAttackParam, int aDamage, bool aIsWeak, int aBeforeHp)
    {
	    if ( AcBattlePlayerManager.IsValid == false )
	    {
		    return;
	    }
	
	    AcBattlePlayerManager.Instance._onDamage( aReceiver, aAttackParam, aDamage, aIsWeak, aBeforeHp);
    }

    public static battle.DEATH_REASON OnDeath(AcBattleObject aReceiver, ref AttackParam aAttackParam, bool aIsWeak)
    {
	    if ( AcBattlePlayerManager.IsValid == false )
	    {
		    return battle.DEATH_REASON.NONE;
	    }
	
	    return AcBattlePlayerManager.Instance._onDeath(aReceiver, ref aAttackParam, aIsWeak);
    }

    public static bool IsForcusPlayerSilent()
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return false;
        }

        // The checks run in order. A missing focus player or an unlinked hero controller means not
        // silent. After that, a skill-disabling debuff makes the player silent, and so does freeze
        // time.
        if (AcBattlePlayerManager.Instance.m_battlePlayerForcus == null)
        {
            return false;
        }

        if (AcBattlePlayerManager.Instance.m_battlePlayerForcus.IsHeroControllerLinked() == false)
        {
            return false;
        }

	    // 抑制状態異常にかかっている場合は常に静寂状態
	    if (AcBattlePlayerManager.Instance.m_battlePlayerForcus.HeroLink.IsSkillDisabledDebuff())
	    {
		    return true;
	    }

        // フリーズタイムの時は常に静寂状態
        if ( AcBattleTimeScaleManager.Instance.IsFreezeTime() )
        {
            return true;
        }

        return false;
    }

    public static void SetIsInvisibleNameAi( bool aIsInvisible )
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return;
        }

        // Applies only to players already in the list. Players registered afterwards do not
        // receive this flag.
        for ( int i = 0; i < AcBattlePlayerManager.Instance.m_battlePlayerList.Count; ++i )
        {
            AcBattlePlayerManager.Instance.m_battlePlayerList[i].IsInvisibleNameAi = aIsInvisible;
        }
    }

    public static void SetIsEnableSpecial( bool aIsEnable )
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return;
        }

        // Like the name flag above, this reaches only the players registered at the time of the
        // call.
        for ( int i = 0; i < AcBattlePlayerManager.Instance.m_battlePlayerList.Count; ++i )
        {
            AcBattlePlayerManager.Instance.m_battlePlayerList[i].SetIsEnableSpecial( aIsEnable );
        }
    }

    //リセットレベル
    public static void ResetLevel()
    {
	    if ( AcBattlePlayerManager.IsValid == false )
	    {
		    return;
	    }
        
	    // Each registered player resets its own level. Players added later are untouched.
	    for ( int i = 0; i < AcBattlePlayerManager.Instance.m_battlePlayerList.Count; ++i )
	    {
		    AcBattlePlayerManager.Instance.m_battlePlayerList[i].ResetLevel();
	    }
    }

    //===========================================================================================================================
    // [OVERRIDES]
    protected override void OnDestroy()
    {
        // Base teardown runs first. Then every player is disposed and the list emptied, so no
        // player outlives the manager.
        base.OnDestroy();

        foreach ( AcBattlePlayer BattlePlayer in this.m_battlePlayerList )
        {
            BattlePlayer.Dispose();
        }
        this.m_battlePlayerList.Clear();

        if ( this.m_cardDeck != null )
        {
            this.m_cardDeck.Dispose();
            this.m_cardDeck = null;
        }
    }

	protected override void Awake()
	{
		base.Awake();
		
		// The list exists only from Awake onward. Instance methods and most static wrappers index
		// it without a null check.
		this.m_battlePlayerList = new List<AcBattlePlayer>();
	}

    private void Update()
    {
        for ( int i = 0; i < this.m_battlePlayerList.Count; ++i )
        {
            // Every player advances by the same GAME timer delta each frame, in registration
            // order.
            this.m_battlePlayerList[i].Update( AcTimer.GetTimer(TIMER.GAME).deltaTime );
        }
    }

    //===========================================================================================================================
    // [PRIVATES]
    private AcBattlePlayer _registPlayer(structure.Player aPlayer, EUserType aUserType, AcBattleHeroControl aHeroControl)
    { 
        // A null player or null hero control aborts before any player object is created, so
        // nothing reaches the list or any GUI manager.
        if ( aPlayer == null )
        {
            return null;
        }
        if ( aHeroControl == null )
        {
            return null;
        }
    
        AcBattlePlayer BattlePlayer = new AcBattlePlayer( aPlayer.user.userId ); 

        // playerの情報をセット
        {
            BattlePlayer.SetPlayerInfo( aPlayer, aUserType );
        }

        int heroId;
        AcCardDeck cardDeck;

        // CardDeckの作成
        {
	        // cardIdList is used only when battleDeckInfo is null. A debug deck, when set, takes
	        // precedence over the table lookup by deckId.
	        int[] cardIdList = null;

	        if( AcBattleDebugCardDeck.IsSetted() )
	        {
		        cardIdList = AcBattleDebugCardDeck.GetCardList();
	        }
	        else
	        {
        		cardIdList = AcGomiMockDeckTable.GetByIndex(aPlayer.deckId);
	        }
	
        	heroId = aPlayer.heroInfo.heroId;
        
	        cardDeck = new AcCardDeck();
	        
            // デッキ情報が無い場合は仮のカード情報を生成する
            if ( aPlayer.battleDeckInfo == null )
            {
	            // The fallback writes the generated deck back into aPlayer, so a later
	            // registration of the same structure reuses these cards. cardIdList must then hold
	            // at least four ids, because indexes 0 to 3 are read.
	            aPlayer.battleDeckInfo = new structure.BattleDeckInfo();
	            aPlayer.battleDeckInfo.card1 = AcCardUtility.CreateCardInfo(cardIdList[0], 0, 1);
                aPlayer.battleDeckInfo.card2 = AcCardUtility.CreateCardInfo(cardIdList[1], 0, 1);
                aPlayer.battleDeckInfo.card3 = AcCardUtility.CreateCardInfo(cardIdList[2], 0, 1);
                aPlayer.battleDeckInfo.card4 = AcCardUtility.CreateCardInfo(cardIdList[3], 0, 1);
            }

            // カード情報
	        cardDeck.SetCardReal(0, new AcCardReal(1, aPlayer.battleDeckInfo.card1 /*structure*/, Singleton<AcMasterDataCard>.Instance.GetRecordById(aPlayer.battleDeckInfo.card1.cardId)));
	        cardDeck.SetCardReal(1, new AcCardReal(2, aPlayer.battleDeckInfo.card2 /*structure*/, Singleton<AcMasterDataCard>.Instance.GetRecordById(aPlayer.battleDeckInfo.card2.cardId)));
	        cardDeck.SetCardReal(2, new AcCardReal(3, aPlayer.battleDeckInfo.card3 /*structure*/, Singleton<AcMasterDataCard>.Instance.GetRecordById(aPlayer.battleDeckInfo.card3.cardId)));
	        cardDeck.SetCardReal(3, new AcCardReal(4, aPlayer.battleDeckInfo.card4 /*structure*/, Singleton<AcMasterDataCard>.Instance.GetRecordById(aPlayer.battleDeckInfo.card4.cardId)));
	        // The same deck object is passed again to SetupHero below, so the player and the hero
	        // share one deck.
	        BattlePlayer.SetupDeck( cardDeck, true );
        }

        // Heroの作成
        {
            // The hero record comes from heroInfo.heroId. Its skill_id, passive_id and action_id
            // select the three skill records handed to AcHeroReal in that order.
            AcMasterDataHeroRecord HeroRecord = AcMasterDataHero.GetById( heroId );
	        AcMasterDataCardSkillRecord SkillRecord   = Singleton<AcMasterDataCardSkill>.Instance.GetRecordById(HeroRecord.skill_id);
            AcMasterDataCardSkillRecord PassiveRecord = Singleton<AcMasterDataCardSkill>.Instance.GetRecordById(HeroRecord.passive_id);
            AcMasterDataCardSkillRecord SpecialRecord = Singleton<AcMasterDataCardSkill>.Instance.GetRecordById(HeroRecord.action_id);
            AcHeroReal HeroReal = new AcHeroReal( aPlayer.user.userId, aPlayer.heroInfo /*structure*/, HeroRecord, SkillRecord, PassiveRecord, SpecialRecord );
            BattlePlayer.SetupHero( HeroReal, cardDeck, true );
        }

        // groupIdの設定
        {
            // The group is set before the owner check below, so GetBattlePlayerOwnerGroupId
            // already returns this player's group when chat is initialised.
            BattlePlayer.SetGroupId( aPlayer.groupId );
        }

        // StartBattle
        {
            // Battle start and the first card equip run only after deck, hero and group are in
            // place.
            BattlePlayer.StartBattle();
        }

        // カードを装備
        {
            BattlePlayer.EquipCardFirst();
        }

        // heroControll と結び付け
        {
            // Lookups by user id later skip any player for which IsHeroControllerLinked is false.
            aHeroControl.SetBattlePlayer( BattlePlayer );
        }

        // 顔テクスチャ
        {
            // The face controller is searched for under the hero's game object and then used
            // directly, so the hero must contain one. Its default ids come from the hero control's
            // HeroParam.
            AcHeroFaceTextureController HeroFaceTextureController = aHeroControl.Hero.gameObject.GetComponentInChildren<AcHeroFaceTextureController>();
            BattlePlayer.SetHeroFaceTextureController( HeroFaceTextureController );
            HeroFaceTextureController.SetDefaultId( aHeroControl.HeroParam.m_defaultFaceId, aHeroControl.HeroParam.m_battleDefaultFaceId, 0 );
        }

        // スキル範囲コンポーネント
        {
            // A new skill-range component is added to the hero object on each registration and
            // linked in both directions with the player.
            AcBattleGuiSkillRange BattleGuiSkillRange = aHeroControl.Hero.gameObject.AddComponent<AcBattleGuiSkillRange>();
            BattleGuiSkillRange.SetBattlePlayer( BattlePlayer );
            BattlePlayer.SetGuiSkillRange( BattleGuiSkillRange );
        }

        // エフェクト関係
        {
            // The aura effect is set up first, then the unleash effect, each for this player.
            AcBattleFxSetupper.SetupAura( BattlePlayer );
            AcBattleFxSetupper.SetupUnleash( BattlePlayer );
        }

        // オーナー登録
        {
            // Each Owner-type registration overwrites both owner and focus, so the last owner
            // registered wins.
            if ( aUserType == EUserType.Owner )
            {
                this.m_battlePlayerOwner  = BattlePlayer;
                this.m_battlePlayerForcus = BattlePlayer;

                // チャットエレメント初期化
                AcBattleGuiChat.InitializeChatElement( 0, (EGroupId)AcBattlePlayerManager.GetBattlePlayerOwnerGroupId() );
            }
        }

        // 登録
        {
            // The player joins the list only after all setup above, so lookups made during those
            // steps do not find it.
            this.m_battlePlayerList.Add( BattlePlayer );
        }

        // 名前登録
        {
            // 名前にレベルを出すので先に呼ばれる方が良い
            AcBattleGuiPlayerNameManager.RegistBattlePlayer( BattlePlayer, AcBattlePlayerManager.GetBattlePlayerOwnerGroupId(), AcBattlePlayerManager.GetCardLevelTotalOwner() );
        }

        // バフデバフ登録
        {
            // Every registered player is handed to the buff/debuff effect manager, whatever its
            // user type.
            AcBattleBuffDebuffEffectManager.RegistPlayer( BattlePlayer );
        }
        
        // BuffDebuff
        {
            // Non-owner players go to the ally hero GUI manager together with the owner's group,
            // except in replay or spectate mode. A player registered before the owner is passed
            // group 0.
            if ( aUserType != EUserType.Owner && AcBattleController.IsReplayOrSpectate() == false )
            {
                AcBattleGuiAllyHeroManager.RegistPlayer( BattlePlayer, AcBattlePlayerManager.GetBattlePlayerOwnerGroupId() );
            }
        }

        return BattlePlayer;
    }

    private bool _unregistPlayer( int aBattlePlayerId )
    { 
        // The search runs from the end and removes the first match it finds there. The player is
        // disposed only after removal, so the list never holds a disposed player.
        for ( int i = this.m_battlePlayerList.Count - 1; 0 <= i; --i )
        {
            if ( this.m_battlePlayerList[i].Id == aBattlePlayerId )
            {
                AcBattlePlayer BattlePlayer = this.m_battlePlayerList[i];
                this.m_battlePlayerList.RemoveAt( i );

                BattlePlayer.Dispose();
                BattlePlayer = null;
                return true;
            }	
        }
	    
        // Reached when no player has the id. The result is still true.
        return true;
    }

    private AcBattlePlayer _getBattlePlayerByUserId( int aUserId )
    {
        // Linear scan in registration order that compares HeroLink.Id and returns the first match.
        // Players without a linked hero controller are skipped.
        for ( int i = 0; i < this.m_battlePlayerList.Count; ++i )
        {
            if ( this.m_battlePlayerList[i].IsHeroControllerLinked() == false )
            {
                continue;
            }

            if ( this.m_battlePlayerList[i].HeroLink.Id == aUserId )
            {
                return this.m_battlePlayerList[i];
            }
        }

        return null;
    }
    
    private bool _addHeroLevelForGroup( int aGroupId, int aValue )
    {
        // 0は許可しない
        if ( aGroupId == 0)
        {
            return false;
        }

        // 0以下の値も許可しない
        if ( aValue <= 0 )
        {
            return false;
        }

        // aValue only has to be positive, and each matching player gains exactly one level. For
        // example, aGroupId 2 and aValue 5 with two players in group 2 raise each player by 1.
        AcBattlePlayer[] Owner = this.m_battlePlayerList.Where( (elm) => elm.GroupId == aGroupId ).ToArray();

        // A group with no players still reports true.
        if ( LcUtility.IsNullOrEmpty( Owner ) )
        {
            return true;
        }

        for ( int i = 0; i < Owner.Length; ++i )
        {
            Owner[i].AddLevel( 1 );  // 獲得値無視して 1レベル上げる

            if ( Owner[i].UserType == EUserType.Owner )
            {
                // The level-up effect is shown only for the owner and uses the hero level after
                // the increase.
                AcBattleGuiLevelUpManager.EmitLevelUp( Owner[i].BattleHeroReal.HeroLevel ); // レベルアップエフェクト
            }
        }

        return true;
    }
    
    private bool _captureLand(int aCaptureUserId)
    {
	    // Goes through the static lookup, so an unknown user id or an unlinked hero yields false.
	    AcBattlePlayer BattlePlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(aCaptureUserId);
	    if( BattlePlayer == null )
	    {
		    return false;
	    }
	    
	    BattlePlayer.CaptureLand();
	    return true;
    }

    private bool _killPlayer(int aAttackerUserId, int aDeathUserId, battle.DEATH_REASON aReason)
    {
        // 自殺でも経験値が上昇してしまっているのを修正
        if(aReason == battle.DEATH_REASON.NORMAL_ATTACK || aReason == battle.DEATH_REASON.SKILL_ATTACK || aReason == battle.DEATH_REASON.SPECIAL_ATTACK || aReason == battle.DEATH_REASON.SUICIDE_ATTACK)
        {
            // Reached only for normal, skill, special and suicide attacks. Any other death reason
            // skips to the final return true without touching a player, while an unknown attacker
            // id returns false.
            AcBattlePlayer Attacker = AcBattlePlayerManager.GetBattlePlayerByUserId(aAttackerUserId);
            if(Attacker == null)
            {
                return false;
            }

	        if (aReason == battle.DEATH_REASON.SUICIDE_ATTACK)
	        {
		        // The suicide path calls SuicidePlayer and never emits the level-up effect.
		        Attacker.SuicidePlayer();
	        }
	        else
	        {
		        Attacker.KillPlayer();

		        if (Attacker.UserType == EUserType.Owner)
		        {
			        // Shows the attacker's hero level after KillPlayer has run, and only when the
			        // attacker is the owner.
			        AcBattleGuiLevelUpManager.EmitLevelUp(Attacker.BattleHeroReal.HeroLevel);      // レベルアップエフェクト
		        }
	        }
        }

        return true;
    }
    
    private void _onDamage(AcBattleObject aReceiver, AttackParam aAttackParam, int aDamage, bool aIsWeak, int aBeforeHp)
    {
	    if(aReceiver == null)
	    {
		    return;
	    }
	    
	    // A receiver already at 0 HP or less before the hit is ignored, so hits on a dead target
	    // never reach a player.
	    if(aBeforeHp <= 0)
	    {
		    return;
	    }
	    
	    // Only PLAYER-type receivers are handled. Their Id is looked up as a user id, and other
	    // target types are dropped.
	    if(aReceiver.Type == battle.TARGET_TYPE.PLAYER)
	    {
            AcBattlePlayer BattlePlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(aReceiver.Id);
		    if(BattlePlayer == null)
		    {
			    return;
		    }
            BattlePlayer.OnDamage(aAttackParam, aDamage, aIsWeak, aBeforeHp);
	    }
    }

    private battle.DEATH_REASON _onDeath(AcBattleObject aReceiver, ref AttackParam aAttackParam, bool aIsWeak)
    {
	    if(aReceiver == null)
	    {
		    return battle.DEATH_REASON.NONE;
	    }
	    
	    if(aReceiver.Type == battle.TARGET_TYPE.PLAYER)
	    {
		    AcBattlePlayer BattlePlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(aReceiver.Id);
		    if(BattlePlayer == null)
		    {
			    return battle.DEATH_REASON.NONE;
		    }
		    // aAttackParam is passed by ref, so any change the player makes is visible to the
		    // caller of OnDeath.
		    return BattlePlayer.OnDeath(ref aAttackParam, aIsWeak);
	    }
	    // Non-player receivers always report NONE.
	    return battle.DEATH_REASON.NONE;
    }
    
    //===========================================================================================================================
    // Methods Static
    public static int GetBattlePlayerOwnerTargetObjectId()
    {
        if ( AcBattlePlayerManager.IsBattlePlayerOwnerSetted() == false )
        {
            return 0;
        }

        // Returns 0 when no owner is registered. Otherwise the owner reports its current target
        // object id.
        return AcBattlePlayerManager.Instance.m_battlePlayerOwner.GetTargetBattleObjectId();
    }

    public static Vector3 GetBattlePlayerHeroPosition( int aUserId )
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return Vector3.zero;
        }

        // Invalid ids return zero before the player list is scanned.
        if ( AcGameDefine.IsInvalidId( aUserId ) )
        {
            return Vector3.zero;
        }

        // Calls the instance lookup directly, because IsValid has already been checked above.
        AcBattlePlayer BattlePlayer = AcBattlePlayerManager.Instance._getBattlePlayerByUserId( aUserId );

        if ( BattlePlayer == null )
        {
            return Vector3.zero;
        }

        if ( BattlePlayer.HeroControlLink == null )
        {
            return Vector3.zero;
        }

        if ( BattlePlayer.HeroLink == null )
        {
            return Vector3.zero;
        }

        // Returns the world position of the hero's transform, read at call time.
        return BattlePlayer.HeroLink.trans.position;
    }

    public static bool IsOurTeamByUserId( int aUserId )
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return false;
        }

        if ( AcGameDefine.IsInvalidId( aUserId ) )
        {
            return false;
        }

        AcBattlePlayer BattlePlayer = AcBattlePlayerManager.GetBattlePlayerByUserId( aUserId );

        if ( BattlePlayer == null )
        {
            return false;
        }

        // With no owner registered the owner group is 0, so only players in group 0 count as
        // teammates.
        return BattlePlayer.GroupId == AcBattlePlayerManager.GetBattlePlayerOwnerGroupId();
    }

    public static string GetUserNameByUserId( int aUserId )
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return string.Empty;
        }

        if ( AcGameDefine.IsInvalidId( aUserId ) )
        {
            return string.Empty;
        }

        AcBattlePlayer BattlePlayer = AcBattlePlayerManager.GetBattlePlayerByUserId( aUserId );

        if ( BattlePlayer == null )
        {
            return string.Empty;
        }

        return BattlePlayer.GetName();
    }

    public static Color GetBattlePlayerOwnerTeamColor()
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            // Black only when the manager is invalid. Otherwise the result is always the Friend
            // side icon colour, whatever the owner's group.
            return Color.black;
        }

        // 自分は味方固定
        return AcColorDefine.GetTeamSideColorIcon( ETeamSide.Friend );
    }

    public static List<AcBattlePlayer> GetEnemyTeamBattlePlayerArray()
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return null;
        }

        // A new list is built on each call, holding only players whose GetTeamSide is Enemy. It is
        // empty, not null, when there are none.
        List<AcBattlePlayer> EnemyTeamBattlePlayerArray = new List<AcBattlePlayer>();

        for ( int i = 0; i < AcBattlePlayerManager.Instance.m_battlePlayerList.Count; ++i )
        {
            AcBattlePlayer BattlePlayer = AcBattlePlayerManager.Instance.m_battlePlayerList[ i ];

            if ( BattlePlayer.GetTeamSide() != ETeamSide.Enemy )
            {
                continue;
            }

            EnemyTeamBattlePlayerArray.Add( BattlePlayer );
        }

        return EnemyTeamBattlePlayerArray;
    }

    public static bool IsBattlePlayerOwnerDead()
    {
        if ( AcBattlePlayerManager.IsBattlePlayerOwnerSetted() == false )
        {
            return false;
        }

        // Dead means the owner's hero reports zero HP. The result is false when no owner is set.
        return AcBattlePlayerManager.Instance.m_battlePlayerOwner.HeroLink.IsHpZero();
    }

    public static void SwitchIsEnableBattleHeroAiMyself()
    {
        if ( AcBattlePlayerManager.IsBattlePlayerOwnerSetted() == false )
        {
            return;
        }

        // The AI flag is toggled first, and then the compass is synced with the state read back
        // from the owner.
        AcBattlePlayerManager.Instance.m_battlePlayerOwner.SwitchIsEnableBattleAI();
        AcBattleController.SetIsActiveCompassTargetAI( AcBattlePlayerManager.Instance.m_battlePlayerOwner.GetIsEnableBattleAI() );
    }

    public static void SetIsEnableBattleHeroAiMyself( bool aIsEnable )
    {
        if ( AcBattlePlayerManager.IsBattlePlayerOwnerSetted() == false )
        {
            return;
        }

        AcBattlePlayerManager.Instance.m_battlePlayerOwner.SetIsEnableBattleAI( aIsEnable );
        // The same flag goes straight to both the owner and the compass, with no read-back.
        AcBattleController.SetIsActiveCompassTargetAI( aIsEnable );
    }
    
    //---------------------------------
    // temp
    //---------------------------------

    public static EGroupIndex GetMyGroupSideIndex()
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return EGroupIndex.Blue;
        }

        int Index;               // if   MyGroup == Blue ||  Red
             // Owner group 1 maps to index 0, and any other value maps to index 1, including 0
             // when no owner is registered. For example, owner group 2 gives (EGroupIndex)1.
             if ( AcBattlePlayerManager.GetBattlePlayerOwnerGroupId() == 1 ) { Index = 0; } 
        else                                                                { Index = 1; } // else MyGroup == Blue ||  Red

        return (EGroupIndex)Index;
    }
    
    public static List<AcBattlePlayer> GetTeamMemberList( EGroupId aGroupId, bool aIsRemoveDeath )
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return null;
        }

        List<AcBattlePlayer> TeamMember = new List<AcBattlePlayer>();

        for ( int i = 0; i < AcBattlePlayerManager.Instance.m_battlePlayerList.Count; ++i )
        {
            AcBattlePlayer BattlePlayer = AcBattlePlayerManager.Instance.m_battlePlayerList[i];

            // Compares each player's integer group with the integer value of aGroupId.
            if ( BattlePlayer.GroupId != (int)aGroupId )
            {
                continue;
            }

            if ( aIsRemoveDeath )
            {
                // When aIsRemoveDeath is true, players whose hero HP is 0 or below are left out.
                if ( BattlePlayer.HeroLink.Hp <= 0 )
                {
                    continue;
                }
            }

            TeamMember.Add( BattlePlayer );
        }

        return TeamMember;
    }

    public static bool IsBattlePlayerOwnerEnableAI()
    {
        if ( AcBattlePlayerManager.IsBattlePlayerOwnerSetted() == false )
        {
            return false;
        }

        return AcBattlePlayerManager.Instance.m_battlePlayerOwner.HeroControlLink.IsEnableAI();
    }

    public static bool IsBattlePlayerOwnerDash()
    {
        if ( AcBattlePlayerManager.IsBattlePlayerOwnerSetted() == false )
        {
            return false;
        }

        return AcBattlePlayerManager.Instance.m_battlePlayerOwner.HeroControlLink.IsInputDash;
    }

    public static bool IsBattlePlayerOwnerCapturing() 
    {
        if ( AcBattlePlayerManager.IsBattlePlayerOwnerSetted() == false )
        {
            return false;
        }

        return AcBattlePlayerManager.Instance.m_battlePlayerOwner.HeroControlLink.IsInCapturing;
    }

    public static AcBattlePlayer GetMvpPlayer( EGroupId aGroupId ) 
    {
        List<AcBattlePlayer> Group = AcBattlePlayerManager.GetTeamMemberList( aGroupId, false /*死亡プレイヤーは除外しない*/ );

        if ( LcUtility.IsNullOrEmptyList( Group ) )
        {
            return null;
        }

        // MaxScore starts at -1 so that a score of 0 can still win, and the strict comparison
        // keeps the earliest player on ties. For example, scores 5, 8 and 8 pick the second player
        // in list order.
        int           MaxScore   = -1;
        AcBattlePlayer MaxPlayer = null;
        
        for ( int i = 0; i < Group.Count; ++i )
        {
            if ( MaxScore < Group[ i ].BattlePlayerScore.BattleScore )
            {
                MaxPlayer = Group[ i ];
                MaxScore  = Group[ i ].BattlePlayerScore.BattleScore;
            }
        }

        return MaxPlayer;
    }

    //-------------------------------------------------------------
    // ヒーローID取得
    // To Player.
    public static int GetOwnerHeroId()
    {
        if ( AcBattlePlayerManager.IsBattlePlayerOwnerSetted() == false )
        {
            return 0;
        }

        // Returns 0 when no owner is registered. Otherwise the owner's hero id is returned.
        return AcBattlePlayerManager.Instance.m_battlePlayerOwner.GetHeroId();
    }

    public static EGroupId GetGroupIdByUserId( int aUserId )
    {
        AcBattlePlayer BattlePlayer = AcBattlePlayerManager.GetBattlePlayerByUserId( aUserId );

        // Returns NONE when the manager is invalid or no linked player has that user id.
        return ( BattlePlayer != null ) ? (EGroupId)BattlePlayer.GroupId : EGroupId.NONE ;
    }

    // MVP評価のため参加プレイヤー全員の平均を取る関数　増要望あれば調整すること
    //--------------------------------------------
    // 陣地確保
    public static float GetScoreAverageBaseCapture()
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return 0.0f;
        }

        // An empty list returns 0 before any division. Sum is an int that is cast to float, so the
        // average keeps its fraction: capture points 3, 4 and 4 give 11 / 3 ≈ 3.67.
        if ( LcUtility.IsNullOrEmptyList( AcBattlePlayerManager.Instance.m_battlePlayerList ) )
        {
            return 0.0f;
        }
        int Sum = 0;
        for( int i = 0; i < AcBattlePlayerManager.Instance.m_battlePlayerList.Count ; i++ ) 
        {
            Sum += AcBattlePlayerManager.Instance.m_battlePlayerList[i].BattlePlayerScore.GetBattlePointBaseCapture();
        }

        return ((float)Sum / (float)AcBattlePlayerManager.Instance.m_battlePlayerList.Count );
    }

    //--------------------------------------------
    // キル
    public static float GetScoreAverageKill()
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return 0.0f;
        }

        if ( LcUtility.IsNullOrEmptyList( AcBattlePlayerManager.Instance.m_battlePlayerList ) )
        {
            return 0.0f;
        }
        int Sum = 0;
        for( int i = 0; i < AcBattlePlayerManager.Instance.m_battlePlayerList.Count ; i++ )
        {
            // Same averaging as the capture points, using each player's kill points.
            Sum += AcBattlePlayerManager.Instance.m_battlePlayerList[i].BattlePlayerScore.GetBattlePointKill();
        }

        return ((float)Sum / (float)AcBattlePlayerManager.Instance.m_battlePlayerList.Count );
    }

    //--------------------------------------------
    // アシスト
    public static float GetScoreAverageSupport()
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return 0.0f;
        }

        if ( LcUtility.IsNullOrEmptyList( AcBattlePlayerManager.Instance.m_battlePlayerList ) )
        {
            return 0.0f;
        }
        int Sum = 0;
        for( int i = 0; i < AcBattlePlayerManager.Instance.m_battlePlayerList.Count ; i++ ) 
        {
            // Uses each player's assist points, averaged over every registered player, including
            // dead ones.
            Sum += AcBattlePlayerManager.Instance.m_battlePlayerList[i].BattlePlayerScore.GetBattlePointAssist();
        }

        return ((float)Sum / (float)AcBattlePlayerManager.Instance.m_battlePlayerList.Count );
    }

    //--------------------------------------------
    // 良プレイ
    public static float GetScoreAverageGood()
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return 0.0f;
        }

        if ( LcUtility.IsNullOrEmptyList( AcBattlePlayerManager.Instance.m_battlePlayerList ) )
        {
            return 0.0f;
        }

        int Sum = 0;
        for( int i = 0; i < AcBattlePlayerManager.Instance.m_battlePlayerList.Count ; i++ ) 
        {
            // Averages the good-play points in the same way across all registered players.
            Sum += AcBattlePlayerManager.Instance.m_battlePlayerList[i].BattlePlayerScore.GetBattlePointGood();
        }

        return ((float)Sum / (float)AcBattlePlayerManager.Instance.m_battlePlayerList.Count );
    }

    //--------------------------------------------
    // 全体バトルポイント
    public static float GetScoreAverageBattlePoint()
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return 0.0f;
        }

        if ( LcUtility.IsNullOrEmptyList( AcBattlePlayerManager.Instance.m_battlePlayerList ) )
        {
            return 0.0f;
        }

        int Sum = 0;
        for( int i = 0; i < AcBattlePlayerManager.Instance.m_battlePlayerList.Count ; i++ ) 
        {
            // Averages BattleScore, the same value GetMvpPlayer ranks players by.
            Sum += AcBattlePlayerManager.Instance.m_battlePlayerList[i].BattlePlayerScore.BattleScore;
        }
        
        return ((float)Sum / (float)AcBattlePlayerManager.Instance.m_battlePlayerList.Count );
    }

    //-------------------------------------------------------------------
    // 戦闘終了後 詳細データの出力
    public static void PlotBattleScore()
    {
        // Unlike the other statics, this has no IsValid check, so it must only be called while the
        // manager instance exists.
        for (int i = 0; i < AcBattlePlayerManager.Instance.m_battlePlayerList.Count; ++i)
        {
            string Tmp = string.Empty;
            
            AcBattlePlayer Player = AcBattlePlayerManager.Instance.m_battlePlayerList[ i ];
            Tmp +=     StringBufferTemporary.Sbt.i + i 
                + " " + Player.GetName() 
                + " : " 
                + "(bp)" + Player.BattlePlayerScore.BattleScore 
                + "/" + "(k)"  + Player.BattlePlayerScore.KillCount 
                + "/" + "(d)"  + Player.BattlePlayerScore.DeathCount 
                + "/" + "(a)"  + Player.BattlePlayerScore.AssistCount 
                + "/" + "(c)"  + Player.BattlePlayerScore.CaptureCount 
                + "/" + "(sd)" + Player.BattlePlayerScore.SentDamage 
                + "/" + "(rd)" + Player.BattlePlayerScore.ReceivedDamage
                + "/" + "(h)"  + Player.BattlePlayerScore.Heal
                + "/" + "(m)"  + Player.BattlePlayerScore.MovingDistance
                + "/" + "(ka)" + Player.BattlePlayerScore.KillAssistCount
                + "/" + "(cu)" + Player.BattlePlayerScore.CardSkillCount
                + "/" + "(su)" + Player.BattlePlayerScore.SpecialSkillCount
                + "/" + "(ea)" + Player.BattlePlayerScore.ExpandingAreaTimeSeconds
                + "/" + "(ca)" + Player.BattlePlayerScore.ChangeAttrCount
                + "/" + "(sc)" + Player.BattlePlayerScore.SpecialSkillCount
                + "/" + "(ck)" + Player.BattlePlayerScore.ContinuousKillMax
                + "/";

            // Writes one log line per player in list order.
            Debug.Log( Tmp );
        }
    }

    public static void SetIsSkipCardSkillCoolDown( bool aIsSkip )
    {
        if ( AcBattlePlayerManager.IsValid == false )
        {
            return;
        }

        for ( int i = 0; i < AcBattlePlayerManager.Instance.m_battlePlayerList.Count; ++i )
        {
            // Applies only to the players currently registered.
            AcBattlePlayerManager.Instance.m_battlePlayerList[i].SetIsSkipCardSkillCoolDown( aIsSkip );
        }
    }

    //===========================================================================================================================
    // [FIELDS]
    private AcBattlePlayer       m_battlePlayerOwner  = null;
    /// <summary>
    /// Created in Awake and filled by _registPlayer. Entries leave only through _unregistPlayer or
    /// OnDestroy.
    /// </summary>
    private List<AcBattlePlayer> m_battlePlayerList   = null;
    /// <summary>
    /// Set alongside the owner during registration. The silence check reads it.
    /// </summary>
    private AcBattlePlayer       m_battlePlayerForcus = null;
    private AcCardDeck           m_cardDeck           = null;
}
