/*
 * Holds the battle state of one participant: identity, HP, status bits, collision size and a list
 * of timed buff/debuff entries. HP changes go through AddDamage, AddHp and SubHp, which clamp to
 * the range 0 to MaxHp and call the virtual onDead and onDamage hooks. Entries enter through
 * AddBuffDebuff, are aged, enabled and expired by UpdateBuffDebuff, and leave either one by one
 * with an OnBuffDebuffRemoved event or as a batch with one OnBuffDebuffDestroyed event. A bitmask
 * of certain effect categories is cleared and rebuilt on each full pass over the list, and the
 * Is*Buff and Is*Debuff queries read that mask, so they reflect the latest pass or add. Voice
 * requests raised while adding entries are played later in onUpdate.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using RootMotion.FinalIK;

/*!
 * @brief  バトル立ち位置(ヒーローとか敵とかギミックとか、攻撃とぶつかり処理して対応を検索するので、それようのリストにも入れられるやつ)
 */
public class AcBattleObject : AcGameBehaviour
{
    /// <summary>
    /// BuffDebuffのエフェクト検出用のフラグ
    /// </summary>
    [System.FlagsAttribute]
    enum BuffDebuffFlag
    {
        /// <summary>
        /// Bits for the categories that AffectTypeToBuffDebuffFlag maps to; several can be set at
        /// once in m_BuffDebuffFlag, and any affect type that is not mapped contributes NONE.
        /// </summary>
        NONE       = 0x0,   ///< 無効
        GUARD      = 0x10,  ///< 防御スキル
        FREEZETIME = 0x20,  ///< 時間停止スキル
        REBIRTH    = 0x40,  ///< 死亡時チャージ増加
        SILENT     = 0x10_0000,  ///< 沈黙
        STAN       = 0x20_0000,  ///< スタン
        FLASH      = 0x40_0000,  ///< 目くらまし
        FREEZE     = 0x80_0000,  ///< 凍結
        BERSERK    = 0x100_0000, ///< 暴走
        SKILL_LOCK = 0x200_0000,  ///< スキルロック
    }
    /// <summary>
    /// Cache of the categories held by the entries in m_buffDebuffList; cleared and rebuilt on each
    /// full pass in UpdateBuffDebuff, RemoveBuffDebuff and DestroyBuffDebuff, and only ORed into by
    /// AddBuffDebuff.
    /// </summary>
    BuffDebuffFlag m_BuffDebuffFlag;

    [UnityEngine.SerializeField]
    protected int m_Id;				///< ユニークID
    [UnityEngine.SerializeField]
    protected int m_GroupId;        ///< グループID(味方とか敵とか)
    protected int m_Index;			///< インデックス

    protected battle.TARGET_TYPE m_Type;	///< 対象タイプ

    protected float m_height;	///< 高さ
    protected float m_radius;	///< 半径

    protected float m_dischargeRadius;	///< アクション半径(ex.格闘のリーチ)

    /// <summary>
    /// Request flags set by PlayBuffDebuffVoice and cleared by onUpdate, so several entries
    /// starting in the same frame produce a single buff voice and a single debuff voice.
    /// </summary>
    protected bool m_bPlayBuffVoice;	///< バフによる音声再生リクエストフラグ
    protected bool m_bPlayDebuffVoice;	///< デバフによる音声再生リクエストフラグ

    /// <summary>
    /// Counter behind BuffDebufIndex; reset to 0 in onAwake and advanced by GetBuffDebuffIndex.
    /// </summary>
    protected int m_buffdebuffCount;	///< バフデバフカウント
    /// <summary>
    /// Width of each object's index range: ConvBuffDebuffIndex gives Index * 10000 + count, so the
    /// ranges of neighbouring objects stay apart only while the count stays below 10000.
    /// </summary>
    const int BUFF_DEBUF_INDEX_OFFSET = 10000;
    protected battle.STATUS m_Status;			///< 状況フラグ

    protected UnityEngine.Transform m_transform;	///< トランスフォーム

    /// <summary>
    /// Stays null until EnableDamageList runs; while it is null, SendAttack records nothing and
    /// GetDamageList returns null.
    /// </summary>
    protected List<AttackParam> m_receiveAttackList;	///< 相手から攻撃が来ていた時のリスト

    /// <summary>
    /// 体力パラメータ
    /// </summary>
    protected AcPairIntString m_Hp = new AcPairIntString(0);

    /// <summary>
    /// スキルによる最大体力差分パラメータ
    /// </summary>
    protected AcPairIntString m_MaxHp = new AcPairIntString(0);

    /// <summary>
    /// 押し反映率
    /// </summary>
    protected float m_receivePushRate = 1.0f;

    /// <summary>
    /// 引き反映率
    /// </summary>
    protected float m_receivePullRate = 1.0f; 

    /// <summary>
    /// バフデバフリスト
    /// </summary>
    protected List<AcBattleObjectBuffDebuff> m_buffDebuffList = new List<AcBattleObjectBuffDebuff>(32);
    /// <summary>
    /// Scratch list reused by every DestroyBuffDebuff call and handed to OnBuffDebuffDestroyed
    /// subscribers; it is cleared at the start of the next call, so a subscriber that keeps it must
    /// copy it.
    /// </summary>
    List<AcBattleObjectBuffDebuff> m_DestroyBuffDebuffWork = new List<AcBattleObjectBuffDebuff>(16);
    /// <summary>
    /// スプリングマネージャーリスト
    /// </summary>
    protected SpringManager[] springManagers { get; set; }
    /// <summary>
    /// Springs and look-at IK are switched back on at the start of each UpdateBuffDebuff and
    /// switched off again in that same pass while a freeze entry applies to a living object.
    /// </summary>
    protected LookAtIK lookAtIk { get; set; }

    /// <summary>
    /// 発生している行動中の行動アクション
    /// 1体で複数発生している可能性もある
    /// </summary>
    List<AcHeroActionWork> m_heroActionWorks = new List<AcHeroActionWork>();

