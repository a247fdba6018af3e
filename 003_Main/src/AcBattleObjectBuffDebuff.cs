/*
 * Holds one buff or debuff on a hero: its skill parameters, timing, area link and activation
 * flags. Param returns the stored value except for two effect types, which compute it live from
 * the applying player's kill count or HP. The static GetPotencyType maps a skill type to the
 * potency flags used when entries are aggregated and popped up, and AcBattleBuffDebuffManager
 * writes IsEnable, Param, OutsideDelay and IsEmitPopup every frame.
 */
using UnityEngine;

/// <summary>
/// 個別のインスタンス　パラメータリンク
/// </summary>
public class AcBattleObjectBuffDebuff
{
    /// <summary>
    /// Defaults to true; the manager's ExecSkill paths set it to false right after creation.
    /// </summary>
    public bool IsEnable = true;

    public int Id;
    /// <summary>
    /// スキル演出出すバフデバフ
    /// </summary>
    public EBuffOrDebuff BuffOrDebuff;

    /// <summary>
    /// バフ、デバフ具体量
    /// </summary>
    public AcSkillParamGrowth ParamLink;
    public AcSkillParamGrowth.Parameter SkillParam;

    /// <summary>
    /// Personal unless set; the manager's per-frame pass only changes Land and Obj entries.
    /// </summary>
    public EBuffDebuffArea BuffArea = EBuffDebuffArea.Personal;

    public float Duration;
    public float LastTime;
    public float PreLastTime;
    public EBuffDebuffTimerType TimerType;

    public int Category;
    public int UserId;
    /// <summary>
    /// The manager's Land branch compares this against 40, 50, 60 and 70.
    /// </summary>
    public int AreaShape;
    public int TargetType;
    /// <summary>
    /// Area an Obj entry is tied to; the manager turns the entry off while this area's IsEnable is
    /// false.
    /// </summary>
    public AcBattleBuffDebuffArea LinkArea;

    // 付加効果のある攻撃の威力上げ
    public AttackParam additionalAttackParam;

    // エリア外時に呼ぶタイマー値
    public float OutsideDelay;

    /// <summary>
    /// 1回しか呼ばない用
    /// </summary>
    public bool IsEmitPopup;
    public bool IsPlayVoice;

    /// <summary>
    /// Stored value; RawParam returns it directly, while Param may replace it for effect types 580
    /// and 650.
    /// </summary>
    private float param;
    public float RawParam
    {
        get { return this.param; }
    }
    public float Param
    {
        get
        {

            // Both computed cases fall back to the stored value when no player has this UserId.
            switch (this.EffectId)
            {
                case AcGlobalConstant.SKILL_AFFECT_TYPE_580:
                    // ヒトミ用 撃破数で上昇
                    {
                        AcBattlePlayer player = AcBattlePlayerManager.GetBattlePlayerByUserId(UserId);
                        if (player != null)
                        {
                            int maxCount = (int)this.Param3;                        // 最高ボーナス数
                            // Example: Param2 0.1, Param3 5 and ContinuousKillCount 7 give 1 + 5 ×
                            // 0.1 = 1.5; Param3 is truncated to int.
                            return 1f + Mathf.Min(player.ContinuousKillCount, maxCount) * this.Param2;
                        }
                    }
                    break;
                case AcGlobalConstant.SKILL_AFFECT_TYPE_650:
                    // エミリー用 HPで上昇カーブ
                    {
                        AcBattlePlayer player = AcBattlePlayerManager.GetBattlePlayerByUserId(UserId);
                        if (player != null)
                        {
                            float retio1 = this.Param2;                    // 減少倍率
                            float standardR = this.Param3;                 // 変曲点HP割合
                            float retio2 = this.Param4;                    // 変曲点HP割合時の減少倍率

                            // 引数サニタイジ
                            if ((Mathf.Abs(standardR) <= 0.001f) || (Mathf.Abs(standardR - 1.0f) <= 0.001f)) {    // standardRが0.0fか1.0fならば動作しない
                                return 1.0f;
                            }

                            // With b = 1 − a, the curve f(x) = a·x² + b·x gives f(0) = 0 and f(1)
                            // = 1, and a is chosen so that f(standardR) = retio2; the guard above
                            // keeps the denominator standardR² − standardR away from zero.
                            float aa = (retio2 - standardR) / ( (standardR * standardR) - standardR ) ;    // 2次方程式のa係数
                            float bb = 1.0f - aa;                                                           // 2次方程式のbb係数

                            // x is 1 minus GetRatioHp(), so x is 0 when that ratio is 1.
                            float nowHpRatio = 1.0f - player.HeroLink.GetRatioHp();      // 現在のHP割合
                            // Maps f into the range 1 to retio1 and floors the result at 0.
                            // Example: retio1 1.5, standardR 0.5 and retio2 0.8 give a = −1.2 and
                            // b = 2.2; at x = 0.5, f is 0.8 and the result is 1.4.
                            return Mathf.Max(0.0f, ((retio1 - 1.0f) * ((aa * nowHpRatio * nowHpRatio) + (bb * nowHpRatio)) + 1.0f));
                        }
                    }
                    break;
            }
            return param;
        }
        set
        {
            this.param = value;
        }
    }

    /// <summary>
    /// AffectType and EffectId both return SkillParam.skillType.
    /// </summary>
    public int AffectType
    {
        get { return this.SkillParam.skillType; }
    }

    public int EffectId
    {
        get { return this.SkillParam.skillType; }
    }

