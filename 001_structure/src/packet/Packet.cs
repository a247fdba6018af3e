// Protocol contracts (protogen style). Tags are sequential per class: client and stand-in server
// share these classes, so the numbering is ours end to end.
namespace packet
{
	/// <summary>
	/// Wire values equal the C# values, so a code travels as a single varint: every value from 0 to
	/// 28 fits in one byte after its key. The numbers, not the member order, are what get encoded,
	/// so renumbering a member changes how stored or in-flight codes decode.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"Result")]
	public enum Result
	{
		/// <summary>
		/// SUCCESS is the zero member, so default(Result) yields it. Any freshly built message, and
		/// any message decoded without a result field, therefore reports success.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=0)]
		SUCCESS = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR", Value=1)]
		ERROR = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR_TRANSFER_CANT_EXPIRE_REDIS", Value=2)]
		ERROR_TRANSFER_CANT_EXPIRE_REDIS = 2,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR_TRANSFER_CANT_ITSELF_TRANSFER", Value=3)]
		ERROR_TRANSFER_CANT_ITSELF_TRANSFER = 3,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR_TRANSFER_CANT_SAVE_REDIS", Value=4)]
		ERROR_TRANSFER_CANT_SAVE_REDIS = 4,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR_TRANSFER_CANT_TRANSFER", Value=5)]
		ERROR_TRANSFER_CANT_TRANSFER = 5,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR_TRANSFER_NOT_FOUND", Value=6)]
		ERROR_TRANSFER_NOT_FOUND = 6,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR_TRANSFER_NULL_DATA", Value=7)]
		ERROR_TRANSFER_NULL_DATA = 7,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR_TRANSFER_TRANSFER_DUPLICAION", Value=8)]
		ERROR_TRANSFER_TRANSFER_DUPLICAION = 8,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR_TRANSFER_WRONG_NAME", Value=9)]
		ERROR_TRANSFER_WRONG_NAME = 9,
		/// <summary>
		/// Values 10 to 18 are also exposed under other class names in ResultCodes.cs, and those
		/// constants follow any change made here.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"USER_GUILD_NOT_MEMBER", Value=10)]
		USER_GUILD_NOT_MEMBER = 10,
		[global::ProtoBuf.ProtoEnum(Name=@"USER_GUILD_NOT_MEMBER_PROCESSES", Value=11)]
		USER_GUILD_NOT_MEMBER_PROCESSES = 11,
		[global::ProtoBuf.ProtoEnum(Name=@"CONFLICT_COMPE_ROOM_USED_ITEM", Value=12)]
		CONFLICT_COMPE_ROOM_USED_ITEM = 12,
		[global::ProtoBuf.ProtoEnum(Name=@"CONFLICT_COMPE_SERVER_STOP", Value=13)]
		CONFLICT_COMPE_SERVER_STOP = 13,
		[global::ProtoBuf.ProtoEnum(Name=@"ALREADY_TEAM_ERR", Value=14)]
		ALREADY_TEAM_ERR = 14,
		[global::ProtoBuf.ProtoEnum(Name=@"ALREADY_USER_ERR", Value=15)]
		ALREADY_USER_ERR = 15,
		[global::ProtoBuf.ProtoEnum(Name=@"NOT_JOINED_GUILD", Value=16)]
		NOT_JOINED_GUILD = 16,
		[global::ProtoBuf.ProtoEnum(Name=@"COMPETITION_INTERNAL_WAR_NOT_EXIST", Value=17)]
		COMPETITION_INTERNAL_WAR_NOT_EXIST = 17,
		[global::ProtoBuf.ProtoEnum(Name=@"COMPETITION_INTERNAL_WAR_MEMBER_NOT_EXIST", Value=18)]
		COMPETITION_INTERNAL_WAR_MEMBER_NOT_EXIST = 18,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR_INVALID_GUILD_ID_TO_ADMIN", Value=19)]
		ERROR_INVALID_GUILD_ID_TO_ADMIN = 19,
		[global::ProtoBuf.ProtoEnum(Name=@"EVENT_SECRETROOM_NOT_ON", Value=20)]
		EVENT_SECRETROOM_NOT_ON = 20,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR_ALREADY_PURCHASE", Value=21)]
		ERROR_ALREADY_PURCHASE = 21,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR_ALREADY_SUBSCRIPTION", Value=22)]
		ERROR_ALREADY_SUBSCRIPTION = 22,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR_BEFORE_BUY_TERM", Value=23)]
		ERROR_BEFORE_BUY_TERM = 23,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR_NOT_BUY_TERM", Value=24)]
		ERROR_NOT_BUY_TERM = 24,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR_NO_CANCEL", Value=25)]
		ERROR_NO_CANCEL = 25,
		[global::ProtoBuf.ProtoEnum(Name=@"ERROR_PURCHASE_LIMIT_BUY", Value=26)]
		ERROR_PURCHASE_LIMIT_BUY = 26,
		[global::ProtoBuf.ProtoEnum(Name=@"PURCHASE_SUBSCRIPTION_CANT_RESTORE", Value=27)]
		PURCHASE_SUBSCRIPTION_CANT_RESTORE = 27,
		[global::ProtoBuf.ProtoEnum(Name=@"PURCHASE_SUBSCRIPTION_RESTORE_NO_DATA", Value=28)]
		PURCHASE_SUBSCRIPTION_RESTORE_NO_DATA = 28,
	}
	