    /// <summary>
    /// 生成数（UI上でブラーを表示する時等に利用）
    /// </summary>
    AcPairIntString m_GenerateCount = new AcPairIntString(1);
    public int GenerateCount
    {
        get { return m_GenerateCount.Value; }
        set { this.m_GenerateCount.Value = value; }
    }

    UniRx.Subject<AcBattleObjectBuffDebuff> onBuffDebuffAddedSubject = new UniRx.Subject<AcBattleObjectBuffDebuff>();
    UniRx.Subject<AcBattleObjectBuffDebuff> onBuffDebuffEnabledSubject = new UniRx.Subject<AcBattleObjectBuffDebuff>();
    UniRx.Subject<AcBattleObjectBuffDebuff> onBuffDebuffRemovedSubject = new UniRx.Subject<AcBattleObjectBuffDebuff>();
    /// <summary>
    /// Unlike the other three subjects, this one emits a whole batch at once, and only when
    /// DestroyBuffDebuff removed at least one entry.
    /// </summary>
    UniRx.Subject<List<AcBattleObjectBuffDebuff>> onBuffDebuffDestroyedSubject = new UniRx.Subject<List<AcBattleObjectBuffDebuff>>();
    /// <summary>
    /// Set at the end of each UpdateBuffDebuff from the cached FREEZE bit; a UniRx ReactiveProperty
    /// notifies only when its value changes, so OnFreezeStatusChanged fires on transitions.
    /// </summary>
    private UniRx.ReactiveProperty<bool> isFreezeReactiveProperty = new UniRx.ReactiveProperty<bool>();
    public battle.TARGET_TYPE Type { get { return this.m_Type; } }
    public int Id { get { return this.m_Id; } }
    public int GroupId { get { return this.m_GroupId; } }
    public int Index { get { return this.m_Index; } }
    public UnityEngine.Transform trans { get { return this.m_transform; } }
    public virtual EAttributeType AttributeType { get { return EAttributeType.None; } }
    public virtual float Height { get { return this.m_height; } }
    public virtual float Radius { get { return this.m_radius; } }
    public virtual float DischargeRadius { get { return this.m_dischargeRadius; } }
    public virtual float HitEffectPosDistRate { get { return 1.0f; } }
    public virtual float WarpDischargeRadiusRate { get { return 1.0f; } }
    public List<AcHeroActionWork> HeroActionWorks { get { return this.m_heroActionWorks; } }
    public float ReceivePushRate { get { return this.m_receivePushRate; } set { this.m_receivePushRate = value; } }
    public float ReceivePullRate { get { return this.m_receivePullRate; } set { this.m_receivePullRate = value; } }

    /// <summary>
    /// Fires once for each entry appended by AddBuffDebuff, after the entry is in the list and
    /// after any voice request.
    /// </summary>
    public UniRx.IObservable<AcBattleObjectBuffDebuff> OnBuffDebuffAdded
    {
        get { return this.onBuffDebuffAddedSubject; }
    }

    /// <summary>
    /// Fires only when IsEnable changes from false to true, either in UpdateBuffDebuff for LateTime
    /// entries or in SetBuffDebuffEnabled.
    /// </summary>
    public UniRx.IObservable<AcBattleObjectBuffDebuff> OnBuffDebuffEnabled
    {
        get { return this.onBuffDebuffEnabledSubject; }
    }

    /// <summary>
    /// Fires once for each entry taken out by RemoveBuffDebuff or expired in UpdateBuffDebuff,
    /// while the backward loop is still editing the list; DestroyBuffDebuff does not use it.
    /// </summary>
    public UniRx.IObservable<AcBattleObjectBuffDebuff> OnBuffDebuffRemoved
    {
        get { return this.onBuffDebuffRemovedSubject; }
    }

    public UniRx.IObservable<List<AcBattleObjectBuffDebuff>> OnBuffDebuffDestroyed
    {
        get { return this.onBuffDebuffDestroyedSubject; }
    }

    public UniRx.IObservable<bool> OnFreezeStatusChanged
    {
        get { return this.isFreezeReactiveProperty; }
    }

    /// <summary>
    /// m_Index also sets the base of this object's buff/debuff index range.
    /// </summary>
    protected void SetObjectInfo(battle.TARGET_TYPE aType, int aId, int aGroupId, int aIndex)
    {
        this.m_Type = aType;
        this.m_Id = aId;
        this.m_GroupId = aGroupId;
        this.m_Index = aIndex;
    }

    /**
     * 体力ゲージ情報初期化
     */
    protected void SetObjectGaugeParam(int aMaxHp)
    {
        // Current HP starts full, because both parameters receive the same value.
        this.m_MaxHp.Set(aMaxHp);
        this.m_Hp.Set(aMaxHp);
    }

    /**
     * バフデバフIndex取得
     */
    public int BuffDebufCount { get { return this.m_buffdebuffCount; } }
    public int BuffDebufIndex { get { return this.ConvBuffDebuffIndex(this.m_buffdebuffCount); } }
    /// <summary>
    /// Worked case: Index 3 and count 7 give 3 * 10000 + 7 = 30007.
    /// </summary>
    public int ConvBuffDebuffIndex(int aCount)
    {
        int a = this.Index * BUFF_DEBUF_INDEX_OFFSET;
        return a + aCount;
    }
    /// <summary>
    /// バフデバフIndex取得
    /// </summary>
    public int GetBuffDebuffIndex()
    {
        // Returns the value from before the increment, so consecutive calls on an object with
        // Index 3 starting at count 0 yield 30000, 30001, 30002.
        int work = this.BuffDebufIndex;
        this.IncBuffDebuffIndex();
        return work;
    }
    /// <summary>
    /// バフデバフIndex加算
    /// </summary>
    public void IncBuffDebuffIndex()
    {
        this.m_buffdebuffCount++;
    }
    /// <summary>
    /// バフデバフリセット
    /// </summary>
    public void SetBuffDebuffCount(int aCount)
    {
        // Setting a lower count makes later indices repeat ones already handed out.
        this.m_buffdebuffCount = aCount;
    }