    public EBuffDebuffPotencyType PotencyType
    {
        get
        {
            // 取得できない場合はNoneが返る
            return GetPotencyType(this.SkillParam.skillType);
        }
    }

    /// <summary>
    /// Maps a skill type to its potency flags; unlisted types give None, and several types share
    /// one flag.
    /// </summary>
    public static EBuffDebuffPotencyType GetPotencyType(int aSkillType)
    {
        switch (aSkillType)
        {
            case AcGlobalConstant.SKILL_AFFECT_TYPE_10050: return EBuffDebuffPotencyType.Clock;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_10051: return EBuffDebuffPotencyType.Attack;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_20: return EBuffDebuffPotencyType.Life;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_10052: return EBuffDebuffPotencyType.Clock;

            case AcGlobalConstant.SKILL_AFFECT_TYPE_50: return EBuffDebuffPotencyType.Attack;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_90: return EBuffDebuffPotencyType.Attack;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_230: return EBuffDebuffPotencyType.Attack;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_430: return EBuffDebuffPotencyType.Attack;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_470: return EBuffDebuffPotencyType.Attack;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_580: return EBuffDebuffPotencyType.Attack;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_650: return EBuffDebuffPotencyType.Attack;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_790: return EBuffDebuffPotencyType.Attack;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_810: return EBuffDebuffPotencyType.Attack;

            case AcGlobalConstant.SKILL_AFFECT_TYPE_60: return EBuffDebuffPotencyType.Defence;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_100: return EBuffDebuffPotencyType.Defence;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_440: return EBuffDebuffPotencyType.Defence;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_480: return EBuffDebuffPotencyType.Defence;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_830: return EBuffDebuffPotencyType.Defence;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_840: return EBuffDebuffPotencyType.Defence;

            case AcGlobalConstant.SKILL_AFFECT_TYPE_710: return EBuffDebuffPotencyType.Life;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_720: return EBuffDebuffPotencyType.Life;

            case AcGlobalConstant.SKILL_AFFECT_TYPE_70: return EBuffDebuffPotencyType.Speed;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_110: return EBuffDebuffPotencyType.Speed;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_450: return EBuffDebuffPotencyType.Speed;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_490: return EBuffDebuffPotencyType.Speed;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_800: return EBuffDebuffPotencyType.Speed;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_820: return EBuffDebuffPotencyType.Speed;


            case AcGlobalConstant.SKILL_AFFECT_TYPE_80: return EBuffDebuffPotencyType.Clock;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_120: return EBuffDebuffPotencyType.Clock;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_460: return EBuffDebuffPotencyType.Clock;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_500: return EBuffDebuffPotencyType.Clock;

            case AcGlobalConstant.SKILL_AFFECT_TYPE_510: return EBuffDebuffPotencyType.SkillAttack;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_520: return EBuffDebuffPotencyType.SkillAttack;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_530: return EBuffDebuffPotencyType.SkillCoolDown;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_540: return EBuffDebuffPotencyType.SkillCoolDown;

            case AcGlobalConstant.SKILL_AFFECT_TYPE_570: return EBuffDebuffPotencyType.AttrAttack;

            case AcGlobalConstant.SKILL_AFFECT_TYPE_590: return EBuffDebuffPotencyType.Capture;

            case AcGlobalConstant.SKILL_AFFECT_TYPE_610: return EBuffDebuffPotencyType.SkillSetTime;

            // Combined value: a switch on PotencyType matches neither single case, while
            // HasPotencyType matches both.
            case AcGlobalConstant.SKILL_AFFECT_TYPE_10070: return EBuffDebuffPotencyType.Attack | EBuffDebuffPotencyType.Defence;

            case AcGlobalConstant.SKILL_AFFECT_TYPE_890: return EBuffDebuffPotencyType.AttackSpeed;

            // その他
            case AcGlobalConstant.SKILL_AFFECT_TYPE_30: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_40: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_210: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_220: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_320: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_340: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_350: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_360: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_380: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_390: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_420: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_550: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_620: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_630: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_740: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_750: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_920: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_930: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_10010: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_10030: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_10040: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_10060: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_10120: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_10190: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_10200: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_10210: return EBuffDebuffPotencyType.Etc;
            case AcGlobalConstant.SKILL_AFFECT_TYPE_100100: return EBuffDebuffPotencyType.Etc;
        }

        return EBuffDebuffPotencyType.None;
    }

    public bool HasPotencyType(EBuffDebuffPotencyType aType)
    {
        // True when the entry's flags share any bit with aType. Example: type 10070 gives Attack |
        // Defence, so HasPotencyType(Defence) is true.
        return this.PotencyType != EBuffDebuffPotencyType.None && (this.PotencyType & aType) != EBuffDebuffPotencyType.None;
    }

    // 現状はサーバの数値そのまま。必要なら計算
    public float Param1
    {
        get { return this.SkillParam.param1; }
    }
    public float Param2
    {
        get { return this.SkillParam.param2; }
    }
    public float Param3
    {
        get { return this.SkillParam.param3; }
    }
    public float Param4
    {
        get { return this.SkillParam.param4; }
    }

    public bool RemoveWhenChangeState { get; set; }
    public void RemoveWhenNextUpdate()
    {
        // Makes the entry time-based with zero Duration and LastTime of Mathf.Epsilon, the
        // smallest positive float, so almost no time remains.
        this.TimerType = EBuffDebuffTimerType.Time;
        this.Duration = 0f;
        this.LastTime = Mathf.Epsilon;
    }
}
