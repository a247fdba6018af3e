// Protocol contracts (protogen style). Tags are sequential per class: client and stand-in server
// share these classes, so the numbering is ours end to end.
namespace message
{
	/// <summary>
	/// Every type in this group declares no members, so serializing a fresh instance produces zero
	/// bytes. Any fields a sender does write are unknown here and are kept in extensionObject
	/// rather than thrown away. The contract Name only labels the type in schemas. The wire format
	/// carries tags and never names, so the bytes cannot say which class they were meant for; only
	/// the type the caller asks protobuf-net to read decides that.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResAddCardEnergy")]
	public class DbgResAddCardEnergy : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// protobuf-net builds instances through this public parameterless constructor when it
		/// deserializes. Field initializers therefore run before any data is read, which is why
		/// list properties elsewhere in this namespace are never null on a decoded message.
		/// </summary>
		public DbgResAddCardEnergy() {}
		/// <summary>
		/// Buffer for fields whose tags this class does not declare. It stays null until
		/// protobuf-net meets an unknown tag while reading, or until GetExtensionObject is called
		/// with createIfMissing true.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// This is an explicit interface implementation, so it is reachable only through an
		/// IExtensible reference. Passing the field by ref lets Extensible.GetExtensionObject
		/// create the buffer on demand and store it back. With createIfMissing false and nothing
		/// stored it returns null, which tells the serializer there are no unknown fields to write
		/// back.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty like the type above. Because unknown fields are kept and written again on
	/// serialization, reading a payload into this class and re-serializing it reproduces the fields
	/// the sender included, even though no property exposes them.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResAggregateCompetition")]
	public class DbgResAggregateCompetition : global::ProtoBuf.IExtensible
	{
		public DbgResAggregateCompetition() {}
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// The same lazy pattern as every other contract here: each instance has its own field, so
		/// unknown data read into one message never leaks into another instance of the same type.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No declared members, so any well-formed protobuf payload decodes into this type without
	/// error; every tag it contains is unknown and lands in the extension buffer.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResCardLvMax")]
	public class DbgResCardLvMax : global::ProtoBuf.IExtensible
	{
		public DbgResCardLvMax() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Carries nothing typed. Code that needs only an acknowledgement can test for a decoded
	/// instance, since there are no values to inspect.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResCardRankMax")]
	public class DbgResCardRankMax : global::ProtoBuf.IExtensible
	{
		public DbgResCardRankMax() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Same empty shape as the other acknowledgement types. Reading a zero-length payload yields an
	/// instance whose extension buffer is still null.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResClearAllUserMedal")]
	public class DbgResClearAllUserMedal : global::ProtoBuf.IExtensible
	{
		public DbgResClearAllUserMedal() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No typed fields. Declaring a property later with a tag that senders already use would move
	/// that data out of the extension buffer and into the new property on the next read.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResClearTutorial")]
	public class DbgResClearTutorial : global::ProtoBuf.IExtensible
	{
		public DbgResClearTutorial() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty contract. Note that the shape alone cannot distinguish it from any other empty type in
	/// this namespace: the same zero bytes decode as any of them.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResCreateRoom")]
	public class DbgResCreateRoom : global::ProtoBuf.IExtensible
	{
		public DbgResCreateRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Besides the extension plumbing, this type holds a nested enum that no member uses, so the
	/// enum never reaches the wire through this class.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResFinishBattle")]
	public class DbgResFinishBattle : global::ProtoBuf.IExtensible
	{
		public DbgResFinishBattle() {}
		
		/// <summary>
		/// This RankResult is a different CLR type from ResFinishBattle.RankResult further down,
		/// even though both carry the contract name RankResult. The two are not assignable to each
		/// other. This one lists only NONE, which is also its default(RankResult) because NONE is
		/// 0.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"RankResult")]
		public enum RankResult
		{
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No typed members; any event data a sender writes is reachable only through the extension
	/// API.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResGetEventLogs")]
	public class DbgResGetEventLogs : global::ProtoBuf.IExtensible
	{
		public DbgResGetEventLogs() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The nested RoomInfo below is empty, and no member of this class refers to it, so decoding
	/// this type never creates a RoomInfo.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResGetHighlight")]
	public class DbgResGetHighlight : global::ProtoBuf.IExtensible
	{
		public DbgResGetHighlight() {}
		
		/// <summary>
		/// Nested type named RoomInfo, distinct from the RoomInfo in the structure namespace that
		/// ResGetHighlight and ResGetTweet use; the two cannot be swapped.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoomInfo")]
		public class RoomInfo : global::ProtoBuf.IExtensible
		{
			public RoomInfo() {}
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty contract. A payload intended for a richer replay type still decodes here, with all of
	/// its fields held as unknown data.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResGetReplayInfoByBattleId")]
	public class DbgResGetReplayInfoByBattleId : global::ProtoBuf.IExtensible
	{
		public DbgResGetReplayInfoByBattleId() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract with its own extension buffer.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResJoinCompetitionRoom")]
	public class DbgResJoinCompetitionRoom : global::ProtoBuf.IExtensible
	{
		public DbgResJoinCompetitionRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No members. Serializing an instance that was constructed locally, and never read from bytes,
	/// writes nothing, because the extension buffer was never created.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResPutReplayData")]
	public class DbgResPutReplayData : global::ProtoBuf.IExtensible
	{
		public DbgResPutReplayData() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty; decoding succeeds for any valid payload and exposes no typed values.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResRankChange")]
	public class DbgResRankChange : global::ProtoBuf.IExtensible
	{
		public DbgResRankChange() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Same empty shape as DbgResClearAllUserMedal. Since names never travel on the wire, the bytes
	/// of either decode as the other.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResSetAllUserMedal")]
	public class DbgResSetAllUserMedal : global::ProtoBuf.IExtensible
	{
		public DbgResSetAllUserMedal() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty contract; only the extension buffer can carry data.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResTerminateCompetitionMatching")]
	public class DbgResTerminateCompetitionMatching : global::ProtoBuf.IExtensible
	{
		public DbgResTerminateCompetitionMatching() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No declared fields. Contrast with ResTweet, which carries a TweetInfo at tag 1; a ResTweet
	/// payload read into this type keeps that tag as unknown data.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResTweet")]
	public class DbgResTweet : global::ProtoBuf.IExtensible
	{
		public DbgResTweet() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement type.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResUnlockAllCard")]
	public class DbgResUnlockAllCard : global::ProtoBuf.IExtensible
	{
		public DbgResUnlockAllCard() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement type, shaped exactly like DbgResUnlockAllCard above.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgResUnlockAllHero")]
	public class DbgResUnlockAllHero : global::ProtoBuf.IExtensible
	{
		public DbgResUnlockAllHero() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No declared members; any content arrives only through the extension buffer.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResAltPlayer")]
	public class ResAltPlayer : global::ProtoBuf.IExtensible
	{
		public ResAltPlayer() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Five optional fields at tags 1 to 5. Each is omitted from the output when it equals its
	/// DefaultValue, so an all-default instance serializes to zero bytes. Worked example: userId
	/// 300 with everything else default encodes as key 0x20 (tag 4 shifted left 3, varint wire type
	/// 0) followed by the varint 0xAC 0x02, three bytes in all.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResAuth")]
	public class ResAuth : global::ProtoBuf.IExtensible
	{
		public ResAuth() {}
		
		/// <summary>
		/// Starts as the empty string, so reading a payload without tag 1 leaves "" rather than
		/// null. An empty string is not written, and protobuf-net also skips a null value, so
		/// readers can never tell null, empty and absent apart.
		/// </summary>
		private string _assetBundleServerUrl = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assetBundleServerUrl", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string assetBundleServerUrl
		{
			get { return _assetBundleServerUrl; }
			set { _assetBundleServerUrl = value; }
		}
		
		/// <summary>
		/// A bool is a varint of 0 or 1. Only true is written, as key 0x10 then 0x01; false matches
		/// the default and is left out. The member name is spelt isRegisterd, and that exact
		/// spelling is what appears in the contract.
		/// </summary>
		private bool _isRegisterd = default(bool);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isRegisterd", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isRegisterd
		{
			get { return _isRegisterd; }
			set { _isRegisterd = value; }
		}
		
		/// <summary>
		/// TwosComplement means a plain varint. Non-negative values up to 127 take one byte. A
		/// negative int is sign-extended to 64 bits before encoding, so -1 costs ten bytes after
		/// the key.
		/// </summary>
		private int _serverRevision = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"serverRevision", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int serverRevision
		{
			get { return _serverRevision; }
			set { _serverRevision = value; }
		}
		
