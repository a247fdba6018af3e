// Protocol contracts (protogen style). Tags are sequential per class: client and stand-in server
// share these classes, so the numbering is ours end to end.
namespace message
{
	/// <summary>
	/// A request contract with no data members. Serialized, it yields zero bytes unless unknown
	/// fields were captured in its extension buffer, so nothing in the payload says which request
	/// it is. The type must be known before the bytes are read. The Name given to ProtoContract
	/// labels the contract at schema level. The protobuf wire format carries only field numbers and
	/// values, never type or property names, so renaming a C# member leaves its bytes unchanged
	/// while changing a field number does not.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqAddCardEnergy")]
	public class DbgReqAddCardEnergy : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// protobuf-net builds instances through this public parameterless constructor when reading
		/// a message, so it has to stay public and take no arguments. Giving the class only
		/// constructors with parameters would stop deserialization of this type.
		/// </summary>
		public DbgReqAddCardEnergy() {}
		/// <summary>
		/// Holds fields read from the wire whose numbers this class does not declare. It stays null
		/// for objects built in code and is filled only when unknown fields arrive. A peer that
		/// sends extra fields therefore has them kept and written back out if the same object is
		/// serialized again, instead of having them dropped.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Explicit IExtensible implementation, reachable only through an IExtensible reference,
		/// which is how protobuf-net calls it. The field is passed by ref so
		/// Extensible.GetExtensionObject can create and store a new extension when createIfMissing
		/// is true. With false it returns whatever is stored, which may be null, and allocates
		/// nothing.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Another request with no members. Every contract in this namespace repeats the same
	/// extension-buffer pair of field and method, so unknown-field pass-through behaves identically
	/// for all of them.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqAggregateCompetition")]
	public class DbgReqAggregateCompetition : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Nothing to initialise: right after construction an instance already serializes to an
		/// empty body.
		/// </summary>
		public DbgReqAggregateCompetition() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Also field-less. Two instances of this type, or of any other field-less request here,
	/// produce the same empty bytes, so a receiver cannot tell them apart from the body alone.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqCardLvMax")]
	public class DbgReqCardLvMax : global::ProtoBuf.IExtensible
	{
		public DbgReqCardLvMax() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; its serialized form is empty and carries no target or amount, so any
	/// such value has to be known to the handler from elsewhere.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqCardRankMax")]
	public class DbgReqCardRankMax : global::ProtoBuf.IExtensible
	{
		public DbgReqCardRankMax() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; an instance holds only the lazily created extension buffer.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqClearAllUserMedal")]
	public class DbgReqClearAllUserMedal : global::ProtoBuf.IExtensible
	{
		public DbgReqClearAllUserMedal() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; constructing one and serializing it costs no allocation beyond the
	/// object itself, since the extension buffer is created only on demand.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqClearTutorial")]
	public class DbgReqClearTutorial : global::ProtoBuf.IExtensible
	{
		public DbgReqClearTutorial() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; the room it concerns is not part of the body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqCreateRoom")]
	public class DbgReqCreateRoom : global::ProtoBuf.IExtensible
	{
		public DbgReqCreateRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Contains a nested Card contract that is a separate C# type from ReqFinishBattle.Card, even
	/// though both declare the contract name "Card". Nesting keeps them apart in C#. The outer
	/// class declares no property of the nested type, so a Card never appears in this message's
	/// bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqFinishBattle")]
	public class DbgReqFinishBattle : global::ProtoBuf.IExtensible
	{
		public DbgReqFinishBattle() {}
		
		/// <summary>
		/// This Card declares no fields and serializes to an empty body. It shares only its
		/// contract name with the richer ReqFinishBattle.Card further down, not its members or
		/// field numbers.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Card")]
		public class Card : global::ProtoBuf.IExtensible
		{
			public Card() {}
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
		/// <summary>
		/// The outer message keeps its own extension buffer, independent of the nested Card's, so
		/// unknown fields stay with the object at whose level they were read.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; the body is empty unless extension data is present.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqGetEventLogs")]
	public class DbgReqGetEventLogs : global::ProtoBuf.IExtensible
	{
		public DbgReqGetEventLogs() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request. Its name overlaps with ReqGetHighlight, but that one carries four
	/// fields, so the two types are not interchangeable.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqGetHighlight")]
	public class DbgReqGetHighlight : global::ProtoBuf.IExtensible
	{
		public DbgReqGetHighlight() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; despite its name it holds no battle id, so the body cannot identify a
	/// battle.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqGetReplayInfoByBattleId")]
	public class DbgReqGetReplayInfoByBattleId : global::ProtoBuf.IExtensible
	{
		public DbgReqGetReplayInfoByBattleId() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; no room id travels with it.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqJoinCompetitionRoom")]
	public class DbgReqJoinCompetitionRoom : global::ProtoBuf.IExtensible
	{
		public DbgReqJoinCompetitionRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; no payload bytes are declared, so any data to store would have to travel
	/// outside this contract or in extension fields.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqPutReplayData")]
	public class DbgReqPutReplayData : global::ProtoBuf.IExtensible
	{
		public DbgReqPutReplayData() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; the body carries no rank value.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqRankChange")]
	public class DbgReqRankChange : global::ProtoBuf.IExtensible
	{
		public DbgReqRankChange() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request, the counterpart in naming to DbgReqClearAllUserMedal; both serialize to
	/// the same empty bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqSetAllUserMedal")]
	public class DbgReqSetAllUserMedal : global::ProtoBuf.IExtensible
	{
		public DbgReqSetAllUserMedal() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; it identifies no matching session in its body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqTerminateCompetitionMatching")]
	public class DbgReqTerminateCompetitionMatching : global::ProtoBuf.IExtensible
	{
		public DbgReqTerminateCompetitionMatching() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request. Unlike ReqTweet it has no message or hash tags, so it cannot carry text.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqTweet")]
	public class DbgReqTweet : global::ProtoBuf.IExtensible
	{
		public DbgReqTweet() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; the body is empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqUnlockAllCard")]
	public class DbgReqUnlockAllCard : global::ProtoBuf.IExtensible
	{
		public DbgReqUnlockAllCard() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; byte-identical on the wire to DbgReqUnlockAllCard and the other empty
	/// contracts.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DbgReqUnlockAllHero")]
	public class DbgReqUnlockAllHero : global::ProtoBuf.IExtensible
	{
		public DbgReqUnlockAllHero() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single-field request keyed by userId. Because userId is optional with a declared default
	/// of 0, a request for user 0 and a request with nothing set serialize identically, as an empty
	/// body, and read back the same.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqAltPlayer")]
	public class ReqAltPlayer : global::ProtoBuf.IExtensible
	{
		public ReqAltPlayer() {}
		