    /*!
     * 生存しているかを設定する
     */
    public void SetAlive(bool aIsAlive = true)
    {
        // Clearing goes through SetDead so that the onDead hook runs; setting ALIVE has no hook.
        if (aIsAlive)
        {
            this.m_Status |= battle.STATUS.ALIVE;
        }
        else
        {
            this.SetDead();
        }
    }

    /*!
     * 死んだものとして状態設定
     */
    public void SetDead()
    {
        this.m_Status &= ~battle.STATUS.ALIVE;
        // onDead runs on every call, even when ALIVE was already clear.
        this.onDead();
    }

    /*!
     * 不可侵状態かを取得
     */
    public bool IsHide()
    {
        return ((this.m_Status & battle.STATUS.HIDE) != 0);
    }

    /*!
     * 不可侵状態かを設定
     */
    public void SetHide(bool aIsHide = true)
    {
        if (aIsHide)
        {
            this.m_Status |= battle.STATUS.HIDE;
        }
        else
        {
            this.ResetHide();
        }
    }

    /*!
     * 不可侵解除
     */
    public void ResetHide()
    {
        this.m_Status &= ~battle.STATUS.HIDE;
    }

    /*!
     * 無敵状態かを取得
     */
    public bool IsMuteki()
    {
        // HIDE on its own also counts as invincible, and so does any entry with EffectId 10190,
        // whatever the MUTEKI bit says.
        return ((m_Status & (battle.STATUS.HIDE | battle.STATUS.MUTEKI)) != 0) || HasBuffDebuffByEffectId(10190);
    }

    /*!
     * 無敵状態かを設定
     */
    public void SetMuteki(bool aIsMuteki = true)
    {
        if (aIsMuteki)
        {
            this.m_Status |= battle.STATUS.MUTEKI;
        }
        else
        {
            this.ResetMuteki();
        }
    }

    /*!
     * 無敵解除
     */
    public void ResetMuteki()
    {
        this.m_Status &= ~battle.STATUS.MUTEKI;
    }

    /*!
     * デッドリザーブ状態かを取得
     */
    public bool IsDeadReserve()
    {
        return ((this.m_Status & battle.STATUS.DEADRESERVE) != 0);
    }

    /*!
     * デッドリザーブかを設定
     */
    public void SetDeadReserve(bool aReserve = true)
    {
        if (aReserve)
        {
            this.m_Status |= battle.STATUS.DEADRESERVE;
        }
        else
        {
            this.ResetDeadReserve();
        }
    }

    /*!
     * デッドリザーブ解除
     */
    public void ResetDeadReserve()
    {
        this.m_Status &= ~battle.STATUS.DEADRESERVE;
    }

    /*!
     * 最大体力を加算込みで返します
     */
    public int MaxHp
    {
        get { return this.m_MaxHp.TrueValue(); }
    }

    /*!
     * 体力を加算込みで返します
     */
    public int Hp
    {
        get { return this.m_Hp.TrueValue(); }
    }

    /*!
     * ダメージ
     */
    public int AddDamage(int aAdd)
    {
        int add = 0;
        // At 0 HP nothing is subtracted and 0 is returned, but onDamage still receives the full
        // amount.
        if (this.Hp > 0)
        {
            // SetDead runs before SubHp, so onDead still sees the HP from before the hit. Example:
            // Hp 30 and aAdd 50 mark the object dead, subtract 30, call onDamage(50) and return
            // 30.
            if (aAdd >= this.Hp)
            {
                this.SetDead();
            }
            add = this.SubHp(aAdd);
        }
        this.onDamage(aAdd);
        return add;
    }

    /*!
     * ダメージを元に戻します
     */
    public void ResetDamage()
    {
        // HP is refilled to MaxHp and ALIVE is set again; the HIDE, MUTEKI and DEADRESERVE bits
        // stay as they are.
        this.ResetHp();
        this.SetAlive();
    }

    /// <summary>
    /// 体力回復
    /// </summary>
    /// <param name="aAdd"></param>
    /// <returns></returns>
    public int AddHp(int aAdd)
    {
        // Clamps so HP never rises above MaxHp. Example: Hp 80, MaxHp 100 and aAdd 50 add 20 and
        // return 20, while aAdd 10 adds 10.
        var add = ((this.Hp + aAdd) <= this.MaxHp) ? (aAdd) : (this.MaxHp - this.Hp);
        this.m_Hp.Add(add);
        return add;
    }

    /// <summary>
    /// 体力譲渡
    /// </summary>
    /// <param name="aSub"></param>
    /// <returns></returns>
    public int SubHp(int aSub)
    {
        // Clamps so HP never drops below 0 and returns the positive amount actually taken.
        // Example: Hp 30 and aSub 50 give add = -30, and the method returns 30.
        var add = (this.Hp >= aSub) ? (-aSub) : (-this.Hp);
        this.m_Hp.Add(add);
        return -add;
    }

    /// <summary>
    /// Writes HP directly, without clamping to MaxHp and without touching the ALIVE bit.
    /// </summary>
    public void SetHp(int aSet)
    {
        this.m_Hp.Set(aSet);
    }

    /// <summary>
    /// 体力リセット
    /// </summary>
    public void ResetHp()
    {
        this.m_Hp.Set(this.MaxHp);
    }

    /// <summary>
    /// 体力割合取得
    /// </summary>
    /// <returns></returns>
    public float GetRatioHp()
    {
        var max = this.MaxHp;

        // Avoids a division by zero before the gauge data has been set.
        if (max == 0)
        {
            return 0.0f;
        }

        return ((float)this.Hp / (float)max);
    }