	/// <summary>
	/// Travels as up to five optional fields, and only values that differ from their defaults are
	/// written. An all-default Session encodes to zero bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Session")]
	public class Session : global::ProtoBuf.IExtensible
	{
		public Session() {}
		
		/// <summary>
		/// Starts as "" to match DefaultValue(""): the empty string is skipped on write, and a
		/// reader that finds no field 1 leaves it as "". A null assigned here is also skipped, so
		/// after a round trip it comes back as "" rather than null.
		/// </summary>
		private string _serverAddr = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"serverAddr", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string serverAddr
		{
			get { return _serverAddr; }
			set { _serverAddr = value; }
		}
		
		/// <summary>
		/// Same string rule as serverAddr, under key 0x12. A 32-character ASCII id costs 34 bytes:
		/// the key, one length byte and the 32 characters.
		/// </summary>
		private string _sessionId = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"sessionId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string sessionId
		{
			get { return _sessionId; }
			set { _sessionId = value; }
		}
		
		/// <summary>
		/// Varint-encoded: 0 is not written, 1 to 127 take one byte after the key 0x18, and any
		/// negative value takes ten bytes because it is sign-extended to 64 bits.
		/// </summary>
		private int _seq = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"seq", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int seq
		{
			get { return _seq; }
			set { _seq = value; }
		}
		
		/// <summary>
		/// SUCCESS is 0 and is the declared default, so a successful Session carries no field 4. A
		/// sender that never sets result cannot be told apart from one that set SUCCESS.
		/// </summary>
		private global::packet.Result _result = default(global::packet.Result);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::packet.Result))]
		public global::packet.Result result
		{
			get { return _result; }
			set { _result = value; }
		}
		
		/// <summary>
		/// Signed 32-bit int, so this field cannot hold values above 2147483647. Values up to that
		/// limit take at most five varint bytes.
		/// </summary>
		private int _serverUnixTime = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"serverUnixTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int serverUnixTime
		{
			get { return _serverUnixTime; }
			set { _serverUnixTime = value; }
		}
		/// <summary>
		/// Holds fields with tags this class does not declare; they are collected while decoding
		/// and written back when the object is encoded again. Data from a peer that knows more
		/// fields therefore survives a decode and re-encode.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Explicit implementation, reachable only through IExtensible. With createIfMissing false
		/// it returns the stored object, which stays null until unknown data arrives.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
