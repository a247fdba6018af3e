/*
 * Tracks one battle participant (user id, group, score, skill gauge, cooldown, card deck and
 * battle hero) and connects that state to the hero controller that moves the hero in the scene.
 * Setup runs in order: construct, then SetPlayerInfo, SetGroupId, SetupDeck and SetupHero, then
 * LinkHeroControl once a controller exists. Most battle methods first pass through IsValid, which
 * defers to the battle hero wrapper. Each frame, Update ticks the deck system and the cooldown,
 * then runs the internal update, which advances the battle phase, plays down and dead
 * announcements and fills the skill gauge from entered areas. Damage callbacks build a list of
 * attacker ids that death scoring reads to hand out assists before the list is cleared, and
 * disposal releases the deck and hero only when the ownership flags say this object owns them.
 */
using battle;
using System.Collections.Generic;
using UnityEngine;

public class AcBattlePlayer : LcDisposable
{
	// ユーザーID(int.MaxValueで設定されているとAIやCPU)
	private int m_id;
	// プレイヤー名
	private string m_Name;
	// structure.Playerへのリンク
	private structure.Player m_playerInfoLink;
	// ユーザータイプ
	private EUserType m_userType;
	// 所有カードデッキへのリンク
	private AcCardDeck m_cardDeckLink;
	// 所有カードデッキをコンストラクタで作成しているかのフラグ
	private bool m_isCardDeckOwner;
	// 所有ヒーロー実体をコンストラクタで作成したかのフラグ
	private bool m_isHeroRealOwner;
	// バトル用ヒーロークラス
	private AcBattleHeroReal m_battleHeroReal;
	// グループID
	private int m_groupId;
	// バトルコントローラへのリンク
	private AcBattleHeroControl m_heroControlLink;
	// バトルコントローラのヒーローへのリンク
	private AcBattleHero m_heroLink;
	// スコアクラス
	private AcBattlePlayerScore m_battlePlayerScore;
	// クールダウンタイムクラス
	private AcBattleCoolDown m_cd;
	// スキルゲージクラス
	private AcBattlePlayerSkillGauge m_battlePlayerSkillGauge;
	// エフェクトクラス
	private AcBattlePlayerEffectHolder m_battlePlayerEffectHolder;

	// 顔テクスチャコントローラーへのリンク
	private AcHeroFaceTextureController m_heroFaceTextureController;
	// スキル範囲表示コントロールへのリンク
	private AcBattleGuiSkillRange m_guiSkillRange;
	// 名前にAI表記を付けないフラグ
	private bool m_isInvisibleNamaAi = true;
	// 連続KILL数
	private int m_continuousKillCount;
    // スキルゲージが溜まる演出に使う
    private float m_externalSkillGuageIncreasingRatio;
    // チームサイド
    private ETeamSide m_teamSide;
    // 最後に攻撃したor支援した人のUserIDリスト
    private List<int> m_attackerUserIdList;
    // 状態アナウンス
    private EAnnounceState m_announceState;
    // フェイシャル登録の確認用
    private bool m_isRegistFacialEvent;
	// バトル状態
	private EBattleState m_battleState;
    // 奥義の使用可否確認
    // 奥義はノックバック状態で前方向に力が働くため、運悪く崖先に落ちてしまうとノックバックで落下する
    // 常時mainCamera方向に移動するボスヒーロー達に対応したものだが普通に入れておいても良い
    private bool m_isEnableSpecial = true;

	/// <summary>
	/// Leaves the user id at 0, which _payDeathScore treats as having no last hitter, so real
	/// participants should come through the int overload.
	/// </summary>
	public AcBattlePlayer()
	{
		_instantiateMember();
	}

	/// <summary>
	/// The id is assigned after _instantiateMember because that routine resets m_id to 0.
	/// </summary>
	public AcBattlePlayer(int aId)
	{
		_instantiateMember();
		m_id = aId;
	}

	/// <summary>
	/// バトル用プレイヤーのユーザーID取得
	/// </summary>
	public int Id { get { return m_id; } }
	/// <summary>
	/// structure.Playerへのリンク取得
	/// </summary>
	public structure.Player PlayerInfoLink { get { return m_playerInfoLink; } }
	/// <summary>
	/// ユーザータイプ取得
	/// </summary>
	public EUserType UserType { get { return m_userType; } }
	/// <summary>
	/// カードデッキ（AcCardDeck）へのリンク取得
	/// </summary>
	public AcCardDeck CardDeckLink { get { return m_cardDeckLink; } }
	/// <summary>
	/// コンストラクタでカードデッキを作成しているかどうか
	/// </summary>
	public bool IsCardDeckOwner { get { return m_isCardDeckOwner; } }
	/// <summary>
	/// コンストラクタでヒーロー実体を作成しているかどうか
	/// </summary>
	public bool IsHeroRealOwner { get { return m_isHeroRealOwner; } }
	/// <summary>
	/// バトル用ヒーローへのリンク取得
	/// </summary>
	public AcBattleHeroReal BattleHeroReal { get { return m_battleHeroReal; } }
	/// <summary>
	/// 所属グループID取得
	/// </summary>
	public int GroupId { get { return m_groupId; } }
	/// <summary>
	/// バトルヒーローコントローラーへのリンク取得
	/// </summary>
	public AcBattleHeroControl HeroControlLink { get { return m_heroControlLink; } }
	/// <summary>
	/// バトルヒーローのリンク取得
	/// </summary>
	public AcBattleHero HeroLink { get { return m_heroLink; } }
	/// <summary>
	/// スコア情報取得
	/// </summary>
	public AcBattlePlayerScore BattlePlayerScore { get { return m_battlePlayerScore; } }
	/// <summary>
	/// スキルゲージ情報取得
	/// </summary>
	public AcBattlePlayerSkillGauge BattlePlayerSkillGauge { get { return m_battlePlayerSkillGauge; } }
	/// <summary>
	/// エフェクト情報取得
	/// </summary>
	public AcBattlePlayerEffectHolder BattlePlayerEffectHolder { get { return m_battlePlayerEffectHolder; } }
	/// <summary>
	/// 顔テクスチャコントローラーのリンク取得
	/// </summary>
	public AcHeroFaceTextureController HeroFaceTextureController { get { return m_heroFaceTextureController; } }
	/// <summary>
	/// ターゲットマーカ表示系取得
	/// </summary>
	public AcBattleGuiSkillRange GuiSkillRange { get { return m_guiSkillRange; } }
	/// <summary>
	/// ネームフラグ設定取得
	/// </summary>
	public bool IsInvisibleNameAi
	{
		// GetName caches its first result in m_Name, so a change to this flag alters the shown
		// name only if it is made before the first GetName call.
		get { return m_isInvisibleNamaAi; }
		set { m_isInvisibleNamaAi = value; }
	}
	/// <summary> 連続KILL数取得 </summary>
	public int ContinuousKillCount { get { return m_continuousKillCount; } }
    /// <summary>
    /// カードデッキ設定
    /// コンストラクタでデッキ作成する場合はしなくていい
    /// </summary>
    /// <param name="aCardDeck"></param>
    public void SetupDeck(AcCardDeck aCardDeck, bool aIsCardDeckOwner = false)
    {
        // The ownership flag decides whether disposal also disposes the deck and every card real
        // in it. Update, StartBattle, ExitBattle, EquipCard and the deck helpers read this link
        // directly, so it must be set before any of them run.
        m_isCardDeckOwner = aIsCardDeckOwner;
        m_cardDeckLink = aCardDeck;
    }
    /// <summary>
    /// ヒーロー実体設定
    /// コンストラクタでヒーロー実体を作成する場合はしなくていい
    /// </summary>
    /// <param name="aHeroReal"></param>
    /// <param name="aCardDeck"></param>
    public void SetupHero(AcHeroReal aHeroReal, AcCardDeck aCardDeck, bool aIsHeroRealOwner = false)
    {
        // m_battleHeroReal is created by the constructor, so this only fills it in. The flag
        // decides whether the wrapped hero real is disposed along with the wrapper during
        // disposal.
        m_isHeroRealOwner = aIsHeroRealOwner;
        m_battleHeroReal.SetHeroReal(aHeroReal, aCardDeck);
    }
	/// <summary>
	/// 所属グループの番号を設定する
	/// </summary>
	/// <param name="aGroupId"></param>
	public void SetGroupId(int aGroupId)
	{
		m_groupId = aGroupId;
	}
	/// <summary>
	/// structure.Playerとユーザータイプを設定する
	/// </summary>
	/// <param name="aPlayerInfo"></param>
	/// <param name="aUserType"></param>
	public void SetPlayerInfo(structure.Player aPlayerInfo, EUserType aUserType)
	{
		// A user type of Owner makes IsOwner true, which gates owner-only UI and kill-streak
		// voices. A Cpu type, or a bot flag on the player info, adds the AI suffix in GetName when
		// IsInvisibleNameAi is false.
		m_playerInfoLink = aPlayerInfo;
		m_userType = aUserType;
	}