    /*!
     * ダメージ時に、ダメージ量をリストに確保できるようにする
     */
    public void EnableDamageList()
    {
        // Each call replaces the list, which discards the attacks gathered so far.
        this.m_receiveAttackList = new List<AttackParam>();
    }

    /*!
     * 攻撃を相手に送ります。
     */
    public void SendAttack(ref AttackParam aAttack)
    {
        if (this.m_receiveAttackList != null)
        {
            this.m_receiveAttackList.Add(aAttack);
        }
    }

    /*!
     * 相手から攻撃をもらった時のリストを取得
     */
    public List<AttackParam> GetDamageList()
    {
        return this.m_receiveAttackList;
    }

    /*!
     * 高さ判定
     */
    public bool CheckHeight(float aDistY)
    {
        // Accepts offsets from -Height up to 1.5 * Height. Example: Height 2 accepts aDistY from
        // -2 to 3.
        return ((-Height <= aDistY) && (aDistY <= (Height * 1.5f)));
    }

    /**
     * バフデバフ追加
     */
    public virtual void AddBuffDebuff(AcBattleObjectBuffDebuff aBuffDebuff)
    {
        // Returns false only when the entry's category is already in the cache, and that result
        // decides between a voice and a popup; the check runs before duplicates are removed.
        var playVoice = UpdateBuffDebuffFlag(aBuffDebuff);
        // May delete older entries and set IsPlayVoice on the new one, which makes
        // PlayBuffDebuffVoice return early.
        _removeDuplicateBuffDebuff(aBuffDebuff);

        m_buffDebuffList.Add(aBuffDebuff);
        if (playVoice)
        {
            PlayBuffDebuffVoice(aBuffDebuff);
        }
        else
        {
            // When the category was already cached, no voice is requested and IsEmitPopup is set
            // instead.
            aBuffDebuff.IsEmitPopup = true;
        }
        onBuffDebuffAddedSubject.OnNext(aBuffDebuff);
    }
    
    public void PlayBuffDebuffVoice(AcBattleObjectBuffDebuff aBuffDebuff)
    {
        // Each entry requests a voice at most once, and entries that are not enabled are skipped.
        if (aBuffDebuff.IsPlayVoice || !aBuffDebuff.IsEnable)
        {
            return;
        }

        // Only sets a request flag, and onUpdate plays the voice; a type that is classed as
        // neither buff nor debuff sets no flag but is still marked as voiced.
        switch (AcBattleUtility.GetBuffOrDebuff(aBuffDebuff.AffectType))
        {
            case EBuffOrDebuff.Buff: m_bPlayBuffVoice = true; break;
            case EBuffOrDebuff.Debuff: m_bPlayDebuffVoice = true; break;
        }
        aBuffDebuff.IsPlayVoice = true;
    }

    /// <summary>
    /// バフデバフをクリア
    /// </summary>
    public virtual bool ClearBuffDebuff()
    {
        // Removes every entry except affect types 10050, 10051 and 10052, where 10050 is the
        // time-stop type in AffectTypeToBuffDebuffFlag; each removal raises OnBuffDebuffRemoved.
        return RemoveBuffDebuff(work => {
            return (
                work.AffectType != 10050
                && work.AffectType != 10052
                && work.AffectType != 10051
            );
        });
    }

    public virtual bool ClearPersonalBuffDebuff()
    {
        // Removes only Personal-area entries, and keeps the same three affect types as
        // ClearBuffDebuff as well as every entry whose skill ID appears in the list below.
        return RemoveBuffDebuff(work => {
            if (work.AffectType == 10050
                || work.AffectType == 10052
                || work.AffectType == 10051) {
                return false;
            } else if (work.BuffArea == EBuffDebuffArea.Personal) {
                var paramLink = work.ParamLink;
                var skillId = paramLink.SkillParamLink.id;
                switch (skillId) {
                    case 5120:
                    case 6040:
                    case 6060:
                    case 6070:
                    case 6090:
                    case 6100:
                    case 6110:
                    case 6120:
                    case 6130:
                    case 6150:
                    case 6160:
                    case 6170:
                    case 6180:
                    case 6200:
                    case 6240:
                    case 6250:
                    case 6270:
                    case 6280:
                        return false;
                    default:
                        return true;
                }
            }
            return false;
        });
    }

    /// <summary>
    /// バフデバフを削除
    /// </summary>
    public virtual bool RemoveBuffDebuff(AcBattleObjectBuffDebuff targetWork)
    {
        // Matches by reference, so an equal but separate instance is not removed.
        return RemoveBuffDebuff(work => work == targetWork);
    }

    /// <summary>
    /// バフデバフを削除（EffectIDで）
    /// </summary>
    public virtual bool RemoveBuffDebuff(int aAffectType)
    {
        // Compares AffectType, not EffectId.
        return RemoveBuffDebuff(work => (work.AffectType == aAffectType));
    }

    /// <summary>
    /// バフデバフを削除（SkillIdで）
    /// </summary>
    public virtual bool RemoveBuffDebuffBySkillId(int aSkillId)
    {
        return RemoveBuffDebuff(work => (work.ParamLink.SkillParamLink.id == aSkillId));
    }

    public virtual bool RemoveBuffDebuff(int skillId, int effectId, int userId)
    {
        // Removes an entry only when skill, effect and user all match; _removeDuplicateBuffDebuff
        // uses this to replace an entry that is applied again.
        return RemoveBuffDebuff(work => work.ParamLink.SkillParamLink.id == skillId && work.EffectId == effectId && work.UserId == userId);
    }

    /// <summary>
    /// デバフ削除
    /// </summary>
    public virtual bool RemoveDebuffByEffectId(int affectType)
    {
        // Limits the match to debuffs, so buffs with the same affect type stay.
        return RemoveBuffDebuff(work => (
            work.BuffOrDebuff == EBuffOrDebuff.Debuff &&
            work.AffectType == affectType
        ));
    }

