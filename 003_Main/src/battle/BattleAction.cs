using System;
using UnityEngine;

namespace battle
{
    // アクションID
    public enum ACTION_ID
    {
        BEGIN_ATTACK     = 101,  // 通常攻撃開始
        END_ATTACK       = 102,  // 通常攻撃終了
        SKILL_ATTACK     = 103,  // スキル発動
        DASH_ATTACK      = 104,  // ダッシュ強襲発動
        SPECIAL_ATTACK   = 105,  // トドメの一撃発動

        DEAD             = 202,  // 死亡
        DASH_DAMAGE      = 203,  // ダッシュ強襲受け被ダメージ

        LARGE_DAMAGE     = 204,  // 大ダメージ
        MID_DAMAGE       = 205,  // 中ダメージ

        RESPAWN          = 301,  // 復活
        EQUIP_CARD       = 401,  // カード装備スキル発動
        TAUNT            = 402,  // 挑発発動

        BACK_STEP        = 501,  // バックステップ発動
        CAPTURE_LAND     = 502,  // 城郭制圧
        DASH_BEGIN       = 503,  // ダッシュ強襲発生時動作開始

        END_HERO_ACTION  = 604,  // ★アクション終了
        RESPAWN_STATE    = 606,  // 復活(フィールドをクリックして再出撃)
        HERO_ACTION_SEND_SKILL = 607,  // 味方から受けたスキル

        FORCE_ATTACK     = 608,  // 挑発クリック(強制的に通常攻撃)
        DASH_SKILLJUMP     = 609,  // ダッシュスキル
    
        SKILL_RANGE_EXEC = 1001, // 範囲スキル
    }

    /// <summary>
    /// Values combine with |, e.g. FIRE|NORMAL|DAMAGE_LARGE = 0x00010101.
    /// </summary>
    [Flags]
    public enum ATK_ATTR : int
    {
        NONE                = 0x00000000,
      
        // 属性
        FIRE                = 0x00000001,// 火
        WATER               = 0x00000002,
        TREE                = 0x00000004,
        /// <summary>
        /// Mask 0x7. Use (attr &amp; ELEMENTAL) to pick out the element.
        /// </summary>
        ELEMENTAL           = (FIRE|WATER|TREE), // 属性

        // その他
        HERO_ACTION         = 0x00000008,// 英雄譚、英雄複製
        IGNORE_ATK_CHECK    = 0x00000010,// スキルキャンセルで発動
          
        // ダメージの大きさ            
        DAMAGE_SMALL        = 0x00000000,
        /// <summary>
        /// DAMAGE_SMALL is 0, so HasFlag(DAMAGE_SMALL) is always true. Small means neither MIDIUM
        /// nor LARGE is set.
        /// </summary>
        DAMAGE_MIDIUM       = 0x00000080,
        DAMAGE_LARGE        = 0x00000100,// ノックバック時に使用
        DAMAGE_RISING       = 0x00000200,// のけぞり
          
        // のぼり・正面・くだりダメージ
        DAMAGE_MIDDLE       = 0x00000000,
        /// <summary>
        /// DAMAGE_MIDDLE is 0, so middle means neither UPPER nor LOWER is set.
        /// </summary>
        DAMAGE_UPPER        = 0x00002000,
        DAMAGE_LOWER        = 0x00004000,

        DAMAGE_SKILL        = 0x00008000,
        DAMAGE              = 0x00000000,// a damaging hit (no flag of its own)
        BULLET              = 0x00000020,// 弾
        FIXED               = 0x00000040,// 確定ダメージ
        INCREASE_MOMENTUM   = 0x00000400,
        PASSIVE_SKILL       = 0x00000800,
        UNDER_ATTACK        = 0x00001000,

        // アクションの種類
        NORMAL              = 0x00010000,// 通常攻撃
        SKILL               = 0x00020000,// スキル
        SPECIAL             = 0x00040000,// 固有スキル
        UNLEASH             = 0x00080000,// 覚醒強襲
        DASH                = 0x00100000,// ダッシュ強襲
        SUICIDE             = 0x00200000,// 自害
        FALL                = 0x00400000,// 奈落

        DAMAGE_HP_PER       = 0x00800000,// HP現在値の割合ダメージ
        DOT                 = 0x01000000,// ダメージ継続付加
        HEAL                = 0x02000000,// 回復
        HOT                 = 0x04000000,// 回復継続付加
        NO_DAMAGE_EFFECT    = 0x08000000,// ダメージエフェクトを出さない
        DAMAGE_SET_HP_PER   = 0x10000000,// 割合ダメージ
        STOLEN              = 0x20000000,// 強奪
        PENETRATION         = 0x40000000,// 貫通

        /// <summary>
        /// 0x80000000 is the sign bit of int, so it needs the unchecked cast, and any value holding
        /// this flag is negative. Test it with a mask, not with &gt; 0.
        /// </summary>
        GUARD_ENABLED       = unchecked((int)0x80000000),// 味方対象スキル防御可能
    }
}