	// --------------------------------------------------
	// バトルメソッド

    /// <summary>
    /// プレイヤー状態更新
    /// 基本はAcBattleGameから呼ばれなくてはいけない
    /// </summary>
    /// <param name="aDt"></param>
    public void Update(float aDt)
    {
        // The deck system and the cooldown are ticked before _update, so the skill gauge and face
        // updates in the same frame see their new state. Both must already exist, because neither
        // is null-checked here.
        m_cardDeckLink.BattleCardDeckSystem.Update(aDt);
        m_cd.Update(aDt);
        _update(aDt);
    }

    /// <summary>
    /// バトルが開始できるかを取得する
    /// </summary>
    /// <returns></returns>
    public bool IsValid()
    {
        return m_battleHeroReal.IsValid();
    }
    /// <summary>
    /// バトル開始
    /// </summary>
    /// <returns></returns>
    public bool StartBattle()
    {
        // When the hero is not valid, this returns false without touching the deck, and ExitBattle
        // below does the same.
        if (!this.IsValid())
            return false;

        return m_cardDeckLink.StartBattle();
    }
    /// <summary>
    /// バトル終了
    /// </summary>
    /// <returns></returns>
    public bool ExitBattle()
    {
        if (!this.IsValid())
            return false;

        return m_cardDeckLink.ExitBattle();
    }

    /// <summary>
    /// プレイヤー名取得
    /// </summary>
    /// <returns></returns>
    public string GetName()
    {
        // Only null triggers a rebuild. An empty string, which _GetName returns for an invalid
        // hero, is cached like any other name.
        return m_Name ?? (m_Name = _GetName());
    }
    private string _GetName()
    {
        if (!this.IsValid())
            return string.Empty;

        string aName = string.Empty;

        // A player with no structure.Player or no user falls back to the hero record's name, so
        // CPU-only entries still get a label.
        if (m_playerInfoLink == null || m_playerInfoLink.user == null)
        {
            if (m_battleHeroReal != null && m_battleHeroReal.HeroRecordLink != null)
                aName = m_battleHeroReal.HeroRecordLink.Name;
            else
                aName = string.Empty;
        }
        else
        {
            aName = m_playerInfoLink.user.Name();
        }

        // The suffix is added only when the flag is false and the player is a Cpu type or a bot.
        // For example, a bot named "Rin" becomes "Rin(AI)".
        if (!m_isInvisibleNamaAi)
        {
            if (m_userType == EUserType.Cpu || (m_playerInfoLink != null && m_playerInfoLink.isBot))
                aName += "(AI)";
        }

        return aName;
    }
    /// <summary>
    /// プレイヤーが使用しているヒーローの名前を取得する
    /// </summary>
    /// <returns></returns>
    public string GetHeroName()
    {
        if (!this.IsValid())
            return string.Empty;

        // m_battleHeroReal is created in the constructor, so in practice the empty fallback here
        // only covers that field being cleared.
        return m_battleHeroReal != null ? m_battleHeroReal.HeroRecordLink.Name : string.Empty;
    }
    /// <summary>
    /// プレイヤーが使用しているヒーローの略名を取得する
    /// </summary>
    /// <returns></returns>
    public string GetHeroShortcutName()
    {
        if (!this.IsValid())
            return string.Empty;

        return m_battleHeroReal != null ? m_battleHeroReal.HeroRecordLink.NameShortcut : string.Empty;
    }
    /// <summary>
    /// プレイヤーが使用しているヒーローのIDを取得する
    /// </summary>
    /// <returns></returns>
    public int GetHeroId()
    {
        if (!this.IsValid())
            return 0;

        return m_battleHeroReal != null ? m_battleHeroReal.HeroRecordLink.Id : 0;
    }

    /// <summary>
    /// バトルコントローラーとリンクさせる
    /// </summary>
    /// <param name="aHeroControl"></param>
    public bool LinkHeroControl(AcBattleHeroControl aHeroControl)
    {
        // The controller's Hero is cached at link time. IsHeroControllerLinked needs both links to
        // be non-null, and disposal clears both.
        if (!this.IsValid())
            return false;

        m_heroControlLink = aHeroControl;
        m_heroLink = aHeroControl.Hero;
        return true;
    }
    /// <summary>
    /// ヒーローコントローラーのリンク判定確認取得
    /// </summary>
    /// <returns></returns>
    public bool IsHeroControllerLinked()
    {
        return m_heroControlLink != null && m_heroLink != null;
    }