    /// <summary>
    /// デバフ削除
    /// </summary>
    public virtual bool RemoveDebuffByFilterId(int skillFilterTypeId)
    {
        return RemoveBuffDebuff(work => (
            work.BuffOrDebuff == EBuffOrDebuff.Debuff &&
            work.ParamLink.SkillParamLink.IsMatchSkillFilterType(skillFilterTypeId)
        ));
    }

    public virtual bool RemoveDebuffBySkillId(int skillId)
    {
        return RemoveBuffDebuff(work => (
            work.BuffOrDebuff == EBuffOrDebuff.Debuff &&
            work.ParamLink.SkillParamLink.id == skillId
        ));
    }

    /// <summary>
    /// バフデバフを削除
    /// </summary>
    /// <param name="predicate"> 削除する場合はtrue,しない場合はfalse を返す条件 </param>
    /// <returns>削除対象が存在した場合は　true</returns>
    public virtual bool RemoveBuffDebuff(System.Predicate<AcBattleObjectBuffDebuff> predicate)
    {
        // The cache is rebuilt from the entries that survive this pass, so removing the last guard
        // entry, for example, clears GUARD.
        m_BuffDebuffFlag = BuffDebuffFlag.NONE;

        bool removeFlg = false;
        // Walks backward so that RemoveAt does not shift entries that are still to be visited.
        for (int i = m_buffDebuffList.Count - 1; i >= 0; i--)
        {
            var work = m_buffDebuffList[i];

            if (predicate(work))
            {
                // バフデバフリストから削除
                m_buffDebuffList.RemoveAt(i);
                onBuffDebuffRemovedSubject.OnNext(work);
                removeFlg = true;
                continue;
            }

            // テスト有り
            UpdateBuffDebuffFlag(work);
        }
        // True when at least one entry matched.
        return removeFlg;
    }

    /// <summary>
    /// バフを破壊(EffectIDのみ)
    /// </summary>
    /// <returns>削除対象が存在した場合は　true</returns>
    public virtual bool DestroyBuffByEffectId(int affectType)
    {
        return DestroyBuffDebuff(work => (
            work.BuffOrDebuff == EBuffOrDebuff.Buff &&
            work.AffectType == affectType)
        );
    }

    /// <summary>
    /// バフを破壊(SkillFilterIDのみ)(かなり広域なDestroy)
    /// </summary>
    /// <returns>削除対象が存在した場合は　true</returns>
    public virtual bool DestroyBuffByFilterId(int skillFilterTypeId)
    {
        return DestroyBuffDebuff(work => (
            work.BuffOrDebuff == EBuffOrDebuff.Buff &&
            work.ParamLink.SkillParamLink.IsMatchSkillFilterType(skillFilterTypeId))
        );
    }

    /// <summary>
    /// バフを破壊(SkillIDのみ)
    /// </summary>
    /// <returns>削除対象が存在した場合は　true</returns>
    public virtual bool DestroyBuffBySkillId(int skillId)
    {
        return DestroyBuffDebuff(work => (
            work.BuffOrDebuff == EBuffOrDebuff.Buff &&
            work.ParamLink.SkillParamLink.id == skillId)
        );
    }

    /// <summary>
    /// バフデバフを破壊(EffectIDのみ)
    /// </summary>
    /// <returns>削除対象が存在した場合は　true</returns>
    public virtual bool DestroyBuffDebuffByEffectId(int affectType)
    {
        // Matches buffs and debuffs alike, unlike DestroyBuffByEffectId.
        return DestroyBuffDebuff(work => (
            work.AffectType == affectType)
        );
    }

    /// <summary>
    /// バフデバフを破壊(SkillFilterIDのみ)(かなり広域なDestroy)
    /// </summary>
    /// <returns>削除対象が存在した場合は　true</returns>
    public virtual bool DestroyBuffDebuffByFilterId(int skillFilterTypeId)
    {
        return DestroyBuffDebuff(work => (
            work.ParamLink.SkillParamLink.IsMatchSkillFilterType(skillFilterTypeId))
        );
    }

    /// <summary>
    /// バフデバフを破壊(SkillIDのみ)
    /// </summary>
    /// <returns>削除対象が存在した場合は　true</returns>
    public virtual bool DestroyBuffDebuffBySkillId(int skillId)
    {
        return DestroyBuffDebuff(work => (
            work.ParamLink.SkillParamLink.id == skillId)
        );
    }

    /// <summary>
    /// バフデバフを破壊
    /// </summary>
    /// <param name="predicate"> 破壊する場合はtrue,しない場合はfalse を返す条件 </param>
    /// <returns>削除対象が存在した場合は　true</returns>
    public virtual bool DestroyBuffDebuff(System.Predicate<AcBattleObjectBuffDebuff> predicate)
    {
        // Uses the same backward walk and cache rebuild as RemoveBuffDebuff, but the matches are
        // gathered and announced together instead of raising one OnBuffDebuffRemoved each.
        this.m_BuffDebuffFlag = BuffDebuffFlag.NONE;

        m_DestroyBuffDebuffWork.Clear();
        for (int i = this.m_buffDebuffList.Count - 1; i >= 0; i--)
        {
            var work = this.m_buffDebuffList[i];

            if (predicate(work))
            {
                // バフデバフリストから削除
                m_DestroyBuffDebuffWork.Add(work);
                this.m_buffDebuffList.RemoveAt(i);
                continue;
            }

            // テスト有り
            this.UpdateBuffDebuffFlag(work);
        }

        // The batch comes in reverse list order because of the backward walk.
        var destroyed = m_DestroyBuffDebuffWork.Any();
        if(destroyed)
        {
            this.onBuffDebuffDestroyedSubject.OnNext(m_DestroyBuffDebuffWork);
        }

        return destroyed;
    }

