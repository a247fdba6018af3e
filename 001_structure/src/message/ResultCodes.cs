// Result-code spellings used by the game files. Each one is a name of packet.Result, the code
// ResultException.Result() returns.
namespace message
{
	/// <summary>
	/// Each constant is a compile-time copy of a packet.Result member, so code that reads
	/// Result.USER_GUILD_NOT_MEMBER has the value 10 built into it. Renumbering packet.Result means
	/// rebuilding every assembly that uses these constants.
	/// </summary>
	public static class Result
	{
		public const global::packet.Result USER_GUILD_NOT_MEMBER = global::packet.Result.USER_GUILD_NOT_MEMBER;
		public const global::packet.Result USER_GUILD_NOT_MEMBER_PROCESSES = global::packet.Result.USER_GUILD_NOT_MEMBER_PROCESSES;
		public const global::packet.Result CONFLICT_COMPE_ROOM_USED_ITEM = global::packet.Result.CONFLICT_COMPE_ROOM_USED_ITEM;
		public const global::packet.Result CONFLICT_COMPE_SERVER_STOP = global::packet.Result.CONFLICT_COMPE_SERVER_STOP;
	}
	
	/// <summary>
	/// The constants have the same type as Result, so ALREADY_TEAM_ERR (14) and ALREADY_USER_ERR
	/// (15) compare equal to the packet.Result members and can sit in one switch with them.
	/// </summary>
	public static class RetCode
	{
		public const global::packet.Result ALREADY_TEAM_ERR = global::packet.Result.ALREADY_TEAM_ERR;
		public const global::packet.Result ALREADY_USER_ERR = global::packet.Result.ALREADY_USER_ERR;
	}
	
	public static class ECommonError
	{
		public const global::packet.Result NOT_JOINED_GUILD = global::packet.Result.NOT_JOINED_GUILD;
	}
}

namespace result
{
	public static class Code
	{
		public const global::packet.Result COMPETITION_INTERNAL_WAR_NOT_EXIST = global::packet.Result.COMPETITION_INTERNAL_WAR_NOT_EXIST;
		public const global::packet.Result COMPETITION_INTERNAL_WAR_MEMBER_NOT_EXIST = global::packet.Result.COMPETITION_INTERNAL_WAR_MEMBER_NOT_EXIST;
	}
}