    /// <summary>
    /// 指定したスロットのカードを装備する
    /// </summary>
    /// <param name="aSlotNo"></param>
    /// <returns></returns>
    public bool EquipCard(int aSlotNo)
    {
		// The deck system chooses the card first, using the hero's total cool time ratio. Only
		// after that does GetEquipCardReal return the newly selected card for the hero to equip,
		// so the order of these two calls matters.
		float aTotalCoolTimeRatio = this.BattleHeroReal.TotalCoolTimeRatio;
        if (!m_cardDeckLink.BattleCardDeckSystem.EquipCard(aSlotNo, aTotalCoolTimeRatio))
            return false;

        return m_battleHeroReal.EquipCard(m_cardDeckLink.BattleCardDeckSystem.GetEquipCardReal(), aSlotNo);
    }
    /// <summary>
    /// 最初のスロットのカードを装備する
    /// </summary>
    /// <returns></returns>
    public bool EquipCardFirst()
    {
        // The slot number is read back from the deck system after it has picked the first card,
        // because the caller supplies no slot.
        if (!m_cardDeckLink.BattleCardDeckSystem.EquipCardFirst())
            return false;

        return m_battleHeroReal.EquipCard(m_cardDeckLink.BattleCardDeckSystem.GetEquipCardReal(), m_cardDeckLink.BattleCardDeckSystem.GetEquipCardSlotNo());
    }
    /// <summary>
    /// 現在装備しているカードのスロットを取得する
    /// </summary>
    /// <returns></returns>
    public int GetCurrentEquipCardSlotNo()
    {
        if (!this.IsValid())
            return 0;

        return m_battleHeroReal.EquipCardSlotNo;
    }

    /// <summary>
    /// ダメージを受けた時の処理
    /// </summary>
    /// <param name="aDamage"></param>
    /// <returns></returns>
    public bool OnDamage(AttackParam aAttackParam, int aDamage, bool aIsWeak, int aBeforeHp)
    {
        // This returns false only when the hero is invalid or no controller is linked. Every other
        // path returns true, even when nothing is displayed.
        if (!this.IsValid())
            return false;

        if (m_heroControlLink == null)
            return false;

        // 元HPが0以下ならもうダメージ数値を表示しない
        // ジロン対策
        if (aBeforeHp <= 0)
            return true;

        var aIsOwner = this.IsOwner();
        var aHasAttacker = aAttackParam.owner != null;
        // A hit with no owner gets attacker id 0. That id can still land in the attacker list
        // below, and death scoring ignores it as a last hitter.
        var aAttackerId = aHasAttacker ? aAttackParam.owner.Id : 0;
        var aIsHeal = AcBattleUtility.HasAttackAttribute(aAttackParam.attr, ATK_ATTR.HEAL);
        // リプレイ時はカメラに近い距離のみダメージを表示
        bool isReplayDmgView = false;
        // During replay or spectating, damage numbers appear only for hits closer to the main
        // camera than the replay view distance.
        if(AcBattleController.IsReplayOrSpectate() == true)
        {
            float dist = Vector3.Distance(aAttackParam.hit_pos, Camera.main.transform.position);
            isReplayDmgView = dist < AcBattleGuiPlayerDamageManager.GetDamaveViewDistanceReplay();
        }

        var noDamageEffect = AcBattleUtility.HasAttackAttribute(aAttackParam.attr, ATK_ATTR.NO_DAMAGE_EFFECT);
        // In live play, numbers appear only when the hit has no NO_DAMAGE_EFFECT attribute and
        // either the victim or the attacker is the local owner. The replay distance test can show
        // numbers even when that attribute is set.
        if ((!noDamageEffect && (aIsOwner || (AcBattlePlayerManager.GetBattlePlayerOwnerUserId() == aAttackerId))) || isReplayDmgView)
        {
            float aAttackerPower = aAttackParam.power;

            // The attacker's hero TotalAttack replaces the raw power when the attacker is a
            // registered battle player. Both the raw power and this value go to the damage
            // display.
            if (aHasAttacker)
            {
                var aAttackerPlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(aAttackerId);

                if (aAttackerPlayer != null)
                {
                    aAttackerPower = aAttackerPlayer.BattleHeroReal.TotalAttack;
                }
            }

            AcBattleGuiPlayerDamageManager.EmitDamage(
                HeroLink.trans,
                aDamage,
                aAttackParam.power,
                aAttackerPower,
                aIsWeak,
                IsOwner(),
                true,
                aIsHeal
            );
        }

        if (!noDamageEffect)
        {
            if (aIsHeal)
            {
                // The heal effect is parented to the hero's transform, so it follows the hero, and
                // ally UI is told about the heal.
                AcBattleFactory.Instance.CreateEffect("fx_heal", Vector3.zero, Quaternion.identity, Vector3.one, 1.0f, HeroLink.trans);
                AcBattleGuiAllyHeroManager.NotifyHeal(this);
            }
        }

        if (!noDamageEffect)
        {
            // The damage direction indicator is shown only on the local owner's screen and only
            // when an attacker exists.
            if (aIsOwner)
            {
                if (aHasAttacker)
                {
                    AcBattleGuiDamageDirectionManager.EmitDamage(aAttackerId);
                }
            }
        }

        // Heals neither trigger the face damage reaction nor enter the attacker list, so healing
        // alone never earns a kill assist. The Contains check keeps each attacker id in the list
        // once.
        if (!aIsHeal)
        {
            m_heroFaceTextureController.EmitDamage(0);

			if (!m_attackerUserIdList.Contains(aAttackerId))
				m_attackerUserIdList.Add(aAttackerId);
		}

        return true;
    }