		/// <summary>
		/// Tag 4 in this class but tag 1 in ResCreateUser and tag 3 in ResPlayerReturn. Numbering
		/// is per class, so code that copies raw bytes between these types gets the wrong field.
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		
		/// <summary>
		/// Tag 5, length-delimited: the key is 0x2A, then a varint byte count, then the UTF-8
		/// bytes. Left out when empty.
		/// </summary>
		private string _webViewUrl = "";
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"webViewUrl", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string webViewUrl
		{
			get { return _webViewUrl; }
			set { _webViewUrl = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResBadReputationTweetUser")]
	public class ResBadReputationTweetUser : global::ProtoBuf.IExtensible
	{
		public ResBadReputationTweetUser() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Carries an integer result and an optional User snapshot. Both are omitted when they equal
	/// their defaults, so a result of 0 with no user serializes to nothing.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResBuyPrimeByBitMoney")]
	public class ResBuyPrimeByBitMoney : global::ProtoBuf.IExtensible
	{
		public ResBuyPrimeByBitMoney() {}
		
		/// <summary>
		/// A value of 0 is never written, so a reader cannot tell an explicit 0 from a missing
		/// field; both yield 0. Other values go out as a varint after key 0x08.
		/// </summary>
		private int _errorCode = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int errorCode
		{
			get { return _errorCode; }
			set { _errorCode = value; }
		}
		
		/// <summary>
		/// A nested message at tag 2, written length-prefixed. Null is not written, so the property
		/// stays null whenever the sender left it out, and callers must check before using it. If
		/// tag 2 appears twice, protobuf rules merge the second occurrence into the first instead
		/// of replacing it.
		/// </summary>
		private global::structure.User _user = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.User user
		{
			get { return _user; }
			set { _user = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResCancelJoinGuild")]
	public class ResCancelJoinGuild : global::ProtoBuf.IExtensible
	{
		public ResCancelJoinGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty; any user state the sender includes stays in the extension buffer.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResChangeCustomUserState")]
	public class ResChangeCustomUserState : global::ProtoBuf.IExtensible
	{
		public ResChangeCustomUserState() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResChangeFavoriteFollow")]
	public class ResChangeFavoriteFollow : global::ProtoBuf.IExtensible
	{
		public ResChangeFavoriteFollow() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResChangeHostComplete")]
	public class ResChangeHostComplete : global::ProtoBuf.IExtensible
	{
		public ResChangeHostComplete() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty; a reader cannot inspect any mission data through typed members.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResChangeRandomMission")]
	public class ResChangeRandomMission : global::ProtoBuf.IExtensible
	{
		public ResChangeRandomMission() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Four repeated fields plus an optional User. Nothing in this class ties the entries of one
	/// list to the entries of another by index; each list is read and written on its own, in tag
	/// order.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResChargeItem")]
	public class ResChargeItem : global::ProtoBuf.IExtensible
	{
		public ResChargeItem() {}
		
		/// <summary>
		/// Not packed, so each element carries its own key. The list [5, 7] encodes as 08 05 08 07,
		/// four bytes. An empty list writes nothing, and the reader sees an empty list, the same as
		/// if the field were absent.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _errorList = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(1, Name=@"errorList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> errorList
		{
			get { return _errorList; }
		}
		
		/// <summary>
		/// Repeated strings at tag 2: every entry is its own length-delimited record with key 0x12.
		/// Entries keep their order, and duplicates are preserved.
		/// </summary>
		private readonly global::System.Collections.Generic.List<string> _failList = new global::System.Collections.Generic.List<string>();
		[global::ProtoBuf.ProtoMember(2, Name=@"failList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<string> failList
		{
			get { return _failList; }
		}
		
		/// <summary>
		/// Repeated ints at tag 3, each element with key 0x18. Because the property has only a
		/// getter, protobuf-net fills the list that the field initializer created by calling Add on
		/// it.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _purchaseType = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(3, Name=@"purchaseType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> purchaseType
		{
			get { return _purchaseType; }
		}
		
		/// <summary>
		/// Repeated strings at tag 4. Reading into an instance that already holds entries appends
		/// to them instead of clearing them first.
		/// </summary>
		private readonly global::System.Collections.Generic.List<string> _successList = new global::System.Collections.Generic.List<string>();
		[global::ProtoBuf.ProtoMember(4, Name=@"successList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<string> successList
		{
			get { return _successList; }
		}
		
		/// <summary>
		/// Optional User at tag 5; null when absent.
		/// </summary>
		private global::structure.User _user = null;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.User user
		{
			get { return _user; }
			set { _user = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResCheckCompetitionPassword")]
	public class ResCheckCompetitionPassword : global::ProtoBuf.IExtensible
	{
		public ResCheckCompetitionPassword() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A list of limited-purchase records plus an integer result.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResCheckLimitedPurchase")]
	public class ResCheckLimitedPurchase : global::ProtoBuf.IExtensible
	{
		public ResCheckLimitedPurchase() {}
		
		/// <summary>
		/// The field is readonly and the property has no setter, so the list object is fixed for
		/// the life of the instance. Deserialization and callers can only add or remove entries.
		/// Merging a second payload into a filled instance appends, so [a] merged with [b] gives
		/// [a, b].
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.LimitedPurchase> _limitedPurchaseList = new global::System.Collections.Generic.List<global::structure.LimitedPurchase>();
		[global::ProtoBuf.ProtoMember(1, Name=@"limitedPurchaseList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.LimitedPurchase> limitedPurchaseList
		{
			get { return _limitedPurchaseList; }
		}
		
		/// <summary>
		/// An integer result at tag 2; 0 is the default and is never written.
		/// </summary>
		private int _resultId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"resultId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int resultId
		{
			get { return _resultId; }
			set { _resultId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Two plain ints. Both are omitted at 0, so a reply that only sets resultId 1 encodes as 10
	/// 01, two bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResCheckPrime")]
	public class ResCheckPrime : global::ProtoBuf.IExtensible
	{
		public ResCheckPrime() {}
		
		/// <summary>
		/// Stored as a 32-bit signed int, so it is limited to 2,147,483,647. Whatever unit the
		/// sender uses must fit that range; larger values do not fit in this field.
		/// </summary>
		private int _primeEndDate = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"primeEndDate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int primeEndDate
		{
			get { return _primeEndDate; }
			set { _primeEndDate = value; }
		}
		
		/// <summary>
		/// Tag 2 here, not tag 1 as it is for the resultId in ResCheckLimitedPurchase above,
		/// because numbering restarts in each class.
		/// </summary>
		private int _resultId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"resultId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int resultId
		{
			get { return _resultId; }
			set { _resultId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Holds only a nested enum that no member of this class uses, so the payload has no typed
	/// content.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResCheckRoomAlive")]
	public class ResCheckRoomAlive : global::ProtoBuf.IExtensible
	{
		public ResCheckRoomAlive() {}
		
		/// <summary>
		/// Contains only NONE, which is value 0 and therefore also default(RoomAliveStatus).
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"RoomAliveStatus")]
		public enum RoomAliveStatus
		{
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single int at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResCloseGuild")]
	public class ResCloseGuild : global::ProtoBuf.IExtensible
	{
		public ResCloseGuild() {}
		
		/// <summary>
		/// Zero is the default and is left out, so a reader sees 0 both when the sender wrote 0 and
		/// when it wrote nothing.
		/// </summary>
		private int _mainGuildId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mainGuildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int mainGuildId
		{
			get { return _mainGuildId; }
			set { _mainGuildId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Carries one repeated enum field. The element type is declared outside this namespace.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResCreateArenaRoom")]
	public class ResCreateArenaRoom : global::ProtoBuf.IExtensible
	{
		public ResCreateArenaRoom() {}
		
		/// <summary>
		/// Each RegulationType element is written as its integer value in a varint after key 0x08,
		/// one key per element since the field is not packed. A value of 2 encodes as 08 02.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType> _ngList = new global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType>();
		[global::ProtoBuf.ProtoMember(1, Name=@"ngList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType> ngList
		{
			get { return _ngList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Four fields: two money amounts, a room id and a search string. All are omitted at their
	/// defaults, so a reply whose fields are all 0 or "" encodes as zero bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResCreateCompetition")]
	public class ResCreateCompetition : global::ProtoBuf.IExtensible
	{
		public ResCreateCompetition() {}
		
		/// <summary>
		/// Tag 1, varint. Paired with moneyFree at tag 2. ResDissolveCompetition uses the same two
		/// tags, so these two fields decode alike in both types.
		/// </summary>
		private int _moneyCharge = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"moneyCharge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyCharge
		{
			get { return _moneyCharge; }
			set { _moneyCharge = value; }
		}
		
		/// <summary>
		/// Tag 2, varint; omitted when 0.
		/// </summary>
		private int _moneyFree = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"moneyFree", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyFree
		{
			get { return _moneyFree; }
			set { _moneyFree = value; }
		}
		
		/// <summary>
		/// Tag 3. For example, roomId 5 encodes as 18 05.
		/// </summary>
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		
		/// <summary>
		/// Tag 4, length-delimited UTF-8; "" is the default and is not written. Read as
		/// ResDissolveCompetition, which stops at tag 2, this field and roomId would be kept only
		/// as unknown data.
		/// </summary>
		private string _searchId = "";
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"searchId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string searchId
		{
			get { return _searchId; }
			set { _searchId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Same layout as ResCreateArenaRoom: one repeated RegulationType at tag 1. The bytes of either
	/// decode as the other.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResCreateCustomRoom")]
	public class ResCreateCustomRoom : global::ProtoBuf.IExtensible
	{
		public ResCreateCustomRoom() {}
		
		/// <summary>
		/// Repeated enum at tag 1 with one key per element; an empty list writes nothing.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType> _ngList = new global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType>();
		[global::ProtoBuf.ProtoMember(1, Name=@"ngList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType> ngList
		{
			get { return _ngList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResCreateCustomRoomAsAudience")]
	public class ResCreateCustomRoomAsAudience : global::ProtoBuf.IExtensible
	{
		public ResCreateCustomRoomAsAudience() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResCreateGuild")]
	public class ResCreateGuild : global::ProtoBuf.IExtensible
	{
		public ResCreateGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single userId at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResCreateUser")]
	public class ResCreateUser : global::ProtoBuf.IExtensible
	{
		public ResCreateUser() {}
		
		/// <summary>
		/// Encodes as key 0x08 plus a varint. For example, 300 gives 08 AC 02. A value of 0 is not
		/// sent at all.
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResDeleteArenaRoom")]
	public class ResDeleteArenaRoom : global::ProtoBuf.IExtensible
	{
		public ResDeleteArenaRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResDeleteCustomRoom")]
	public class ResDeleteCustomRoom : global::ProtoBuf.IExtensible
	{
		public ResDeleteCustomRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Two money fields at tags 1 and 2, the same tags and types that ResCreateCompetition starts
	/// with.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResDissolveCompetition")]
	public class ResDissolveCompetition : global::ProtoBuf.IExtensible
	{
		public ResDissolveCompetition() {}
		
		/// <summary>
		/// A varint at tag 1; omitted when 0.
		/// </summary>
		private int _moneyCharge = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"moneyCharge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyCharge
		{
			get { return _moneyCharge; }
			set { _moneyCharge = value; }
		}
		
		/// <summary>
		/// A varint at tag 2; omitted when 0. A negative value would cost ten bytes on the wire.
		/// </summary>
		private int _moneyFree = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"moneyFree", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyFree
		{
			get { return _moneyFree; }
			set { _moneyFree = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResEditCompetitionComment")]
	public class ResEditCompetitionComment : global::ProtoBuf.IExtensible
	{
		public ResEditCompetitionComment() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResEditGuild")]
	public class ResEditGuild : global::ProtoBuf.IExtensible
	{
		public ResEditGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A repeated enum list plus an optional regulation-list message.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResEntryCompeBattle")]
	public class ResEntryCompeBattle : global::ProtoBuf.IExtensible
	{
		public ResEntryCompeBattle() {}
		
		/// <summary>
		/// Tag 1, with each element written separately. The order of the elements on the wire is
		/// the order they appear in the list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType> _ngList = new global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType>();
		[global::ProtoBuf.ProtoMember(1, Name=@"ngList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType> ngList
		{
			get { return _ngList; }
		}
		
		/// <summary>
		/// A nested message at tag 2; null when absent, and null is never written.
		/// </summary>
		private global::common.BattleRegulationList _regulationList = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"regulationList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.BattleRegulationList regulationList
		{
			get { return _regulationList; }
			set { _regulationList = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResFinishArenaRoom")]
	public class ResFinishArenaRoom : global::ProtoBuf.IExtensible
	{
		public ResFinishArenaRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Battle-result payload with nine fields: a point delta, two flags, two record lists, a
	/// rank-result enum, two energy ints and a User snapshot. Tags 1 to 9 all fit a one-byte key.
	/// Every scalar is dropped at its default, so a losing result with no rewards and no user
	/// encodes as zero bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResFinishBattle")]
	public class ResFinishBattle : global::ProtoBuf.IExtensible
	{
		public ResFinishBattle() {}
		
		/// <summary>
		/// The varint at tag 1 can be negative, but a negative value costs ten bytes, for example
		/// -1 is 08 FF FF FF FF FF FF FF FF FF 01.
		/// </summary>
		private int _addBattlePoint = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"addBattlePoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int addBattlePoint
		{
			get { return _addBattlePoint; }
			set { _addBattlePoint = value; }
		}
		
		/// <summary>
		/// Tag 2; only true is written, as 10 01.
		/// </summary>
		private bool _isMostRankUp = default(bool);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isMostRankUp", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isMostRankUp
		{
			get { return _isMostRankUp; }
			set { _isMostRankUp = value; }
		}
		
		/// <summary>
		/// Tag 3; only true is written, as 18 01.
		/// </summary>
		private bool _isMostSeasonRankUp = default(bool);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"isMostSeasonRankUp", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isMostSeasonRankUp
		{
			get { return _isMostSeasonRankUp; }
			set { _isMostSeasonRankUp = value; }
		}
		
		/// <summary>
		/// Repeated nested Mission messages at tag 4, each prefixed by key 0x22 and its own length.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Mission> _missionResults = new global::System.Collections.Generic.List<global::structure.Mission>();
		[global::ProtoBuf.ProtoMember(4, Name=@"missionResults", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Mission> missionResults
		{
			get { return _missionResults; }
		}
		
		/// <summary>
		/// Repeated TimeReward messages at tag 5. ResFinishTutorialBattle puts the same list at tag
		/// 1, so the two types do not share this field on the wire.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.TimeReward> _newTimeReward = new global::System.Collections.Generic.List<global::structure.TimeReward>();
		[global::ProtoBuf.ProtoMember(5, Name=@"newTimeReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.TimeReward> newTimeReward
		{
			get { return _newTimeReward; }
		}
		
		/// <summary>
		/// The type is the RankResult nested further down in this class. Its default is LOSE (0),
		/// which is never written, so a result read with tag 6 absent comes back as LOSE.
		/// </summary>
		private global::message.ResFinishBattle.RankResult _rankResult = default(global::message.ResFinishBattle.RankResult);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"rankResult", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::message.ResFinishBattle.RankResult))]
		public global::message.ResFinishBattle.RankResult rankResult
		{
			get { return _rankResult; }
			set { _rankResult = value; }
		}
		
		/// <summary>
		/// Tag 7 varint; omitted when 0.
		/// </summary>
		private int _rewardCardEnergy = default(int);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"rewardCardEnergy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int rewardCardEnergy
		{
			get { return _rewardCardEnergy; }
			set { _rewardCardEnergy = value; }
		}
		
		/// <summary>
		/// Tag 8 varint; omitted when 0. It is a separate value from rewardCardEnergy, and nothing
		/// here links the two.
		/// </summary>
		private int _rewardCardEnergyCount = default(int);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"rewardCardEnergyCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int rewardCardEnergyCount
		{
			get { return _rewardCardEnergyCount; }
			set { _rewardCardEnergyCount = value; }
		}
		
		/// <summary>
		/// Optional User at tag 9; null when the sender omits it.
		/// </summary>
		private global::structure.User _user = null;
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.User user
		{
			get { return _user; }
			set { _user = value; }
		}
		
		/// <summary>
		/// Values travel as varints under key 0x30 (tag 6). WinUp, for example, encodes as 30 03.
		/// LOSE is value 0 and is also the field's default.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"RankResult")]
		public enum RankResult
		{
			[global::ProtoBuf.ProtoEnum(Name=@"LOSE", Value=0)]
			LOSE = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"WIN", Value=1)]
			WIN = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"WinDown", Value=2)]
			WinDown = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"WinUp", Value=3)]
			WinUp = 3,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResFinishCustomRoom")]
	public class ResFinishCustomRoom : global::ProtoBuf.IExtensible
	{
		public ResFinishCustomRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated int field.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResFinishHeroChallenge")]
	public class ResFinishHeroChallenge : global::ProtoBuf.IExtensible
	{
		public ResFinishHeroChallenge() {}
		
		/// <summary>
		/// Not packed: [1, 2, 3] encodes as 08 01 08 02 08 03, six bytes.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _challengeLineNo = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(1, Name=@"challengeLineNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> challengeLineNo
		{
			get { return _challengeLineNo; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResFinishLiveBroadcasting")]
	public class ResFinishLiveBroadcasting : global::ProtoBuf.IExtensible
	{
		public ResFinishLiveBroadcasting() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Two optional nested messages, a single-board record and a User.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResFinishSingleBattle")]
	public class ResFinishSingleBattle : global::ProtoBuf.IExtensible
	{
		public ResFinishSingleBattle() {}
		
		/// <summary>
		/// Tag 1, a length-prefixed message; null when absent. Two occurrences on the wire are
		/// merged into one object.
		/// </summary>
		private global::structure.SingleBoard _newSingleBoard = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"newSingleBoard", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.SingleBoard newSingleBoard
		{
			get { return _newSingleBoard; }
			set { _newSingleBoard = value; }
		}
		
		/// <summary>
		/// Tag 2 optional User; null when absent.
		/// </summary>
		private global::structure.User _user = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.User user
		{
			get { return _user; }
			set { _user = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated TimeReward list at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResFinishTutorialBattle")]
	public class ResFinishTutorialBattle : global::ProtoBuf.IExtensible
	{
		public ResFinishTutorialBattle() {}
		
		/// <summary>
		/// Reading appends to the pre-built list, so its count after decoding equals the number of
		/// tag-1 records in the payload.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.TimeReward> _newTimeReward = new global::System.Collections.Generic.List<global::structure.TimeReward>();
		[global::ProtoBuf.ProtoMember(1, Name=@"newTimeReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.TimeReward> newTimeReward
		{
			get { return _newTimeReward; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single optional profile message at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResFollow")]
	public class ResFollow : global::ProtoBuf.IExtensible
	{
		public ResFollow() {}
		
		/// <summary>
		/// Same tag and element type as ResFriendInvite's followUserProfile, so the bytes of either
		/// class decode as the other even though the property names differ.
		/// </summary>
		private global::structure.UserFollowProfile _userFollowProfile = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"userFollowProfile", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.UserFollowProfile userFollowProfile
		{
			get { return _userFollowProfile; }
			set { _userFollowProfile = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResForceLeaveGuild")]
	public class ResForceLeaveGuild : global::ProtoBuf.IExtensible
	{
		public ResForceLeaveGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A separate empty contract from ResForceLeaveGuild, with an identical body. Since the wire
	/// carries no type name, only the type the caller asks to read decides which of the two is
	/// produced.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResForceLeavGuild")]
	public class ResForceLeavGuild : global::ProtoBuf.IExtensible
	{
		public ResForceLeavGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One optional profile message at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResFriendInvite")]
	public class ResFriendInvite : global::ProtoBuf.IExtensible
	{
		public ResFriendInvite() {}
		
		/// <summary>
		/// Null when absent; two occurrences of tag 1 merge into a single UserFollowProfile.
		/// </summary>
		private global::structure.UserFollowProfile _followUserProfile = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"followUserProfile", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.UserFollowProfile followUserProfile
		{
			get { return _followUserProfile; }
			set { _followUserProfile = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One optional GameRule message.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGameRule")]
	public class ResGameRule : global::ProtoBuf.IExtensible
	{
		public ResGameRule() {}
		
		/// <summary>
		/// Tag 1; if the sender leaves it out this stays null, so callers must check it before
		/// reading any rule.
		/// </summary>
		private global::structure.GameRule _gameRule = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"gameRule", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.GameRule gameRule
		{
			get { return _gameRule; }
			set { _gameRule = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single optional ranking record.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetBattleRanking")]
	public class ResGetBattleRanking : global::ProtoBuf.IExtensible
	{
		public ResGetBattleRanking() {}
		
		/// <summary>
		/// Tag 1, a singular message. If a ResGetBattleRankingList payload, which repeats tag 1
		/// with the same type, is read here, protobuf merge rules fold all of its entries into this
		/// one object.
		/// </summary>
		private global::structure.RankingInfo _rankingInfo = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rankingInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.RankingInfo rankingInfo
		{
			get { return _rankingInfo; }
			set { _rankingInfo = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The repeated form of the ranking record, at the same tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetBattleRankingList")]
	public class ResGetBattleRankingList : global::ProtoBuf.IExtensible
	{
		public ResGetBattleRankingList() {}
		
		/// <summary>
		/// Each RankingInfo is its own tag-1 record, kept in the order received.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.RankingInfo> _rankingInfo = new global::System.Collections.Generic.List<global::structure.RankingInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"rankingInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.RankingInfo> rankingInfo
		{
			get { return _rankingInfo; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Two independent lists of score records, whose element types come from different namespaces.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetBattleScore")]
	public class ResGetBattleScore : global::ProtoBuf.IExtensible
	{
		public ResGetBattleScore() {}
		
		/// <summary>
		/// Tag 1, BattleScore messages with one record per element.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.BattleScore> _battleScores = new global::System.Collections.Generic.List<global::common.BattleScore>();
		[global::ProtoBuf.ProtoMember(1, Name=@"battleScores", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.BattleScore> battleScores
		{
			get { return _battleScores; }
		}
		
		/// <summary>
		/// Tag 2, a separate list. Its entries are not matched to battleScores by index anywhere in
		/// this class.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.BattleScoreSystem> _systemScores = new global::System.Collections.Generic.List<global::structure.BattleScoreSystem>();
		[global::ProtoBuf.ProtoMember(2, Name=@"systemScores", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.BattleScoreSystem> systemScores
		{
			get { return _systemScores; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated score-total list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetBattleScoreTotal")]
	public class ResGetBattleScoreTotal : global::ProtoBuf.IExtensible
	{
		public ResGetBattleScoreTotal() {}
		
		/// <summary>
		/// Empty when the sender writes no tag-1 records. It is never null, because the initializer
		/// creates the list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.BattleScoreTotal> _battleScoreTotals = new global::System.Collections.Generic.List<global::structure.BattleScoreTotal>();
		[global::ProtoBuf.ProtoMember(1, Name=@"battleScoreTotals", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.BattleScoreTotal> battleScoreTotals
		{
			get { return _battleScoreTotals; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated gacha record list at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetCardGachaList")]
	public class ResGetCardGachaList : global::ProtoBuf.IExtensible
	{
		public ResGetCardGachaList() {}
		
		/// <summary>
		/// Appends on read. Decoding into a reused instance therefore keeps old entries as well.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.CardGacha> _gacha = new global::System.Collections.Generic.List<global::structure.CardGacha>();
		[global::ProtoBuf.ProtoMember(1, Name=@"gacha", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.CardGacha> gacha
		{
			get { return _gacha; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated card list at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetCardList")]
	public class ResGetCardList : global::ProtoBuf.IExtensible
	{
		public ResGetCardList() {}
		
		/// <summary>
		/// Each CardInfo is length-prefixed, so a large list costs one key byte, one length varint
		/// and the body per card.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.CardInfo> _card = new global::System.Collections.Generic.List<global::structure.CardInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"card", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.CardInfo> card
		{
			get { return _card; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Competition snapshot with eight fields: three lists, two money ints, a recent-chat list, a
	/// regulation list and the room itself. Lists and nested messages are independent, and any of
	/// them may be empty or null.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetCompetitionInfo")]
	public class ResGetCompetitionInfo : global::ProtoBuf.IExtensible
	{
		public ResGetCompetitionInfo() {}
		
		/// <summary>
		/// Tag 1, log records in wire order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.CompeBattleLog> _battleLogList = new global::System.Collections.Generic.List<global::common.CompeBattleLog>();
		[global::ProtoBuf.ProtoMember(1, Name=@"battleLogList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.CompeBattleLog> battleLogList
		{
			get { return _battleLogList; }
		}
		
		/// <summary>
		/// Tag 2 here, while ResJoinCompetition carries the same element type at tag 1. Copying raw
		/// bytes between the two therefore fills the wrong list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.CompeMemberProfile> _memberList = new global::System.Collections.Generic.List<global::common.CompeMemberProfile>();
		[global::ProtoBuf.ProtoMember(2, Name=@"memberList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.CompeMemberProfile> memberList
		{
			get { return _memberList; }
		}
		
		/// <summary>
		/// Tag 3, mission records.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.CompeMission> _missionList = new global::System.Collections.Generic.List<global::common.CompeMission>();
		[global::ProtoBuf.ProtoMember(3, Name=@"missionList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.CompeMission> missionList
		{
			get { return _missionList; }
		}
		
		/// <summary>
		/// Tag 4 varint; omitted when 0.
		/// </summary>
		private int _moneyCharge = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"moneyCharge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyCharge
		{
			get { return _moneyCharge; }
			set { _moneyCharge = value; }
		}
		
		/// <summary>
		/// Tag 5 varint; omitted when 0.
		/// </summary>
		private int _moneyFree = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"moneyFree", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyFree
		{
			get { return _moneyFree; }
			set { _moneyFree = value; }
		}
		
		/// <summary>
		/// Tag 6. ResJoinCompetition puts its recentChatList at tag 2.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.ChatMessage> _recentChatList = new global::System.Collections.Generic.List<global::common.ChatMessage>();
		[global::ProtoBuf.ProtoMember(6, Name=@"recentChatList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.ChatMessage> recentChatList
		{
			get { return _recentChatList; }
		}
		
		/// <summary>
		/// Tag 7 nested message; null when absent.
		/// </summary>
		private global::common.BattleRegulationList _regulationList = null;
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"regulationList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.BattleRegulationList regulationList
		{
			get { return _regulationList; }
			set { _regulationList = value; }
		}
		
		/// <summary>
		/// Tag 8 nested room message; null when absent, so callers must check it before use.
		/// </summary>
		private global::common.CompetitionRoom _room = null;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"room", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.CompetitionRoom room
		{
			get { return _room; }
			set { _room = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated room list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetCompetitionList")]
	public class ResGetCompetitionList : global::ProtoBuf.IExtensible
	{
		public ResGetCompetitionList() {}
		
		/// <summary>
		/// Same tag and element type as ResSearchCompetition's competitionRoomList, so the bytes of
		/// the two are interchangeable.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.CompetitionRoom> _competitionRoomList = new global::System.Collections.Generic.List<global::common.CompetitionRoom>();
		[global::ProtoBuf.ProtoMember(1, Name=@"competitionRoomList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.CompetitionRoom> competitionRoomList
		{
			get { return _competitionRoomList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Result summary with nine fields: land counts, state and team enums, a reward count, money, a
	/// prize-winner list and a time value. The two enums take their zero value when absent.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetCompetitionResult")]
	public class ResGetCompetitionResult : global::ProtoBuf.IExtensible
	{
		public ResGetCompetitionResult() {}
		
		/// <summary>
		/// Tag 1; omitted when 0, so a team with no land and a missing field look the same to a
		/// reader.
		/// </summary>
		private int _blueTeamLandCount = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"blueTeamLandCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int blueTeamLandCount
		{
			get { return _blueTeamLandCount; }
			set { _blueTeamLandCount = value; }
		}
		
		/// <summary>
		/// An enum declared outside this namespace, written as a varint of its integer value. Its
		/// default is whatever member has value 0, and that value is never sent.
		/// </summary>
		private global::common.CompetitionState _competitionState = default(global::common.CompetitionState);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"competitionState", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::common.CompetitionState))]
		public global::common.CompetitionState competitionState
		{
			get { return _competitionState; }
			set { _competitionState = value; }
		}
		
		/// <summary>
		/// Tag 3 varint; omitted when 0.
		/// </summary>
		private int _getRewardCount = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"getRewardCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int getRewardCount
		{
			get { return _getRewardCount; }
			set { _getRewardCount = value; }
		}
		
		/// <summary>
		/// Tag 4 varint.
		/// </summary>
		private int _moneyCharge = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"moneyCharge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyCharge
		{
			get { return _moneyCharge; }
			set { _moneyCharge = value; }
		}
		
		/// <summary>
		/// Tag 5 varint.
		/// </summary>
		private int _moneyFree = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"moneyFree", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyFree
		{
			get { return _moneyFree; }
			set { _moneyFree = value; }
		}
		
		/// <summary>
		/// Tag 6, prize-winner records in wire order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.CompePrizeWinner> _prizeWinnerList = new global::System.Collections.Generic.List<global::common.CompePrizeWinner>();
		[global::ProtoBuf.ProtoMember(6, Name=@"prizeWinnerList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.CompePrizeWinner> prizeWinnerList
		{
			get { return _prizeWinnerList; }
		}
		
		/// <summary>
		/// Tag 7; paired by name with blueTeamLandCount at tag 1, but the class enforces no
		/// relation between the two values.
		/// </summary>
		private int _redTeamLandCount = default(int);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"redTeamLandCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int redTeamLandCount
		{
			get { return _redTeamLandCount; }
			set { _redTeamLandCount = value; }
		}
		
		/// <summary>
		/// A 32-bit int, so whatever it measures is capped at 2,147,483,647. It is omitted at 0.
		/// </summary>
		private int _roughlyAggregateTime = default(int);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"roughlyAggregateTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roughlyAggregateTime
		{
			get { return _roughlyAggregateTime; }
			set { _roughlyAggregateTime = value; }
		}
		
		/// <summary>
		/// Tag 9 enum. Absent means the enum's zero member; reading cannot distinguish that from
		/// the sender explicitly choosing it.
		/// </summary>
		private global::common.CompetitionTeam _winTeam = default(global::common.CompetitionTeam);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"winTeam", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::common.CompetitionTeam))]
		public global::common.CompetitionTeam winTeam
		{
			get { return _winTeam; }
			set { _winTeam = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated deck list at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetDeckList")]
	public class ResGetDeckList : global::ProtoBuf.IExtensible
	{
		public ResGetDeckList() {}
		
		/// <summary>
		/// Same tag and element type as ResSetDeckList's deck, so the two types decode each other's
		/// bytes.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.DeckInfo> _deck = new global::System.Collections.Generic.List<global::structure.DeckInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"deck", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.DeckInfo> deck
		{
			get { return _deck; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty contract; any ids the sender includes are reachable only through the extension API.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetFollowerIdList")]
	public class ResGetFollowerIdList : global::ProtoBuf.IExtensible
	{
		public ResGetFollowerIdList() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated profile list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetFollowerList")]
	public class ResGetFollowerList : global::ProtoBuf.IExtensible
	{
		public ResGetFollowerList() {}
		
		/// <summary>
		/// Same tag and element type as ResSearchUser's profile list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Profile> _profile = new global::System.Collections.Generic.List<global::structure.Profile>();
		[global::ProtoBuf.ProtoMember(1, Name=@"profile", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Profile> profile
		{
			get { return _profile; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated follow-profile list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetFollowList")]
	public class ResGetFollowList : global::ProtoBuf.IExtensible
	{
		public ResGetFollowList() {}
		
		/// <summary>
		/// Tag 1. Each element is written with key 0x0A, then its length, then the body.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.UserFollowProfile> _userFollowProfile = new global::System.Collections.Generic.List<global::structure.UserFollowProfile>();
		[global::ProtoBuf.ProtoMember(1, Name=@"userFollowProfile", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.UserFollowProfile> userFollowProfile
		{
			get { return _userFollowProfile; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated ranking list, shaped exactly like ResGetBattleRankingList.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetFriendBattleRankingList")]
	public class ResGetFriendBattleRankingList : global::ProtoBuf.IExtensible
	{
		public ResGetFriendBattleRankingList() {}
		
		/// <summary>
		/// Same tag and type as that type's rankingInfo, so the bytes are interchangeable.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.RankingInfo> _rankingInfo = new global::System.Collections.Generic.List<global::structure.RankingInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"rankingInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.RankingInfo> rankingInfo
		{
			get { return _rankingInfo; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated friend-deck list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetFriendDeck")]
	public class ResGetFriendDeck : global::ProtoBuf.IExtensible
	{
		public ResGetFriendDeck() {}
		
		/// <summary>
		/// Filled by Add during decoding; an absent field leaves it empty.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.FriendDeckInfo> _deckList = new global::System.Collections.Generic.List<global::structure.FriendDeckInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"deckList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.FriendDeckInfo> deckList
		{
			get { return _deckList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One optional guild message.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetGuildInfo")]
	public class ResGetGuildInfo : global::ProtoBuf.IExtensible
	{
		public ResGetGuildInfo() {}
		
		/// <summary>
		/// Null when the sender omits it, which also happens when a guild object would otherwise be
		/// empty, since null is not written.
		/// </summary>
		private global::structure.Guild _guildInfo = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Guild guildInfo
		{
			get { return _guildInfo; }
			set { _guildInfo = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty contract with no typed request data.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetGuildJoinRequest")]
	public class ResGetGuildJoinRequest : global::ProtoBuf.IExtensible
	{
		public ResGetGuildJoinRequest() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated guild list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetGuildList")]
	public class ResGetGuildList : global::ProtoBuf.IExtensible
	{
		public ResGetGuildList() {}
		
		/// <summary>
		/// Guild records in wire order; duplicates are kept.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Guild> _guildList = new global::System.Collections.Generic.List<global::structure.Guild>();
		[global::ProtoBuf.ProtoMember(1, Name=@"guildList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Guild> guildList
		{
			get { return _guildList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Three lists: arena rooms, custom rooms and guild tweet records.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetGuildTweet")]
	public class ResGetGuildTweet : global::ProtoBuf.IExtensible
	{
		public ResGetGuildTweet() {}
		
		/// <summary>
		/// Tag 1, using the RoomInfo from the structure namespace, not the empty nested
		/// DbgResGetHighlight.RoomInfo.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.RoomInfo> _arenaRoom = new global::System.Collections.Generic.List<global::structure.RoomInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"arenaRoom", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.RoomInfo> arenaRoom
		{
			get { return _arenaRoom; }
		}
		
		/// <summary>
		/// Tag 2; same element type as arenaRoom, and only the tag decides which list an entry
		/// lands in.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.RoomInfo> _customRoom = new global::System.Collections.Generic.List<global::structure.RoomInfo>();
		[global::ProtoBuf.ProtoMember(2, Name=@"customRoom", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.RoomInfo> customRoom
		{
			get { return _customRoom; }
		}
		
		/// <summary>
		/// Tag 3, GuildTweetInfo records. ResGetTweet uses TweetInfo at this tag instead, so the
		/// two types' third lists hold different element types.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.GuildTweetInfo> _tweetInfo = new global::System.Collections.Generic.List<global::structure.GuildTweetInfo>();
		[global::ProtoBuf.ProtoMember(3, Name=@"tweetInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.GuildTweetInfo> tweetInfo
		{
			get { return _tweetInfo; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated hero-gacha list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetHeroGachaList")]
	public class ResGetHeroGachaList : global::ProtoBuf.IExtensible
	{
		public ResGetHeroGachaList() {}
		
		/// <summary>
		/// Tag 1. The element type differs from ResGetCardGachaList's list at the same tag.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.HeroGacha> _gacha = new global::System.Collections.Generic.List<global::structure.HeroGacha>();
		[global::ProtoBuf.ProtoMember(1, Name=@"gacha", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.HeroGacha> gacha
		{
			get { return _gacha; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated hero list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetHeroList")]
	public class ResGetHeroList : global::ProtoBuf.IExtensible
	{
		public ResGetHeroList() {}
		
		/// <summary>
		/// Appends during decoding; empty when the sender writes no tag-1 records.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.HeroInfo> _hero = new global::System.Collections.Generic.List<global::structure.HeroInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"hero", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.HeroInfo> hero
		{
			get { return _hero; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated hero-medal list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetHeroMedal")]
	public class ResGetHeroMedal : global::ProtoBuf.IExtensible
	{
		public ResGetHeroMedal() {}
		
		/// <summary>
		/// Each element is length-prefixed under key 0x0A.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.HeroMedalInfo> _heroMedalList = new global::System.Collections.Generic.List<global::structure.HeroMedalInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"heroMedalList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.HeroMedalInfo> heroMedalList
		{
			get { return _heroMedalList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The largest reply here, with twenty fields plus three nested helper types. Tags 1 to 15 take
	/// a one-byte key and tags 16 to 20 take two bytes, because the key is tag shifted left 3 and
	/// must be below 128 to fit in one byte. Tag 16 as a varint, for example, encodes its key as 80
	/// 01. Declaring the nested types after the fields does not affect the wire layout, which
	/// follows tags only.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetHighlight")]
	public class ResGetHighlight : global::ProtoBuf.IExtensible
	{
		public ResGetHighlight() {}
		
		/// <summary>
		/// Tag 1 varint; omitted when 0.
		/// </summary>
		private int _achievedMissionCnt = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"achievedMissionCnt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int achievedMissionCnt
		{
			get { return _achievedMissionCnt; }
			set { _achievedMissionCnt = value; }
		}
		
		/// <summary>
		/// Tag 2, structure.RoomInfo records.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.RoomInfo> _arenaRoom = new global::System.Collections.Generic.List<global::structure.RoomInfo>();
		[global::ProtoBuf.ProtoMember(2, Name=@"arenaRoom", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.RoomInfo> arenaRoom
		{
			get { return _arenaRoom; }
		}
		
		/// <summary>
		/// Tag 3 varint; omitted when 0.
		/// </summary>
		private int _battlePoint = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"battlePoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int battlePoint
		{
			get { return _battlePoint; }
			set { _battlePoint = value; }
		}
		
		/// <summary>
		/// An enum declared outside this namespace, at tag 4. Its zero member is both its default
		/// and the value a reader sees when the field is absent.
		/// </summary>
		private global::structure.BattleRank _battleRank = default(global::structure.BattleRank);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"battleRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.BattleRank))]
		public global::structure.BattleRank battleRank
		{
			get { return _battleRank; }
			set { _battleRank = value; }
		}
		
		/// <summary>
		/// Tag 5. It has the same element type as arenaRoom, so only the tag keeps the two lists
		/// apart.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.RoomInfo> _customRoom = new global::System.Collections.Generic.List<global::structure.RoomInfo>();
		[global::ProtoBuf.ProtoMember(5, Name=@"customRoom", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.RoomInfo> customRoom
		{
			get { return _customRoom; }
		}
		
		/// <summary>
		/// Tag 6 varint.
		/// </summary>
		private int _followerNum = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"followerNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int followerNum
		{
			get { return _followerNum; }
			set { _followerNum = value; }
		}
		
		/// <summary>
		/// Tag 7, GuildTweetInfo records.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.GuildTweetInfo> _guildTweetInfo = new global::System.Collections.Generic.List<global::structure.GuildTweetInfo>();
		[global::ProtoBuf.ProtoMember(7, Name=@"guildTweetInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.GuildTweetInfo> guildTweetInfo
		{
			get { return _guildTweetInfo; }
		}
		
		/// <summary>
		/// Tag 8, holding the nested InfomationJson declared below. Null when absent; two
		/// occurrences merge.
		/// </summary>
		private global::message.ResGetHighlight.InfomationJson _infomation = null;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"infomation", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::message.ResGetHighlight.InfomationJson infomation
		{
			get { return _infomation; }
			set { _infomation = value; }
		}
		
		/// <summary>
		/// Tag 9; only true is written, and its key is 0x48.
		/// </summary>
		private bool _isMaintenance = default(bool);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"isMaintenance", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isMaintenance
		{
			get { return _isMaintenance; }
			set { _isMaintenance = value; }
		}
		
		/// <summary>
		/// Tag 10, the nested LoginPopupInfo records. The key for each element is 0x52.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::message.ResGetHighlight.LoginPopupInfo> _loginPopup = new global::System.Collections.Generic.List<global::message.ResGetHighlight.LoginPopupInfo>();
		[global::ProtoBuf.ProtoMember(10, Name=@"loginPopup", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::message.ResGetHighlight.LoginPopupInfo> loginPopup
		{
			get { return _loginPopup; }
		}
		
		/// <summary>
		/// Tag 11 varint.
		/// </summary>
		private int _loginRewardId = default(int);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"loginRewardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int loginRewardId
		{
			get { return _loginRewardId; }
			set { _loginRewardId = value; }
		}
		
		/// <summary>
		/// Tag 12 varint.
		/// </summary>
		private int _loginRewardNextCnt = default(int);
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"loginRewardNextCnt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int loginRewardNextCnt
		{
			get { return _loginRewardNextCnt; }
			set { _loginRewardNextCnt = value; }
		}
		
		/// <summary>
		/// Tag 13 varint.
		/// </summary>
		private int _newMissionCnt = default(int);
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"newMissionCnt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int newMissionCnt
		{
			get { return _newMissionCnt; }
			set { _newMissionCnt = value; }
		}
		
		/// <summary>
		/// Tag 14, holding the nested PenaltyState. None is 0 and is never written.
		/// </summary>
		private global::message.ResGetHighlight.PenaltyState _penaltyState = default(global::message.ResGetHighlight.PenaltyState);
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"penaltyState", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::message.ResGetHighlight.PenaltyState))]
		public global::message.ResGetHighlight.PenaltyState penaltyState
		{
			get { return _penaltyState; }
			set { _penaltyState = value; }
		}
		
		/// <summary>
		/// Tag 15 is the last tag with a one-byte key (0x78 for varint elements). It is not packed,
		/// so each int repeats that key.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _rankingRewardList = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(15, Name=@"rankingRewardList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> rankingRewardList
		{
			get { return _rankingRewardList; }
		}
		
		/// <summary>
		/// Tag 16, the first two-byte key: a rewardCnt of 3 encodes as 80 01 03.
		/// </summary>
		private int _rewardCnt = default(int);
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"rewardCnt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int rewardCnt
		{
			get { return _rewardCnt; }
			set { _rewardCnt = value; }
		}
		
		/// <summary>
		/// Tag 17; each element is written as 88 01 followed by the value.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _rewardLoginIdList = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(17, Name=@"rewardLoginIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> rewardLoginIdList
		{
			get { return _rewardLoginIdList; }
		}
		
		/// <summary>
		/// Tag 18, the nested RewardLoginSerial records, each written with key 92 01 and then its
		/// length.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::message.ResGetHighlight.RewardLoginSerial> _rewardLoginSerial = new global::System.Collections.Generic.List<global::message.ResGetHighlight.RewardLoginSerial>();
		[global::ProtoBuf.ProtoMember(18, Name=@"rewardLoginSerial", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::message.ResGetHighlight.RewardLoginSerial> rewardLoginSerial
		{
			get { return _rewardLoginSerial; }
		}
		
		/// <summary>
		/// Tag 19, the RewardLoginStraight records, the same element type that
		/// ResReserveLoginReward uses.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.RewardLoginStraight> _rewardLoginStraightList = new global::System.Collections.Generic.List<global::structure.RewardLoginStraight>();
		[global::ProtoBuf.ProtoMember(19, Name=@"rewardLoginStraightList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.RewardLoginStraight> rewardLoginStraightList
		{
			get { return _rewardLoginStraightList; }
		}
		
		/// <summary>
		/// Tag 20, the highest tag in this class; each element key is A2 01.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.TweetInfo> _tweetInfo = new global::System.Collections.Generic.List<global::structure.TweetInfo>();
		[global::ProtoBuf.ProtoMember(20, Name=@"tweetInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.TweetInfo> tweetInfo
		{
			get { return _tweetInfo; }
		}
		
		/// <summary>
		/// Despite the word Json in its name, this is serialized as a nested protobuf message: one
		/// int and four strings at tags 1 to 5, carried inside the parent's tag 8.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InfomationJson")]
		public class InfomationJson : global::ProtoBuf.IExtensible
		{
			public InfomationJson() {}
			
			/// <summary>
			/// An int varint; omitted when 0.
			/// </summary>
			private int _lastUpdate = default(int);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"lastUpdate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int lastUpdate
			{
				get { return _lastUpdate; }
				set { _lastUpdate = value; }
			}
			
			/// <summary>
			/// This property shares its name with the parent's infomation property, but it is a
			/// string at tag 2 of this nested message and has no link to the parent's tag 8.
			/// </summary>
			private string _infomation = "";
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"infomation", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string infomation
			{
				get { return _infomation; }
				set { _infomation = value; }
			}
			
			/// <summary>
			/// A string at tag 3; "" is left out.
			/// </summary>
			private string _fixedBanner = "";
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"fixedBanner", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string fixedBanner
			{
				get { return _fixedBanner; }
				set { _fixedBanner = value; }
			}
			
			/// <summary>
			/// A string at tag 4; "" is left out.
			/// </summary>
			private string _rotationBanner = "";
			[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"rotationBanner", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string rotationBanner
			{
				get { return _rotationBanner; }
				set { _rotationBanner = value; }
			}
			
			/// <summary>
			/// A string at tag 5; "" is left out.
			/// </summary>
			private string _textInfomation = "";
			[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"textInfomation", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string textInfomation
			{
				get { return _textInfomation; }
				set { _textInfomation = value; }
			}
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
		
		/// <summary>
		/// A nested record with four numbers and two strings, carried as the parent's repeated tag
		/// 10.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LoginPopupInfo")]
		public class LoginPopupInfo : global::ProtoBuf.IExtensible
		{
			public LoginPopupInfo() {}
			
			/// <summary>
			/// Tag 1 int.
			/// </summary>
			private int _cycle = default(int);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cycle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int cycle
			{
				get { return _cycle; }
				set { _cycle = value; }
			}
			
			/// <summary>
			/// Tag 2 int. Entries are kept in wire order no matter what this value says; nothing
			/// here sorts by it.
			/// </summary>
			private int _order = default(int);
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"order", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int order
			{
				get { return _order; }
				set { _order = value; }
			}
			
			/// <summary>
			/// A 64-bit signed varint. Positive values need up to nine bytes on the wire; 0 is not
			/// written.
			/// </summary>
			private long _start_date = default(long);
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"start_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(long))]
			public long start_date
			{
				get { return _start_date; }
				set { _start_date = value; }
			}
			
			/// <summary>
			/// Tag 4 int; omitted when 0.
			/// </summary>
			private int _id = default(int);
			[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int id
			{
				get { return _id; }
				set { _id = value; }
			}
			
			/// <summary>
			/// Tag 5 string.
			/// </summary>
			private string _webViewUrl = "";
			[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"webViewUrl", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string webViewUrl
			{
				get { return _webViewUrl; }
				set { _webViewUrl = value; }
			}
			
			/// <summary>
			/// Tag 6 string.
			/// </summary>
			private string _bannerUrl = "";
			[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"bannerUrl", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string bannerUrl
			{
				get { return _bannerUrl; }
				set { _bannerUrl = value; }
			}
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
		
		/// <summary>
		/// Three members numbered 0 to 2. Only a nonzero value reaches the wire, for example
		/// Penalty30 as key 0x70 then 02.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"PenaltyState")]
		public enum PenaltyState
		{
			[global::ProtoBuf.ProtoEnum(Name=@"None", Value=0)]
			None = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"Penalty15", Value=1)]
			Penalty15 = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"Penalty30", Value=2)]
			Penalty30 = 2,
		}
		
		/// <summary>
		/// A nested record with one long and two ints, carried as the parent's repeated tag 18.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RewardLoginSerial")]
		public class RewardLoginSerial : global::ProtoBuf.IExtensible
		{
			public RewardLoginSerial() {}
			
			/// <summary>
			/// A 64-bit varint, omitted when 0. It is an independent field from
			/// LoginPopupInfo.start_date even though both are longs.
			/// </summary>
			private long _first_date = default(long);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"first_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(long))]
			public long first_date
			{
				get { return _first_date; }
				set { _first_date = value; }
			}
			
			/// <summary>
			/// Tag 2 int.
			/// </summary>
			private int _id = default(int);
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int id
			{
				get { return _id; }
				set { _id = value; }
			}
			
			/// <summary>
			/// Tag 3 int; omitted when 0, so the first index and a missing value read the same.
			/// </summary>
			private int _reward_index = default(int);
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"reward_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int reward_index
			{
				get { return _reward_index; }
				set { _reward_index = value; }
			}
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated int list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetIcon")]
	public class ResGetIcon : global::ProtoBuf.IExtensible
	{
		public ResGetIcon() {}
		
		/// <summary>
		/// Not packed; an empty list writes nothing and reads back empty.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _iconIdList = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(1, Name=@"iconIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> iconIdList
		{
			get { return _iconIdList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated room list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetJoinCompetition")]
	public class ResGetJoinCompetition : global::ProtoBuf.IExtensible
	{
		public ResGetJoinCompetition() {}
		
		/// <summary>
		/// Tag 1, the same element type as ResGetCompetitionList uses.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.CompetitionRoom> _joinRoomList = new global::System.Collections.Generic.List<global::common.CompetitionRoom>();
		[global::ProtoBuf.ProtoMember(1, Name=@"joinRoomList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.CompetitionRoom> joinRoomList
		{
			get { return _joinRoomList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated mission list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetMissionList")]
	public class ResGetMissionList : global::ProtoBuf.IExtensible
	{
		public ResGetMissionList() {}
		
		/// <summary>
		/// Same element type as ResTakeMissionReward's mission list at tag 1, so the bytes are
		/// interchangeable for that field.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Mission> _mission = new global::System.Collections.Generic.List<global::structure.Mission>();
		[global::ProtoBuf.ProtoMember(1, Name=@"mission", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Mission> mission
		{
			get { return _mission; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated int list at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetPhrase")]
	public class ResGetPhrase : global::ProtoBuf.IExtensible
	{
		public ResGetPhrase() {}
		
		/// <summary>
		/// Identical in layout to ResGetPhraseList below, so either type decodes the other's bytes.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _phraseIdList = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(1, Name=@"phraseIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> phraseIdList
		{
			get { return _phraseIdList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated int list at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetPhraseList")]
	public class ResGetPhraseList : global::ProtoBuf.IExtensible
	{
		public ResGetPhraseList() {}
		
		/// <summary>
		/// Each id is written with key 0x08, so [1, 2] takes four bytes.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _phraseIdList = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(1, Name=@"phraseIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> phraseIdList
		{
			get { return _phraseIdList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty contract with no typed members.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetRecommendGuild")]
	public class ResGetRecommendGuild : global::ProtoBuf.IExtensible
	{
		public ResGetRecommendGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated list of the nested RecommendUser records.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetRecommendUser")]
	public class ResGetRecommendUser : global::ProtoBuf.IExtensible
	{
		public ResGetRecommendUser() {}
		
		/// <summary>
		/// Tag 1; each element is a length-prefixed RecommendUser.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::message.ResGetRecommendUser.RecommendUser> _recommendUser = new global::System.Collections.Generic.List<global::message.ResGetRecommendUser.RecommendUser>();
		[global::ProtoBuf.ProtoMember(1, Name=@"recommendUser", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::message.ResGetRecommendUser.RecommendUser> recommendUser
		{
			get { return _recommendUser; }
		}
		
		/// <summary>
		/// A nested record pairing an int with an optional profile.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RecommendUser")]
		public class RecommendUser : global::ProtoBuf.IExtensible
		{
			public RecommendUser() {}
			
			/// <summary>
			/// Tag 1 int; omitted when 0.
			/// </summary>
			private int _recommendType = default(int);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"recommendType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int recommendType
			{
				get { return _recommendType; }
				set { _recommendType = value; }
			}
			
			/// <summary>
			/// Tag 2 nested profile; null when absent, so a record may carry only a type and no
			/// profile.
			/// </summary>
			private global::structure.Profile _profile = null;
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"profile", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(null)]
			public global::structure.Profile profile
			{
				get { return _profile; }
				set { _profile = value; }
			}
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Three lists of the same element type; only the tag decides where a replay entry lands.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetReplay")]
	public class ResGetReplay : global::ProtoBuf.IExtensible
	{
		public ResGetReplay() {}
		
		/// <summary>
		/// Tag 1.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.BattleReplayInfo> _featuredCustomReplays = new global::System.Collections.Generic.List<global::structure.BattleReplayInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"featuredCustomReplays", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.BattleReplayInfo> featuredCustomReplays
		{
			get { return _featuredCustomReplays; }
		}
		
		/// <summary>
		/// Tag 2; an entry here is separate from one with the same content in the other lists.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.BattleReplayInfo> _featuredRankReplays = new global::System.Collections.Generic.List<global::structure.BattleReplayInfo>();
		[global::ProtoBuf.ProtoMember(2, Name=@"featuredRankReplays", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.BattleReplayInfo> featuredRankReplays
		{
			get { return _featuredRankReplays; }
		}
		
		/// <summary>
		/// Tag 3, kept in wire order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.BattleReplayInfo> _latestReplays = new global::System.Collections.Generic.List<global::structure.BattleReplayInfo>();
		[global::ProtoBuf.ProtoMember(3, Name=@"latestReplays", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.BattleReplayInfo> latestReplays
		{
			get { return _latestReplays; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty contract; replay bytes, if any are sent, are held only as unknown fields.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetReplayData")]
	public class ResGetReplayData : global::ProtoBuf.IExtensible
	{
		public ResGetReplayData() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetRewardBox")]
	public class ResGetRewardBox : global::ProtoBuf.IExtensible
	{
		public ResGetRewardBox() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated single-board list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetSingleBoardList")]
	public class ResGetSingleBoardList : global::ProtoBuf.IExtensible
	{
		public ResGetSingleBoardList() {}
		
		/// <summary>
		/// Same element type as ResFinishSingleBattle's newSingleBoard, but that field is singular
		/// and at tag 1 there too.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.SingleBoard> _singleBoard = new global::System.Collections.Generic.List<global::structure.SingleBoard>();
		[global::ProtoBuf.ProtoMember(1, Name=@"singleBoard", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.SingleBoard> singleBoard
		{
			get { return _singleBoard; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated ticket list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetTicket")]
	public class ResGetTicket : global::ProtoBuf.IExtensible
	{
		public ResGetTicket() {}
		
		/// <summary>
		/// Tag 1 TicketInfo records. ResPlayCardGacha uses this element type at tags 7 and 12.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.TicketInfo> _ticketList = new global::System.Collections.Generic.List<global::structure.TicketInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"ticketList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.TicketInfo> ticketList
		{
			get { return _ticketList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated TimeReward list at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetTimeReward")]
	public class ResGetTimeReward : global::ProtoBuf.IExtensible
	{
		public ResGetTimeReward() {}
		
		/// <summary>
		/// Shares its tag and element type with ResFinishTutorialBattle's list, so the two types
		/// decode each other's bytes.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.TimeReward> _timeReward = new global::System.Collections.Generic.List<global::structure.TimeReward>();
		[global::ProtoBuf.ProtoMember(1, Name=@"timeReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.TimeReward> timeReward
		{
			get { return _timeReward; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated int list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetTutorial")]
	public class ResGetTutorial : global::ProtoBuf.IExtensible
	{
		public ResGetTutorial() {}
		
		/// <summary>
		/// Not packed; the ids come back in the order they were sent, with duplicates kept.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _tutorialId = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(1, Name=@"tutorialId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> tutorialId
		{
			get { return _tutorialId; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The same three-list layout as ResGetGuildTweet, except that tag 3 holds TweetInfo instead of
	/// GuildTweetInfo.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetTweet")]
	public class ResGetTweet : global::ProtoBuf.IExtensible
	{
		public ResGetTweet() {}
		
		/// <summary>
		/// Tag 1, structure.RoomInfo records.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.RoomInfo> _arenaRoom = new global::System.Collections.Generic.List<global::structure.RoomInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"arenaRoom", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.RoomInfo> arenaRoom
		{
			get { return _arenaRoom; }
		}
		
		/// <summary>
		/// Tag 2, structure.RoomInfo records.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.RoomInfo> _customRoom = new global::System.Collections.Generic.List<global::structure.RoomInfo>();
		[global::ProtoBuf.ProtoMember(2, Name=@"customRoom", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.RoomInfo> customRoom
		{
			get { return _customRoom; }
		}
		
		/// <summary>
		/// Tag 3. Reading GuildTweetInfo bytes here would decode them with TweetInfo's field
		/// layout, not GuildTweetInfo's.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.TweetInfo> _tweetInfo = new global::System.Collections.Generic.List<global::structure.TweetInfo>();
		[global::ProtoBuf.ProtoMember(3, Name=@"tweetInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.TweetInfo> tweetInfo
		{
			get { return _tweetInfo; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated medal list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGetUserMedal")]
	public class ResGetUserMedal : global::ProtoBuf.IExtensible
	{
		public ResGetUserMedal() {}
		
		/// <summary>
		/// Tag 1. ResPlayCardGacha and ResPlayHeroGacha each carry a single UserMedalInfo instead
		/// of a list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.UserMedalInfo> _userMedalList = new global::System.Collections.Generic.List<global::structure.UserMedalInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"userMedalList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.UserMedalInfo> userMedalList
		{
			get { return _userMedalList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGuildJoinRequestApprove")]
	public class ResGuildJoinRequestApprove : global::ProtoBuf.IExtensible
	{
		public ResGuildJoinRequestApprove() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGuildJoinRequestCancel")]
	public class ResGuildJoinRequestCancel : global::ProtoBuf.IExtensible
	{
		public ResGuildJoinRequestCancel() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One int at tag 1, the same layout as ResCloseGuild and ResLeaveGuild.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGuildMasterMigration")]
	public class ResGuildMasterMigration : global::ProtoBuf.IExtensible
	{
		public ResGuildMasterMigration() {}
		
		/// <summary>
		/// Omitted when 0, so a reader cannot tell an explicit 0 from a missing field.
		/// </summary>
		private int _mainGuildId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mainGuildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int mainGuildId
		{
			get { return _mainGuildId; }
			set { _mainGuildId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One optional guild-tweet message.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResGuildTweet")]
	public class ResGuildTweet : global::ProtoBuf.IExtensible
	{
		public ResGuildTweet() {}
		
		/// <summary>
		/// Singular tag 1; if the sender writes several records, they merge into one object.
		/// </summary>
		private global::structure.GuildTweetInfo _tweetInfo = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"tweetInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.GuildTweetInfo tweetInfo
		{
			get { return _tweetInfo; }
			set { _tweetInfo = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty contract; a heartbeat reply carries no typed data.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResHeartbeat")]
	public class ResHeartbeat : global::ProtoBuf.IExtensible
	{
		public ResHeartbeat() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResInviteArenaRoom")]
	public class ResInviteArenaRoom : global::ProtoBuf.IExtensible
	{
		public ResInviteArenaRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResInviteArenaRoomGuild")]
	public class ResInviteArenaRoomGuild : global::ProtoBuf.IExtensible
	{
		public ResInviteArenaRoomGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResInviteCustomRoom")]
	public class ResInviteCustomRoom : global::ProtoBuf.IExtensible
	{
		public ResInviteCustomRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResInviteCustomRoomGuild")]
	public class ResInviteCustomRoomGuild : global::ProtoBuf.IExtensible
	{
		public ResInviteCustomRoomGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A repeated enum list plus an arena id.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResJoinArenaRoom")]
	public class ResJoinArenaRoom : global::ProtoBuf.IExtensible
	{
		public ResJoinArenaRoom() {}
		
		/// <summary>
		/// Tag 1, enum values in wire order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType> _ngList = new global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType>();
		[global::ProtoBuf.ProtoMember(1, Name=@"ngList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType> ngList
		{
			get { return _ngList; }
		}
		
		/// <summary>
		/// Tag 2 varint; for example 7 encodes as 10 07.
		/// </summary>
		private int _arenaId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"arenaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int arenaId
		{
			get { return _arenaId; }
			set { _arenaId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResJoinCancelCompetition")]
	public class ResJoinCancelCompetition : global::ProtoBuf.IExtensible
	{
		public ResJoinCancelCompetition() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A member list and a recent-chat list, at tags 1 and 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResJoinCompetition")]
	public class ResJoinCompetition : global::ProtoBuf.IExtensible
	{
		public ResJoinCompetition() {}
		
		/// <summary>
		/// Tag 1 here; ResGetCompetitionInfo holds this element type at tag 2.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.CompeMemberProfile> _memberList = new global::System.Collections.Generic.List<global::common.CompeMemberProfile>();
		[global::ProtoBuf.ProtoMember(1, Name=@"memberList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.CompeMemberProfile> memberList
		{
			get { return _memberList; }
		}
		
		/// <summary>
		/// Tag 2 here; ResGetCompetitionInfo holds it at tag 6.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.ChatMessage> _recentChatList = new global::System.Collections.Generic.List<global::common.ChatMessage>();
		[global::ProtoBuf.ProtoMember(2, Name=@"recentChatList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.ChatMessage> recentChatList
		{
			get { return _recentChatList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The same layout as ResEntryCompeBattle: enum list at tag 1, regulation list at tag 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResJoinCustomRoom")]
	public class ResJoinCustomRoom : global::ProtoBuf.IExtensible
	{
		public ResJoinCustomRoom() {}
		
		/// <summary>
		/// Tag 1; one key per element.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType> _ngList = new global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType>();
		[global::ProtoBuf.ProtoMember(1, Name=@"ngList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType> ngList
		{
			get { return _ngList; }
		}
		
		/// <summary>
		/// Tag 2 nested message; null when absent.
		/// </summary>
		private global::common.BattleRegulationList _regulationList = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"regulationList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.BattleRegulationList regulationList
		{
			get { return _regulationList; }
			set { _regulationList = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResJoinCustomRoomAsAudience")]
	public class ResJoinCustomRoomAsAudience : global::ProtoBuf.IExtensible
	{
		public ResJoinCustomRoomAsAudience() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One enum result field.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResJoinGame")]
	public class ResJoinGame : global::ProtoBuf.IExtensible
	{
		public ResJoinGame() {}
		
		/// <summary>
		/// The default is SUCCESS (0), which is never written, so a reply with zero bytes decodes
		/// as SUCCESS. Only RECONNECT appears on the wire, as 08 01.
		/// </summary>
		private global::message.ResJoinGame.ResultType _result = default(global::message.ResJoinGame.ResultType);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::message.ResJoinGame.ResultType))]
		public global::message.ResJoinGame.ResultType result
		{
			get { return _result; }
			set { _result = value; }
		}
		
		/// <summary>
		/// Two members. A reader must treat an absent field as SUCCESS, because that is the zero
		/// value.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"ResultType")]
		public enum ResultType
		{
			[global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=0)]
			SUCCESS = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"RECONNECT", Value=1)]
			RECONNECT = 1,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResJoinGameAudience")]
	public class ResJoinGameAudience : global::ProtoBuf.IExtensible
	{
		public ResJoinGameAudience() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResJoinGuild")]
	public class ResJoinGuild : global::ProtoBuf.IExtensible
	{
		public ResJoinGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated enum list at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResJoinRankMatching")]
	public class ResJoinRankMatching : global::ProtoBuf.IExtensible
	{
		public ResJoinRankMatching() {}
		
		/// <summary>
		/// Left empty when the sender writes no tag-1 records.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType> _ngList = new global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType>();
		[global::ProtoBuf.ProtoMember(1, Name=@"ngList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<global::common.BattleRegulation.RegulationType> ngList
		{
			get { return _ngList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A separate empty contract from ResLeaveCompetitionRoom with an identical body; the type the
	/// caller picks is what decides which one is produced.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResLeavCompetitionRoom")]
	public class ResLeavCompetitionRoom : global::ProtoBuf.IExtensible
	{
		public ResLeavCompetitionRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResLeaveArenaRoom")]
	public class ResLeaveArenaRoom : global::ProtoBuf.IExtensible
	{
		public ResLeaveArenaRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResLeaveCompeBattle")]
	public class ResLeaveCompeBattle : global::ProtoBuf.IExtensible
	{
		public ResLeaveCompeBattle() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResLeaveCompetitionRoom")]
	public class ResLeaveCompetitionRoom : global::ProtoBuf.IExtensible
	{
		public ResLeaveCompetitionRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResLeaveCustomRoom")]
	public class ResLeaveCustomRoom : global::ProtoBuf.IExtensible
	{
		public ResLeaveCustomRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResLeaveCustomRoomAsAudience")]
	public class ResLeaveCustomRoomAsAudience : global::ProtoBuf.IExtensible
	{
		public ResLeaveCustomRoomAsAudience() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One int at tag 1. ResLeavGuild below is empty, so the two are not byte-compatible for this
	/// field: reading this payload as ResLeavGuild keeps the int only as unknown data.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResLeaveGuild")]
	public class ResLeaveGuild : global::ProtoBuf.IExtensible
	{
		public ResLeaveGuild() {}
		
		/// <summary>
		/// Omitted when 0.
		/// </summary>
		private int _mainGuildId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mainGuildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int mainGuildId
		{
			get { return _mainGuildId; }
			set { _mainGuildId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResLeaveRankMatching")]
	public class ResLeaveRankMatching : global::ProtoBuf.IExtensible
	{
		public ResLeaveRankMatching() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty contract; any field sent to it is held as unknown data.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResLeavGuild")]
	public class ResLeavGuild : global::ProtoBuf.IExtensible
	{
		public ResLeavGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Three fields: a URL string, a flag and a User snapshot. Tags 1 and 2 match ResAuth in type,
	/// a string then a bool, but the bool here means something else by name.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResLogin")]
	public class ResLogin : global::ProtoBuf.IExtensible
	{
		public ResLogin() {}
		
		/// <summary>
		/// Tag 1 string; "" is left out.
		/// </summary>
		private string _assetBundleServerUrl = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assetBundleServerUrl", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string assetBundleServerUrl
		{
			get { return _assetBundleServerUrl; }
			set { _assetBundleServerUrl = value; }
		}
		
		/// <summary>
		/// Tag 2; only true is written, as 10 01.
		/// </summary>
		private bool _isMaintenance = default(bool);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isMaintenance", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isMaintenance
		{
			get { return _isMaintenance; }
			set { _isMaintenance = value; }
		}
		
		/// <summary>
		/// Tag 3 User; null when absent.
		/// </summary>
		private global::structure.User _user = null;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.User user
		{
			get { return _user; }
			set { _user = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResLoginGame")]
	public class ResLoginGame : global::ProtoBuf.IExtensible
	{
		public ResLoginGame() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResLogoutGame")]
	public class ResLogoutGame : global::ProtoBuf.IExtensible
	{
		public ResLogoutGame() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResNotUsedApi1231")]
	public class ResNotUsedApi1231 : global::ProtoBuf.IExtensible
	{
		public ResNotUsedApi1231() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResOpenRewardBox")]
	public class ResOpenRewardBox : global::ProtoBuf.IExtensible
	{
		public ResOpenRewardBox() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Twelve fields: eight ints, a card, a level list and a TimeReward. Each int is dropped at 0,
	/// so the encoded size grows only with the nonzero values.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResOpenTimeReward")]
	public class ResOpenTimeReward : global::ProtoBuf.IExtensible
	{
		public ResOpenTimeReward() {}
		
		/// <summary>
		/// Tag 1 varint.
		/// </summary>
		private int _addBattleExp = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"addBattleExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int addBattleExp
		{
			get { return _addBattleExp; }
			set { _addBattleExp = value; }
		}
		
		/// <summary>
		/// Tag 2 varint, separate from addBattleExp; the class does not combine the two.
		/// </summary>
		private int _addBattleExpPrime = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"addBattleExpPrime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int addBattleExpPrime
		{
			get { return _addBattleExpPrime; }
			set { _addBattleExpPrime = value; }
		}
		
		/// <summary>
		/// Tag 3 varint.
		/// </summary>
		private int _addCnt = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"addCnt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int addCnt
		{
			get { return _addCnt; }
			set { _addCnt = value; }
		}
		
		/// <summary>
		/// Tag 4 varint.
		/// </summary>
		private int _addUserExp = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"addUserExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int addUserExp
		{
			get { return _addUserExp; }
			set { _addUserExp = value; }
		}
		
		/// <summary>
		/// Tag 5 nested card; null when absent.
		/// </summary>
		private global::structure.CardInfo _cardInfo = null;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"cardInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.CardInfo cardInfo
		{
			get { return _cardInfo; }
			set { _cardInfo = value; }
		}
		
		/// <summary>
		/// Tag 6, one key per element: [10, 11] encodes as 30 0A 30 0B.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _levels = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(6, Name=@"levels", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> levels
		{
			get { return _levels; }
		}
		
		/// <summary>
		/// Tag 7 varint.
		/// </summary>
		private int _moneyCharge = default(int);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"moneyCharge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyCharge
		{
			get { return _moneyCharge; }
			set { _moneyCharge = value; }
		}
		
		/// <summary>
		/// Tag 8 varint.
		/// </summary>
		private int _moneyFree = default(int);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"moneyFree", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyFree
		{
			get { return _moneyFree; }
			set { _moneyFree = value; }
		}
		
		/// <summary>
		/// Tag 9 varint.
		/// </summary>
		private int _nowNewRewardCnt = default(int);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"nowNewRewardCnt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int nowNewRewardCnt
		{
			get { return _nowNewRewardCnt; }
			set { _nowNewRewardCnt = value; }
		}
		
		/// <summary>
		/// Tag 10 nested TimeReward; null when absent.
		/// </summary>
		private global::structure.TimeReward _timeReward = null;
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"timeReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.TimeReward timeReward
		{
			get { return _timeReward; }
			set { _timeReward = value; }
		}
		
		/// <summary>
		/// Tag 11 varint. It is not derived from addBattleExp; the sender supplies both values.
		/// </summary>
		private int _totalBattleExp = default(int);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"totalBattleExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int totalBattleExp
		{
			get { return _totalBattleExp; }
			set { _totalBattleExp = value; }
		}
		
		/// <summary>
		/// Tag 12 varint, also supplied by the sender rather than computed here.
		/// </summary>
		private int _totalUserExp = default(int);
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"totalUserExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int totalUserExp
		{
			get { return _totalUserExp; }
			set { _totalUserExp = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Thirteen fields: two int lists, two card lists, a gacha record, a reward-id list, two ticket
	/// lists, four ints and a medal record.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResPlayCardGacha")]
	public class ResPlayCardGacha : global::ProtoBuf.IExtensible
	{
		public ResPlayCardGacha() {}
		
		/// <summary>
		/// Tag 1, an int list, although ResOpenTimeReward's field of the same name is a single int.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _addBattleExpPrime = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(1, Name=@"addBattleExpPrime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> addBattleExpPrime
		{
			get { return _addBattleExpPrime; }
		}
		
		/// <summary>
		/// Tag 2; the member name is spelt addBbattleExp and travels under that name in the
		/// contract.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _addBbattleExp = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(2, Name=@"addBbattleExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> addBbattleExp
		{
			get { return _addBbattleExp; }
		}
		
		/// <summary>
		/// Tag 3 card records.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.CardInfo> _forEffect = new global::System.Collections.Generic.List<global::structure.CardInfo>();
		[global::ProtoBuf.ProtoMember(3, Name=@"forEffect", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.CardInfo> forEffect
		{
			get { return _forEffect; }
		}
		
		/// <summary>
		/// Tag 4 card records, a separate list from forEffect with the same element type.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.CardInfo> _forUpdate = new global::System.Collections.Generic.List<global::structure.CardInfo>();
		[global::ProtoBuf.ProtoMember(4, Name=@"forUpdate", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.CardInfo> forUpdate
		{
			get { return _forUpdate; }
		}
		
		/// <summary>
		/// Tag 5 nested gacha record; null when absent.
		/// </summary>
		private global::structure.CardGacha _gachaInfo = null;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"gachaInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.CardGacha gachaInfo
		{
			get { return _gachaInfo; }
			set { _gachaInfo = value; }
		}
		
		/// <summary>
		/// Tag 6 int list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _getRewardId = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(6, Name=@"getRewardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> getRewardId
		{
			get { return _getRewardId; }
		}
		
		/// <summary>
		/// Tag 7 ticket records.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.TicketInfo> _getTicketInfo = new global::System.Collections.Generic.List<global::structure.TicketInfo>();
		[global::ProtoBuf.ProtoMember(7, Name=@"getTicketInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.TicketInfo> getTicketInfo
		{
			get { return _getTicketInfo; }
		}
		
		/// <summary>
		/// Tag 8 varint.
		/// </summary>
		private int _moneyCharge = default(int);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"moneyCharge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyCharge
		{
			get { return _moneyCharge; }
			set { _moneyCharge = value; }
		}
		
		/// <summary>
		/// Tag 9 varint.
		/// </summary>
		private int _moneyFree = default(int);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"moneyFree", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyFree
		{
			get { return _moneyFree; }
			set { _moneyFree = value; }
		}
		
		/// <summary>
		/// Tag 10 varint.
		/// </summary>
		private int _ticketHeroGacha = default(int);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"ticketHeroGacha", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int ticketHeroGacha
		{
			get { return _ticketHeroGacha; }
			set { _ticketHeroGacha = value; }
		}
		
		/// <summary>
		/// Tag 11 varint.
		/// </summary>
		private int _totalBattleExp = default(int);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"totalBattleExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int totalBattleExp
		{
			get { return _totalBattleExp; }
			set { _totalBattleExp = value; }
		}
		
		/// <summary>
		/// Tag 12, a second TicketInfo list; only the tag separates it from getTicketInfo.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.TicketInfo> _useTicketInfo = new global::System.Collections.Generic.List<global::structure.TicketInfo>();
		[global::ProtoBuf.ProtoMember(12, Name=@"useTicketInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.TicketInfo> useTicketInfo
		{
			get { return _useTicketInfo; }
		}
		
		/// <summary>
		/// Tag 13 medal record; null when absent.
		/// </summary>
		private global::structure.UserMedalInfo _userMedalInfo = null;
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"userMedalInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.UserMedalInfo userMedalInfo
		{
			get { return _userMedalInfo; }
			set { _userMedalInfo = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Three ints at tags 1 to 3; a reply in which all three are 0 encodes as zero bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResPlayerReturn")]
	public class ResPlayerReturn : global::ProtoBuf.IExtensible
	{
		public ResPlayerReturn() {}
		
		/// <summary>
		/// Tag 1 varint.
		/// </summary>
		private int _guaranteePacketIndex = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guaranteePacketIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int guaranteePacketIndex
		{
			get { return _guaranteePacketIndex; }
			set { _guaranteePacketIndex = value; }
		}
		
		/// <summary>
		/// Tag 2 varint. Nothing in the class orders it against guaranteePacketIndex.
		/// </summary>
		private int _packetIndex = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"packetIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int packetIndex
		{
			get { return _packetIndex; }
			set { _packetIndex = value; }
		}
		
		/// <summary>
		/// Tag 3; ResAuth puts its userId at tag 4.
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Nine fields: two hero lists, a gacha record, three ints, a ticket, a total and a medal
	/// record.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResPlayHeroGacha")]
	public class ResPlayHeroGacha : global::ProtoBuf.IExtensible
	{
		public ResPlayHeroGacha() {}
		
		/// <summary>
		/// Tag 1 hero records.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.HeroInfo> _forEffect = new global::System.Collections.Generic.List<global::structure.HeroInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"forEffect", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.HeroInfo> forEffect
		{
			get { return _forEffect; }
		}
		
		/// <summary>
		/// Tag 2 nested hero-gacha record.
		/// </summary>
		private global::structure.HeroGacha _gachaInfo = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"gachaInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.HeroGacha gachaInfo
		{
			get { return _gachaInfo; }
			set { _gachaInfo = value; }
		}
		
		/// <summary>
		/// Tag 3, a separate hero list from forEffect.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.HeroInfo> _hero = new global::System.Collections.Generic.List<global::structure.HeroInfo>();
		[global::ProtoBuf.ProtoMember(3, Name=@"hero", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.HeroInfo> hero
		{
			get { return _hero; }
		}
		
		/// <summary>
		/// Tag 4 varint.
		/// </summary>
		private int _moneyCharge = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"moneyCharge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyCharge
		{
			get { return _moneyCharge; }
			set { _moneyCharge = value; }
		}
		
		/// <summary>
		/// Tag 5 varint.
		/// </summary>
		private int _moneyFree = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"moneyFree", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyFree
		{
			get { return _moneyFree; }
			set { _moneyFree = value; }
		}
		
		/// <summary>
		/// Tag 6 varint, while ResPlayCardGacha keeps the same name at tag 10.
		/// </summary>
		private int _ticketHeroGacha = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"ticketHeroGacha", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int ticketHeroGacha
		{
			get { return _ticketHeroGacha; }
			set { _ticketHeroGacha = value; }
		}
		
		/// <summary>
		/// Tag 7 single ticket, unlike ResPlayCardGacha's ticket lists.
		/// </summary>
		private global::structure.TicketInfo _ticketInfo = null;
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"ticketInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.TicketInfo ticketInfo
		{
			get { return _ticketInfo; }
			set { _ticketInfo = value; }
		}
		
		/// <summary>
		/// Tag 8 varint.
		/// </summary>
		private int _totalBattleExp = default(int);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"totalBattleExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int totalBattleExp
		{
			get { return _totalBattleExp; }
			set { _totalBattleExp = value; }
		}
		
		/// <summary>
		/// Tag 9 medal record; null when absent.
		/// </summary>
		private global::structure.UserMedalInfo _userMedalInfo = null;
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"userMedalInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.UserMedalInfo userMedalInfo
		{
			get { return _userMedalInfo; }
			set { _userMedalInfo = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Holds only a nested enum that no member uses, so the payload carries no typed data.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResReceivedGameEnd")]
	public class ResReceivedGameEnd : global::ProtoBuf.IExtensible
	{
		public ResReceivedGameEnd() {}
		
		/// <summary>
		/// Its only member is SUCCESS, which is 0 and so also its default.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"ResultType")]
		public enum ResultType
		{
			[global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=0)]
			SUCCESS = 0,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResRegistHonor")]
	public class ResRegistHonor : global::ProtoBuf.IExtensible
	{
		public ResRegistHonor() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResReinforceCard")]
	public class ResReinforceCard : global::ProtoBuf.IExtensible
	{
		public ResReinforceCard() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResRemoveFollow")]
	public class ResRemoveFollow : global::ProtoBuf.IExtensible
	{
		public ResRemoveFollow() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated login-reward list at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResReserveLoginReward")]
	public class ResReserveLoginReward : global::ProtoBuf.IExtensible
	{
		public ResReserveLoginReward() {}
		
		/// <summary>
		/// Tag 1 here but tag 19 in ResGetHighlight, so raw bytes cannot be copied between the two
		/// types.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.RewardLoginStraight> _rewardLoginStraightList = new global::System.Collections.Generic.List<global::structure.RewardLoginStraight>();
		[global::ProtoBuf.ProtoMember(1, Name=@"rewardLoginStraightList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.RewardLoginStraight> rewardLoginStraightList
		{
			get { return _rewardLoginStraightList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A separate empty contract from ResSubScriptionRestore with an identical body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResRestoreSubscription")]
	public class ResRestoreSubscription : global::ProtoBuf.IExtensible
	{
		public ResRestoreSubscription() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated room list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResSearchCompetition")]
	public class ResSearchCompetition : global::ProtoBuf.IExtensible
	{
		public ResSearchCompetition() {}
		
		/// <summary>
		/// Same tag and type as ResGetCompetitionList.competitionRoomList.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.CompetitionRoom> _competitionRoomList = new global::System.Collections.Generic.List<global::common.CompetitionRoom>();
		[global::ProtoBuf.ProtoMember(1, Name=@"competitionRoomList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.CompetitionRoom> competitionRoomList
		{
			get { return _competitionRoomList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResSearchGuild")]
	public class ResSearchGuild : global::ProtoBuf.IExtensible
	{
		public ResSearchGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated profile list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResSearchUser")]
	public class ResSearchUser : global::ProtoBuf.IExtensible
	{
		public ResSearchUser() {}
		
		/// <summary>
		/// Appends during decoding; empty when no tag-1 records arrive.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Profile> _profile = new global::System.Collections.Generic.List<global::structure.Profile>();
		[global::ProtoBuf.ProtoMember(1, Name=@"profile", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Profile> profile
		{
			get { return _profile; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResSendChat")]
	public class ResSendChat : global::ProtoBuf.IExtensible
	{
		public ResSendChat() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResSendErrorReport")]
	public class ResSendErrorReport : global::ProtoBuf.IExtensible
	{
		public ResSendErrorReport() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResSendPacketArrivalTimeReport")]
	public class ResSendPacketArrivalTimeReport : global::ProtoBuf.IExtensible
	{
		public ResSendPacketArrivalTimeReport() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One repeated deck list, shaped exactly like ResGetDeckList.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResSetDeckList")]
	public class ResSetDeckList : global::ProtoBuf.IExtensible
	{
		public ResSetDeckList() {}
		
		/// <summary>
		/// Tag 1 DeckInfo records in wire order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.DeckInfo> _deck = new global::System.Collections.Generic.List<global::structure.DeckInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"deck", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.DeckInfo> deck
		{
			get { return _deck; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResSetGuildUserMessage")]
	public class ResSetGuildUserMessage : global::ProtoBuf.IExtensible
	{
		public ResSetGuildUserMessage() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResSetHeroList")]
	public class ResSetHeroList : global::ProtoBuf.IExtensible
	{
		public ResSetHeroList() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One optional hero-medal record.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResSetHeroMedal")]
	public class ResSetHeroMedal : global::ProtoBuf.IExtensible
	{
		public ResSetHeroMedal() {}
		
		/// <summary>
		/// Tag 1; null when absent, and multiple occurrences merge into one object.
		/// </summary>
		private global::structure.HeroMedalInfo _setHeroMedalInfo = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"setHeroMedalInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.HeroMedalInfo setHeroMedalInfo
		{
			get { return _setHeroMedalInfo; }
			set { _setHeroMedalInfo = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResSetMainGuild")]
	public class ResSetMainGuild : global::ProtoBuf.IExtensible
	{
		public ResSetMainGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResSetReviewFlg")]
	public class ResSetReviewFlg : global::ProtoBuf.IExtensible
	{
		public ResSetReviewFlg() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResSetTutorial")]
	public class ResSetTutorial : global::ProtoBuf.IExtensible
	{
		public ResSetTutorial() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResStartBattle")]
	public class ResStartBattle : global::ProtoBuf.IExtensible
	{
		public ResStartBattle() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResStartLiveBroadcasting")]
	public class ResStartLiveBroadcasting : global::ProtoBuf.IExtensible
	{
		public ResStartLiveBroadcasting() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResStartSingleBattle")]
	public class ResStartSingleBattle : global::ProtoBuf.IExtensible
	{
		public ResStartSingleBattle() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResStartTimeReward")]
	public class ResStartTimeReward : global::ProtoBuf.IExtensible
	{
		public ResStartTimeReward() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A separate empty contract from ResRestoreSubscription.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResSubScriptionRestore")]
	public class ResSubScriptionRestore : global::ProtoBuf.IExtensible
	{
		public ResSubScriptionRestore() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Two mission lists and an optional overwrite record.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResTakeMissionReward")]
	public class ResTakeMissionReward : global::ProtoBuf.IExtensible
	{
		public ResTakeMissionReward() {}
		
		/// <summary>
		/// Tag 1 mission records.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Mission> _mission = new global::System.Collections.Generic.List<global::structure.Mission>();
		[global::ProtoBuf.ProtoMember(1, Name=@"mission", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Mission> mission
		{
			get { return _mission; }
		}
		
		/// <summary>
		/// Tag 2, a separate list of the same element type; only the tag decides which list an
		/// entry goes to.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Mission> _newMission = new global::System.Collections.Generic.List<global::structure.Mission>();
		[global::ProtoBuf.ProtoMember(2, Name=@"newMission", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Mission> newMission
		{
			get { return _newMission; }
		}
		
		/// <summary>
		/// Tag 3 nested message; null when absent.
		/// </summary>
		private global::structure.RewardOverwrite _rewardOverwrite = null;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rewardOverwrite", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.RewardOverwrite rewardOverwrite
		{
			get { return _rewardOverwrite; }
			set { _rewardOverwrite = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty acknowledgement contract.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResTerminateRankMatching")]
	public class ResTerminateRankMatching : global::ProtoBuf.IExtensible
	{
		public ResTerminateRankMatching() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One int result at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResTransferAccount")]
	public class ResTransferAccount : global::ProtoBuf.IExtensible
	{
		public ResTransferAccount() {}
		
		/// <summary>
		/// Omitted when 0, so a missing code and 0 read the same.
		/// </summary>
		private int _resultCode = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"resultCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int resultCode
		{
			get { return _resultCode; }
			set { _resultCode = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One string at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResTransferCodeIssue")]
	public class ResTransferCodeIssue : global::ProtoBuf.IExtensible
	{
		public ResTransferCodeIssue() {}
		
		/// <summary>
		/// Starts as "", and "" is not written, so a reader sees "" both when no code was sent and
		/// when an empty one was.
		/// </summary>
		private string _transferCode = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"transferCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string transferCode
		{
			get { return _transferCode; }
			set { _transferCode = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One optional tweet record.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResTweet")]
	public class ResTweet : global::ProtoBuf.IExtensible
	{
		public ResTweet() {}
		
		/// <summary>
		/// Tag 1 TweetInfo; null when absent.
		/// </summary>
		private global::structure.TweetInfo _tweetInfo = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"tweetInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.TweetInfo tweetInfo
		{
			get { return _tweetInfo; }
			set { _tweetInfo = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One optional User at tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResUpdateProfile")]
	public class ResUpdateProfile : global::ProtoBuf.IExtensible
	{
		public ResUpdateProfile() {}
		
		/// <summary>
		/// Null when absent, so callers must check it before reading user data.
		/// </summary>
		private global::structure.User _user = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.User user
		{
			get { return _user; }
			set { _user = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One optional User at tag 1, the same layout as ResUpdateProfile.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResUser")]
	public class ResUser : global::ProtoBuf.IExtensible
	{
		public ResUser() {}
		
		/// <summary>
		/// Tag 1 User; the bytes of ResUpdateProfile decode here unchanged.
		/// </summary>
		private global::structure.User _user = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.User user
		{
			get { return _user; }
			set { _user = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
