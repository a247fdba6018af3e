// Protocol contracts (protogen style). Tags are sequential per class: client and stand-in server
// share these classes, so the numbering is ours end to end.
namespace message
{
	/// <summary>
	/// HspItemInfo declares no members, so an instance always encodes to an empty payload. Any
	/// fields found in received bytes have no property to land in and are kept only by the
	/// extension object below.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HspItemInfo")]
	public class HspItemInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// protobuf-net builds instances through this public parameterless constructor when
		/// decoding, so removing it or adding required parameters would stop this type from being
		/// read.
		/// </summary>
		public HspItemInfo() {}
		/// <summary>
		/// Holds fields that arrive with tags this class does not declare. It stays null until the
		/// hook below is asked to create it.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Explicit IExtensible hook that protobuf-net calls while reading and writing. Passing the
		/// field by ref lets Extensible allocate the store lazily, only when createIfMissing is
		/// true, so a message with no unknown fields never allocates one. Unknown fields kept here
		/// are written back out when the object is serialized again, which preserves them across a
		/// decode and re-encode.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// MltAction has six optional members under tags 1 to 6. Every int left at 0 and every nested
	/// object left null is omitted, so an action with nothing set encodes to zero bytes and decodes
	/// back to those same defaults.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltAction")]
	public class MltAction : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Parameterless constructor protobuf-net uses to create the object before filling members
		/// from the wire.
		/// </summary>
		public MltAction() {}
		
		/// <summary>
		/// TwosComplement makes this a plain varint. For example, subId 5 writes key byte 8 (tag 1
		/// shifted left three bits, wire type 0) and then 5, two bytes in all. A negative value
		/// always costs ten varint bytes because no zigzag step is applied.
		/// </summary>
		private int _subId = default(int);
		/// <summary>
		/// With a DefaultValue of 0, protobuf-net skips the member whenever it equals 0, and the
		/// field initializer hands the receiver 0 again. An explicit 0 and an absent member
		/// therefore cannot be told apart on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"subId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int subId
		{
			get { return _subId; }
			set { _subId = value; }
		}
		
		/// <summary>
		/// Same rules as subId under tag 2: actionId 0 is never written and decodes as 0. A value
		/// of 200 needs two varint bytes, 0xC8 0x01, after key byte 16.
		/// </summary>
		private int _actionId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"actionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int actionId
		{
			get { return _actionId; }
			set { _actionId = value; }
		}
		
		/// <summary>
		/// Target is written as a length-delimited sub-message under tag 3. Left null, it is
		/// skipped entirely, and a receiver that saw no tag 3 keeps null here, so readers must
		/// null-check before using it.
		/// </summary>
		private global::structure.Target _target = null;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"target", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Target target
		{
			get { return _target; }
			set { _target = value; }
		}
		
		/// <summary>
		/// from and to are independent Position sub-messages under tags 4 and 5. Either one, both
		/// or neither may be null after decoding, depending only on what the sender set.
		/// </summary>
		private global::structure.Position _from = null;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"from", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Position from
		{
			get { return _from; }
			set { _from = value; }
		}
		
		/// <summary>
		/// Setting to without from, or the reverse, is encoded as is. Nothing in this class
		/// requires the two to appear together.
		/// </summary>
		private global::structure.Position _to = null;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"to", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Position to
		{
			get { return _to; }
			set { _to = value; }
		}
		