    /// <summary>
    /// 死亡した時の処理
    /// </summary>
    /// <returns></returns>
    public DEATH_REASON OnDeath(ref AttackParam aAttackParam, bool aIsWeak, DEATH_REASON aReason = DEATH_REASON.NONE)
    {
        // An invalid or unlinked player returns NONE and skips all death handling, including
        // clearing the attacker list.
        if (!this.IsValid())
            return DEATH_REASON.NONE;

        if (m_heroControlLink == null)
            return DEATH_REASON.NONE;

        var aIsOwner = this.IsOwner();
        var aHasAttacker = aAttackParam.owner != null;
        var aAttackerId = aHasAttacker ? aAttackParam.owner.Id : 0;

        var aReason1 = aReason;
        // A reason is resolved and Death is recorded only when the attacker is a PLAYER-type
        // object. Other deaths keep the caller's reason and do not add to the death count.
        if (aHasAttacker && aAttackParam.owner.Type == TARGET_TYPE.PLAYER)
        {
            // 攻撃側がCPUヒーロー
            // この条件に自陣ジェネラルと自陣ナビ、敵陣レベルMAXの城は含まれない
            if (aAttackerId == m_id)
            {
                // 自分からやられた場合は自殺
                aReason1 = DEATH_REASON.SUICIDE_ATTACK;
            }

            // Classification runs only when no reason was supplied and the kill was not
            // self-inflicted. Attributes are checked in order special, skill, suicide, fall, so an
            // attack carrying both SKILL and FALL resolves to SKILL_ATTACK.
            if (aReason1 == DEATH_REASON.NONE)
            {
                if (AcBattleUtility.HasAttackAttribute(ATK_ATTR.SPECIAL, aAttackParam.attr))
                {
                    // 奥義で死亡した場合
                    aReason1 = DEATH_REASON.SPECIAL_ATTACK;
                }
                else if (AcBattleUtility.HasAttackAttribute(ATK_ATTR.SKILL, aAttackParam.attr))
                {
                    // スキルで死亡した場合
                    aReason1 = DEATH_REASON.SKILL_ATTACK;
                }
                else if (AcBattleUtility.HasAttackAttribute(ATK_ATTR.SUICIDE, aAttackParam.attr))
                {
                    // 指定攻撃で死亡した場合
                    aReason1 = DEATH_REASON.SUICIDE_ATTACK;
                }
                else if (AcBattleUtility.HasAttackAttribute(ATK_ATTR.FALL, aAttackParam.attr))
                {
                    // 陥落
                    aReason1 = DEATH_REASON.FALL_HELL;
                }
                else
                {
                    // 上記のいずれにも該当しない場合は、ノーマル攻撃で死亡
                    aReason1 = DEATH_REASON.NORMAL_ATTACK;
                }
            }

            // リザルト用の情報を保存
            Death(aAttackerId, aReason1);
        }

        // The kill info panel opens only for the local owner, only in live play, and only when the
        // hero has no rebirth buff.
        if (aIsOwner)
        {
            if (!AcBattleController.IsReplayOrSpectate())
            {
                if (!HeroControlLink.Hero.IsRebirthBuff())
                {
                    AcBattleGuiKillPlayerInfoManager.Open(aAttackParam, aIsWeak);
                }
            }
        }

        // リザルト用のスコア情報を付与
        _payDeathScore(aAttackerId, aReason1);
		// The list is cleared after _payDeathScore has read it for assists, so the next life
		// starts with no carried-over attackers. Reversing these two steps would remove every kill
		// assist.
		m_attackerUserIdList.Clear();

        // カットイン表示
        AcBattleGuiCutInDeathManager.Play(this);

        // 集計
        AcBattlePlayerManager.KillPlayer(aAttackerId, m_id, aReason1);

        // The resolved reason goes back to the caller. It is the same value passed to scoring and
        // to the manager's kill tally.
        return aReason1;
    }
    /// <summary>
    /// プレイヤーを倒したときの処理
    /// </summary>
    /// <returns></returns>
    public bool KillPlayer()
    {
        // The level-up goes to the whole group, not just this hero. The personal kill count and
        // streak are updated before kill-triggered heals run.
        if (!this.IsValid())
            return false;

        // LVUP
        AcBattlePlayerManager.AddHeroLevelForGroup(m_groupId, 1);

        m_battlePlayerScore.AddKillCount(1);

        HeroControlLink.SendVoice(76);

        _updateContinuousKill();

        // キル成功時にHPを回復するバフを持っていたら回復させる
        var hero = HeroControlLink.Hero;

        List<AcBattleObjectBuffDebuff> lstBuffDebuff = hero.GetBuffDebuffList();
        
        for (int i = 0; i < lstBuffDebuff.Count; i++)
        {
            AcBattleObjectBuffDebuff bdbuff = lstBuffDebuff[i];
            if (!bdbuff.IsEnable)
                continue;
            
            // Only enabled buffs with effect id 930 take part. Each matching buff heals
            // separately, so two such buffs heal twice.
            int effectId = bdbuff.EffectId;

            // 条件に該当するかを確認する
            if (effectId != 930)
                continue;

            // 自分のMaxHPの割合で回復
            float restore_ratio = bdbuff.Param;

            AttackParam atkparam = default(AttackParam);
            atkparam.attr = battle.ATK_ATTR.HEAL;
            // The heal amount is truncated to an int. For example, MaxHp 1000 with Param 0.25
            // gives a power of 250, and MaxHp 999 with 0.1 gives 99.
            atkparam.power = (int)(hero.MaxHp * restore_ratio);
            atkparam.owner = hero;
            atkparam.sender = hero;

            // The heal is sent as a HEAL attack from the hero to itself through the normal attack
            // path, not written to HP directly.
            AcBattleController.NotifyAttack(HeroControlLink, hero, ref atkparam, null);
        }

        return true;
    }

    /// <summary>
    /// プレイヤー（自分のグループ）のジェネラルやナビを倒したときの処理
    /// </summary>
    /// <returns></returns>
    public bool SuicidePlayer()
    {
        if (!this.IsValid())
            return false;

        // Only groups 1 and 2 have an opposing group, and any other group returns false with no
        // effect.
        if (m_groupId != 1 && m_groupId != 2)
            return false;

        // The other group gets the level-up, so a player in group 1 gives group 2 one level.
        var aAttackerGroupId = m_groupId == 1 ? 2 : 1;

        // 攻撃した人のパラメタを加算
        // LVUP
        AcBattlePlayerManager.AddHeroLevelForGroup(aAttackerGroupId, 1);

        return true;
    }

    /// <summary>
    /// プレイヤーが死亡したときにやられた情報を保存する
    /// </summary>
    /// <returns></returns>
    public bool Death(int aAttackerUserId, DEATH_REASON aReason)
    {
        // Besides adding the death count and record, this resets the kill streak, so the next kill
        // starts counting from 1 again.
        if (!this.IsValid())
            return false;

        m_battlePlayerScore.AddDeathCount(1);
        m_battlePlayerScore.AddDeathInfo(aAttackerUserId, aReason);
        // KILLカウントリセット
        m_continuousKillCount = 0;
        return true;
    }
    /// <summary>
    /// 再戦
    /// </summary>
    /// <returns></returns>
    public bool Rematch()
    {
        // The announcement state is reset first. The remaining steps stop at the first failure,
        // leaving later parts unreset, and the skill gauge reset runs last with its result
        // ignored.
        m_announceState = EAnnounceState.None;
        if (!m_cardDeckLink.Rematch())
            return false;

        if (!m_battleHeroReal.Rematch())
            return false;

        if (!m_battlePlayerScore.Rematch())
            return false;

        m_battlePlayerSkillGauge.Rematch();

        return true;

    }

    /// <summary>
    /// 自分自身のコントローラー判定取得
    /// </summary>
    /// <returns></returns>
    public bool IsOwner()
    {
        return m_userType == EUserType.Owner;
    }
    // ---------------------------------------------------
    // 表示系メソッド
	
	public void SetHeroFaceTextureController(AcHeroFaceTextureController aHeroFaceTextureController)
	{
		m_heroFaceTextureController = aHeroFaceTextureController;
	}
	public void SetGuiSkillRange(AcBattleGuiSkillRange aSkillRange)
	{
		m_guiSkillRange = aSkillRange;
	}

	/// <summary>
	/// グループが敵味方どちらかの設定取得
	/// </summary>
	/// <returns></returns>
	public ETeamSide GetTeamSide()
	{
        // The team side is computed from the group id on the first call and then cached.
        // SetGroupId must therefore run before the first call, or the cached side will not follow
        // a later group change.
        if (m_teamSide == ETeamSide.None)
		{
            m_teamSide = AcBattleUtility.GetTeamSide(m_groupId);
		}

        return m_teamSide;
	}
	/// <summary>
	/// フレンド取得
	/// </summary>
	/// <returns></returns>
	public bool IsFriend()
	{
		return this.GetTeamSide() == ETeamSide.Friend;
	}

	/// <summary>
	/// 制圧カウントを加算
	/// </summary>
	/// <returns></returns>
	public bool CaptureLand()
	{
		if (!this.IsValid())
			return false;

		m_battlePlayerScore.AddCaptureCount(1);
		return true;
	}