		/// <summary>
		/// Starts at default(int), the same value DefaultValue declares. A field missing from the
		/// wire therefore leaves a freshly built object at 0, which matches what the sender held.
		/// </summary>
		private int _userId = default(int);
		/// <summary>
		/// Field 1 as a plain varint (TwosComplement). The key byte is (1 &lt;&lt; 3) | 0 = 0x08,
		/// so userId 150 becomes 08 96 01, three bytes. A negative id is sign-extended to 64 bits
		/// and always takes ten value bytes, eleven with the key.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userId
		{
			get { return _userId; }
			// The setter stores any int without range checks. Whoever builds or handles the
			// request owns any validation.
			set { _userId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Carries onetiemPass, protoVer, sno and a repeated version list under fields 1 to 4.
	/// Properties appear in alphabetical order, and their field numbers follow that order. Adding a
	/// property by name and renumbering would shift every field after it, so both ends must change
	/// together.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqAuth")]
	public class ReqAuth : global::ProtoBuf.IExtensible
	{
		public ReqAuth() {}
		
		/// <summary>
		/// Strings travel length-delimited as UTF-8: key 0x0A for field 1, then a varint byte
		/// count, then the bytes. A four-character ASCII value therefore costs six bytes. The
		/// setter accepts any reference, null included, with no check.
		/// </summary>
		private string _onetiemPass = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"onetiemPass", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string onetiemPass
		{
			get { return _onetiemPass; }
			set { _onetiemPass = value; }
		}
		
		/// <summary>
		/// protoVer is a plain int, not the nested ProtocolVersion enum, so any 32-bit value can be
		/// sent. At 0 it is left off the wire and arrives as 0, indistinguishable from a sender
		/// that never set it.
		/// </summary>
		private int _protoVer = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"protoVer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int protoVer
		{
			get { return _protoVer; }
			set { _protoVer = value; }
		}
		
		/// <summary>
		/// sno is field 3 here, with key byte 0x1A for a length-delimited value. The same string is
		/// field 2 in ReqCheckPrime and field 4 in ReqCreateUser, so the number must be taken from
		/// the class at hand.
		/// </summary>
		private string _sno = "";
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"sno", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string sno
		{
			get { return _sno; }
			set { _sno = value; }
		}
		
		/// <summary>
		/// A repeated int with no packing requested, so each element is written as its own key 0x20
		/// followed by a varint; the list 1, 2, 3 costs six bytes. The list is readonly and created
		/// here, so it is never null. When reading, protobuf-net calls Add on this instance, which
		/// appends to whatever the list already holds.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _version = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(4, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> version
		{
			// Only a getter is exposed. Callers fill the list in place with Add or AddRange rather
			// than assigning a new one, and an empty list writes nothing at all.
			get { return _version; }
		}
		
		/// <summary>
		/// A schema-level enum nested in ReqAuth that declares only NONE = 0. No property of
		/// ReqAuth is typed with it; protoVer remains an int.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"ProtocolVersion")]
		public enum ProtocolVersion
		{
			/// <summary>
			/// ProtoEnum ties the member to the number 0 on the wire. Being the zero value, it is
			/// also what default(ProtocolVersion) yields.
			/// </summary>
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
		}
		/// <summary>
		/// Extension buffer for ReqAuth. Fields numbered above 4 from a peer with a longer contract
		/// would be kept here rather than discarded.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single userId in field 1, encoded exactly like ReqAltPlayer's. For equal ids the two
	/// bodies are byte-identical, so only the expected type tells them apart.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqBadReputationTweetUser")]
	public class ReqBadReputationTweetUser : global::ProtoBuf.IExtensible
	{
		public ReqBadReputationTweetUser() {}
		
		/// <summary>
		/// An id of 0 is omitted on write and read back as 0, so zero cannot be told apart from
		/// unset.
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
	/// A purchaseId varint in field 1 and a userPrint string in field 2. Either one left at its
	/// default is omitted, so a request with both defaults is an empty body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqBuyPrimeByBitMoney")]
	public class ReqBuyPrimeByBitMoney : global::ProtoBuf.IExtensible
	{
		public ReqBuyPrimeByBitMoney() {}
		
		/// <summary>
		/// Field 1 varint; a purchaseId of 1000 encodes as 08 E8 07.
		/// </summary>
		private int _purchaseId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"purchaseId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int purchaseId
		{
			get { return _purchaseId; }
			set { _purchaseId = value; }
		}
		
		/// <summary>
		/// userPrint is field 2, key 0x12, length-delimited. This class only stores and exposes the
		/// string; it never inspects or transforms it.
		/// </summary>
		private string _userPrint = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"userPrint", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string userPrint
		{
			get { return _userPrint; }
			set { _userPrint = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; it names no guild in its body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqCancelJoinGuild")]
	public class ReqCancelJoinGuild : global::ProtoBuf.IExtensible
	{
		public ReqCancelJoinGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A bool and a room id. The bool comes first only because of alphabetical ordering, not
	/// because of any dependency between the two.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqChangeCustomUserState")]
	public class ReqChangeCustomUserState : global::ProtoBuf.IExtensible
	{
		public ReqChangeCustomUserState() {}
		
		/// <summary>
		/// Bools are varints of 0 or 1. false, the declared default, is omitted, while true costs
		/// two bytes, 08 01.
		/// </summary>
		private bool _changeTeam = default(bool);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"changeTeam", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool changeTeam
		{
			get { return _changeTeam; }
			set { _changeTeam = value; }
		}
		
		/// <summary>
		/// roomId is field 2 here (key 0x10), whereas ReqDissolveCompetition has it at field 1. If
		/// these bytes were read as that type, changeTeam true would appear as roomId 1 and the
		/// real room id would land in the extension buffer.
		/// </summary>
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A bool flag at field 1 and a userId at field 2, both optional with zero-like defaults.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqChangeFavoriteFollow")]
	public class ReqChangeFavoriteFollow : global::ProtoBuf.IExtensible
	{
		public ReqChangeFavoriteFollow() {}
		
		/// <summary>
		/// false is omitted, so a request to clear the flag for a user carries only the userId
		/// field.
		/// </summary>
		private bool _favoriteFlg = default(bool);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"favoriteFlg", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool favoriteFlg
		{
			get { return _favoriteFlg; }
			set { _favoriteFlg = value; }
		}
		
		/// <summary>
		/// userId at field 2 uses key 0x10. An id of 1 with the flag true encodes as 08 01 10 01,
		/// four bytes.
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
	/// Field-less request; an acknowledgement-style body with nothing in it.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqChangeHostComplete")]
	public class ReqChangeHostComplete : global::ProtoBuf.IExtensible
	{
		public ReqChangeHostComplete() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; the mission to change is not in the body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqChangeRandomMission")]
	public class ReqChangeRandomMission : global::ProtoBuf.IExtensible
	{
		public ReqChangeRandomMission() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only purchaseId at field 1. The body is byte-identical to ReqCheckLimitedPurchase for the
	/// same id.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqChargeItem")]
	public class ReqChargeItem : global::ProtoBuf.IExtensible
	{
		public ReqChargeItem() {}
		
		/// <summary>
		/// Zero is the default and is omitted, so a purchaseId of 0 arrives as an empty body.
		/// </summary>
		private int _purchaseId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"purchaseId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int purchaseId
		{
			get { return _purchaseId; }
			set { _purchaseId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// password at field 1 and roomId at field 2, the same layout as ReqJoinCompetition, so equal
	/// values give equal bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqCheckCompetitionPassword")]
	public class ReqCheckCompetitionPassword : global::ProtoBuf.IExtensible
	{
		public ReqCheckCompetitionPassword() {}
		
		/// <summary>
		/// Stored and sent as an ordinary string. This class applies no transformation, so the
		/// bytes on the wire are its UTF-8 form.
		/// </summary>
		private string _password = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string password
		{
			get { return _password; }
			set { _password = value; }
		}
		
		/// <summary>
		/// roomId at field 2 (key 0x10); room 0 is not written.
		/// </summary>
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only purchaseId at field 1, laid out exactly like ReqChargeItem.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqCheckLimitedPurchase")]
	public class ReqCheckLimitedPurchase : global::ProtoBuf.IExtensible
	{
		public ReqCheckLimitedPurchase() {}
		
		/// <summary>
		/// A negative purchaseId would cost eleven bytes, because TwosComplement sign-extends to 64
		/// bits.
		/// </summary>
		private int _purchaseId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"purchaseId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int purchaseId
		{
			get { return _purchaseId; }
			set { _purchaseId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Identifies the item by a string itemId rather than an int purchaseId, together with an sno
	/// string.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqCheckPrime")]
	public class ReqCheckPrime : global::ProtoBuf.IExtensible
	{
		public ReqCheckPrime() {}
		
		/// <summary>
		/// itemId is field 1 (key 0x0A). Only its UTF-8 byte length, not its character count,
		/// decides the length prefix.
		/// </summary>
		private string _itemId = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"itemId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string itemId
		{
			get { return _itemId; }
			set { _itemId = value; }
		}
		
		/// <summary>
		/// sno here is field 2; ReqAuth uses 3, ReqCreateUser 4 and ReqTransferCodeIssue 1.
		/// </summary>
		private string _sno = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"sno", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string sno
		{
			get { return _sno; }
			set { _sno = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; the room to check is not carried in the body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqCheckRoomAlive")]
	public class ReqCheckRoomAlive : global::ProtoBuf.IExtensible
	{
		public ReqCheckRoomAlive() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only guildId at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqCloseGuild")]
	public class ReqCloseGuild : global::ProtoBuf.IExtensible
	{
		public ReqCloseGuild() {}
		
		/// <summary>
		/// A guildId of 0 cannot be told apart from an unset one once serialized.
		/// </summary>
		private int _guildId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int guildId
		{
			get { return _guildId; }
			set { _guildId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Six fields numbered 1 to 6, mixing varints and one fixed-size float. The same set, minus
	/// arenaId and with a roomId added, forms ReqJoinArenaRoom, but with different numbers.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqCreateArenaRoom")]
	public class ReqCreateArenaRoom : global::ProtoBuf.IExtensible
	{
		public ReqCreateArenaRoom() {}
		
		/// <summary>
		/// arenaId is field 1 here and also in ReqFinishArenaRoom and ReqJoinRankMatching.
		/// </summary>
		private int _arenaId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"arenaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int arenaId
		{
			get { return _arenaId; }
			set { _arenaId = value; }
		}
		
		/// <summary>
		/// An enum from the structure namespace, sent as the varint of its underlying number.
		/// default(ArenaType) is numeric 0 whether or not a member is named for it, and that value
		/// is omitted.
		/// </summary>
		private global::structure.ArenaType _arenaType = default(global::structure.ArenaType);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"arenaType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.ArenaType))]
		public global::structure.ArenaType arenaType
		{
			get { return _arenaType; }
			set { _arenaType = value; }
		}
		
		/// <summary>
		/// costumeId is field 3 here; it is field 1 in ReqCreateCustomRoom and ReqJoinCustomRoom.
		/// </summary>
		private int _costumeId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"costumeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int costumeId
		{
			get { return _costumeId; }
			set { _costumeId = value; }
		}
		
		/// <summary>
		/// deckNo is field 4 (key 0x20).
		/// </summary>
		private int _deckNo = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"deckNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int deckNo
		{
			get { return _deckNo; }
			set { _deckNo = value; }
		}
		
		/// <summary>
		/// A FixedSize float: key 0x2D, then four little-endian IEEE 754 bytes, five bytes in all.
		/// 0 is the declared default and is omitted; any non-zero value, however small, costs the
		/// full five bytes.
		/// </summary>
		private float _deviceScore = default(float);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"deviceScore", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float deviceScore
		{
			get { return _deviceScore; }
			set { _deviceScore = value; }
		}
		
		/// <summary>
		/// heroId is field 6 (key 0x30), the last field of this message.
		/// </summary>
		private int _heroId = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Two nested messages and an int. The nested regulationList and room are references that start
	/// null.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqCreateCompetition")]
	public class ReqCreateCompetition : global::ProtoBuf.IExtensible
	{
		public ReqCreateCompetition() {}
		
		/// <summary>
		/// A nested message whose default is null. When null nothing is written, and on read the
		/// property stays null unless field 1 is present, so handlers must check before
		/// dereferencing.
		/// </summary>
		private global::common.BattleRegulationList _regulationList = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"regulationList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.BattleRegulationList regulationList
		{
			get { return _regulationList; }
			set { _regulationList = value; }
		}
		
		/// <summary>
		/// room is field 2 (key 0x12). A non-null room whose own fields are all defaults is still
		/// written as key plus zero length and arrives as a non-null object.
		/// </summary>
		private global::common.CompetitionRoom _room = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"room", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.CompetitionRoom room
		{
			get { return _room; }
			set { _room = value; }
		}
		
		/// <summary>
		/// startAfterMinutes is field 3. 0 is omitted; a negative value is accepted by the setter
		/// and costs eleven bytes.
		/// </summary>
		private int _startAfterMinutes = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"startAfterMinutes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int startAfterMinutes
		{
			get { return _startAfterMinutes; }
			set { _startAfterMinutes = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Seven fields: four ints, a nested regulation list, a repeated float and a stageId, numbered
	/// 1 to 7 in alphabetical order.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqCreateCustomRoom")]
	public class ReqCreateCustomRoom : global::ProtoBuf.IExtensible
	{
		public ReqCreateCustomRoom() {}
		
		/// <summary>
		/// costumeId here is field 1 (key 0x08), not 3 as in ReqCreateArenaRoom.
		/// </summary>
		private int _costumeId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"costumeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int costumeId
		{
			get { return _costumeId; }
			set { _costumeId = value; }
		}
		
		private int _deckNo = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"deckNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int deckNo
		{
			get { return _deckNo; }
			set { _deckNo = value; }
		}
		
		private int _heroId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		
		/// <summary>
		/// maxAudienceNum is field 4; in ReqCreateCustomRoomAsAudience the same name is field 1.
		/// </summary>
		private int _maxAudienceNum = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"maxAudienceNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int maxAudienceNum
		{
			get { return _maxAudienceNum; }
			set { _maxAudienceNum = value; }
		}
		
		/// <summary>
		/// regulationList is field 5 (key 0x2A). A null reference writes nothing.
		/// </summary>
		private global::common.BattleRegulationList _regulationList = null;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"regulationList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.BattleRegulationList regulationList
		{
			get { return _regulationList; }
			set { _regulationList = value; }
		}
		
		/// <summary>
		/// A repeated float with FixedSize and no packing, so each element is written as key 0x35
		/// plus four bytes; three values cost 15 bytes. The list starts empty and is never null.
		/// Reading appends to whatever it already holds.
		/// </summary>
		private readonly global::System.Collections.Generic.List<float> _ruleValue = new global::System.Collections.Generic.List<float>();
		[global::ProtoBuf.ProtoMember(6, Name=@"ruleValue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		public global::System.Collections.Generic.List<float> ruleValue
		{
			// Getter only; fill it with Add, and the element order is kept on the wire.
			get { return _ruleValue; }
		}
		
		/// <summary>
		/// stageId is field 7 (key 0x38); 0 is not written.
		/// </summary>
		private int _stageId = default(int);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"stageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int stageId
		{
			get { return _stageId; }
			set { _stageId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Shares three names with ReqCreateCustomRoom but numbers them 1 to 3. Bytes built for one
	/// cannot be read as the other without fields landing in the wrong properties.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqCreateCustomRoomAsAudience")]
	public class ReqCreateCustomRoomAsAudience : global::ProtoBuf.IExtensible
	{
		public ReqCreateCustomRoomAsAudience() {}
		
		/// <summary>
		/// maxAudienceNum is field 1 here, so a value of 8 encodes as 08 08.
		/// </summary>
		private int _maxAudienceNum = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"maxAudienceNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int maxAudienceNum
		{
			get { return _maxAudienceNum; }
			set { _maxAudienceNum = value; }
		}
		
		private global::common.BattleRegulationList _regulationList = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"regulationList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.BattleRegulationList regulationList
		{
			get { return _regulationList; }
			set { _regulationList = value; }
		}
		
		/// <summary>
		/// stageId is field 3 (key 0x18), after regulationList at field 2.
		/// </summary>
		private int _stageId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"stageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int stageId
		{
			get { return _stageId; }
			set { _stageId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; none of a guild's properties travel in this body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqCreateGuild")]
	public class ReqCreateGuild : global::ProtoBuf.IExtensible
	{
		public ReqCreateGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// iconNo, name, onetiemPass and sno at fields 1 to 4.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqCreateUser")]
	public class ReqCreateUser : global::ProtoBuf.IExtensible
	{
		public ReqCreateUser() {}
		
		/// <summary>
		/// iconNo is field 1; 0 is omitted.
		/// </summary>
		private int _iconNo = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"iconNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int iconNo
		{
			get { return _iconNo; }
			set { _iconNo = value; }
		}
		
		/// <summary>
		/// name is field 2, a length-delimited UTF-8 string. A name of three two-byte characters
		/// has a length prefix of 6, not 3.
		/// </summary>
		private string _name = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		/// <summary>
		/// onetiemPass is field 3 here (key 0x1A), while ReqAuth carries the same name at field 1.
		/// </summary>
		private string _onetiemPass = "";
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"onetiemPass", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string onetiemPass
		{
			get { return _onetiemPass; }
			set { _onetiemPass = value; }
		}
		
		/// <summary>
		/// sno is field 4 (key 0x22).
		/// </summary>
		private string _sno = "";
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"sno", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string sno
		{
			get { return _sno; }
			set { _sno = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; the room is not identified in the body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqDeleteArenaRoom")]
	public class ReqDeleteArenaRoom : global::ProtoBuf.IExtensible
	{
		public ReqDeleteArenaRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request with an empty body, the same bytes as ReqDeleteArenaRoom.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqDeleteCustomRoom")]
	public class ReqDeleteCustomRoom : global::ProtoBuf.IExtensible
	{
		public ReqDeleteCustomRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only roomId at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqDissolveCompetition")]
	public class ReqDissolveCompetition : global::ProtoBuf.IExtensible
	{
		public ReqDissolveCompetition() {}
		
		/// <summary>
		/// Room 0 is omitted and arrives as 0.
		/// </summary>
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// comment at field 1, roomId at field 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqEditCompetitionComment")]
	public class ReqEditCompetitionComment : global::ProtoBuf.IExtensible
	{
		public ReqEditCompetitionComment() {}
		
		/// <summary>
		/// The comment string is sent as is; length is limited only by what the receiver accepts.
		/// </summary>
		private string _comment = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"comment", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string comment
		{
			get { return _comment; }
			set { _comment = value; }
		}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; no guild id or edited values travel with it.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqEditGuild")]
	public class ReqEditGuild : global::ProtoBuf.IExtensible
	{
		public ReqEditGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Five fields; compeRoomId comes first and the shared costume, deck, score and hero fields
	/// follow at 2 to 5.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqEntryCompeBattle")]
	public class ReqEntryCompeBattle : global::ProtoBuf.IExtensible
	{
		public ReqEntryCompeBattle() {}
		
		/// <summary>
		/// compeRoomId is field 1; ReqLeaveCompeBattle carries the same name at field 1 as well.
		/// </summary>
		private int _compeRoomId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"compeRoomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int compeRoomId
		{
			get { return _compeRoomId; }
			set { _compeRoomId = value; }
		}
		
		private int _costumeId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"costumeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int costumeId
		{
			get { return _costumeId; }
			set { _costumeId = value; }
		}
		
		private int _deckNo = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"deckNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int deckNo
		{
			get { return _deckNo; }
			set { _deckNo = value; }
		}
		
		/// <summary>
		/// deviceScore is field 4 here (key 0x25), five bytes whenever it is non-zero.
		/// </summary>
		private float _deviceScore = default(float);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"deviceScore", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float deviceScore
		{
			get { return _deviceScore; }
			set { _deviceScore = value; }
		}
		
		/// <summary>
		/// heroId is field 5 (key 0x28).
		/// </summary>
		private int _heroId = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// arenaId, arenaType and roomId at fields 1 to 3.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqFinishArenaRoom")]
	public class ReqFinishArenaRoom : global::ProtoBuf.IExtensible
	{
		public ReqFinishArenaRoom() {}
		
		private int _arenaId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"arenaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int arenaId
		{
			get { return _arenaId; }
			set { _arenaId = value; }
		}
		
		/// <summary>
		/// arenaType is field 2 here; the enum is sent as the varint of its number.
		/// </summary>
		private global::structure.ArenaType _arenaType = default(global::structure.ArenaType);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"arenaType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.ArenaType))]
		public global::structure.ArenaType arenaType
		{
			get { return _arenaType; }
			set { _arenaType = value; }
		}
		
		/// <summary>
		/// roomId is field 3 (key 0x18).
		/// </summary>
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Twenty-seven fields plus two nested types. Field numbers 1 to 15 take one-byte keys; 16 to
	/// 27 need two-byte keys because (number &lt;&lt; 3) exceeds 127.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqFinishBattle")]
	public class ReqFinishBattle : global::ProtoBuf.IExtensible
	{
		public ReqFinishBattle() {}
		
		/// <summary>
		/// A common.BattleType enum at field 1. Its zero value is omitted.
		/// </summary>
		private global::common.BattleType _battleType = default(global::common.BattleType);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"battleType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::common.BattleType))]
		public global::common.BattleType battleType
		{
			get { return _battleType; }
			set { _battleType = value; }
		}
		
		/// <summary>
		/// blueTeamLandCount is field 2; its counterpart redTeamLandCount sits at field 18. Nothing
		/// here relates the two counts.
		/// </summary>
		private int _blueTeamLandCount = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"blueTeamLandCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int blueTeamLandCount
		{
			get { return _blueTeamLandCount; }
			set { _blueTeamLandCount = value; }
		}
		
		/// <summary>
		/// Four fixed card slots rather than a list. Each holds a ReqFinishBattle.Card sent
		/// length-delimited under its own key (0x1A for this one). A null slot is omitted and reads
		/// back null.
		/// </summary>
		private global::message.ReqFinishBattle.Card _card1 = null;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"card1", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::message.ReqFinishBattle.Card card1
		{
			get { return _card1; }
			set { _card1 = value; }
		}
		
		/// <summary>
		/// card2 is field 4 (key 0x22); the setter accepts null or any Card.
		/// </summary>
		private global::message.ReqFinishBattle.Card _card2 = null;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"card2", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::message.ReqFinishBattle.Card card2
		{
			get { return _card2; }
			set { _card2 = value; }
		}
		
		/// <summary>
		/// card3 is field 5 (key 0x2A).
		/// </summary>
		private global::message.ReqFinishBattle.Card _card3 = null;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"card3", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::message.ReqFinishBattle.Card card3
		{
			get { return _card3; }
			set { _card3 = value; }
		}
		
		/// <summary>
		/// card4 is field 6 (key 0x32). A fifth card has no slot in this contract.
		/// </summary>
		private global::message.ReqFinishBattle.Card _card4 = null;
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"card4", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::message.ReqFinishBattle.Card card4
		{
			get { return _card4; }
			set { _card4 = value; }
		}
		
		/// <summary>
		/// eventId is field 7; 0 is not written.
		/// </summary>
		private int _eventId = default(int);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"eventId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int eventId
		{
			get { return _eventId; }
			set { _eventId = value; }
		}
		
		/// <summary>
		/// firstLandCaptureGroupId is field 8 (key 0x40).
		/// </summary>
		private int _firstLandCaptureGroupId = default(int);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"firstLandCaptureGroupId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int firstLandCaptureGroupId
		{
			get { return _firstLandCaptureGroupId; }
			set { _firstLandCaptureGroupId = value; }
		}
		
		/// <summary>
		/// isAudience is field 9 (key 0x48); true costs two bytes.
		/// </summary>
		private bool _isAudience = default(bool);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"isAudience", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isAudience
		{
			get { return _isAudience; }
			set { _isAudience = value; }
		}
		
		/// <summary>
		/// isCustomBattle is field 10 (key 0x50).
		/// </summary>
		private bool _isCustomBattle = default(bool);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"isCustomBattle", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isCustomBattle
		{
			get { return _isCustomBattle; }
			set { _isCustomBattle = value; }
		}
		
		/// <summary>
		/// isHost is field 11 (key 0x58).
		/// </summary>
		private bool _isHost = default(bool);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"isHost", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isHost
		{
			get { return _isHost; }
			set { _isHost = value; }
		}
		
		/// <summary>
		/// This bool is field 12 (key 0x60), so true encodes as 60 01.
		/// </summary>
		private bool _isNicoNicoPublishing = default(bool);
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"isNicoNicoPublishing", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isNicoNicoPublishing
		{
			get { return _isNicoNicoPublishing; }
			set { _isNicoNicoPublishing = value; }
		}
		
		/// <summary>
		/// isUpdateMainDeckHero is field 13 (key 0x68). Nothing in this class links it to
		/// mainHeroId.
		/// </summary>
		private bool _isUpdateMainDeckHero = default(bool);
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"isUpdateMainDeckHero", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isUpdateMainDeckHero
		{
			get { return _isUpdateMainDeckHero; }
			set { _isUpdateMainDeckHero = value; }
		}
		
		/// <summary>
		/// mainCostumeId is field 14 (key 0x70).
		/// </summary>
		private int _mainCostumeId = default(int);
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"mainCostumeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int mainCostumeId
		{
			get { return _mainCostumeId; }
			set { _mainCostumeId = value; }
		}
		
		/// <summary>
		/// mainDeckId is field 15 (key 0x78), the last field with a one-byte key.
		/// </summary>
		private int _mainDeckId = default(int);
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"mainDeckId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int mainDeckId
		{
			get { return _mainDeckId; }
			set { _mainDeckId = value; }
		}
		
		/// <summary>
		/// mainHeroId is field 16. The key value 128 needs two varint bytes, 80 01, so hero 5 costs
		/// three bytes.
		/// </summary>
		private int _mainHeroId = default(int);
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"mainHeroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int mainHeroId
		{
			get { return _mainHeroId; }
			set { _mainHeroId = value; }
		}
		
		/// <summary>
		/// Field 17, an int count; 0 is omitted.
		/// </summary>
		private int _maxNicoNicoWatchCount = default(int);
		[global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"maxNicoNicoWatchCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int maxNicoNicoWatchCount
		{
			get { return _maxNicoNicoWatchCount; }
			set { _maxNicoNicoWatchCount = value; }
		}
		
		/// <summary>
		/// redTeamLandCount is field 18, key bytes 90 01.
		/// </summary>
		private int _redTeamLandCount = default(int);
		[global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"redTeamLandCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int redTeamLandCount
		{
			get { return _redTeamLandCount; }
			set { _redTeamLandCount = value; }
		}
		
		/// <summary>
		/// A common.BattleResult enum at field 19. Its zero value is omitted.
		/// </summary>
		private global::common.BattleResult _result = default(global::common.BattleResult);
		[global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::common.BattleResult))]
		public global::common.BattleResult result
		{
			get { return _result; }
			set { _result = value; }
		}
		
		/// <summary>
		/// roomId here is a string at field 20 (key A2 01), while the other room requests type
		/// roomId as int. A numeric id has to be converted to text to be placed here.
		/// </summary>
		private string _roomId = "";
		[global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		
		/// <summary>
		/// A nested BattleScore at field 21 (key AA 01). Null is omitted and reads back null.
		/// </summary>
		private global::common.BattleScore _score = null;
		[global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.BattleScore score
		{
			get { return _score; }
			set { _score = value; }
		}
		
		/// <summary>
		/// stageId is field 22.
		/// </summary>
		private int _stageId = default(int);
		[global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"stageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int stageId
		{
			get { return _stageId; }
			set { _stageId = value; }
		}
		
		/// <summary>
		/// suspendCount is field 23; 0 is not written.
		/// </summary>
		private int _suspendCount = default(int);
		[global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"suspendCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int suspendCount
		{
			get { return _suspendCount; }
			set { _suspendCount = value; }
		}
		
		/// <summary>
		/// teamRank is field 24.
		/// </summary>
		private int _teamRank = default(int);
		[global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"teamRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int teamRank
		{
			get { return _teamRank; }
			set { _teamRank = value; }
		}
		
		/// <summary>
		/// useCostumeId (field 25) sits beside mainCostumeId (field 14). They are independent ints,
		/// and nothing keeps them equal.
		/// </summary>
		private int _useCostumeId = default(int);
		[global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"useCostumeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int useCostumeId
		{
			get { return _useCostumeId; }
			set { _useCostumeId = value; }
		}
		
		/// <summary>
		/// useHeroId is field 26, independent of mainHeroId at 16.
		/// </summary>
		private int _useHeroId = default(int);
		[global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"useHeroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int useHeroId
		{
			get { return _useHeroId; }
			set { _useHeroId = value; }
		}
		
		/// <summary>
		/// A repeated Member at field 27, key DA 01. Each element is written with its own key and
		/// length prefix. The list starts empty; reading appends to it.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::message.ReqFinishBattle.Member> _winMember = new global::System.Collections.Generic.List<global::message.ReqFinishBattle.Member>();
		[global::ProtoBuf.ProtoMember(27, Name=@"winMember", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::message.ReqFinishBattle.Member> winMember
		{
			// Getter only; add winners in place.
			get { return _winMember; }
		}
		
		/// <summary>
		/// The card record used by the four card slots. Its full name is
		/// message.ReqFinishBattle.Card, which is what those slots reference.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Card")]
		public class Card : global::ProtoBuf.IExtensible
		{
			public Card() {}
			
			/// <summary>
			/// cardId is field 1 within the Card sub-message; numbering restarts inside each nested
			/// contract.
			/// </summary>
			private int _cardId = default(int);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int cardId
			{
				get { return _cardId; }
				set { _cardId = value; }
			}
			
			/// <summary>
			/// count is field 2.
			/// </summary>
			private int _count = default(int);
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int count
			{
				get { return _count; }
				set { _count = value; }
			}
			
			/// <summary>
			/// exp is field 3; a value of 200 encodes as 18 C8 01.
			/// </summary>
			private int _exp = default(int);
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int exp
			{
				get { return _exp; }
				set { _exp = value; }
			}
			
			/// <summary>
			/// limitBreak is field 4.
			/// </summary>
			private int _limitBreak = default(int);
			[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"limitBreak", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int limitBreak
			{
				get { return _limitBreak; }
				set { _limitBreak = value; }
			}
			
			/// <summary>
			/// useCount is field 5. A Card with all five fields at 0 serializes to an empty
			/// sub-message, and the slot still arrives non-null.
			/// </summary>
			private int _useCount = default(int);
			[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"useCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int useCount
			{
				get { return _useCount; }
				set { _useCount = value; }
			}
			/// <summary>
			/// Extension buffer of the nested Card, separate from the outer message's.
			/// </summary>
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
		
		/// <summary>
		/// One winner entry: two ids and a userId, numbered 1 to 3.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Member")]
		public class Member : global::ProtoBuf.IExtensible
		{
			public Member() {}
			
			/// <summary>
			/// mainCostumeId is field 1 inside Member, unrelated to field 14 of the outer message.
			/// </summary>
			private int _mainCostumeId = default(int);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mainCostumeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int mainCostumeId
			{
				get { return _mainCostumeId; }
				set { _mainCostumeId = value; }
			}
			
			private int _mainHeroId = default(int);
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mainHeroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int mainHeroId
			{
				get { return _mainHeroId; }
				set { _mainHeroId = value; }
			}
			
			/// <summary>
			/// userId is field 3 (key 0x18).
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
		/// The outer ReqFinishBattle's own extension buffer.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// roomId as an int at field 1, unlike the string roomId of ReqFinishBattle.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqFinishCustomRoom")]
	public class ReqFinishCustomRoom : global::ProtoBuf.IExtensible
	{
		public ReqFinishCustomRoom() {}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A repeated challengeNo at field 1 and a heroId at field 2. ReqFinishSingleBattle carries
	/// challengeNo as a single int.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqFinishHeroChallenge")]
	public class ReqFinishHeroChallenge : global::ProtoBuf.IExtensible
	{
		public ReqFinishHeroChallenge() {}
		
		/// <summary>
		/// Unpacked repeated int: key 0x08 before every element. Duplicates are sent as given.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _challengeNo = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(1, Name=@"challengeNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> challengeNo
		{
			get { return _challengeNo; }
		}
		
		/// <summary>
		/// heroId is field 2 (key 0x10).
		/// </summary>
		private int _heroId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; nothing identifies the broadcast.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqFinishLiveBroadcasting")]
	public class ReqFinishLiveBroadcasting : global::ProtoBuf.IExtensible
	{
		public ReqFinishLiveBroadcasting() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// challengeNo, heroId, a success flag, a result enum and a nested score at fields 1 to 5.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqFinishSingleBattle")]
	public class ReqFinishSingleBattle : global::ProtoBuf.IExtensible
	{
		public ReqFinishSingleBattle() {}
		
		/// <summary>
		/// A single challengeNo at field 1; 0 is omitted.
		/// </summary>
		private int _challengeNo = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"challengeNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int challengeNo
		{
			get { return _challengeNo; }
			set { _challengeNo = value; }
		}
		
		private int _heroId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		
		/// <summary>
		/// isChallengeSuccess (field 3) and result (field 4) are set independently. Nothing in this
		/// class keeps them consistent.
		/// </summary>
		private bool _isChallengeSuccess = default(bool);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"isChallengeSuccess", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isChallengeSuccess
		{
			get { return _isChallengeSuccess; }
			set { _isChallengeSuccess = value; }
		}
		
		/// <summary>
		/// result at field 4, with the enum's zero value omitted.
		/// </summary>
		private global::common.BattleResult _result = default(global::common.BattleResult);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::common.BattleResult))]
		public global::common.BattleResult result
		{
			get { return _result; }
			set { _result = value; }
		}
		
		/// <summary>
		/// A nested score at field 5; null is omitted.
		/// </summary>
		private global::common.BattleScore _score = null;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.BattleScore score
		{
			get { return _score; }
			set { _score = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A repeated tutorialId at field 1, the same layout as ReqSetTutorial, so equal lists give
	/// equal bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqFinishTutorialBattle")]
	public class ReqFinishTutorialBattle : global::ProtoBuf.IExtensible
	{
		public ReqFinishTutorialBattle() {}
		
		/// <summary>
		/// The list is never null. Reading appends, so deserializing into a reused instance
		/// accumulates ids.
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
	/// Only userId at field 1, the same bytes as ReqRemoveFollow and ReqUser for equal ids.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqFollow")]
	public class ReqFollow : global::ProtoBuf.IExtensible
	{
		public ReqFollow() {}
		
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
	/// guildId at field 1 and userId at field 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqForceLeaveGuild")]
	public class ReqForceLeaveGuild : global::ProtoBuf.IExtensible
	{
		public ReqForceLeaveGuild() {}
		
		private int _guildId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int guildId
		{
			get { return _guildId; }
			set { _guildId = value; }
		}
		
		/// <summary>
		/// userId is field 2 (key 0x10).
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
	/// A separate field-less contract, distinct from ReqForceLeaveGuild. It has neither guildId nor
	/// userId; bytes of that type read into this one would put both values into the extension
	/// buffer.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqForceLeavGuild")]
	public class ReqForceLeavGuild : global::ProtoBuf.IExtensible
	{
		public ReqForceLeavGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only friendCode at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqFriendInvite")]
	public class ReqFriendInvite : global::ProtoBuf.IExtensible
	{
		public ReqFriendInvite() {}
		
		/// <summary>
		/// friendCode is a length-delimited string, stored as given.
		/// </summary>
		private string _friendCode = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"friendCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string friendCode
		{
			get { return _friendCode; }
			set { _friendCode = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGameRule")]
	public class ReqGameRule : global::ProtoBuf.IExtensible
	{
		public ReqGameRule() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// season_id and user_id keep snake-case names in both property and Name. These Names do not
	/// reach the wire, so only fields 1 and 2 matter for compatibility.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetBattleRanking")]
	public class ReqGetBattleRanking : global::ProtoBuf.IExtensible
	{
		public ReqGetBattleRanking() {}
		
		private int _season_id = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"season_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int season_id
		{
			get { return _season_id; }
			set { _season_id = value; }
		}
		
		private int _user_id = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// limit, offset and season_id at fields 1 to 3. An offset of 0 is omitted and reads back as 0,
	/// so a first-page request carries only limit and season.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetBattleRankingList")]
	public class ReqGetBattleRankingList : global::ProtoBuf.IExtensible
	{
		public ReqGetBattleRankingList() {}
		
		private int _limit = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int limit
		{
			get { return _limit; }
			set { _limit = value; }
		}
		
		/// <summary>
		/// offset is field 2. A value of 20 encodes as 10 14.
		/// </summary>
		private int _offset = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"offset", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int offset
		{
			get { return _offset; }
			set { _offset = value; }
		}
		
		private int _season_id = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"season_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int season_id
		{
			get { return _season_id; }
			set { _season_id = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// requestByTimeEndSeconds is field 1 and requestByTimeStartSeconds is field 2, because of
	/// alphabetical order. Nothing checks that start is at most end.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetBattleScore")]
	public class ReqGetBattleScore : global::ProtoBuf.IExtensible
	{
		public ReqGetBattleScore() {}
		
		private int _requestByTimeEndSeconds = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"requestByTimeEndSeconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int requestByTimeEndSeconds
		{
			get { return _requestByTimeEndSeconds; }
			set { _requestByTimeEndSeconds = value; }
		}
		
		/// <summary>
		/// Start at field 2 (key 0x10). A zero start is omitted.
		/// </summary>
		private int _requestByTimeStartSeconds = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"requestByTimeStartSeconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int requestByTimeStartSeconds
		{
			get { return _requestByTimeStartSeconds; }
			set { _requestByTimeStartSeconds = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetBattleScoreTotal")]
	public class ReqGetBattleScoreTotal : global::ProtoBuf.IExtensible
	{
		public ReqGetBattleScoreTotal() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetCardGachaList")]
	public class ReqGetCardGachaList : global::ProtoBuf.IExtensible
	{
		public ReqGetCardGachaList() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetCardList")]
	public class ReqGetCardList : global::ProtoBuf.IExtensible
	{
		public ReqGetCardList() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only roomId at field 1, laid out like ReqGetCompetitionResult.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetCompetitionInfo")]
	public class ReqGetCompetitionInfo : global::ProtoBuf.IExtensible
	{
		public ReqGetCompetitionInfo() {}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; it carries no filter or paging values.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetCompetitionList")]
	public class ReqGetCompetitionList : global::ProtoBuf.IExtensible
	{
		public ReqGetCompetitionList() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only roomId at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetCompetitionResult")]
	public class ReqGetCompetitionResult : global::ProtoBuf.IExtensible
	{
		public ReqGetCompetitionResult() {}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetDeckList")]
	public class ReqGetDeckList : global::ProtoBuf.IExtensible
	{
		public ReqGetDeckList() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; it carries no paging values.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetFollowerIdList")]
	public class ReqGetFollowerIdList : global::ProtoBuf.IExtensible
	{
		public ReqGetFollowerIdList() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetFollowerList")]
	public class ReqGetFollowerList : global::ProtoBuf.IExtensible
	{
		public ReqGetFollowerList() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request, byte-identical to the other empty contracts.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetFollowList")]
	public class ReqGetFollowList : global::ProtoBuf.IExtensible
	{
		public ReqGetFollowList() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// is_follower at field 1 and season_id at field 2. season_id is field 1 in ReqGetBattleRanking
	/// and field 3 in ReqGetBattleRankingList.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetFriendBattleRankingList")]
	public class ReqGetFriendBattleRankingList : global::ProtoBuf.IExtensible
	{
		public ReqGetFriendBattleRankingList() {}
		
		/// <summary>
		/// false is omitted, so only season_id appears when the flag is off.
		/// </summary>
		private bool _is_follower = default(bool);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"is_follower", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool is_follower
		{
			get { return _is_follower; }
			set { _is_follower = value; }
		}
		
		private int _season_id = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"season_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int season_id
		{
			get { return _season_id; }
			set { _season_id = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A repeated followUserId at field 1. Each id costs a key byte plus its varint, so id 150
	/// takes three bytes per entry.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetFriendDeck")]
	public class ReqGetFriendDeck : global::ProtoBuf.IExtensible
	{
		public ReqGetFriendDeck() {}
		
		/// <summary>
		/// Readonly and never null; the order and duplicates are sent as given.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _followUserId = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(1, Name=@"followUserId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> followUserId
		{
			get { return _followUserId; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only guildId at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetGuildInfo")]
	public class ReqGetGuildInfo : global::ProtoBuf.IExtensible
	{
		public ReqGetGuildInfo() {}
		
		private int _guildId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int guildId
		{
			get { return _guildId; }
			set { _guildId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetGuildJoinRequest")]
	public class ReqGetGuildJoinRequest : global::ProtoBuf.IExtensible
	{
		public ReqGetGuildJoinRequest() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; no search terms are carried.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetGuildList")]
	public class ReqGetGuildList : global::ProtoBuf.IExtensible
	{
		public ReqGetGuildList() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// guildId at field 1 and a 64-bit offsetId at field 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetGuildTweet")]
	public class ReqGetGuildTweet : global::ProtoBuf.IExtensible
	{
		public ReqGetGuildTweet() {}
		
		private int _guildId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int guildId
		{
			get { return _guildId; }
			set { _guildId = value; }
		}
		
		/// <summary>
		/// A long sent as a varint: up to ten bytes for large or negative values, omitted at 0.
		/// </summary>
		private long _offsetId = default(long);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"offsetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long offsetId
		{
			get { return _offsetId; }
			set { _offsetId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetHeroGachaList")]
	public class ReqGetHeroGachaList : global::ProtoBuf.IExtensible
	{
		public ReqGetHeroGachaList() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetHeroList")]
	public class ReqGetHeroList : global::ProtoBuf.IExtensible
	{
		public ReqGetHeroList() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetHeroMedal")]
	public class ReqGetHeroMedal : global::ProtoBuf.IExtensible
	{
		public ReqGetHeroMedal() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Two bools, an int and a BattleType enum at fields 1 to 4.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetHighlight")]
	public class ReqGetHighlight : global::ProtoBuf.IExtensible
	{
		public ReqGetHighlight() {}
		
		/// <summary>
		/// ignoreFollowMission is field 1; false is omitted.
		/// </summary>
		private bool _ignoreFollowMission = default(bool);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ignoreFollowMission", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool ignoreFollowMission
		{
			get { return _ignoreFollowMission; }
			set { _ignoreFollowMission = value; }
		}
		
		/// <summary>
		/// isSuspendBattleAndLost (field 2) and suspendBattleType (field 4) are independent. The
		/// enum can be set while the flag is false, and both are sent as given.
		/// </summary>
		private bool _isSuspendBattleAndLost = default(bool);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isSuspendBattleAndLost", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isSuspendBattleAndLost
		{
			get { return _isSuspendBattleAndLost; }
			set { _isSuspendBattleAndLost = value; }
		}
		
		/// <summary>
		/// lastUpdateDate is a 32-bit int at field 3, sent as a varint and omitted at 0.
		/// </summary>
		private int _lastUpdateDate = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"lastUpdateDate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int lastUpdateDate
		{
			get { return _lastUpdateDate; }
			set { _lastUpdateDate = value; }
		}
		
		/// <summary>
		/// A BattleType enum at field 4 (key 0x20).
		/// </summary>
		private global::common.BattleType _suspendBattleType = default(global::common.BattleType);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"suspendBattleType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::common.BattleType))]
		public global::common.BattleType suspendBattleType
		{
			get { return _suspendBattleType; }
			set { _suspendBattleType = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetIcon")]
	public class ReqGetIcon : global::ProtoBuf.IExtensible
	{
		public ReqGetIcon() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetJoinCompetition")]
	public class ReqGetJoinCompetition : global::ProtoBuf.IExtensible
	{
		public ReqGetJoinCompetition() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Two bools; both false gives an empty body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetMissionList")]
	public class ReqGetMissionList : global::ProtoBuf.IExtensible
	{
		public ReqGetMissionList() {}
		
		private bool _completed = default(bool);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"completed", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool completed
		{
			get { return _completed; }
			set { _completed = value; }
		}
		
		/// <summary>
		/// updateReadFlg is field 2 (key 0x10).
		/// </summary>
		private bool _updateReadFlg = default(bool);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"updateReadFlg", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool updateReadFlg
		{
			get { return _updateReadFlg; }
			set { _updateReadFlg = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetPhrase")]
	public class ReqGetPhrase : global::ProtoBuf.IExtensible
	{
		public ReqGetPhrase() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetPhraseList")]
	public class ReqGetPhraseList : global::ProtoBuf.IExtensible
	{
		public ReqGetPhraseList() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetRecommendGuild")]
	public class ReqGetRecommendGuild : global::ProtoBuf.IExtensible
	{
		public ReqGetRecommendGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only limit at field 1; a limit of 0 is omitted and reads back as 0.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetRecommendUser")]
	public class ReqGetRecommendUser : global::ProtoBuf.IExtensible
	{
		public ReqGetRecommendUser() {}
		
		private int _limit = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int limit
		{
			get { return _limit; }
			set { _limit = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// featuredCount at field 1 and latestCount at field 2, both optional ints.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetReplay")]
	public class ReqGetReplay : global::ProtoBuf.IExtensible
	{
		public ReqGetReplay() {}
		
		private int _featuredCount = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"featuredCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int featuredCount
		{
			get { return _featuredCount; }
			set { _featuredCount = value; }
		}
		
		/// <summary>
		/// latestCount is field 2; 10 encodes as 10 0A.
		/// </summary>
		private int _latestCount = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"latestCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int latestCount
		{
			get { return _latestCount; }
			set { _latestCount = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; no replay id travels in the body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetReplayData")]
	public class ReqGetReplayData : global::ProtoBuf.IExtensible
	{
		public ReqGetReplayData() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetRewardBox")]
	public class ReqGetRewardBox : global::ProtoBuf.IExtensible
	{
		public ReqGetRewardBox() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetSingleBoardList")]
	public class ReqGetSingleBoardList : global::ProtoBuf.IExtensible
	{
		public ReqGetSingleBoardList() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetTicket")]
	public class ReqGetTicket : global::ProtoBuf.IExtensible
	{
		public ReqGetTicket() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetTimeReward")]
	public class ReqGetTimeReward : global::ProtoBuf.IExtensible
	{
		public ReqGetTimeReward() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetTutorial")]
	public class ReqGetTutorial : global::ProtoBuf.IExtensible
	{
		public ReqGetTutorial() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single int hashTag at field 1, whereas ReqTweet sends hashTag as a repeated list at field
	/// 1. The two bodies overlap in shape when the list holds one element.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetTweet")]
	public class ReqGetTweet : global::ProtoBuf.IExtensible
	{
		public ReqGetTweet() {}
		
		private int _hashTag = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"hashTag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int hashTag
		{
			get { return _hashTag; }
			set { _hashTag = value; }
		}
		
		/// <summary>
		/// offsetId is a long at field 2; 0 is omitted.
		/// </summary>
		private long _offsetId = default(long);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"offsetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long offsetId
		{
			get { return _offsetId; }
			set { _offsetId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGetUserMedal")]
	public class ReqGetUserMedal : global::ProtoBuf.IExtensible
	{
		public ReqGetUserMedal() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; it names neither the guild nor the requester.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGuildJoinRequestApprove")]
	public class ReqGuildJoinRequestApprove : global::ProtoBuf.IExtensible
	{
		public ReqGuildJoinRequestApprove() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGuildJoinRequestCancel")]
	public class ReqGuildJoinRequestCancel : global::ProtoBuf.IExtensible
	{
		public ReqGuildJoinRequestCancel() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// guildId at field 1 and toGuildMasterId at field 2. Nothing here stops the two from being
	/// equal.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGuildMasterMigration")]
	public class ReqGuildMasterMigration : global::ProtoBuf.IExtensible
	{
		public ReqGuildMasterMigration() {}
		
		private int _guildId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int guildId
		{
			get { return _guildId; }
			set { _guildId = value; }
		}
		
		/// <summary>
		/// toGuildMasterId is field 2 (key 0x10).
		/// </summary>
		private int _toGuildMasterId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"toGuildMasterId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int toGuildMasterId
		{
			get { return _toGuildMasterId; }
			set { _toGuildMasterId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// guildId, message and a 64-bit tweetId at fields 1 to 3.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqGuildTweet")]
	public class ReqGuildTweet : global::ProtoBuf.IExtensible
	{
		public ReqGuildTweet() {}
		
		private int _guildId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int guildId
		{
			get { return _guildId; }
			set { _guildId = value; }
		}
		
		/// <summary>
		/// message is field 2 (key 0x12), length-delimited UTF-8.
		/// </summary>
		private string _message = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string message
		{
			get { return _message; }
			set { _message = value; }
		}
		
		/// <summary>
		/// tweetId is a long varint at field 3; 0 is omitted.
		/// </summary>
		private long _tweetId = default(long);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"tweetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long tweetId
		{
			get { return _tweetId; }
			set { _tweetId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Carries only a sequence number. Apart from extension data, it is the only content of the
	/// body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqHeartbeat")]
	public class ReqHeartbeat : global::ProtoBuf.IExtensible
	{
		public ReqHeartbeat() {}
		
		/// <summary>
		/// seqNo 300 encodes as 08 AC 02. seqNo 0 leaves the body empty. A negative value is
		/// accepted and costs eleven bytes.
		/// </summary>
		private int _seqNo = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"seqNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int seqNo
		{
			get { return _seqNo; }
			set { _seqNo = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// arenaType, message and roomId at fields 1 to 3.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqInviteArenaRoom")]
	public class ReqInviteArenaRoom : global::ProtoBuf.IExtensible
	{
		public ReqInviteArenaRoom() {}
		
		private global::structure.ArenaType _arenaType = default(global::structure.ArenaType);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"arenaType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.ArenaType))]
		public global::structure.ArenaType arenaType
		{
			get { return _arenaType; }
			set { _arenaType = value; }
		}
		
		/// <summary>
		/// message is field 2 (key 0x12).
		/// </summary>
		private string _message = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string message
		{
			get { return _message; }
			set { _message = value; }
		}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Like ReqInviteArenaRoom with guildId inserted at field 2, which moves message to 3 and
	/// roomId to 4. The two layouts are not interchangeable.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqInviteArenaRoomGuild")]
	public class ReqInviteArenaRoomGuild : global::ProtoBuf.IExtensible
	{
		public ReqInviteArenaRoomGuild() {}
		
		private global::structure.ArenaType _arenaType = default(global::structure.ArenaType);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"arenaType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.ArenaType))]
		public global::structure.ArenaType arenaType
		{
			get { return _arenaType; }
			set { _arenaType = value; }
		}
		
		/// <summary>
		/// guildId is field 2 (key 0x10).
		/// </summary>
		private int _guildId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"guildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int guildId
		{
			get { return _guildId; }
			set { _guildId = value; }
		}
		
		private string _message = "";
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string message
		{
			get { return _message; }
			set { _message = value; }
		}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// message at field 1 and roomId at field 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqInviteCustomRoom")]
	public class ReqInviteCustomRoom : global::ProtoBuf.IExtensible
	{
		public ReqInviteCustomRoom() {}
		
		private string _message = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string message
		{
			get { return _message; }
			set { _message = value; }
		}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// guildId, message and roomId at fields 1 to 3; the numbers differ from ReqInviteCustomRoom.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqInviteCustomRoomGuild")]
	public class ReqInviteCustomRoomGuild : global::ProtoBuf.IExtensible
	{
		public ReqInviteCustomRoomGuild() {}
		
		private int _guildId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int guildId
		{
			get { return _guildId; }
			set { _guildId = value; }
		}
		
		private string _message = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string message
		{
			get { return _message; }
			set { _message = value; }
		}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// arenaType, costumeId, deckNo, deviceScore, heroId and roomId at fields 1 to 6.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqJoinArenaRoom")]
	public class ReqJoinArenaRoom : global::ProtoBuf.IExtensible
	{
		public ReqJoinArenaRoom() {}
		
		private global::structure.ArenaType _arenaType = default(global::structure.ArenaType);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"arenaType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.ArenaType))]
		public global::structure.ArenaType arenaType
		{
			get { return _arenaType; }
			set { _arenaType = value; }
		}
		
		private int _costumeId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"costumeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int costumeId
		{
			get { return _costumeId; }
			set { _costumeId = value; }
		}
		
		private int _deckNo = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"deckNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int deckNo
		{
			get { return _deckNo; }
			set { _deckNo = value; }
		}
		
		/// <summary>
		/// deviceScore is field 4 (key 0x25), five bytes whenever it is non-zero.
		/// </summary>
		private float _deviceScore = default(float);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"deviceScore", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float deviceScore
		{
			get { return _deviceScore; }
			set { _deviceScore = value; }
		}
		
		private int _heroId = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		
		/// <summary>
		/// roomId is field 6 (key 0x30).
		/// </summary>
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only roomId at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqJoinCancelCompetition")]
	public class ReqJoinCancelCompetition : global::ProtoBuf.IExtensible
	{
		public ReqJoinCancelCompetition() {}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// password at field 1 and roomId at field 2, the same layout as ReqCheckCompetitionPassword.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqJoinCompetition")]
	public class ReqJoinCompetition : global::ProtoBuf.IExtensible
	{
		public ReqJoinCompetition() {}
		
		private string _password = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string password
		{
			get { return _password; }
			set { _password = value; }
		}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// costumeId, deckNo, heroId and roomId at fields 1 to 4, with no deviceScore, unlike the arena
	/// join.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqJoinCustomRoom")]
	public class ReqJoinCustomRoom : global::ProtoBuf.IExtensible
	{
		public ReqJoinCustomRoom() {}
		
		private int _costumeId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"costumeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int costumeId
		{
			get { return _costumeId; }
			set { _costumeId = value; }
		}
		
		private int _deckNo = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"deckNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int deckNo
		{
			get { return _deckNo; }
			set { _deckNo = value; }
		}
		
		private int _heroId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only roomId at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqJoinCustomRoomAsAudience")]
	public class ReqJoinCustomRoomAsAudience : global::ProtoBuf.IExtensible
	{
		public ReqJoinCustomRoomAsAudience() {}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A list of bot players, a resume flag and the joining player.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqJoinGame")]
	public class ReqJoinGame : global::ProtoBuf.IExtensible
	{
		public ReqJoinGame() {}
		
		/// <summary>
		/// A repeated structure.BattleRoomPlayer at field 1. Each element is a length-delimited
		/// sub-message under key 0x0A. The list is never null and grows on read.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.BattleRoomPlayer> _botPlayer = new global::System.Collections.Generic.List<global::structure.BattleRoomPlayer>();
		[global::ProtoBuf.ProtoMember(1, Name=@"botPlayer", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.BattleRoomPlayer> botPlayer
		{
			get { return _botPlayer; }
		}
		
		/// <summary>
		/// isReturnFromSuspend is field 2; false is omitted.
		/// </summary>
		private bool _isReturnFromSuspend = default(bool);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isReturnFromSuspend", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isReturnFromSuspend
		{
			get { return _isReturnFromSuspend; }
			set { _isReturnFromSuspend = value; }
		}
		
		/// <summary>
		/// player is field 3. Null is omitted and reads back null.
		/// </summary>
		private global::structure.BattleRoomPlayer _player = null;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.BattleRoomPlayer player
		{
			get { return _player; }
			set { _player = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single nested audience record at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqJoinGameAudience")]
	public class ReqJoinGameAudience : global::ProtoBuf.IExtensible
	{
		public ReqJoinGameAudience() {}
		
		/// <summary>
		/// Null by default. A non-null audience with all-default fields is still sent as key plus
		/// zero length.
		/// </summary>
		private global::structure.BattleRoomAudience _audience = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"audience", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.BattleRoomAudience audience
		{
			get { return _audience; }
			set { _audience = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqJoinGuild")]
	public class ReqJoinGuild : global::ProtoBuf.IExtensible
	{
		public ReqJoinGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Eight fields. Beside the create-arena fields it adds matchingTime and useBot at 7 and 8.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqJoinRankMatching")]
	public class ReqJoinRankMatching : global::ProtoBuf.IExtensible
	{
		public ReqJoinRankMatching() {}
		
		private int _arenaId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"arenaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int arenaId
		{
			get { return _arenaId; }
			set { _arenaId = value; }
		}
		
		private global::structure.ArenaType _arenaType = default(global::structure.ArenaType);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"arenaType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.ArenaType))]
		public global::structure.ArenaType arenaType
		{
			get { return _arenaType; }
			set { _arenaType = value; }
		}
		
		private int _costumeId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"costumeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int costumeId
		{
			get { return _costumeId; }
			set { _costumeId = value; }
		}
		
		private int _deckNo = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"deckNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int deckNo
		{
			get { return _deckNo; }
			set { _deckNo = value; }
		}
		
		private float _deviceScore = default(float);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"deviceScore", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float deviceScore
		{
			get { return _deviceScore; }
			set { _deviceScore = value; }
		}
		
		private int _heroId = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		
		/// <summary>
		/// matchingTime is field 7 (key 0x38); 0 is omitted.
		/// </summary>
		private int _matchingTime = default(int);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"matchingTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int matchingTime
		{
			get { return _matchingTime; }
			set { _matchingTime = value; }
		}
		
		/// <summary>
		/// useBot is field 8 (key 0x40); true costs two bytes.
		/// </summary>
		private bool _useBot = default(bool);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"useBot", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool useBot
		{
			get { return _useBot; }
			set { _useBot = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A separate field-less contract, distinct from ReqLeaveCompetitionRoom. Both serialize to
	/// empty bodies.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqLeavCompetitionRoom")]
	public class ReqLeavCompetitionRoom : global::ProtoBuf.IExtensible
	{
		public ReqLeavCompetitionRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// arenaType at field 1 and roomId at field 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqLeaveArenaRoom")]
	public class ReqLeaveArenaRoom : global::ProtoBuf.IExtensible
	{
		public ReqLeaveArenaRoom() {}
		
		private global::structure.ArenaType _arenaType = default(global::structure.ArenaType);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"arenaType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.ArenaType))]
		public global::structure.ArenaType arenaType
		{
			get { return _arenaType; }
			set { _arenaType = value; }
		}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only compeRoomId at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqLeaveCompeBattle")]
	public class ReqLeaveCompeBattle : global::ProtoBuf.IExtensible
	{
		public ReqLeaveCompeBattle() {}
		
		private int _compeRoomId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"compeRoomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int compeRoomId
		{
			get { return _compeRoomId; }
			set { _compeRoomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; no room id is carried.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqLeaveCompetitionRoom")]
	public class ReqLeaveCompetitionRoom : global::ProtoBuf.IExtensible
	{
		public ReqLeaveCompetitionRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only roomId at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqLeaveCustomRoom")]
	public class ReqLeaveCustomRoom : global::ProtoBuf.IExtensible
	{
		public ReqLeaveCustomRoom() {}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only roomId at field 1, the same bytes as ReqLeaveCustomRoom for equal ids.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqLeaveCustomRoomAsAudience")]
	public class ReqLeaveCustomRoomAsAudience : global::ProtoBuf.IExtensible
	{
		public ReqLeaveCustomRoomAsAudience() {}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only guildId at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqLeaveGuild")]
	public class ReqLeaveGuild : global::ProtoBuf.IExtensible
	{
		public ReqLeaveGuild() {}
		
		private int _guildId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int guildId
		{
			get { return _guildId; }
			set { _guildId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only arenaType at field 1; the enum's zero value gives an empty body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqLeaveRankMatching")]
	public class ReqLeaveRankMatching : global::ProtoBuf.IExtensible
	{
		public ReqLeaveRankMatching() {}
		
		private global::structure.ArenaType _arenaType = default(global::structure.ArenaType);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"arenaType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.ArenaType))]
		public global::structure.ArenaType arenaType
		{
			get { return _arenaType; }
			set { _arenaType = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A separate field-less contract, distinct from ReqLeaveGuild, with no guildId. A guildId sent
	/// by the other type would end up in this type's extension buffer.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqLeavGuild")]
	public class ReqLeavGuild : global::ProtoBuf.IExtensible
	{
		public ReqLeavGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A nested DeviceInfo at field 1 and userId at field 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqLogin")]
	public class ReqLogin : global::ProtoBuf.IExtensible
	{
		public ReqLogin() {}
		
		/// <summary>
		/// deviceInfo is null by default. When null, field 1 is absent and the receiver sees null.
		/// </summary>
		private global::message.ReqLogin.DeviceInfo _deviceInfo = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"deviceInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::message.ReqLogin.DeviceInfo deviceInfo
		{
			get { return _deviceInfo; }
			set { _deviceInfo = value; }
		}
		
		/// <summary>
		/// userId is field 2 (key 0x10).
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		
		/// <summary>
		/// Two strings describing the device. The full name message.ReqLogin.DeviceInfo is what
		/// deviceInfo references.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DeviceInfo")]
		public class DeviceInfo : global::ProtoBuf.IExtensible
		{
			public DeviceInfo() {}
			
			/// <summary>
			/// deviceModel is field 1 within the nested message.
			/// </summary>
			private string _deviceModel = "";
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"deviceModel", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string deviceModel
			{
				get { return _deviceModel; }
				set { _deviceModel = value; }
			}
			
			/// <summary>
			/// operatingSystem is field 2 (key 0x12).
			/// </summary>
			private string _operatingSystem = "";
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"operatingSystem", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string operatingSystem
			{
				get { return _operatingSystem; }
				set { _operatingSystem = value; }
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
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqLoginGame")]
	public class ReqLoginGame : global::ProtoBuf.IExtensible
	{
		public ReqLoginGame() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqLogoutGame")]
	public class ReqLogoutGame : global::ProtoBuf.IExtensible
	{
		public ReqLogoutGame() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqNotUsedApi1231")]
	public class ReqNotUsedApi1231 : global::ProtoBuf.IExtensible
	{
		public ReqNotUsedApi1231() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; no box id travels.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqOpenRewardBox")]
	public class ReqOpenRewardBox : global::ProtoBuf.IExtensible
	{
		public ReqOpenRewardBox() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// index at field 1 and useMoney at field 2. index 0 is omitted but reads back as 0, so the
	/// first slot still round-trips.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqOpenTimeReward")]
	public class ReqOpenTimeReward : global::ProtoBuf.IExtensible
	{
		public ReqOpenTimeReward() {}
		
		private int _index = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int index
		{
			get { return _index; }
			set { _index = value; }
		}
		
		/// <summary>
		/// useMoney is field 2; 0 is omitted.
		/// </summary>
		private int _useMoney = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"useMoney", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int useMoney
		{
			get { return _useMoney; }
			set { _useMoney = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// cost, gachaId, pattern, playNum and userPrint at fields 1 to 5.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqPlayCardGacha")]
	public class ReqPlayCardGacha : global::ProtoBuf.IExtensible
	{
		public ReqPlayCardGacha() {}
		
		/// <summary>
		/// cost is field 1. Only the value given is sent; this class does not compute or check it.
		/// </summary>
		private int _cost = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int cost
		{
			get { return _cost; }
			set { _cost = value; }
		}
		
		private int _gachaId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"gachaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int gachaId
		{
			get { return _gachaId; }
			set { _gachaId = value; }
		}
		
		private int _pattern = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"pattern", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int pattern
		{
			get { return _pattern; }
			set { _pattern = value; }
		}
		
		/// <summary>
		/// playNum is field 4, a count with no upper bound enforced here.
		/// </summary>
		private int _playNum = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"playNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int playNum
		{
			get { return _playNum; }
			set { _playNum = value; }
		}
		
		/// <summary>
		/// userPrint is field 5 here, 4 in ReqPlayHeroGacha and 2 in ReqBuyPrimeByBitMoney.
		/// </summary>
		private string _userPrint = "";
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"userPrint", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string userPrint
		{
			get { return _userPrint; }
			set { _userPrint = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqPlayerReturn")]
	public class ReqPlayerReturn : global::ProtoBuf.IExtensible
	{
		public ReqPlayerReturn() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The same as ReqPlayCardGacha without playNum. userPrint therefore moves up to field 4.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqPlayHeroGacha")]
	public class ReqPlayHeroGacha : global::ProtoBuf.IExtensible
	{
		public ReqPlayHeroGacha() {}
		
		private int _cost = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int cost
		{
			get { return _cost; }
			set { _cost = value; }
		}
		
		private int _gachaId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"gachaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int gachaId
		{
			get { return _gachaId; }
			set { _gachaId = value; }
		}
		
		private int _pattern = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"pattern", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int pattern
		{
			get { return _pattern; }
			set { _pattern = value; }
		}
		
		private string _userPrint = "";
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"userPrint", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string userPrint
		{
			get { return _userPrint; }
			set { _userPrint = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqReceivedGameEnd")]
	public class ReqReceivedGameEnd : global::ProtoBuf.IExtensible
	{
		public ReqReceivedGameEnd() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Three repeated user-id lists, a battle type and a custom flag.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqRegistHonor")]
	public class ReqRegistHonor : global::ProtoBuf.IExtensible
	{
		public ReqRegistHonor() {}
		
		/// <summary>
		/// badUserId is field 1. Nothing stops an id from also appearing in goodUserId or
		/// followUserId.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _badUserId = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(1, Name=@"badUserId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> badUserId
		{
			get { return _badUserId; }
		}
		
		/// <summary>
		/// battleType is field 2 (key 0x10).
		/// </summary>
		private global::common.BattleType _battleType = default(global::common.BattleType);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"battleType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::common.BattleType))]
		public global::common.BattleType battleType
		{
			get { return _battleType; }
			set { _battleType = value; }
		}
		
		/// <summary>
		/// followUserId is field 3, unpacked, with key 0x18 per element.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _followUserId = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(3, Name=@"followUserId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> followUserId
		{
			get { return _followUserId; }
		}
		
		/// <summary>
		/// goodUserId is field 4, with key 0x20 per element.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _goodUserId = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(4, Name=@"goodUserId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> goodUserId
		{
			get { return _goodUserId; }
		}
		
		/// <summary>
		/// isCustom is field 5 (key 0x28).
		/// </summary>
		private bool _isCustom = default(bool);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"isCustom", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isCustom
		{
			get { return _isCustom; }
			set { _isCustom = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; no card id travels.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqReinforceCard")]
	public class ReqReinforceCard : global::ProtoBuf.IExtensible
	{
		public ReqReinforceCard() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only userId at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqRemoveFollow")]
	public class ReqRemoveFollow : global::ProtoBuf.IExtensible
	{
		public ReqRemoveFollow() {}
		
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
	/// rewardIndex at field 1 and rewardLoginStraightId at field 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqReserveLoginReward")]
	public class ReqReserveLoginReward : global::ProtoBuf.IExtensible
	{
		public ReqReserveLoginReward() {}
		
		private int _rewardIndex = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rewardIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int rewardIndex
		{
			get { return _rewardIndex; }
			set { _rewardIndex = value; }
		}
		
		/// <summary>
		/// Field 2; 0 is omitted.
		/// </summary>
		private int _rewardLoginStraightId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"rewardLoginStraightId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int rewardLoginStraightId
		{
			get { return _rewardLoginStraightId; }
			set { _rewardLoginStraightId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only restoreSno at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqRestoreSubscription")]
	public class ReqRestoreSubscription : global::ProtoBuf.IExtensible
	{
		public ReqRestoreSubscription() {}
		
		private string _restoreSno = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"restoreSno", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string restoreSno
		{
			get { return _restoreSno; }
			set { _restoreSno = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only searchStr at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqSearchCompetition")]
	public class ReqSearchCompetition : global::ProtoBuf.IExtensible
	{
		public ReqSearchCompetition() {}
		
		private string _searchStr = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"searchStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string searchStr
		{
			get { return _searchStr; }
			set { _searchStr = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Declares only a nested enum and no property, so its body is empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqSearchGuild")]
	public class ReqSearchGuild : global::ProtoBuf.IExtensible
	{
		public ReqSearchGuild() {}
		
		/// <summary>
		/// An enum with just NONE = 0; no property of this class uses it.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"SearchBy")]
		public enum SearchBy
		{
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only words at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqSearchUser")]
	public class ReqSearchUser : global::ProtoBuf.IExtensible
	{
		public ReqSearchUser() {}
		
		private string _words = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"words", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string words
		{
			get { return _words; }
			set { _words = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// chatMessage, chatSendType, roomId and userId at fields 1 to 4.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqSendChat")]
	public class ReqSendChat : global::ProtoBuf.IExtensible
	{
		public ReqSendChat() {}
		
		private string _chatMessage = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"chatMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string chatMessage
		{
			get { return _chatMessage; }
			set { _chatMessage = value; }
		}
		
		/// <summary>
		/// A common.ChatSendType enum at field 2; its zero value is omitted.
		/// </summary>
		private global::common.ChatSendType _chatSendType = default(global::common.ChatSendType);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"chatSendType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::common.ChatSendType))]
		public global::common.ChatSendType chatSendType
		{
			get { return _chatSendType; }
			set { _chatSendType = value; }
		}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		
		/// <summary>
		/// userId is field 4 (key 0x20).
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
	/// A repeated structure.ErrorReport at field 1, each element length-delimited.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqSendErrorReport")]
	public class ReqSendErrorReport : global::ProtoBuf.IExtensible
	{
		public ReqSendErrorReport() {}
		
		/// <summary>
		/// The list is never null; reading appends.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.ErrorReport> _errorReport = new global::System.Collections.Generic.List<global::structure.ErrorReport>();
		[global::ProtoBuf.ProtoMember(1, Name=@"errorReport", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.ErrorReport> errorReport
		{
			get { return _errorReport; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request; no report data is declared.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqSendPacketArrivalTimeReport")]
	public class ReqSendPacketArrivalTimeReport : global::ProtoBuf.IExtensible
	{
		public ReqSendPacketArrivalTimeReport() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A repeated DeckInfo plus two deck numbers. Nothing here checks that the numbers match
	/// entries in the list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqSetDeckList")]
	public class ReqSetDeckList : global::ProtoBuf.IExtensible
	{
		public ReqSetDeckList() {}
		
		/// <summary>
		/// deck is field 1, with each DeckInfo sent as a sub-message under key 0x0A.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.DeckInfo> _deck = new global::System.Collections.Generic.List<global::structure.DeckInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"deck", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.DeckInfo> deck
		{
			get { return _deck; }
		}
		
		/// <summary>
		/// friendDeckNo is field 2; 0 is omitted.
		/// </summary>
		private int _friendDeckNo = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"friendDeckNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int friendDeckNo
		{
			get { return _friendDeckNo; }
			set { _friendDeckNo = value; }
		}
		
		/// <summary>
		/// mainDeckNo is field 3 (key 0x18).
		/// </summary>
		private int _mainDeckNo = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"mainDeckNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int mainDeckNo
		{
			get { return _mainDeckNo; }
			set { _mainDeckNo = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// guildId at field 1 and guildUserMessage at field 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqSetGuildUserMessage")]
	public class ReqSetGuildUserMessage : global::ProtoBuf.IExtensible
	{
		public ReqSetGuildUserMessage() {}
		
		private int _guildId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int guildId
		{
			get { return _guildId; }
			set { _guildId = value; }
		}
		
		private string _guildUserMessage = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"guildUserMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string guildUserMessage
		{
			get { return _guildUserMessage; }
			set { _guildUserMessage = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// mainHeroId at field 1 and a repeated Variation list at field 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqSetHeroList")]
	public class ReqSetHeroList : global::ProtoBuf.IExtensible
	{
		public ReqSetHeroList() {}
		
		private int _mainHeroId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mainHeroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int mainHeroId
		{
			get { return _mainHeroId; }
			set { _mainHeroId = value; }
		}
		
		/// <summary>
		/// Each Variation is written under key 0x12 with its own length. The list is never null.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::message.ReqSetHeroList.Variation> _variationlist = new global::System.Collections.Generic.List<global::message.ReqSetHeroList.Variation>();
		[global::ProtoBuf.ProtoMember(2, Name=@"variationlist", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::message.ReqSetHeroList.Variation> variationlist
		{
			get { return _variationlist; }
		}
		
		/// <summary>
		/// A pair of heroId and variationNo at fields 1 and 2. Duplicated heroIds across entries
		/// are sent as given.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Variation")]
		public class Variation : global::ProtoBuf.IExtensible
		{
			public Variation() {}
			
			private int _heroId = default(int);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int heroId
			{
				get { return _heroId; }
				set { _heroId = value; }
			}
			
			/// <summary>
			/// variationNo is field 2.
			/// </summary>
			private int _variationNo = default(int);
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"variationNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int variationNo
			{
				get { return _variationNo; }
				set { _variationNo = value; }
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
	/// costumeNo, heroId, heroMedalIndex and userMedalType at fields 1 to 4.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqSetHeroMedal")]
	public class ReqSetHeroMedal : global::ProtoBuf.IExtensible
	{
		public ReqSetHeroMedal() {}
		
		private int _costumeNo = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"costumeNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int costumeNo
		{
			get { return _costumeNo; }
			set { _costumeNo = value; }
		}
		
		private int _heroId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		
		private int _heroMedalIndex = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"heroMedalIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroMedalIndex
		{
			get { return _heroMedalIndex; }
			set { _heroMedalIndex = value; }
		}
		
		/// <summary>
		/// userMedalType is an int, not an enum, at field 4.
		/// </summary>
		private int _userMedalType = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"userMedalType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userMedalType
		{
			get { return _userMedalType; }
			set { _userMedalType = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqSetMainGuild")]
	public class ReqSetMainGuild : global::ProtoBuf.IExtensible
	{
		public ReqSetMainGuild() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single int version at field 1, unlike the repeated version list of ReqAuth.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqSetReviewFlg")]
	public class ReqSetReviewFlg : global::ProtoBuf.IExtensible
	{
		public ReqSetReviewFlg() {}
		
		private int _version = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int version
		{
			get { return _version; }
			set { _version = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A repeated tutorialId at field 1, the same layout as ReqFinishTutorialBattle.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqSetTutorial")]
	public class ReqSetTutorial : global::ProtoBuf.IExtensible
	{
		public ReqSetTutorial() {}
		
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
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqStartBattle")]
	public class ReqStartBattle : global::ProtoBuf.IExtensible
	{
		public ReqStartBattle() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqStartLiveBroadcasting")]
	public class ReqStartLiveBroadcasting : global::ProtoBuf.IExtensible
	{
		public ReqStartLiveBroadcasting() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqStartSingleBattle")]
	public class ReqStartSingleBattle : global::ProtoBuf.IExtensible
	{
		public ReqStartSingleBattle() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqStartTimeReward")]
	public class ReqStartTimeReward : global::ProtoBuf.IExtensible
	{
		public ReqStartTimeReward() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request. It is distinct from ReqRestoreSubscription, which carries restoreSno.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqSubScriptionRestore")]
	public class ReqSubScriptionRestore : global::ProtoBuf.IExtensible
	{
		public ReqSubScriptionRestore() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single nested structure.Mission at field 1; null is omitted.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqTakeMissionReward")]
	public class ReqTakeMissionReward : global::ProtoBuf.IExtensible
	{
		public ReqTakeMissionReward() {}
		
		private global::structure.Mission _mission = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mission", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Mission mission
		{
			get { return _mission; }
			set { _mission = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Field-less request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqTerminateRankMatching")]
	public class ReqTerminateRankMatching : global::ProtoBuf.IExtensible
	{
		public ReqTerminateRankMatching() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// transferCode at field 1 and userName at field 2, both strings.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqTransferAccount")]
	public class ReqTransferAccount : global::ProtoBuf.IExtensible
	{
		public ReqTransferAccount() {}
		
		private string _transferCode = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"transferCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string transferCode
		{
			get { return _transferCode; }
			set { _transferCode = value; }
		}
		
		private string _userName = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"userName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string userName
		{
			get { return _userName; }
			set { _userName = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// sno at field 1 and user_id at field 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqTransferCodeIssue")]
	public class ReqTransferCodeIssue : global::ProtoBuf.IExtensible
	{
		public ReqTransferCodeIssue() {}
		
		private string _sno = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sno", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string sno
		{
			get { return _sno; }
			set { _sno = value; }
		}
		
		private int _user_id = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A repeated hashTag at field 1, then message and a 64-bit tweetId.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqTweet")]
	public class ReqTweet : global::ProtoBuf.IExtensible
	{
		public ReqTweet() {}
		
		/// <summary>
		/// Unpacked repeated int under key 0x08 per element. The list is never null.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _hashTag = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(1, Name=@"hashTag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> hashTag
		{
			get { return _hashTag; }
		}
		
		private string _message = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string message
		{
			get { return _message; }
			set { _message = value; }
		}
		
		/// <summary>
		/// tweetId is a long varint at field 3.
		/// </summary>
		private long _tweetId = default(long);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"tweetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long tweetId
		{
			get { return _tweetId; }
			set { _tweetId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single nested structure.User at field 1, null by default.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqUpdateProfile")]
	public class ReqUpdateProfile : global::ProtoBuf.IExtensible
	{
		public ReqUpdateProfile() {}
		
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
	/// Only userId at field 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqUser")]
	public class ReqUser : global::ProtoBuf.IExtensible
	{
		public ReqUser() {}
		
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
}