    /// <summary>
    /// 指定したバフ/デバフがかかっているかどうか
    /// </summary>
    public bool HasBuffDebuffById(int aId)
    {
        int cnt = this.m_buffDebuffList.Count;
        for (int i = cnt - 1; i >= 0; i--)
        {
            var work = this.m_buffDebuffList[i];

            // Compares Id, which is a different field from the EffectId and AffectType used by the
            // other lookups.
            if (work.Id == aId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 指定したバフ/デバフがかかっているかどうか
    /// </summary>
    public bool HasBuffDebuffBySkillId(int skillId)
    {
        int cnt = this.m_buffDebuffList.Count;
        for (int i = cnt - 1; i >= 0; i--)
        {
            var work = this.m_buffDebuffList[i];

            if (work.ParamLink.SkillParamLink.id == skillId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// バフ/デバフうち、指定したEffectIdのものがかかっているかどうか
    /// </summary>
    public bool HasBuffDebuffByEffectId(int effectId)
    {
        int cnt = this.m_buffDebuffList.Count;
        for (var i = cnt - 1; i >= 0; i--)
        {
            var work = this.m_buffDebuffList[i];

            if (work.EffectId == effectId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// EffectIDからワークを取得する
    /// </summary>
    public AcBattleObjectBuffDebuff GetBuffDebuffByEffectId(int effectId)
    {
        int cnt = this.m_buffDebuffList.Count;
        // Searching from the end returns the most recently appended match when several share the
        // EffectId, and null when none does.
        for (var i = cnt - 1; i >= 0; i--)
        {
            var work = this.m_buffDebuffList[i];

            if (work.EffectId == effectId)
            {
                return work;
            }
        }
        return null;
    }

    /// <summary>
    /// ワークリストの取得
    /// </summary>
    public virtual List<AcBattleObjectBuffDebuff> GetBuffDebuffList()
    {
        // Returns the live list, so changes made by a caller bypass the events and the flag cache.
        return this.m_buffDebuffList;
    }

    /*!
     * 回復量補正値
     */
    public float GetModifiledHealAmount(float healAmount)
    {
        // Every entry with EffectId 510 or 520 and a Param4 of exactly 60 multiplies the amount by
        // its Param2, so such entries stack. Example: 100 with Param2 values 1.2 and 0.5 gives 60.
        for (int i = 0; i < m_buffDebuffList.Count; i++)
        {
            var work = m_buffDebuffList[i];
            if(false == 
            
                (work.EffectId == 510
                || work.EffectId == 520)
            
            )
            {
                continue;
            }
            if (work.Param4 == 60.0f)
            {
                healAmount = healAmount * work.Param2;
            }
        }
        return healAmount;
    }

    /// <summary>
    /// バフデバフ処理の更新
    /// </summary>
    protected void UpdateBuffDebuff()
    {
        // Each call ages every entry by one frame's delta, expires or enables it according to its
        // TimerType, applies the freeze pose and rebuilds the flag cache from the entries that
        // survive.
        float deltaTime = AcGameTimer.Game.deltaTime;

        int cnt = this.m_buffDebuffList.Count;

        // Springs and IK are switched back on first; a freeze entry later in this pass switches
        // them off again, so they stay off only while such an entry remains.
        if (this.springManagers != null )
        {
            for (int i = 0; i < this.springManagers.Length; i++)
            {
                var spring = this.springManagers[i];
                if (!spring.enabled)
                {
                    spring.enabled = true;
                }
            }
        }

        if (lookAtIk != null && !lookAtIk.enabled)
        {
            lookAtIk.enabled = true;
        }

        // Cleared here and rebuilt by UpdateBuffDebuffFlag for each surviving entry in the loop
        // below.
        this.m_BuffDebuffFlag = BuffDebuffFlag.NONE;

        for (int i = cnt - 1; i >= 0; i--)
        {
            var work = this.m_buffDebuffList[i];

            // 持続変化系は必ず最初に呼び出す。こうしないと値がない状態で
            // 戻しを行うことになる。
            // OnUpdateの直前に PreLastTime = LastTime;
            // LastTime = aDeltaTime + LastTime;
            // とするのは決まっているので。
            work.PreLastTime = work.LastTime;
            // PrecheckIsFreezeTime scans the list itself because the cache is only partly rebuilt
            // at this point. Skill 5200 entries advance by deltaTime * localTimeScale while a
            // time-stop entry is present, and all other entries use plain deltaTime.
            if (work.ParamLink.SkillParamLink.id == 5200 && PrecheckIsFreezeTime())
            {
                work.LastTime += deltaTime * localTimeScale;
            }
            else
            {
                work.LastTime += deltaTime;
            }

            if (work.TimerType == EBuffDebuffTimerType.Time)
            {
                // A negative Duration never expires; otherwise the entry is dropped once LastTime
                // reaches Duration plus Mathf.Epsilon.
                if (work.Duration >= 0.0f && work.LastTime >= (work.Duration + UnityEngine.Mathf.Epsilon))
                {
                    // バフデバフリストから削除
                    this.m_buffDebuffList.RemoveAt(i);
                    onBuffDebuffRemovedSubject.OnNext(work);
                    continue;
                }
            }
            else if (work.TimerType == EBuffDebuffTimerType.AreaEnable)
            {
                // An area-bound entry is dropped once its LinkArea reference compares equal to
                // null.
                if (work.LinkArea == null)
                {
                    // 発生元のエリアが削除されていたら、削除する
                    this.m_buffDebuffList.RemoveAt(i);
                    onBuffDebuffRemovedSubject.OnNext(work);
                    continue;
                }
            }
            else if (work.TimerType == EBuffDebuffTimerType.LateTime)
            {
                // Param4 is the delay: before it passes the entry is forced off, after it the
                // entry is on, and the entry expires at Duration + Param4. Example: Param4 0.2 and
                // Duration 3 keep the entry active from 0.2 to 3.2 seconds.
                if (work.LastTime >= work.Param4)
                {
                    // わずかなラグを置いて有効化
                    var prev = work.IsEnable;
                    work.IsEnable = true;
                    // OnBuffDebuffEnabled fires only on the frame the entry turns on.
                    if(!prev)
                    {
                        onBuffDebuffEnabledSubject.OnNext(work);
                    }

                    // 指定時間が経過したので削除
                    if (work.Duration >= 0.0f && work.LastTime >= (work.Duration + work.Param4))
                    {
                        // バフデバフリストから削除
                        this.m_buffDebuffList.RemoveAt(i);
                        onBuffDebuffRemovedSubject.OnNext(work);
                        continue;
                    }
                }
                else
                {
                    // わずかなラグを置いて無効化
                    work.IsEnable = false;
                }
            }

            // While the object has HP and is not in DEADRESERVE, a freeze entry stops the animator
            // and turns off springs and IK on every pass.
            if (work.AffectType == 740) // 凍結
            {
                if(Hp > 0 && !IsDeadReserve())
                {
                    animator.speed = 0.0f;

                    if (springManagers != null)
                    {
                        for (int index = 0; index < springManagers.Length; index++)
                        {
                            var spring = springManagers[index];
                            spring.enabled = false;
                        }
                    }

                    if (lookAtIk != null)
                    {
                        lookAtIk.enabled = false;
                    }
                }
            }

            // テスト有り
            this.UpdateBuffDebuffFlag(work);
        }

        // 凍結演出用
        isFreezeReactiveProperty.Value = IsFreezeDebuff();
    }

    ///<summary>
    /// これから行われる時間停止のためにスキルの効果時間をスキップする 
    /// </summary>
    private bool PrecheckIsFreezeTime()
    {
        // Reads the list rather than m_BuffDebuffFlag so the answer holds while the cache is being
        // rebuilt; affect type 10050 is the only type mapped to FREEZETIME.
        for (int i = 0; i < m_buffDebuffList.Count; i++)
        {
            var work = m_buffDebuffList[i];

            if (AffectTypeToBuffDebuffFlag(work.AffectType) == BuffDebuffFlag.FREEZETIME)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// バフデバフフラグの更新
    /// </summary>
    protected bool UpdateBuffDebuffFlag(AcBattleObjectBuffDebuff aBuffDebuff)
    {
        // Returns true when the type has no category or its category is newly set, and false when
        // the cache already held it; AddBuffDebuff uses this result for its voice decision.
        var flag = this.AffectTypeToBuffDebuffFlag(aBuffDebuff.AffectType);
        if (flag == BuffDebuffFlag.NONE)
        {
            // 未定義ならスキップ
            return true;
        }

        if((m_BuffDebuffFlag & flag) == flag)
        {
            // 持ってるならスキップ
            return false;
        }

        m_BuffDebuffFlag |= flag;
        return true;
    }

    /// <summary>
    /// バフデバフからフラグリスト変換
    /// </summary>
    BuffDebuffFlag AffectTypeToBuffDebuffFlag(int affectType)
    {
        // Each category has exactly one affect type here, and unlisted types return NONE, so they
        // never touch the cache.
        switch(affectType)
        {
            case 210: // ガード
                return BuffDebuffFlag.GUARD;
            case 40: // 沈黙
                return BuffDebuffFlag.SILENT;
            case 30: // スタン
                return BuffDebuffFlag.STAN;
            case 10050: // 時間停止
                return BuffDebuffFlag.FREEZETIME;
            case 10060: // 死亡時チャージ増加
                return BuffDebuffFlag.REBIRTH;
            case 320: // 目くらまし
                return BuffDebuffFlag.FLASH;
            case 740: // 凍結
                return BuffDebuffFlag.FREEZE;
            case 10200: // 暴走
                return BuffDebuffFlag.BERSERK;
            case 10210: // スキルロック
                return BuffDebuffFlag.SKILL_LOCK;
        }

        return BuffDebuffFlag.NONE;
    }
    void _removeDuplicateBuffDebuff(AcBattleObjectBuffDebuff aBuffDebuff) {

        // Affect type 340 does not stack: every existing entry of that type is removed, each
        // raising OnBuffDebuffRemoved, before the new one is appended.
        if (aBuffDebuff.AffectType == 340)
        {
            RemoveBuffDebuff(aBuffDebuff.AffectType);
        }

        // 重複可能であるが、同IDの再設定は上書きとする
        if (aBuffDebuff.ParamLink != null
         && aBuffDebuff.ParamLink.SkillParamLink != null
         && aBuffDebuff.ParamLink.SkillParamLink.id == 5160)
        {
            var removed = RemoveBuffDebuff(aBuffDebuff.ParamLink.SkillParamLink.id, aBuffDebuff.EffectId, aBuffDebuff.UserId);
            if (removed)
            {
                aBuffDebuff.IsEmitPopup = true;
                aBuffDebuff.IsPlayVoice = true;
            }else if (HasBuffDebuffBySkillId(5160))
            {
                aBuffDebuff.IsPlayVoice = true;
            }
        }
    }

    /// <summary>
    /// ガードのバフがかかっているか？
    /// </summary>
    public bool IsGuardBuff()
    {
        return (m_BuffDebuffFlag & BuffDebuffFlag.GUARD) == BuffDebuffFlag.GUARD;
    }

    /// <summary>
    /// 時間停止のバフがかかっているか？
    /// </summary>
    public bool IsFreezeTimeBuff()
    {
        return (m_BuffDebuffFlag & BuffDebuffFlag.FREEZETIME) == BuffDebuffFlag.FREEZETIME;
    }

    /// <summary>
    /// リバップのバフがかかっているか？
    /// </summary>
    public bool IsRebirthBuff()
    {
        return (m_BuffDebuffFlag & BuffDebuffFlag.REBIRTH) == BuffDebuffFlag.REBIRTH;
    }

    /// <summary>
    /// スタンのデバフがかかっているか？
    /// </summary>
    public bool IsStanDebuff()
    {
        return (m_BuffDebuffFlag & BuffDebuffFlag.STAN) == BuffDebuffFlag.STAN;
    }

    /// <summary>
    /// 沈黙のデバフがかかっているか？
    /// </summary>
    public bool IsSilentDebuff()
    {
        return (m_BuffDebuffFlag & BuffDebuffFlag.SILENT) == BuffDebuffFlag.SILENT;
    }

    /// <summary>
    /// 凍結のデバフがかかっているか？
    /// </summary>
    public bool IsFreezeDebuff()
    {
        return  (m_BuffDebuffFlag & BuffDebuffFlag.FREEZE) == BuffDebuffFlag.FREEZE;
    }

    /// <summary>
    /// 暴走のデバフがかかっているか？
    /// </summary>
    public bool IsBerserkDebuff()
    {
        return  (m_BuffDebuffFlag & BuffDebuffFlag.BERSERK) == BuffDebuffFlag.BERSERK;
    }

    /// <summary>
    /// スキルロック中か？
    /// </summary>
    public bool IsSkillLock()
    {
        return (m_BuffDebuffFlag & BuffDebuffFlag.SKILL_LOCK) == BuffDebuffFlag.SKILL_LOCK;
    }

    /// <summary>
    /// スキル発動不能状態か？
    /// </summary>
    public bool IsSkillDisabledDebuff()
    {
        // True when silence, freeze, berserk or skill lock is cached; stun is not part of this
        // check.
        return IsSilentDebuff() || IsFreezeDebuff() || IsBerserkDebuff() || IsSkillLock();
    }

    /// <summary>
    /// 現在の所有バフデバフから、最も長く続く指定バフデバフを取得
    /// </summary>
    /// <param name="aBuffDebuffType">バフデバフタイプ</param>
    public AcBattleObjectBuffDebuff GetLongestBuffDebuff(int aBuffDebuffType)
    {
        return AcBattleUtility.GetLongestBuffDebuff(aBuffDebuffType, this.m_buffDebuffList);
    }

    /// <summary>
    /// 現在の所有バフデバフから、最も長く続く指定バフデバフを取得
    /// </summary>
    /// <param name="aBuffDebuffTypeList">バフデバフタイプ列挙のリスト</param>
    public AcBattleObjectBuffDebuff GetLongestBuffDebuff(int[] aBuffDebuffTypeList)
    {
        return AcBattleUtility.GetLongestBuffDebuff(aBuffDebuffTypeList, this.m_buffDebuffList);
    }

    /// <summary>
    /// 指定したスキルが発動しているか
    /// </summary>
    public bool IsContainBuffDebuffBySkillId(int aSkillId)
    {
        int cnt = this.m_buffDebuffList.Count;
        for (int i = cnt - 1; i >= 0; i--)
        {
            var work = this.m_buffDebuffList[i];

            if (work.ParamLink.SkillParamLink.id == aSkillId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// ダメージエフェクト用のポジションを求める
    /// </summary>
    public UnityEngine.Vector3 GetHitPosition()
    {
        // Places the point behind the object and half its height up. Example: position (0,0,0),
        // forward (0,0,1), Radius 0.5, rate 1 and Height 2 give (0, 1, -0.5).
        UnityEngine.Vector3 dir = -this.trans.forward;
        dir.Normalize();
        UnityEngine.Vector3 pos = this.trans.position + dir * this.Radius * this.HitEffectPosDistRate; 
        pos.y = pos.y + (this.Height * 0.5f);
        return pos;
    }

    /// <summary>
    /// バフデバフを有効/無効にする
    /// </summary>
    /// <param name="work">対象</param>
    /// <param name="value">変更値</param>
    public void SetBuffDebuffEnabled(AcBattleObjectBuffDebuff work, bool value, bool invokeOnEnabledEvent = true)
    {
        // IsEnable is always written, but the event fires only for a false-to-true change and only
        // when invokeOnEnabledEvent is true; disabling raises no event.
        var changed = work.IsEnable != value;
        work.IsEnable = value;
        if(changed)
        {
            if (value)
            {
                if (invokeOnEnabledEvent)
                {
                    onBuffDebuffEnabledSubject.OnNext(work);
                }
            }
        }
    }

    /**
     * 死亡時に呼び出される
     */
    protected virtual void onDead()
    {
    }

    /**
     * ダメージ時に呼び出される仮想関数
     */
    protected virtual void onDamage(int aDamage)
    {
    }

    public virtual void ChangeModelLayer(int aLayer)
    {
    }

    protected override void onAwake()
    {
        this.timerType = TIMER.OBJ;
        this.m_transform = this.transform;

        // Size comes from a CapsuleCollider on the same GameObject, or falls back to height 1 and
        // radius 0.5 without one; DischargeRadius starts equal to Radius in both cases.
        UnityEngine.CapsuleCollider col = base.gameObject.GetComponent<UnityEngine.CapsuleCollider>();
        if (col != null)
        {
            this.m_height = col.height;
            this.m_radius = this.m_dischargeRadius = col.radius;
        }
        else
        {
            this.m_height = 1.0f;
            this.m_radius = this.m_dischargeRadius = 0.5f;
        }

        this.m_buffdebuffCount = 0;
    }

    protected override void onUpdate()
    {
        // Runs the base update first, then consumes the voice requests.
        base.onUpdate();

        // バフデバフ時ボイス再生リクエスト処理の実行
        if (this.m_bPlayBuffVoice)
        {
            // Voice 73 is played for buffs and 74 for debuffs, at most once each per update, and
            // each flag is cleared after its call.
            AcBattleUtility.PlayVoice(this, 73);
            this.m_bPlayBuffVoice = false;
        }
        if (this.m_bPlayDebuffVoice)
        {
            AcBattleUtility.PlayVoice(this, 74);
            this.m_bPlayDebuffVoice = false;
        }
    }
    }