	// 奥義ゲージ加算割合設定
	public void SetExternalSkillGuageIncreasingRatio(float value)
	{
		// The value is used once by _update, as a lower bound for that frame's gauge rate, and
		// then zeroed. While CanAddSkillGauge is false, the value stays pending.
		m_externalSkillGuageIncreasingRatio = value;
	}

	public void AddLevel(int aAdd)
	{
        // After the level changes, the hero's max HP is re-synced to TotalLife. This dereferences
        // HeroLink, so it needs a linked controller.
        m_battleHeroReal.AddHeroLevel(aAdd);

        this.HeroLink.SetMaxHp(m_battleHeroReal.TotalLife);
	}

	public void ResetLevel()
	{
		// Unlike AddLevel, this does not re-sync the linked hero's max HP.
		m_battleHeroReal.ResetLevel();
	}
	// カードデッキのLV合算を取得する
	public int GetCardLevelTotal()
	{
		// The total is taken from the deck link, which must already be set.
		return m_cardDeckLink.GetCardLevelTotal();
	}

    public void SetIsEnableSpecial(bool aIsEnable)
    {
        // False blocks gauge gain in CanAddSkillGauge. That in turn stops the area-based gain in
        // _update and any caller that checks it first.
        m_isEnableSpecial = aIsEnable;
    }

    // 解放
    protected override void _onDisposeManaged()
	{
		// ターゲットコントローラーをクリアして、
		// フレンドプレイヤー削除時の検索処理を無効にする
		m_heroControlLink = null;
		// The controller links are dropped before ExitBattle runs below. ExitBattle still reads
		// m_cardDeckLink, so the deck must not be released until after it.
		m_heroLink = null;

		// バトル終了
		this.ExitBattle();

		// エフェクト解放
		m_battlePlayerEffectHolder.Dispose();
		// スキルゲージ解放
		m_battlePlayerSkillGauge.Dispose();
		// クールダウンタイム解放
		m_cd.Dispose();

		// The wrapped hero real is disposed only when this player owns it, but the wrapper itself
		// is disposed either way.
		if (m_isHeroRealOwner)
		{
			m_battleHeroReal.HeroRealLink.Dispose();
		}
		m_battleHeroReal.Dispose();

		// For an owned deck, each non-null card real is disposed before the deck. In both branches
		// the link ends up null.
		if (m_isCardDeckOwner)
		{
			foreach (var aCardReal in m_cardDeckLink.CardRealList)
			{
				if (aCardReal == null)
					continue;

				aCardReal.Dispose();
			}

			m_cardDeckLink.Dispose();
			m_cardDeckLink = null; 
		}
		else
		{
			m_cardDeckLink = null;
		}

		// ネーム管理が存在していたら削除
		if (Singleton<AcBattleGuiPlayerNameManager>.IsValid)
		{
			// Unregistration happens only while the name manager singleton reports valid.
			AcBattleGuiPlayerNameManager.UnregistBattlePlayer(this);
		}

		base._onDisposeManaged();
	}

    // メンバー初期化
	private void _instantiateMember()
	{
		// All the composite parts are created here, so every instance owns its own score, gauge,
		// cooldown, effects and hero wrapper. m_isInvisibleNamaAi and m_isEnableSpecial keep their
		// field initializers of true, and m_Name, m_battleState and the external gauge ratio keep
		// their defaults.
		m_id = 0;
		m_playerInfoLink = null;
		m_userType = EUserType.None;
		m_cardDeckLink = null;
		m_isCardDeckOwner = false;
		m_isHeroRealOwner = false;
		m_battleHeroReal = new AcBattleHeroReal();
		m_groupId = 0;
		m_heroControlLink = null;
		m_heroLink = null;
		m_battlePlayerScore = new AcBattlePlayerScore();
		m_cd = new AcBattleCoolDown();
		m_battlePlayerSkillGauge = new AcBattlePlayerSkillGauge();
		m_battlePlayerEffectHolder = new AcBattlePlayerEffectHolder();

		m_heroFaceTextureController = null;
		m_guiSkillRange = null;

		m_continuousKillCount = 0;
        m_teamSide = ETeamSide.None;
        m_attackerUserIdList = new List<int>();
        m_announceState = EAnnounceState.None;
        m_isRegistFacialEvent = false;
	}

	/// <summary>
	/// The transitions are None to Down or Dead, Down to Dead or back to None, and Dead back to
	/// None. Each return to None happens once the hero moves again.
	/// </summary>
	private enum EAnnounceState
	{
		None,
		Down,
		Dead,
	}

    /// <summary>
    /// The phase only moves forward, from None to Running to Ended, inside _update.
    /// </summary>
    private enum EBattleState
    {
        None,
        Running,
        Ended,
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    /// <param name="aDt"></param>
    private void _update(float aDt)
    {
        // Nothing below runs until a controller is linked and its hero reports ready.
        if (m_heroControlLink == null)
            return;

        if (!HeroLink.IsReady())
            return;

		// フェイシャルイベント登録はここで行う
		// 理由はモデルはコントローラー未登録では
		// データロードが行われないため
		_registFacialEvent();

		// The face switches to battle mode on the first ready frame in which the battle is
		// running.
		if (m_battleState == EBattleState.None)
		{
			if (AcBattleUtility.IsBattleRunning())
			{
				m_heroFaceTextureController.EnableBattle();
                m_battleState = EBattleState.Running;
			}
		}
        else if(m_battleState == EBattleState.Running)
        {
			if (AcBattleUtility.IsBattleEnded())
			{
				BattlePlayerEffectHolder.BattleFxHeroExecSkillAura.EndAura();

				//リザルトの表情に変更
				m_heroFaceTextureController.EnableNormal();

                m_battleState = EBattleState.Ended;
				// The frame the battle ends returns early, before announcements and gauge work.
				// Later frames stop at the Ended check just below.
				return;
			}
        }

		if (m_battleState == EBattleState.Ended)
			return;

		// A voice plays only when the state changes, so a hero that stays down does not repeat the
		// announcement every frame. For example, down then dead plays the down voice and then the
		// dead voice.
		if (m_announceState == EAnnounceState.None)
		{
			if (HeroLink.IsDeading())
			{
				this._announceState(EAnnounceState.Dead);
				m_announceState = EAnnounceState.Dead;
			}
			else if (HeroLink.IsDowning())
			{
				this._announceState(EAnnounceState.Down);
				m_announceState = EAnnounceState.Down;
			}
		}
		else if (m_announceState == EAnnounceState.Down)
		{
			if (HeroLink.IsDeading())
			{
				this._announceState(EAnnounceState.Dead);
				m_announceState = EAnnounceState.Dead;
			}
			else if (HeroLink.IsMoving())
			{
				m_announceState = EAnnounceState.None;
			}
		}
		else if (m_announceState == EAnnounceState.Dead)
		{
			if (HeroLink.IsMoving())
			{
				m_announceState = EAnnounceState.None;
			}
		}

        if (this.CanAddSkillGauge())
        {
            // 自陣地・敵陣地に入っていたら溜まりっぷりを加算する
			float aExternalSkillGuageIncreasingRatio = this.m_externalSkillGuageIncreasingRatio;
            var aBattleObject = HeroLink;
            // Only the first area that allows this group counts, because of the break. Its ratio
            // competes with the pending external ratio through Max.
            var aAreaObjects = AcBattleController.GetEnteredBattleObjectArea(aBattleObject);
            if (!LcUtility.IsNullOrEmpty(aAreaObjects))
            {
                foreach (var aAreaObject in aAreaObjects)
                {
					if (!aAreaObject.CanAddSkillGauge(this.GroupId))
						continue;

                    var aAreaRecord = AcMasterDataAll.GetById("BATTLE_ADD_SKILLGAUGE_RATIO");

                    float aRatio;
                    // A fully expanded area uses param2. Otherwise param1 is scaled by expansion:
                    // param1 0.5 at expansion 0.4 gives 0.2, and a pending external 0.3 would win
                    // the Max.
                    if (aAreaObject.IsMaxAreaSize())
                        aRatio = aAreaRecord.param2;
                    else
                        aRatio = aAreaRecord.param1 * aAreaObject.GetExpansionRatio();

                    aExternalSkillGuageIncreasingRatio = Mathf.Max(aExternalSkillGuageIncreasingRatio, aRatio);
                    break;
                }
            }

            // Gauge is added only for a positive rate, and the pending external ratio is cleared
            // only in that case.
            if (aExternalSkillGuageIncreasingRatio > 0)
            {
                AddSkillGauge(aDt, aExternalSkillGuageIncreasingRatio);
                m_externalSkillGuageIncreasingRatio = 0;
            }
        }

		//ゲージMAXならば輝きエフェクトをつける
		float GaugeRatio = BattlePlayerSkillGauge.GetFillRatio();
		// The aura is set on or off every frame from the fill ratio, so it drops as soon as the
		// gauge falls below full.
		if (GaugeRatio >= 1.0f)
			BattlePlayerEffectHolder.BattleFxHeroExecSkillAura.StartAura();
		else
			BattlePlayerEffectHolder.BattleFxHeroExecSkillAura.EndAura();
    }

