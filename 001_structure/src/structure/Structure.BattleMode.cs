/*
 * Lists the battle modes a BattleRoomInfo can carry; BATTLE_MODE_NONE is 0, so it is what a
 * battleMode field holds until set and is never written.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace structure
{

    [global::ProtoBuf.ProtoContract(Name = @"BattleMode")]
    public enum BattleMode
    {

        [global::ProtoBuf.ProtoEnum(Name = @"BATTLE_MODE_NONE", Value = 0)]
        BATTLE_MODE_NONE = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"BATTLE_MODE_RANK", Value = 1)]
        BATTLE_MODE_RANK = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"BATTLE_MODE_FREE", Value = 2)]
        BATTLE_MODE_FREE = 2        
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
