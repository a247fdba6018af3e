/*
 * Enums of the battle code with explicit numbers, for target kinds, death reasons, conveyor pull
 * priorities, status bits and attack shapes, so an int stored for one of them (as
 * structure.Target.type holds it) keeps its meaning even if members are reordered.
 */
using System;

namespace battle
{
    // 対象の種類 (structure.Target.type holds it as an int)
    public enum TARGET_TYPE
    {
        NONE        = 0,
        PLAYER      = 1,
        LAND        = 2,
        RELAYPOINT  = 3,
        RANGEOBJECT = 4,
    }

    // 死亡理由
    public enum DEATH_REASON
    {
        NONE           = 0,
        NORMAL_ATTACK  = 1,
        SKILL_ATTACK   = 2,
        SPECIAL_ATTACK = 3,
        SUICIDE_ATTACK = 4,
        FALL_HELL      = 5,
    }

    // ベルトコンベアに引かれる優先度
    public enum PULL_PRIORITY
    {
        NONE        = 0,
        SKILL       = 1,
        HERO_SKILL  = 2,
        HERO_ACTION = 3,
    }

    // 状態 (combined with | and &)
    [Flags]
    public enum STATUS
    {
        /// <summary>
        /// These are powers of two, so states combine: ALIVE | HIDE is 0x05. No member is 0, so
        /// default(STATUS) has no name.
        /// </summary>
        ALIVE       = 0x01,
        DEADRESERVE = 0x02,
        HIDE        = 0x04,
        MUTEKI      = 0x08,
    }
}

namespace battle.structure
{
    // 攻撃範囲の形
    public enum ATTACK_SHAPE
    {
        SPECIFY     = 0,
        SECTOR      = 1,
        ALL_PLAYERS = 2,
    }
}

namespace battle.hero_ai { internal static class NamespaceMarker { } }
namespace battle.hero_ai.execution { internal static class NamespaceMarker { } }