    /// <summary>
    /// プレイヤー状態メインテキスト表示
    /// </summary>
    /// <param name="aAnnounceState"></param>
    private void _announceState(EAnnounceState aAnnounceState)
    {
        // A None state plays nothing, and callers pass only Down or Dead.
        if (aAnnounceState == EAnnounceState.None)
            return;

        if (aAnnounceState == EAnnounceState.Dead)
        {
            var aVoice = EAudioVoice.None;
            // In replay or spectating, the dead voice depends on the group color, with group 1 and
            // group 2 each getting their own and other groups getting none. In live play it
            // depends on whether the group matches the local owner's group.
            if (AcBattleController.IsReplayOrSpectate())
            {
                if (m_groupId == 1)
                    aVoice = EAudioVoice.vo_sys_replay_red_kill00;
                else if (m_groupId == 2)
                    aVoice = EAudioVoice.vo_sys_replay_blue_kill00;
            }
            else
            {
                aVoice = m_groupId == AcBattlePlayerManager.GetBattlePlayerOwnerGroupId() ? EAudioVoice.vo_sys_battle_12 : EAudioVoice.vo_sys_battle_9;
            }

            if (aVoice != EAudioVoice.None)
                AcAudioManager.PlaySystemVoice(aVoice.ToString());
        }
        else if (aAnnounceState == EAnnounceState.Down)
        {
            string aVoice;
            // Down voices do not vary by replay mode and depend only on whether this is the
            // owner's group.
            if (m_groupId == AcBattlePlayerManager.GetBattlePlayerOwnerGroupId())
            {
                aVoice = EAudioVoice.vo_sys_battle_friend_down00.ToString();
            }
            else
            {
                aVoice = EAudioVoice.vo_sys_battle_enemy_down00.ToString();
            }
            AcAudioManager.PlaySystemVoice(aVoice);
        }
    }

    /// <summary>
    /// フェイシャルイベントを登録する
	/// モデルがトランスフォーム接続時に必要得る
    /// </summary>
    private void _registFacialEvent()
    {
        // Registration happens once. Until the face controller, hero and hero animation all exist,
        // it returns and tries again on the next frame.
        if (m_isRegistFacialEvent)
            return;

        if (m_heroFaceTextureController == null)
            return;

        if (HeroControlLink.Hero == null)
            return;

        if (HeroControlLink.Hero.HeroAnimation == null)
            return;

        HeroControlLink.Hero.HeroAnimation.SetFacialReciver(m_heroFaceTextureController);
        m_isRegistFacialEvent = true;
    }

