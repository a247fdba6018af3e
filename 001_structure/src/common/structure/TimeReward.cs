// common.structure.TimeReward.Type: the time-reward grade names that AcRewardUtility spells under
// this namespace (another version of structure.TimeReward.Type).
namespace common.structure
{
	public class TimeReward
	{
		[global::ProtoBuf.ProtoContract(Name=@"Type")]
		public enum Type
		{
			[global::ProtoBuf.ProtoEnum(Name=@"BRONZE", Value=0)]
			BRONZE = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"SOLVER", Value=1)]
			SOLVER = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"GOLD", Value=2)]
			GOLD = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"PLATINUM", Value=3)]
			PLATINUM = 3,
			[global::ProtoBuf.ProtoEnum(Name=@"DIAMOND", Value=4)]
			DIAMOND = 4,
			[global::ProtoBuf.ProtoEnum(Name=@"RAINBOW", Value=5)]
			RAINBOW = 5,
		}
	}
}
