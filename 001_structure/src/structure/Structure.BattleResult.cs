/*
 * Lists the outcomes a battle can end with as protobuf-net enum values; BATTLE_RESULT_NONE is 0,
 * the value any field of this type holds until set, while win, lose and draw are 1 to 3.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace structure
{

    [global::ProtoBuf.ProtoContract(Name = @"BattleResult")]
    public enum BattleResult
    {

        [global::ProtoBuf.ProtoEnum(Name = @"BATTLE_RESULT_NONE", Value = 0)]
        BATTLE_RESULT_NONE = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"BATTLE_RESULT_WIN", Value = 1)]
        BATTLE_RESULT_WIN = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"BATTLE_RESULT_LOSE", Value = 2)]
        BATTLE_RESULT_LOSE = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"BATTLE_RESULT_DRAW", Value = 3)]
        BATTLE_RESULT_DRAW = 3       
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