		/// <summary>
		/// The list is get-only and readonly, so callers add to it in place rather than assigning a
		/// new one. protobuf-net decodes by appending to this same instance, so decoding twice into
		/// one object concatenates the floats. An empty list writes nothing and reads back as
		/// empty, never null.
		/// </summary>
		private readonly global::System.Collections.Generic.List<float> _paramList = new global::System.Collections.Generic.List<float>();
		/// <summary>
		/// FixedSize without IsPacked writes each float as its own entry: key byte 53 (tag 6
		/// shifted left three bits, plus wire type 5) followed by four data bytes. Three floats
		/// therefore take 15 bytes, and their order is preserved.
		/// </summary>
		[global::ProtoBuf.ProtoMember(6, Name=@"paramList", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		public global::System.Collections.Generic.List<float> paramList
		{
			get { return _paramList; }
		}
		/// <summary>
		/// Unknown-field store with the same lazy behaviour as in HspItemInfo; every message class
		/// in this namespace carries its own copy.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// MltCaptureLand pairs a repeated Target list with a single from_id Target and an int landId.
	/// Nothing in the class ties the list length to the other two members, and all three may be
	/// absent.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltCaptureLand")]
	public class MltCaptureLand : global::ProtoBuf.IExtensible
	{
		public MltCaptureLand() {}
		
		/// <summary>
		/// Each Target becomes a separate length-delimited record under tag 1 (key byte 10),
		/// written in list order. An empty list means tag 1 never appears, and decoding appends to
		/// whatever the list already holds.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Target> _entry = new global::System.Collections.Generic.List<global::structure.Target>();
		[global::ProtoBuf.ProtoMember(1, Name=@"entry", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Target> entry
		{
			get { return _entry; }
		}
		
		/// <summary>
		/// Optional single Target under tag 2, null when absent. It shares a type with the entries
		/// in entry but is stored and encoded apart from that list.
		/// </summary>
		private global::structure.Target _from_id = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"from_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Target from_id
		{
			get { return _from_id; }
			set { _from_id = value; }
		}
		
		/// <summary>
		/// Varint under tag 3. landId 0 is skipped on write and reads back as 0.
		/// </summary>
		private int _landId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"landId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int landId
		{
			get { return _landId; }
			set { _landId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// MltChat carries two text members. Both start as empty strings, so a decoded instance holds
	/// "" rather than null for any member that was absent.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltChat")]
	public class MltChat : global::ProtoBuf.IExtensible
	{
		public MltChat() {}
		
		/// <summary>
		/// Written as a length-delimited UTF-8 field under tag 1. Because the DefaultValue is "",
		/// an empty chat is omitted entirely and the receiver gets "" from the initializer.
		/// </summary>
		private string _chat = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"chat", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string chat
		{
			get { return _chat; }
			set { _chat = value; }
		}
		
		/// <summary>
		/// Second string under tag 2, following the same rules as chat. The two are encoded
		/// independently, so either may be present without the other.
		/// </summary>
		private string _ex_msg = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ex_msg", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string ex_msg
		{
			get { return _ex_msg; }
			set { _ex_msg = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// MltCheckArrivalTime carries one 64-bit number and does no arithmetic on it; it only
	/// transports the value.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltCheckArrivalTime")]
	public class MltCheckArrivalTime : global::ProtoBuf.IExtensible
	{
		public MltCheckArrivalTime() {}
		
		/// <summary>
		/// A long encoded as a TwosComplement varint under tag 1. Values below 128 take one byte
		/// after the key, and larger values grow by one byte per seven bits, up to ten bytes. 0 is
		/// omitted and decodes as 0.
		/// </summary>
		private long _requestReceiveTime = default(long);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"requestReceiveTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long requestReceiveTime
		{
			get { return _requestReceiveTime; }
			set { _requestReceiveTime = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// MltCreateSkillObject declares no members. Its encoding is always empty, and only the
	/// extension object can retain fields received for it.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltCreateSkillObject")]
	public class MltCreateSkillObject : global::ProtoBuf.IExtensible
	{
		public MltCreateSkillObject() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// MltDamage spreads ten optional members over tags 1 to 10 in declaration order. Ints at 0,
	/// false and null nested objects are left off the wire, so a receiver cannot distinguish an
	/// explicit zero value from an unset member.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltDamage")]
	public class MltDamage : global::ProtoBuf.IExtensible
	{
		public MltDamage() {}
		
		/// <summary>
		/// attr, damageId, fromObjectId and value are all TwosComplement varints, each skipped when
		/// 0. attr sits at tag 1, so a set attr begins the encoding with key byte 8.
		/// </summary>
		private int _attr = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"attr", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int attr
		{
			get { return _attr; }
			set { _attr = value; }
		}
		
		private int _damageId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"damageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int damageId
		{
			get { return _damageId; }
			set { _damageId = value; }
		}
		
		/// <summary>
		/// Position sub-message under tag 3; it is null after decoding when the sender left it
		/// unset.
		/// </summary>
		private global::structure.Position _from = null;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"from", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Position from
		{
			get { return _from; }
			set { _from = value; }
		}
		
		/// <summary>
		/// fromObjectId is an int under tag 4, kept separate from the Target in from_id at tag 5.
		/// The class requires neither, and setting one does not fill the other.
		/// </summary>
		private int _fromObjectId = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"fromObjectId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int fromObjectId
		{
			get { return _fromObjectId; }
			set { _fromObjectId = value; }
		}
		
		/// <summary>
		/// Optional Target under tag 5, null when absent. Readers that use it must check for null
		/// first.
		/// </summary>
		private global::structure.Target _from_id = null;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"from_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Target from_id
		{
			get { return _from_id; }
			set { _from_id = value; }
		}
		
		/// <summary>
		/// hitPos is a third Position, under tag 6, independent of from and to. Any combination of
		/// the three may be present.
		/// </summary>
		private global::structure.Position _hitPos = null;
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"hitPos", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Position hitPos
		{
			get { return _hitPos; }
			set { _hitPos = value; }
		}
		
		/// <summary>
		/// A bool is written as varint 1 under tag 7 when true. false equals the DefaultValue, so
		/// it is never written and a missing tag 7 decodes as false.
		/// </summary>
		private bool _isWeak = default(bool);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"isWeak", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isWeak
		{
			get { return _isWeak; }
			set { _isWeak = value; }
		}
		
		/// <summary>
		/// Same list rules as MltAction.paramList, but under tag 8. Each float costs key byte 69 (8
		/// shifted left three bits, plus wire type 5) and four data bytes, so two floats take 10
		/// bytes. Decoding appends in wire order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<float> _paramList = new global::System.Collections.Generic.List<float>();
		[global::ProtoBuf.ProtoMember(8, Name=@"paramList", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		public global::System.Collections.Generic.List<float> paramList
		{
			get { return _paramList; }
		}
		
		/// <summary>
		/// to sits at tag 9 because tags follow declaration order here, not pairing with from.
		/// Changing either number would make peers read each other's bytes into the wrong member.
		/// </summary>
		private global::structure.Position _to = null;
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"to", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Position to
		{
			get { return _to; }
			set { _to = value; }
		}
		
		/// <summary>
		/// value under tag 10. For example, value 300 encodes as key byte 80 (10 shifted left three
		/// bits) followed by 0xAC 0x02, three bytes in all. 0 is not sent.
		/// </summary>
		private int _value = default(int);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int value
		{
			get { return _value; }
			set { _value = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// MltDead nests a complete MltDamage under tag 4, so one message can carry the damage record
	/// alongside the two ids and the header.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltDead")]
	public class MltDead : global::ProtoBuf.IExtensible
	{
		public MltDead() {}
		
		/// <summary>
		/// attackerHeroId and attackerId are separate varints under tags 1 and 2. Either is left
		/// off the wire when 0, and both read back as 0 in that case.
		/// </summary>
		private int _attackerHeroId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"attackerHeroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int attackerHeroId
		{
			get { return _attackerHeroId; }
			set { _attackerHeroId = value; }
		}
		
		private int _attackerId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"attackerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int attackerId
		{
			get { return _attackerId; }
			set { _attackerId = value; }
		}
		
		/// <summary>
		/// Nested structure.BattleEvent.Header under tag 3, null when the sender omitted it.
		/// </summary>
		private global::structure.BattleEvent.Header _battleEventHeader = null;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"battleEventHeader", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.BattleEvent.Header battleEventHeader
		{
			get { return _battleEventHeader; }
			set { _battleEventHeader = value; }
		}
		
		/// <summary>
		/// The whole MltDamage is written as one length-delimited sub-message whose inner fields
		/// follow MltDamage's own tag numbers. A null damage writes no tag 4 at all, and the
		/// receiver then sees null, not an empty MltDamage.
		/// </summary>
		private global::message.MltDamage _damage = null;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"damage", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::message.MltDamage damage
		{
			get { return _damage; }
			set { _damage = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// MltHeartbeat has no members and always encodes to zero bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltHeartbeat")]
	public class MltHeartbeat : global::ProtoBuf.IExtensible
	{
		public MltHeartbeat() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// MltPos declares no members, so nothing of its own is written or read.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltPos")]
	public class MltPos : global::ProtoBuf.IExtensible
	{
		public MltPos() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// MltPosSkillRangeObject declares no members, so its encoding is empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltPosSkillRangeObject")]
	public class MltPosSkillRangeObject : global::ProtoBuf.IExtensible
	{
		public MltPosSkillRangeObject() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// MltSyncBattleScore wraps a single common.BattleScore under tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltSyncBattleScore")]
	public class MltSyncBattleScore : global::ProtoBuf.IExtensible
	{
		public MltSyncBattleScore() {}
		
		/// <summary>
		/// The field is null when the sender left it unset, so readers must check it before
		/// dereferencing.
		/// </summary>
		private global::common.BattleScore _score = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
	/// MltSyncHero sends a list of SyncHeroInfo together with a separate int count.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltSyncHero")]
	public class MltSyncHero : global::ProtoBuf.IExtensible
	{
		public MltSyncHero() {}
		
		/// <summary>
		/// Each SyncHeroInfo is a length-delimited record under tag 1 (key byte 10), kept in list
		/// order. The list is filled in place, and decoding appends to it.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.SyncHeroInfo> _heroes = new global::System.Collections.Generic.List<global::structure.SyncHeroInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"heroes", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.SyncHeroInfo> heroes
		{
			get { return _heroes; }
		}
		
		/// <summary>
		/// syncSkillObjCount is an independent varint under tag 2. Nothing in this class checks it
		/// against any list length, and 0 is omitted.
		/// </summary>
		private int _syncSkillObjCount = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"syncSkillObjCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int syncSkillObjCount
		{
			get { return _syncSkillObjCount; }
			set { _syncSkillObjCount = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// MltSyncHeroBuff has only a list of SyncHeroBuffInfo, so an empty list produces an empty
	/// encoding.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltSyncHeroBuff")]
	public class MltSyncHeroBuff : global::ProtoBuf.IExtensible
	{
		public MltSyncHeroBuff() {}
		
		/// <summary>
		/// Get-only list filled in place. Records are written one per tag-1 entry and appended in
		/// wire order on decode.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.SyncHeroBuffInfo> _heroBuffs = new global::System.Collections.Generic.List<global::structure.SyncHeroBuffInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"heroBuffs", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.SyncHeroBuffInfo> heroBuffs
		{
			get { return _heroBuffs; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// MltSyncLand carries a list of LandInfo under tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltSyncLand")]
	public class MltSyncLand : global::ProtoBuf.IExtensible
	{
		public MltSyncLand() {}
		
		/// <summary>
		/// An empty land list writes nothing, so on the wire an MltSyncLand with no entries is zero
		/// bytes long.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.LandInfo> _land = new global::System.Collections.Generic.List<global::structure.LandInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"land", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.LandInfo> land
		{
			get { return _land; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// MltSyncPlayer declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltSyncPlayer")]
	public class MltSyncPlayer : global::ProtoBuf.IExtensible
	{
		public MltSyncPlayer() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// MltSyncSkillObject has two repeated members under different tags. They are encoded and
	/// decoded independently, and no code here keeps their lengths equal or pairs their elements.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MltSyncSkillObject")]
	public class MltSyncSkillObject : global::ProtoBuf.IExtensible
	{
		public MltSyncSkillObject() {}
		
		/// <summary>
		/// SyncSkillObjInfo records under tag 1, one length-delimited entry per element, in order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.SyncSkillObjInfo> _objs = new global::System.Collections.Generic.List<global::structure.SyncSkillObjInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"objs", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.SyncSkillObjInfo> objs
		{
			get { return _objs; }
		}
		
		/// <summary>
		/// An unpacked repeated int: each id writes key byte 16 followed by its varint. For
		/// example, ids 7 and 300 encode as 16, 7, 16, 0xAC, 0x02, five bytes, while a negative id
		/// costs ten bytes.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _ownerUserIds = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(2, Name=@"ownerUserIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> ownerUserIds
		{
			get { return _ownerUserIds; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// NtfFindHost declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NtfFindHost")]
	public class NtfFindHost : global::ProtoBuf.IExtensible
	{
		public NtfFindHost() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// NtfReceiveArrivalTime declares no members, unlike MltCheckArrivalTime, so it carries no time
	/// value.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NtfReceiveArrivalTime")]
	public class NtfReceiveArrivalTime : global::ProtoBuf.IExtensible
	{
		public NtfReceiveArrivalTime() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// NtfReceived carries a single int, packetId.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NtfReceived")]
	public class NtfReceived : global::ProtoBuf.IExtensible
	{
		public NtfReceived() {}
		
		/// <summary>
		/// A packetId of 0 is never written and reads back as 0, so a receiver cannot tell a sent 0
		/// from an unset field.
		/// </summary>
		private int _packetId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"packetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int packetId
		{
			get { return _packetId; }
			set { _packetId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshAddPlayer declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshAddPlayer")]
	public class PshAddPlayer : global::ProtoBuf.IExtensible
	{
		public PshAddPlayer() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshAllReceivedGameEnd declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshAllReceivedGameEnd")]
	public class PshAllReceivedGameEnd : global::ProtoBuf.IExtensible
	{
		public PshAllReceivedGameEnd() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshAnnounce declares no members, so its encoding is empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshAnnounce")]
	public class PshAnnounce : global::ProtoBuf.IExtensible
	{
		public PshAnnounce() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshArenaRoom combines three ints (hostId, userId, roomId), a Player list and a nested
	/// EventType, under tags 1 to 5 in declaration order.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshArenaRoom")]
	public class PshArenaRoom : global::ProtoBuf.IExtensible
	{
		public PshArenaRoom() {}
		
		/// <summary>
		/// hostId is a varint under tag 1, omitted when 0.
		/// </summary>
		private int _hostId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"hostId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int hostId
		{
			get { return _hostId; }
			set { _hostId = value; }
		}
		
		/// <summary>
		/// Player records go under tag 2 in list order. An empty team1 writes nothing, and decoding
		/// appends to the existing list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Player> _team1 = new global::System.Collections.Generic.List<global::structure.Player>();
		[global::ProtoBuf.ProtoMember(2, Name=@"team1", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Player> team1
		{
			get { return _team1; }
		}
		
		/// <summary>
		/// userId is a varint under tag 3, separate from hostId; the two may hold the same or
		/// different values.
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		
		/// <summary>
		/// The enum is sent as the varint of its numeric value under tag 4. Since the default is
		/// DISSOLUTION (0), a DISSOLUTION event is never written, and any message without tag 4
		/// decodes as DISSOLUTION.
		/// </summary>
		private global::message.PshArenaRoom.EventType _type = default(global::message.PshArenaRoom.EventType);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::message.PshArenaRoom.EventType))]
		public global::message.PshArenaRoom.EventType type
		{
			get { return _type; }
			set { _type = value; }
		}
		
		/// <summary>
		/// roomId is a varint under tag 5, omitted when 0.
		/// </summary>
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		
		/// <summary>
		/// The Value numbers 0 to 3 are what travels on the wire. Renaming a member keeps the wire
		/// format, but changing a number changes what peers read.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"EventType")]
		public enum EventType
		{
			[global::ProtoBuf.ProtoEnum(Name=@"DISSOLUTION", Value=0)]
			DISSOLUTION = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"JOIN", Value=1)]
			JOIN = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"LEAVE", Value=2)]
			LEAVE = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"START", Value=3)]
			START = 3,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshChangeHost declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshChangeHost")]
	public class PshChangeHost : global::ProtoBuf.IExtensible
	{
		public PshChangeHost() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshCompeBattle holds an EventType, four ints, two Player lists and a regulation list, under
	/// tags 1 to 8.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshCompeBattle")]
	public class PshCompeBattle : global::ProtoBuf.IExtensible
	{
		public PshCompeBattle() {}
		
		/// <summary>
		/// The type is written under tag 1. ACCEPT (0) is the default and is omitted, while FIGHT
		/// writes key byte 8 followed by 1.
		/// </summary>
		private global::message.PshCompeBattle.EventType _type = default(global::message.PshCompeBattle.EventType);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::message.PshCompeBattle.EventType))]
		public global::message.PshCompeBattle.EventType type
		{
			get { return _type; }
			set { _type = value; }
		}
		
		/// <summary>
		/// battleRoomId, stageId, bgmId and hostId are independent varints under tags 2 to 5. Each
		/// is skipped when 0 and reads back as 0.
		/// </summary>
		private int _battleRoomId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"battleRoomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int battleRoomId
		{
			get { return _battleRoomId; }
			set { _battleRoomId = value; }
		}
		
		private int _stageId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"stageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int stageId
		{
			get { return _stageId; }
			set { _stageId = value; }
		}
		
		private int _bgmId = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"bgmId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int bgmId
		{
			get { return _bgmId; }
			set { _bgmId = value; }
		}
		
		private int _hostId = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"hostId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int hostId
		{
			get { return _hostId; }
			set { _hostId = value; }
		}
		
		/// <summary>
		/// team1 and team2 are separate Player lists under tags 6 and 7. The list a Player arrives
		/// in is the only thing in this message that places it on a team.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Player> _team1 = new global::System.Collections.Generic.List<global::structure.Player>();
		[global::ProtoBuf.ProtoMember(6, Name=@"team1", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Player> team1
		{
			get { return _team1; }
		}
		
		/// <summary>
		/// team2 follows the same in-place, append-on-decode rules as team1. Either list may be
		/// empty while the other is not.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Player> _team2 = new global::System.Collections.Generic.List<global::structure.Player>();
		[global::ProtoBuf.ProtoMember(7, Name=@"team2", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Player> team2
		{
			get { return _team2; }
		}
		
		/// <summary>
		/// Nested BattleRegulationList under tag 8, null when absent.
		/// </summary>
		private global::common.BattleRegulationList _regulationList = null;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"regulationList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.BattleRegulationList regulationList
		{
			get { return _regulationList; }
			set { _regulationList = value; }
		}
		
		/// <summary>
		/// ACCEPT is 0 and FIGHT is 1 on the wire. Because 0 is the default, only FIGHT ever
		/// appears as bytes.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"EventType")]
		public enum EventType
		{
			[global::ProtoBuf.ProtoEnum(Name=@"ACCEPT", Value=0)]
			ACCEPT = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"FIGHT", Value=1)]
			FIGHT = 1,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshCompeBattleLogUpdate carries only a list of CompeBattleLog under tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshCompeBattleLogUpdate")]
	public class PshCompeBattleLogUpdate : global::ProtoBuf.IExtensible
	{
		public PshCompeBattleLogUpdate() {}
		
		/// <summary>
		/// Entries are written one record each, in order. An empty list produces an empty message,
		/// and decoding appends.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.CompeBattleLog> _battleLog = new global::System.Collections.Generic.List<global::common.CompeBattleLog>();
		[global::ProtoBuf.ProtoMember(1, Name=@"battleLog", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.CompeBattleLog> battleLog
		{
			get { return _battleLog; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshCompeCommentUpdate carries a single string.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshCompeCommentUpdate")]
	public class PshCompeCommentUpdate : global::ProtoBuf.IExtensible
	{
		public PshCompeCommentUpdate() {}
		
		/// <summary>
		/// The comment starts as "", which is also its DefaultValue, so an empty comment is not
		/// written and reads back as "", never null.
		/// </summary>
		private string _comment = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"comment", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string comment
		{
			get { return _comment; }
			set { _comment = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshCustomRoom has twelve members under tags 1 to 12: two lists, several ints, a string, a
	/// regulation list and an EventType.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshCustomRoom")]
	public class PshCustomRoom : global::ProtoBuf.IExtensible
	{
		public PshCustomRoom() {}
		
		/// <summary>
		/// audiences holds Profile records under tag 1, a different type from the Player records in
		/// player at tag 4. maxAudienceNum at tag 9 is a plain int, and nothing here limits the
		/// list by it.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Profile> _audiences = new global::System.Collections.Generic.List<global::structure.Profile>();
		[global::ProtoBuf.ProtoMember(1, Name=@"audiences", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Profile> audiences
		{
			get { return _audiences; }
		}
		
		/// <summary>
		/// changeTeamId is a varint under tag 2, omitted when 0.
		/// </summary>
		private int _changeTeamId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"changeTeamId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int changeTeamId
		{
			get { return _changeTeamId; }
			set { _changeTeamId = value; }
		}
		
		/// <summary>
		/// hostId is a varint under tag 3, omitted when 0.
		/// </summary>
		private int _hostId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"hostId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int hostId
		{
			get { return _hostId; }
			set { _hostId = value; }
		}
		
		/// <summary>
		/// Player records under tag 4, filled in place and appended on decode.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Player> _player = new global::System.Collections.Generic.List<global::structure.Player>();
		[global::ProtoBuf.ProtoMember(4, Name=@"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Player> player
		{
			get { return _player; }
		}
		
		/// <summary>
		/// battleId is a string, unlike the int roomId at tag 8. An empty battleId is omitted and
		/// reads back as "".
		/// </summary>
		private string _battleId = "";
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"battleId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string battleId
		{
			get { return _battleId; }
			set { _battleId = value; }
		}
		
		/// <summary>
		/// stageId and bgmId are varints under tags 6 and 7, each omitted when 0.
		/// </summary>
		private int _stageId = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"stageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int stageId
		{
			get { return _stageId; }
			set { _stageId = value; }
		}
		
		private int _bgmId = default(int);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"bgmId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int bgmId
		{
			get { return _bgmId; }
			set { _bgmId = value; }
		}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		
		/// <summary>
		/// maxAudienceNum is a varint under tag 9. A value of 0 is indistinguishable from unset.
		/// </summary>
		private int _maxAudienceNum = default(int);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"maxAudienceNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int maxAudienceNum
		{
			get { return _maxAudienceNum; }
			set { _maxAudienceNum = value; }
		}
		
		/// <summary>
		/// Nested BattleRegulationList under tag 10, null when absent.
		/// </summary>
		private global::common.BattleRegulationList _regulationList = null;
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"regulationList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.BattleRegulationList regulationList
		{
			get { return _regulationList; }
			set { _regulationList = value; }
		}
		
		/// <summary>
		/// The type is written under tag 11. BREAK (0) is the default, so a BREAK event sends no
		/// tag 11, while JOIN writes key byte 88 followed by 6.
		/// </summary>
		private global::message.PshCustomRoom.EventType _type = default(global::message.PshCustomRoom.EventType);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::message.PshCustomRoom.EventType))]
		public global::message.PshCustomRoom.EventType type
		{
			get { return _type; }
			set { _type = value; }
		}
		
		/// <summary>
		/// userId is a varint under tag 12, omitted when 0.
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		
		/// <summary>
		/// Wire values run from 0 to 6 in member order. Only the Value numbers matter to peers.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"EventType")]
		public enum EventType
		{
			[global::ProtoBuf.ProtoEnum(Name=@"BREAK", Value=0)]
			BREAK = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"CHANGE_TEAM_CANCEL", Value=1)]
			CHANGE_TEAM_CANCEL = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"CHANGE_TEAM_REQUEST", Value=2)]
			CHANGE_TEAM_REQUEST = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"CHANGE_TEAM_RESPONSE", Value=3)]
			CHANGE_TEAM_RESPONSE = 3,
			[global::ProtoBuf.ProtoEnum(Name=@"CREATE", Value=4)]
			CREATE = 4,
			[global::ProtoBuf.ProtoEnum(Name=@"FINISH", Value=5)]
			FINISH = 5,
			[global::ProtoBuf.ProtoEnum(Name=@"JOIN", Value=6)]
			JOIN = 6,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshDbgCompeServerRestart declares no data members, so every instance encodes to zero bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshDbgCompeServerRestart")]
	public class PshDbgCompeServerRestart : global::ProtoBuf.IExtensible
	{
		public PshDbgCompeServerRestart() {}
		
		[global::ProtoBuf.ProtoContract(Name=@"EventType")]
		public enum EventType
		{
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshFindHost declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshFindHost")]
	public class PshFindHost : global::ProtoBuf.IExtensible
	{
		public PshFindHost() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshGameCountdown declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshGameCountdown")]
	public class PshGameCountdown : global::ProtoBuf.IExtensible
	{
		public PshGameCountdown() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshGameEnd carries one int, winner.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshGameEnd")]
	public class PshGameEnd : global::ProtoBuf.IExtensible
	{
		public PshGameEnd() {}
		
		/// <summary>
		/// winner is a varint under tag 1. A winner of 0 is not sent and reads back as 0.
		/// </summary>
		private int _winner = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"winner", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int winner
		{
			get { return _winner; }
			set { _winner = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshGameLost declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshGameLost")]
	public class PshGameLost : global::ProtoBuf.IExtensible
	{
		public PshGameLost() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshGameReady declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshGameReady")]
	public class PshGameReady : global::ProtoBuf.IExtensible
	{
		public PshGameReady() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshGameStart declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshGameStart")]
	public class PshGameStart : global::ProtoBuf.IExtensible
	{
		public PshGameStart() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshGameTeamAppearance declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshGameTeamAppearance")]
	public class PshGameTeamAppearance : global::ProtoBuf.IExtensible
	{
		public PshGameTeamAppearance() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshHostTimeOut carries a single hostId.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshHostTimeOut")]
	public class PshHostTimeOut : global::ProtoBuf.IExtensible
	{
		public PshHostTimeOut() {}
		
		/// <summary>
		/// hostId is a varint under tag 1, omitted when 0.
		/// </summary>
		private int _hostId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"hostId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int hostId
		{
			get { return _hostId; }
			set { _hostId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshLobbyRoom declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshLobbyRoom")]
	public class PshLobbyRoom : global::ProtoBuf.IExtensible
	{
		public PshLobbyRoom() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshMemberListUpdate sends two ints, an EventType and one CompeMemberProfile, under tags 1 to
	/// 4.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshMemberListUpdate")]
	public class PshMemberListUpdate : global::ProtoBuf.IExtensible
	{
		public PshMemberListUpdate() {}
		
		/// <summary>
		/// blueMemberSize and redMemberSize are independent varints under tags 1 and 4. Nothing
		/// here checks them against any count of members.
		/// </summary>
		private int _blueMemberSize = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"blueMemberSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int blueMemberSize
		{
			get { return _blueMemberSize; }
			set { _blueMemberSize = value; }
		}
		
		private global::message.PshMemberListUpdate.EventType _eventType = default(global::message.PshMemberListUpdate.EventType);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"eventType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::message.PshMemberListUpdate.EventType))]
		public global::message.PshMemberListUpdate.EventType eventType
		{
			get { return _eventType; }
			set { _eventType = value; }
		}
		
		/// <summary>
		/// A single CompeMemberProfile under tag 3, null when absent.
		/// </summary>
		private global::common.CompeMemberProfile _memberInfo = null;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"memberInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.CompeMemberProfile memberInfo
		{
			get { return _memberInfo; }
			set { _memberInfo = value; }
		}
		
		private int _redMemberSize = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"redMemberSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int redMemberSize
		{
			get { return _redMemberSize; }
			set { _redMemberSize = value; }
		}
		
		[global::ProtoBuf.ProtoContract(Name=@"EventType")]
		public enum EventType
		{
			[global::ProtoBuf.ProtoEnum(Name=@"ADD", Value=4)]
			ADD = 4,
			[global::ProtoBuf.ProtoEnum(Name=@"CANCEL_JOIN", Value=5)]
			CANCEL_JOIN = 5,
			[global::ProtoBuf.ProtoEnum(Name=@"EVENT_LEAVE", Value=2)]
			EVENT_LEAVE = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"EXIT", Value=5)]
			EXIT = 5,
			[global::ProtoBuf.ProtoEnum(Name=@"JOIN", Value=4)]
			JOIN = 4,
			[global::ProtoBuf.ProtoEnum(Name=@"LEAVE", Value=5)]
			LEAVE = 5,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshPlayerTimeOut carries a single userId.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshPlayerTimeOut")]
	public class PshPlayerTimeOut : global::ProtoBuf.IExtensible
	{
		public PshPlayerTimeOut() {}
		
		/// <summary>
		/// userId is a varint under tag 1, omitted when 0.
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
	/// PshRankMatch carries only an EventType.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshRankMatch")]
	public class PshRankMatch : global::ProtoBuf.IExtensible
	{
		public PshRankMatch() {}
		
		/// <summary>
		/// END is 0 and therefore never written. An END message encodes to zero bytes, and any
		/// PshRankMatch lacking tag 1 decodes as END.
		/// </summary>
		private global::message.PshRankMatch.EventType _type = default(global::message.PshRankMatch.EventType);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::message.PshRankMatch.EventType))]
		public global::message.PshRankMatch.EventType type
		{
			get { return _type; }
			set { _type = value; }
		}
		
		/// <summary>
		/// The values 0 to 3 are what peers exchange; the names play no part in the bytes.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"EventType")]
		public enum EventType
		{
			[global::ProtoBuf.ProtoEnum(Name=@"END", Value=0)]
			END = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"WAITING_ABNORMAL_TERMINATION", Value=1)]
			WAITING_ABNORMAL_TERMINATION = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"WAITING_CANCEL", Value=2)]
			WAITING_CANCEL = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"WAITING_TIMEOUT", Value=3)]
			WAITING_TIMEOUT = 3,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshRemovePlayer declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshRemovePlayer")]
	public class PshRemovePlayer : global::ProtoBuf.IExtensible
	{
		public PshRemovePlayer() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshRequestSyncGame declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshRequestSyncGame")]
	public class PshRequestSyncGame : global::ProtoBuf.IExtensible
	{
		public PshRequestSyncGame() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshRequestSyncHero carries a single userId.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshRequestSyncHero")]
	public class PshRequestSyncHero : global::ProtoBuf.IExtensible
	{
		public PshRequestSyncHero() {}
		
		/// <summary>
		/// userId is a varint under tag 1, omitted when 0.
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
	/// PshSendChat carries a list of ChatMessage.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshSendChat")]
	public class PshSendChat : global::ProtoBuf.IExtensible
	{
		public PshSendChat() {}
		
		/// <summary>
		/// Each ChatMessage is one record under tag 1, kept in list order. The list is filled in
		/// place and appended on decode.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.ChatMessage> _chatMessageList = new global::System.Collections.Generic.List<global::common.ChatMessage>();
		[global::ProtoBuf.ProtoMember(1, Name=@"chatMessageList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.ChatMessage> chatMessageList
		{
			get { return _chatMessageList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshSyncGame wraps a single structure.SyncGame.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshSyncGame")]
	public class PshSyncGame : global::ProtoBuf.IExtensible
	{
		public PshSyncGame() {}
		
		/// <summary>
		/// syncGame is null when absent, so readers must check it before use.
		/// </summary>
		private global::structure.SyncGame _syncGame = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"syncGame", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.SyncGame syncGame
		{
			get { return _syncGame; }
			set { _syncGame = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshSyncLastKill declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshSyncLastKill")]
	public class PshSyncLastKill : global::ProtoBuf.IExtensible
	{
		public PshSyncLastKill() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PshTimeOut declares no members and always encodes empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PshTimeOut")]
	public class PshTimeOut : global::ProtoBuf.IExtensible
	{
		public PshTimeOut() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