    /// <summary>
    /// スコア情報付与
    /// </summary>
    /// <param name="aLastHitUserId"></param>
    /// <returns></returns>
    private void _payDeathScore(int aLastHitUserId, DEATH_REASON reason)
    {
        // With no last hitter id, no assists are granted at all.
        if (aLastHitUserId == 0)
            return;

        var aAttackerPlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(aLastHitUserId);

        // アシストを付与
        if (m_attackerUserIdList.Count > 0)
        {
			// Every recorded attacker except the last hitter gets one kill assist. For example,
			// list [5, 7] with killer 7 gives player 5 one kill assist.
			for (int i = 0; i < m_attackerUserIdList.Count; ++i)
			{
                var attackuserid = m_attackerUserIdList[i];
                if (attackuserid == aLastHitUserId)
					continue;

                var aAttackPlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(attackuserid);
                if (aAttackPlayer == null)
					continue;

                aAttackPlayer.BattlePlayerScore.AddKillAssistCount(1);
			}

            // バフを付けた人にアシストを付与
            if (reason != DEATH_REASON.SUICIDE_ATTACK && aAttackerPlayer != null)
            {
                List<AcBattleObjectBuffDebuff> lstBuffDebuff = aAttackerPlayer.HeroLink.GetBuffDebuffList();

                if (!LcUtility.IsNullOrEmptyList(lstBuffDebuff))
                {
                    for (int i = 0; i < lstBuffDebuff.Count; i++)
                    {
                        AcBattleObjectBuffDebuff bdbuff = lstBuffDebuff[i];
                        if (bdbuff.UserId == 0)
                            continue;

                        if (bdbuff.BuffOrDebuff != EBuffOrDebuff.Buff)
                            continue;

                        // 自分が付けた場合は付与しない
                        if (bdbuff.UserId != aAttackerPlayer.Id)
                        {
                            AcBattlePlayer aBattlerPlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(bdbuff.UserId);
                            aBattlerPlayer.BattlePlayerScore.AddAssistCount(1);
                        }
                    }
                }
            }

            // デバフを付けた人にアシストを付与
            List<AcBattleObjectBuffDebuff> lstBuffDebuff2 = HeroLink.GetBuffDebuffList();
            if (!LcUtility.IsNullOrEmptyList(lstBuffDebuff2))
            {
                for (int i = 0; i < lstBuffDebuff2.Count; i++)
                {
                    AcBattleObjectBuffDebuff bdbuff = lstBuffDebuff2[i];
                    if (bdbuff.UserId == 0)
                        continue;

                    if (bdbuff.UserId == m_id)
                        continue;

                    if (bdbuff.BuffOrDebuff != EBuffOrDebuff.Debuff)
                        continue;

                    // 自分が付けた場合は付与しない
                    if (aAttackerPlayer == null || bdbuff.UserId != aAttackerPlayer.Id)
                    {
                        AcBattlePlayer aBattlerPlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(bdbuff.UserId);
                        aBattlerPlayer.BattlePlayerScore.AddAssistCount(1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// KILLとKILL記録を加算する
    /// </summary>
    private void _updateContinuousKill()
    {
        // Only the local owner counts streaks here, so other players' counters change only through
        // SetContinuousKillCountFromSyncHero or the reset in Death.
        if (!this.IsOwner())
            return;

        // A voice plays when the streak exactly equals one of these counts, using the table index
        // as the suffix. For example, a 5th consecutive kill plays "vo_sys_battle_p02", and
        // streaks past 15 play nothing.
        var aVoiceTable = new int[] { 2,3,5,10,15 };

        m_continuousKillCount++;

        // The score keeps its own maximum, so the record survives the reset in Death.
        m_battlePlayerScore.UpdateContinuousKillMax(m_continuousKillCount);

        for (int i = 0; i < aVoiceTable.Length; i++)
        {
            if (m_continuousKillCount == aVoiceTable[i])
                AcAudioManager.PlaySystemVoice(("vo_sys_battle_p0" + i));
        }
    }
    
	/// <summary>
	/// ヒーローのロールタイプを取得
	/// </summary>
	/// <returns></returns>
	public int GetRoleType()
	{
		if (!this.IsValid())
			return 0;

		// An invalid hero returns 0, and 0 is also the fallback for the skill type getter below.
		return m_battleHeroReal.HeroRecordLink.RoleType;
	}

	/// <summary>
	/// 現在装備スキルタイプ取得
	/// </summary>
	/// <returns></returns>
	public int GetCurrentSkillType_01()
	{
		if (!this.IsValid())
			return 0;

		// Each link in the chain is checked, so a missing equipped card or a missing skill record
		// both give 0.
		if (m_battleHeroReal.EquipCardRealLink == null)
            return 0;

        if (m_battleHeroReal.EquipCardRealLink.MdCardSkillRecordLink == null)
            return 0;

        return m_battleHeroReal.EquipCardRealLink.MdCardSkillRecordLink.skill_type1;
	}

	/// <summary>
	/// スキルゲージの数値門を取得
	/// </summary>
	/// <returns></returns>
	public bool IsSkillGagueMax()
	{
		// A missing gauge reads as not full.
		if (m_battlePlayerSkillGauge == null)
			return false;

		return m_battlePlayerSkillGauge.IsGaugeMax();
	}

	/// <summary>
	/// ターゲットIDを取得する
	/// </summary>
	/// <returns></returns>
	public int GetTargetBattleObjectId()
	{
		// An unlinked controller or a missing target both yield id 0.
		if (m_heroControlLink == null)
			return 0;

		if (m_heroControlLink.TargetObj == null)
			return 0;

		return m_heroControlLink.TargetObj.Id;
	}

	/// <summary>
	/// ターゲットを設定する
	/// </summary>
	/// <param name="aTarget"></param>
	public void SetTargetBattleObject(Vector3 aTargetPos, AcBattleObject aTarget, bool aIsDash)
	{
		// Both the controller and its hero must be linked before a target is passed on.
		if (!this.IsHeroControllerLinked())
			return;

		m_heroControlLink.SetTarget(aTargetPos, aTarget, aIsDash);
	}

	public AcBattleObject GetTargetBattleObject()
	{
		if (m_heroControlLink == null)
			return null;

		if (m_heroControlLink.TargetObj == null)
			return null;

		return m_heroControlLink.TargetObj;
	}

	public bool HasTargetObject()
	{
		if (!this.IsHeroControllerLinked())
			return false;

		return m_heroControlLink.TargetObj != null;
	}

	public AcBattleObject GetSkillTargetBattleObject()
	{
		if (m_heroControlLink == null)
			return null;

		if (m_heroControlLink.SkillTargetObj == null)
			return null;

		return m_heroControlLink.SkillTargetObj;
	}

    /// <summary>
    /// スキルゲージを加算できる状態か
    /// </summary>
    /// <returns></returns>
    public bool CanAddSkillGauge()
    {
        // HeroLink is dereferenced without a check, so this needs a linked controller, which
        // _update guarantees before it calls here.
        if (!m_isEnableSpecial)
            return false;
		
        // 奥義の最中はSP上昇させない
        if (this.HeroLink.IsSpecialAttaking())
            return false;

        return true;
    }

    /// <summary>
    /// スキルゲージを加算する
    /// </summary>
    /// <param name="aDt"></param>
    public void AddSkillGauge(float aDt, float ratio = 1.0f)
    {
        // The gain per call is GAUGE_MAX / TotalSkillPower * dt * ratio * hero ratio, so at both
        // ratios 1 the gauge fills after TotalSkillPower seconds of accumulated dt. For example,
        // TotalSkillPower 20 with dt 0.5 adds one fortieth of GAUGE_MAX.
        bool before = m_battlePlayerSkillGauge.IsGaugeMax();
        
        // ゲージ増加レート
		float aTotalHeroSkillGaugeRatio = this.BattleHeroReal.TotalHeroSkillGaugeRatio;

        m_battlePlayerSkillGauge.AddGauge(AcBattlePlayerSkillGauge.GAUGE_MAX / this.m_battleHeroReal.TotalSkillPower * aDt * ratio * aTotalHeroSkillGaugeRatio);
        bool after = m_battlePlayerSkillGauge.IsGaugeMax();

        // The voice plays only on the frame the gauge goes from not full to full, not on every
        // call while it stays full.
        if (before == false)
        {
            if (after == true)
                HeroControlLink.SendVoice(79);
        }
    }

	/// <summary>
	/// 最後の死亡記録を取得する
	/// </summary>
	/// <returns></returns>
	public AcBattleDeathRecord GetLastDeathRecord()
	{
		return m_battlePlayerScore.GetLastDeathRecord();
	}

	/// <summary>
	/// 最後にKILLしたユーザーのIDを取得する
	/// </summary>
	/// <returns></returns>
	public int GetLastKilledUserId()
	{
		// With no death record, this returns 0.
		var aRecord = this.GetLastDeathRecord();
		if (aRecord == null)
            return 0;

		return aRecord.AttackerUserId;
	}

	/// <summary>
	/// クールダウンタイムが溜まっているか
	/// </summary>
	/// <returns></returns>
	public bool IsCoolDown()
	{
		return m_cd.IsCoolDown();
	}

	/// <summary>
	/// 外部からクールダウンタイムを取得するのに使用
	/// </summary>
	/// <returns></returns>
	public float GetCoolDownTime()
	{
		return m_cd.TimerCd;
	}

	/// <summary>
	/// クールダウンタイム割合を取得する
	/// </summary>
	/// <returns></returns>
	public float GetCoolDownTimeRatio()
	{
		return m_cd.GetCoolDownTimeRatio();
	}

	/// <summary>
	/// 現在装備しているカードの属性を取得する
	/// </summary>
    /// <returns></returns>
	public EAttributeType GetCurrentEquipAttribute()
	{
		return m_battleHeroReal.GetCurrentAttributeType();
	}

	/// <summary>
	/// 現在装備しているカードの属性から赤青緑の色を取得する
	/// </summary>
	/// <returns></returns>
	public Color GetCurrentEquipAttributeColor()
	{
		return AcColorDefine.GetColorAttribute(m_battleHeroReal.GetCurrentAttributeType());
	}

	/// <summary>
	/// 属性パラメータが設定されているか
	/// </summary>
	/// <param name="aAttribute"></param>
	/// <returns></returns>
	public bool HasAttribute(EAttributeType aAttribute)
	{
		return m_cardDeckLink.HasAttribute(aAttribute, true);
	}

	/// <summary>
	/// 属性を持つスロット番号を返す
	/// </summary>
	/// <param name="aAttribute"></param>
	/// <returns></returns>
	public int GetAttributeSlotNo(EAttributeType aAttribute)
	{
		return m_cardDeckLink.GetAttributeSlotNo(aAttribute, true);
	}

	/// <summary>
	/// 顔画像のIDを設定する
	/// </summary>
	/// <param name="aId"></param>
	public void SetHeroFaceId(int aId)
	{
		if (m_heroFaceTextureController == null)
			return;

		// The skin number is fixed at 0 here.
		int aSkinNo = 0;
		m_heroFaceTextureController.SetId(aId, aSkinNo);
	}

	/// <summary>
	/// グループ番号が合致しているか
	/// </summary>
	/// <param name="aGroupId"></param>
	/// <returns></returns>
	public bool IsGroupId(int aGroupId)
	{
		return m_groupId == aGroupId;
	}

	public int GetHeroLevel()
	{
		if (m_battleHeroReal == null)
			return 0;

		return m_battleHeroReal.HeroLevel;
	}

	public int GetKillCount()
	{
		if (m_battlePlayerScore == null)
			return 0;

		return m_battlePlayerScore.KillCount;
	}

	public int GetDeathCount()
	{
		if (m_battlePlayerScore == null)
			return 0;

		return m_battlePlayerScore.DeathCount;
	}

	/// <summary>
	/// AIの有効無効を切り替える
	/// </summary>
	public void SwitchIsEnableBattleAI()
	{
		if (m_heroControlLink == null)
			return;

		m_heroControlLink.SwitchIsBattleHeroAiEnable();
	}

	/// <summary>
	/// AI的行動を取る可能性があるか
	/// </summary>
	/// <returns></returns>
	public bool GetIsEnableBattleAI()
	{
		if (m_heroControlLink == null)
			return false;

		return m_heroControlLink.IsEnableAI();
	}

	/// <summary>
	/// プレイヤー操作行動に移行して良いか設定する
	/// </summary>
	/// <param name="aIsEnable"></param>
	public void SetIsEnableBattleAI(bool aIsEnable)
	{
		if (m_heroControlLink == null)
			return;

		m_heroControlLink.SetIsBattleHeroAiEnable(aIsEnable);
	}

	/// <summary>
	/// 死亡確認
	/// </summary>
	/// <returns></returns>
	public bool IsDead()
	{
		if (!this.IsHeroControllerLinked())
			return false;

		// An unlinked player reads as alive, and a linked hero counts as dead at any HP of 0 or
		// below.
		return this.HeroLink.Hp <= 0;
	}

	/// <summary>
	/// 選択スキルをキャンセルする
	/// </summary>
	public void CancelSkill(int aSlotNo)
	{
		// The cancel goes through the deck card manager, not this player's deck link.
		AcBattleDeckCardManager.CancelCard(aSlotNo);
	}

	/// <summary>
	/// 使用可能なスキルカードのスロット番号をランダムに返す
	/// 該当するカードが無ければ-1を返す
	/// </summary>
	/// <param name="aAreaShapeId"></param>
	/// <param name="aRange"></param>
	/// <param name="aIsOverRange"></param>
	/// <param name="aSkillTypeList"></param>
	/// <returns></returns>
	public int GetUsableCardSlotNoRandom(int aAreaShapeId, float aRange, bool aIsOverRange, params int[] aSkillTypeList)
	{
		// This queries the hero's own deck link, not m_cardDeckLink. Random.Range with ints
		// excludes the upper bound, so each listed slot is equally likely, and -1 comes back for a
		// null or empty list.
		List<int> aSlotNoList = m_battleHeroReal.CardDeckLink.BattleCardDeckSystem.GetEnableSkillCardSlotNo(aAreaShapeId, aRange, aIsOverRange, aSkillTypeList);
		if (LcUtility.IsNullOrEmptyList(aSlotNoList))
			return -1;

		return aSlotNoList[Random.Range(0, aSlotNoList.Count)];
	}

	/// <summary>
	/// 指定したスロット番号から属性を返す
	/// </summary>
	/// <param name="aSlotNo"></param>
	/// <returns></returns>
	public EAttributeType GetCardAttribute(int aSlotNo)
	{
		return this.CardDeckLink.GetCardAttribute(aSlotNo);
	}

	/// <summary>
	/// 指定したスロット番号のカード実体を返す
	/// </summary>
	/// <param name="aSlotNo"></param>
	/// <returns></returns>
	public AcCardReal GetCardReal(int aSlotNo)
	{
		return this.CardDeckLink.GetCardReal(aSlotNo);
	}

	/// <summary>
	/// 何か攻撃しているかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsAnyAttacking()
	{
		if (!this.IsHeroControllerLinked())
			return false;

		return this.HeroLink.IsAnyAttacking();
	}

	/// <summary>
	/// カードのスキルマスターレコードを返す
	/// </summary>
	/// <param name="aSlotNo"></param>
	/// <returns></returns>
	public AcMasterDataCardSkillRecord GetSkillRecord(int aSlotNo)
	{
		return this.CardDeckLink.GetSkillRecord(aSlotNo);
	}

	/// <summary>
	/// 特殊な計算に使われる
	/// </summary>
	/// <param name="aSlotNo"></param>
	/// <returns></returns>
	public AcSkillParamGrowth GetSkillParamGrowth(int aSlotNo)
	{
		return this.CardDeckLink.GetSkillParamGrowth(aSlotNo);
	}

    /// <summary>
    /// ジェネラルのパラメータ計算時に使われる
    /// </summary>
    /// <returns></returns>
    public AcSkillParamGrowth GetSpecialSkillParamGrowth()
    {
        return this.BattleHeroReal.HeroSpecialParamGrowth;
    }

	/// <summary>
	/// カードスキルのクールダウンをスキップするか設定する
	/// </summary>
	/// <param name="aIsSkip"></param>
	public void SetIsSkipCardSkillCoolDown(bool aIsSkip)
	{
		m_cardDeckLink.SetIsSkipCardSkillCoolDown(aIsSkip);
	}

	public void SetContinuousKillCountFromSyncHero(int value)
	{
		// This overwrites the streak directly and skips both the voices and the score's streak
		// maximum.
		m_continuousKillCount = value;
	}
}
