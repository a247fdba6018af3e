// Protocol contracts (protogen style). Tags are sequential per class: client and stand-in server
// share these classes, so the numbering is ours end to end.
namespace structure
{
	/// <summary>
	/// Seven modes numbered 0 to 6. ARENA_TYPE_CASUAL is 0, so it is the value any ArenaType field
	/// holds until set and the one an absent field decodes to.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"ArenaType")]
	public enum ArenaType
	{
		[global::ProtoBuf.ProtoEnum(Name=@"ARENA_TYPE_CASUAL", Value=0)]
		ARENA_TYPE_CASUAL = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"ARENA_TYPE_PRIVATE", Value=1)]
		ARENA_TYPE_PRIVATE = 1,
		/// <summary>
		/// Only the explicit Value numbers are encoded, so a mode must keep its number forever.
		/// Reusing or shifting a number would make already encoded data decode as a different mode.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"BATTLE", Value=2)]
		BATTLE = 2,
		[global::ProtoBuf.ProtoEnum(Name=@"CUSTOM", Value=3)]
		CUSTOM = 3,
		[global::ProtoBuf.ProtoEnum(Name=@"ENJOY", Value=4)]
		ENJOY = 4,
		[global::ProtoBuf.ProtoEnum(Name=@"FREE", Value=5)]
		FREE = 5,
		[global::ProtoBuf.ProtoEnum(Name=@"RANKED", Value=6)]
		RANKED = 6,
	}
	
	/// <summary>
	/// Declares no fields, so every field it receives is unknown and goes into extensionObject. A
	/// decoded instance re-emits those fields when encoded, but code can read none of them through
	/// properties.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AssetBundleCRCCache")]
	public class AssetBundleCRCCache : global::ProtoBuf.IExtensible
	{
		public AssetBundleCRCCache() {}
		/// <summary>
		/// Stays null for an instance built in code. protobuf-net creates it lazily when decoding
		/// meets a tag this class does not declare.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Like AssetBundleCRCCache it carries nothing of its own: a fresh instance encodes to zero
	/// bytes, and a decoded one re-emits only what it stored as unknown fields.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AssetBundleCRCCacheStorage")]
	public class AssetBundleCRCCacheStorage : global::ProtoBuf.IExtensible
	{
		public AssetBundleCRCCacheStorage() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Has no declared members, so the only route to its content is the IExtensible extension
	/// object; field values can be read only through the extension API, not through properties.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AssetBundleMetadata")]
	public class AssetBundleMetadata : global::ProtoBuf.IExtensible
	{
		public AssetBundleMetadata() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Follows the same pattern as AssetBundleMetadata; a round trip through this type keeps the
	/// bytes of every field it received, in the form the extension object stored them.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AssetBundleMetadataStorage")]
	public class AssetBundleMetadataStorage : global::ProtoBuf.IExtensible
	{
		public AssetBundleMetadataStorage() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Six values from 0 to 5. BLUE is 0, so an unset attribute reads as BLUE, and a decoder cannot
	/// tell an explicit BLUE from a missing field.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"AttributeType")]
	public enum AttributeType
	{
		[global::ProtoBuf.ProtoEnum(Name=@"BLUE", Value=0)]
		BLUE = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"FIRE", Value=1)]
		FIRE = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"GREEN", Value=2)]
		GREEN = 2,
		[global::ProtoBuf.ProtoEnum(Name=@"RED", Value=3)]
		RED = 3,
		[global::ProtoBuf.ProtoEnum(Name=@"WATER", Value=4)]
		WATER = 4,
		[global::ProtoBuf.ProtoEnum(Name=@"WOOD", Value=5)]
		WOOD = 5,
	}
	
	/// <summary>
	/// Four fields: a nested Target, two varint ints and a repeated float list. attr is a plain int
	/// rather than AttributeType, so any int passes through unchecked.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleAttackParam")]
	public class BattleAttackParam : global::ProtoBuf.IExtensible
	{
		public BattleAttackParam() {}
		
		/// <summary>
		/// Null by default and skipped when null. When set it is written as key 0x0A, a length,
		/// then the Target's own bytes, so even a Target whose id and type are both 0 costs two
		/// bytes and decodes as non-null.
		/// </summary>
		private global::structure.Target _owner = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"owner", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Target owner
		{
			get { return _owner; }
			set { _owner = value; }
		}
		
		/// <summary>
		/// Varint int: a power of 1000 takes two bytes after the key 0x10 (0xE8 0x07), while a
		/// negative power takes ten.
		/// </summary>
		private int _power = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int power
		{
			get { return _power; }
			set { _power = value; }
		}
		
		/// <summary>
		/// Typed as int, not AttributeType, so values outside 0 to 5 are stored and sent as given.
		/// 0 is not written.
		/// </summary>
		private int _attr = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"attr", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int attr
		{
			get { return _attr; }
			set { _attr = value; }
		}
		
		/// <summary>
		/// Readonly and getter-only: protobuf-net fills it by calling Add on this same list.
		/// Merging data into an existing object therefore appends to what the list already holds
		/// rather than replacing it.
		/// </summary>
		private readonly global::System.Collections.Generic.List<float> _paramList = new global::System.Collections.Generic.List<float>();
		/// <summary>
		/// Not packed, so each float is written as its own key 0x25 plus four bytes: three values
		/// cost fifteen bytes, and an empty list writes nothing.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, Name=@"paramList", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		public global::System.Collections.Generic.List<float> paramList
		{
			get { return _paramList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Fourteen optional fields, two of them nested messages. Tags 1 to 14 all fit a one-byte key;
	/// a new field on tag 15 would too, while tag 16 and above take two.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleBuffParam")]
	public class BattleBuffParam : global::ProtoBuf.IExtensible
	{
		public BattleBuffParam() {}
		
		/// <summary>
		/// Reuses BattleAttackParam, so a buff can embed a whole attack record. Null means the
		/// field is absent, while an empty BattleAttackParam still encodes as key 0x0A and length
		/// 0.
		/// </summary>
		private global::structure.BattleAttackParam _additionalAttackParam = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"additionalAttackParam", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.BattleAttackParam additionalAttackParam
		{
			get { return _additionalAttackParam; }
			set { _additionalAttackParam = value; }
		}
		
		/// <summary>
		/// AreaType has only NONE (0), which is also the declared default, so a declared member is
		/// never emitted here and the field always decodes as NONE.
		/// </summary>
		private global::structure.BattleBuffParam.AreaType _area = default(global::structure.BattleBuffParam.AreaType);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"area", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.BattleBuffParam.AreaType))]
		public global::structure.BattleBuffParam.AreaType area
		{
			get { return _area; }
			set { _area = value; }
		}
		
		/// <summary>
		/// An id of 0 cannot be told apart from an unset id on the wire, since 0 is the default and
		/// is never written.
		/// </summary>
		private int _id = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// Bools travel as varint 0 or 1. false is the default and is skipped, so true costs two
		/// bytes (0x20 0x01) and false costs none.
		/// </summary>
		private bool _isEnable = default(bool);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"isEnable", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isEnable
		{
			get { return _isEnable; }
			set { _isEnable = value; }
		}
		
		/// <summary>
		/// FixedSize floats take four bytes plus the key 0x2D once non-zero, whatever their
		/// magnitude: 0.5 and 12345.0 both cost five bytes.
		/// </summary>
		private float _lastTime = default(float);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"lastTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float lastTime
		{
			get { return _lastTime; }
			set { _lastTime = value; }
		}
		
		/// <summary>
		/// Same four-byte encoding under key 0x35; only a value equal to 0 is left out.
		/// </summary>
		private float _outsideDelay = default(float);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"outsideDelay", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float outsideDelay
		{
			get { return _outsideDelay; }
			set { _outsideDelay = value; }
		}
		
		/// <summary>
		/// param through param4 are five independent floats on tags 7 to 11, and nothing here ties
		/// them together. Each one left at 0 is omitted, so a buff with only param2 set spends five
		/// bytes on the five.
		/// </summary>
		private float _param = default(float);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"param", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float param
		{
			get { return _param; }
			set { _param = value; }
		}
		
		/// <summary>
		/// Key 0x45; it keeps its own value even when param is 0 and absent from the wire.
		/// </summary>
		private float _param1 = default(float);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"param1", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float param1
		{
			get { return _param1; }
			set { _param1 = value; }
		}
		
		/// <summary>
		/// Key 0x4D; a decoder that meets param2 without param1 leaves param1 at 0.
		/// </summary>
		private float _param2 = default(float);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"param2", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float param2
		{
			get { return _param2; }
			set { _param2 = value; }
		}
		
		/// <summary>
		/// Key 0x55; like the others, a NaN here is not equal to 0 and so is written.
		/// </summary>
		private float _param3 = default(float);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"param3", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float param3
		{
			get { return _param3; }
			set { _param3 = value; }
		}
		
		/// <summary>
		/// Key 0x5D, the last param slot. Adding a param5 would need a new, unused tag above 14
		/// rather than a shift of the tags after it.
		/// </summary>
		private float _param4 = default(float);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"param4", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float param4
		{
			get { return _param4; }
			set { _param4 = value; }
		}
		
		/// <summary>
		/// BattleSkillParam nested under tag 12 as key 0x62 plus a length. Null omits it, and an
		/// instance whose three ints are all 0 costs two bytes.
		/// </summary>
		private global::structure.BattleSkillParam _skillParam = null;
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"skillParam", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.BattleSkillParam skillParam
		{
			get { return _skillParam; }
			set { _skillParam = value; }
		}
		
		/// <summary>
		/// Plain int, not BattleSkillParam.Type, so any skill type number is carried as is. 0 is
		/// not written.
		/// </summary>
		private int _skillType = default(int);
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"skillType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int skillType
		{
			get { return _skillType; }
			set { _skillType = value; }
		}
		
		/// <summary>
		/// Stored as int: ids up to 127 take one byte after key 0x70, and ids up to 16383 take two.
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		
		/// <summary>
		/// Enum type of the area field; its only member NONE (0) is also that field's default.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"AreaType")]
		public enum AreaType
		{
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Four CardInfo slots held as separate fields rather than a list, so a deck never holds more
	/// than four, and an empty slot is just null with no entry on the wire.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleDeckInfo")]
	public class BattleDeckInfo : global::ProtoBuf.IExtensible
	{
		public BattleDeckInfo() {}
		
		/// <summary>
		/// Each slot is a full CardInfo embedded by length. A CardInfo whose five ints are all 0
		/// still encodes as a key and a zero length, so the slot decodes as non-null.
		/// </summary>
		private global::structure.CardInfo _card1 = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"card1", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.CardInfo card1
		{
			get { return _card1; }
			set { _card1 = value; }
		}
		
		/// <summary>
		/// Slot order is fixed by tag: card2 is always tag 2 no matter which slots are filled, so
		/// gaps survive. A deck with only card1 and card4 set decodes back into those same two
		/// slots.
		/// </summary>
		private global::structure.CardInfo _card2 = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"card2", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.CardInfo card2
		{
			get { return _card2; }
			set { _card2 = value; }
		}
		
		/// <summary>
		/// Key 0x1A; a decoder fills card3 only if this tag is present, otherwise it stays null.
		/// </summary>
		private global::structure.CardInfo _card3 = null;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"card3", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.CardInfo card3
		{
			get { return _card3; }
			set { _card3 = value; }
		}
		
		/// <summary>
		/// Key 0x22. This is the last slot, so a fifth card has no place in this contract.
		/// </summary>
		private global::structure.CardInfo _card4 = null;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"card4", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.CardInfo card4
		{
			get { return _card4; }
			set { _card4 = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The outer message declares no fields of its own, and its nested Header class is not a member
	/// of it. Encoding a BattleEvent writes only the unknown fields kept from an earlier decode.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleEvent")]
	public class BattleEvent : global::ProtoBuf.IExtensible
	{
		public BattleEvent() {}
		
		/// <summary>
		/// Nested only for naming: as BattleEvent.Header it is a standalone message with five
		/// fields of its own.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Header")]
		public class Header : global::ProtoBuf.IExtensible
		{
			public Header() {}
			
			/// <summary>
			/// UTF-8 with a length prefix after key 0x0A: a 36-character ASCII id costs 38 bytes.
			/// An empty id costs nothing and reads back as "".
			/// </summary>
			private string _battleId = "";
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"battleId", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string battleId
			{
				get { return _battleId; }
				set { _battleId = value; }
			}
			
			/// <summary>
			/// A long varint under key 0x10: values up to 127 take one byte, 60000 takes three
			/// (0xE0 0xD4 0x03), and long.MaxValue takes nine.
			/// </summary>
			private long _elapsedTimeMilliseconds = default(long);
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"elapsedTimeMilliseconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(long))]
			public long elapsedTimeMilliseconds
			{
				get { return _elapsedTimeMilliseconds; }
				set { _elapsedTimeMilliseconds = value; }
			}
			
			/// <summary>
			/// int under key 0x18; 0 is omitted.
			/// </summary>
			private int _heroId = default(int);
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int heroId
			{
				get { return _heroId; }
				set { _heroId = value; }
			}
			
			/// <summary>
			/// Nested Position. Null is omitted, while a Position at the origin still writes key
			/// 0x22 and length 0 and decodes as a non-null object.
			/// </summary>
			private global::structure.Position _position = null;
			[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(null)]
			public global::structure.Position position
			{
				get { return _position; }
				set { _position = value; }
			}
			
			/// <summary>
			/// int under key 0x28; a stage number of 0 and an absent stage both read as 0.
			/// </summary>
			private int _stageId = default(int);
			[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"stageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
		
		[global::ProtoBuf.ProtoContract(Name=@"Type")]
		public enum Type
		{
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No declared fields: when it appears as a nested or repeated payload, everything it carries
	/// is kept opaque in extensionObject.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleHeroInfo")]
	public class BattleHeroInfo : global::ProtoBuf.IExtensible
	{
		public BattleHeroInfo() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Same shape as BattleHeroInfo; a fresh instance contributes zero bytes to whatever message
	/// contains it.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattlePlayerStatus")]
	public class BattlePlayerStatus : global::ProtoBuf.IExtensible
	{
		public BattlePlayerStatus() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Twenty-two values: NONE is 0, FIRST to FIFTEENTH are 1 to 15, then BRONZE1 to SILVER3 are 16
	/// to 21, and every value fits one varint byte. Compared by number, every BRONZE and SILVER
	/// value sorts above FIFTEENTH.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"BattleRank")]
	public enum BattleRank
	{
		/// <summary>
		/// NONE is the default of every BattleRank field in this file (in BattleReplayPlayer,
		/// FriendInformation, Profile and User), so a rank of NONE is never written.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
		NONE = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"FIRST", Value=1)]
		FIRST = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"SECOND", Value=2)]
		SECOND = 2,
		[global::ProtoBuf.ProtoEnum(Name=@"THIRD", Value=3)]
		THIRD = 3,
		[global::ProtoBuf.ProtoEnum(Name=@"FOURTH", Value=4)]
		FOURTH = 4,
		[global::ProtoBuf.ProtoEnum(Name=@"FIFTH", Value=5)]
		FIFTH = 5,
		[global::ProtoBuf.ProtoEnum(Name=@"SIXTH", Value=6)]
		SIXTH = 6,
		[global::ProtoBuf.ProtoEnum(Name=@"SEVENTH", Value=7)]
		SEVENTH = 7,
		[global::ProtoBuf.ProtoEnum(Name=@"EIGHTH", Value=8)]
		EIGHTH = 8,
		[global::ProtoBuf.ProtoEnum(Name=@"NINTH", Value=9)]
		NINTH = 9,
		[global::ProtoBuf.ProtoEnum(Name=@"TENTH", Value=10)]
		TENTH = 10,
		[global::ProtoBuf.ProtoEnum(Name=@"ELEVENTH", Value=11)]
		ELEVENTH = 11,
		[global::ProtoBuf.ProtoEnum(Name=@"TWELFTH", Value=12)]
		TWELFTH = 12,
		[global::ProtoBuf.ProtoEnum(Name=@"THIRTEENTH", Value=13)]
		THIRTEENTH = 13,
		[global::ProtoBuf.ProtoEnum(Name=@"FOURTEENTH", Value=14)]
		FOURTEENTH = 14,
		[global::ProtoBuf.ProtoEnum(Name=@"FIFTEENTH", Value=15)]
		FIFTEENTH = 15,
		/// <summary>
		/// Values are explicit, so a new rank appended after SILVER3 with value 22 leaves existing
		/// encodings valid, while reusing a number would make old data decode under the new name.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"BRONZE1", Value=16)]
		BRONZE1 = 16,
		[global::ProtoBuf.ProtoEnum(Name=@"BRONZE2", Value=17)]
		BRONZE2 = 17,
		[global::ProtoBuf.ProtoEnum(Name=@"BRONZE3", Value=18)]
		BRONZE3 = 18,
		[global::ProtoBuf.ProtoEnum(Name=@"SILVER1", Value=19)]
		SILVER1 = 19,
		[global::ProtoBuf.ProtoEnum(Name=@"SILVER2", Value=20)]
		SILVER2 = 20,
		[global::ProtoBuf.ProtoEnum(Name=@"SILVER3", Value=21)]
		SILVER3 = 21,
	}
	
	/// <summary>
	/// Pairs a BattleReplayHeader with an opaque byte block. The bytes are carried as-is, and this
	/// class does nothing to split or interpret them.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleReplayData")]
	public class BattleReplayData : global::ProtoBuf.IExtensible
	{
		public BattleReplayData() {}
		
		/// <summary>
		/// Nested under key 0x0A; an all-zero header still costs two bytes when non-null.
		/// </summary>
		private global::structure.BattleReplayHeader _header = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"header", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.BattleReplayHeader header
		{
			get { return _header; }
			set { _header = value; }
		}
		
		/// <summary>
		/// byte[] travels length-delimited under key 0x12: 1000 bytes cost one key byte, two length
		/// bytes (0xE8 0x07) and the data. Null is omitted and decodes back as null.
		/// </summary>
		private byte[] _packets = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"packets", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public byte[] packets
		{
			get { return _packets; }
			set { _packets = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Wraps a list so that a sequence of replays can be a single top-level message; each entry is
	/// written as its own key 0x0A record.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleReplayDataList")]
	public class BattleReplayDataList : global::ProtoBuf.IExtensible
	{
		public BattleReplayDataList() {}
		
		/// <summary>
		/// Entries keep their order: they are written in list order and appended in wire order when
		/// decoding. An empty list encodes to zero bytes.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.BattleReplayData> _list = new global::System.Collections.Generic.List<global::structure.BattleReplayData>();
		[global::ProtoBuf.ProtoMember(1, Name=@"list", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.BattleReplayData> list
		{
			get { return _list; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Seven optional fields, six of them scalars and one an enum with a single member; an all-zero
	/// header encodes to nothing at all.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleReplayHeader")]
	public class BattleReplayHeader : global::ProtoBuf.IExtensible
	{
		public BattleReplayHeader() {}
		
		/// <summary>
		/// Signed int: a negative difference costs ten bytes in this varint encoding, a positive
		/// one at most five.
		/// </summary>
		private int _timeDiff = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"timeDiff", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int timeDiff
		{
			get { return _timeDiff; }
			set { _timeDiff = value; }
		}
		
		/// <summary>
		/// userId, senderId, packetId and toId are four independent ints on tags 2 to 5. Nothing
		/// here relates them, so senderId may equal userId or toId, or neither.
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
		/// Key 0x18; 0 is omitted, so a sender id of 0 cannot be told apart from no sender.
		/// </summary>
		private int _senderId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"senderId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int senderId
		{
			get { return _senderId; }
			set { _senderId = value; }
		}
		
		/// <summary>
		/// Key 0x20; any int is accepted, since the class does not check it against the bytes in
		/// BattleReplayData.packets.
		/// </summary>
		private int _packetId = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"packetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int packetId
		{
			get { return _packetId; }
			set { _packetId = value; }
		}
		
		/// <summary>
		/// Key 0x28; like the other ids, it is stored as given.
		/// </summary>
		private int _toId = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"toId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int toId
		{
			get { return _toId; }
			set { _toId = value; }
		}
		
		/// <summary>
		/// Key 0x30; only true is written, as two bytes.
		/// </summary>
		private bool _isGuarantee = default(bool);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"isGuarantee", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isGuarantee
		{
			get { return _isGuarantee; }
			set { _isGuarantee = value; }
		}
		
		/// <summary>
		/// PublishStatus has only PUBLIC (0), the default, so a declared value never reaches the
		/// wire and every decoded header reads as PUBLIC.
		/// </summary>
		private global::structure.BattleReplayHeader.PublishStatus _publishStatus = default(global::structure.BattleReplayHeader.PublishStatus);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"publishStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.BattleReplayHeader.PublishStatus))]
		public global::structure.BattleReplayHeader.PublishStatus publishStatus
		{
			get { return _publishStatus; }
			set { _publishStatus = value; }
		}
		
		[global::ProtoBuf.ProtoContract(Name=@"PublishStatus")]
		public enum PublishStatus
		{
			[global::ProtoBuf.ProtoEnum(Name=@"PUBLIC", Value=0)]
			PUBLIC = 0,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Summary record of ten fields, including the player list and a list of float rule values.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleReplayInfo")]
	public class BattleReplayInfo : global::ProtoBuf.IExtensible
	{
		public BattleReplayInfo() {}
		
		private string _battleId = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"battleId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string battleId
		{
			get { return _battleId; }
			set { _battleId = value; }
		}
		
		/// <summary>
		/// The zero member of common.BattleType is the default here and is not written; any other
		/// member costs a key 0x10 plus its varint.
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
		/// int under key 0x18; 0 means absent on the wire.
		/// </summary>
		private int _bgmId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"bgmId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int bgmId
		{
			get { return _bgmId; }
			set { _bgmId = value; }
		}
		
		/// <summary>
		/// Counts are plain ints and nothing stops a negative value, which would be written in ten
		/// bytes.
		/// </summary>
		private int _blueTeamLandCount = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"blueTeamLandCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int blueTeamLandCount
		{
			get { return _blueTeamLandCount; }
			set { _blueTeamLandCount = value; }
		}
		
		/// <summary>
		/// Stored as a signed 32-bit int under key 0x28, so values above 2147483647 cannot be held.
		/// </summary>
		private int _date = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int date
		{
			get { return _date; }
			set { _date = value; }
		}
		
		/// <summary>
		/// Key 0x30; false is never written.
		/// </summary>
		private bool _isCustom = default(bool);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"isCustom", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isCustom
		{
			get { return _isCustom; }
			set { _isCustom = value; }
		}
		
		/// <summary>
		/// Each BattleReplayPlayer is its own key 0x3A record, and list order on the wire is the
		/// order held here.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.BattleReplayPlayer> _players = new global::System.Collections.Generic.List<global::structure.BattleReplayPlayer>();
		[global::ProtoBuf.ProtoMember(7, Name=@"players", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.BattleReplayPlayer> players
		{
			get { return _players; }
		}
		
		/// <summary>
		/// Mirrors blueTeamLandCount on tag 8. The two are stored independently and are never
		/// summed or checked against each other here.
		/// </summary>
		private int _redTeamLandCount = default(int);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"redTeamLandCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int redTeamLandCount
		{
			get { return _redTeamLandCount; }
			set { _redTeamLandCount = value; }
		}
		
		/// <summary>
		/// Unpacked floats under key 0x4D: each value costs five bytes, so four rule values take
		/// twenty.
		/// </summary>
		private readonly global::System.Collections.Generic.List<float> _ruleValues = new global::System.Collections.Generic.List<float>();
		[global::ProtoBuf.ProtoMember(9, Name=@"ruleValues", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		public global::System.Collections.Generic.List<float> ruleValues
		{
			get { return _ruleValues; }
		}
		
		/// <summary>
		/// int under key 0x50; 0 is omitted.
		/// </summary>
		private int _stageId = default(int);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"stageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
	/// Twelve fields whose tags run in name order, from battleRank (1) to userId (12). A new field
	/// must take tag 13 or higher rather than renumber the existing ones, or previously encoded
	/// replays would decode into the wrong members.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleReplayPlayer")]
	public class BattleReplayPlayer : global::ProtoBuf.IExtensible
	{
		public BattleReplayPlayer() {}
		
		/// <summary>
		/// FIRST is 1, so a player of rank FIRST costs two bytes (0x08 0x01); NONE is omitted.
		/// </summary>
		private global::structure.BattleRank _battleRank = default(global::structure.BattleRank);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"battleRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.BattleRank))]
		public global::structure.BattleRank battleRank
		{
			get { return _battleRank; }
			set { _battleRank = value; }
		}
		
		/// <summary>
		/// int under key 0x10; costume 0 costs nothing.
		/// </summary>
		private int _costumeNo = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"costumeNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int costumeNo
		{
			get { return _costumeNo; }
			set { _costumeNo = value; }
		}
		
		/// <summary>
		/// BattleDeckInfo nested two levels deep: this record embeds the deck, which embeds up to
		/// four CardInfo messages, each with its own length prefix.
		/// </summary>
		private global::structure.BattleDeckInfo _deckInfo = null;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"deckInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.BattleDeckInfo deckInfo
		{
			get { return _deckInfo; }
			set { _deckInfo = value; }
		}
		
		/// <summary>
		/// groupId and groupIndex are separate ints; a player with both at 0 carries neither.
		/// </summary>
		private int _groupId = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"groupId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int groupId
		{
			get { return _groupId; }
			set { _groupId = value; }
		}
		
		/// <summary>
		/// Key 0x28; the class does not check it against the number of players in a group.
		/// </summary>
		private int _groupIndex = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"groupIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int groupIndex
		{
			get { return _groupIndex; }
			set { _groupIndex = value; }
		}
		
		/// <summary>
		/// Key 0x30; a hero id of 1001 takes two varint bytes (0xE9 0x07).
		/// </summary>
		private int _heroId = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		
		/// <summary>
		/// Key 0x38; 0 is omitted.
		/// </summary>
		private int _iconId = default(int);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"iconId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int iconId
		{
			get { return _iconId; }
			set { _iconId = value; }
		}
		
		/// <summary>
		/// Key 0x40. Only true is written, so a human player (false) costs nothing here.
		/// </summary>
		private bool _isCpu = default(bool);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"isCpu", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isCpu
		{
			get { return _isCpu; }
			set { _isCpu = value; }
		}
		
		/// <summary>
		/// Each HeroMedalInfo is a separate key 0x4A record; the list itself is never null, only
		/// empty.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.HeroMedalInfo> _medalList = new global::System.Collections.Generic.List<global::structure.HeroMedalInfo>();
		[global::ProtoBuf.ProtoMember(9, Name=@"medalList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.HeroMedalInfo> medalList
		{
			get { return _medalList; }
		}
		
		/// <summary>
		/// Strings are UTF-8, so a name of four characters that each need three bytes costs twelve
		/// payload bytes plus the key and the length.
		/// </summary>
		private string _name = "";
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		/// <summary>
		/// Key 0x58; index 0 is omitted and reads back as 0.
		/// </summary>
		private int _playerIndex = default(int);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"playerIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int playerIndex
		{
			get { return _playerIndex; }
			set { _playerIndex = value; }
		}
		
		/// <summary>
		/// Key 0x60; a negative id would take ten bytes.
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
	/// A single nested Profile; an audience entry with a null profile encodes to zero bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleRoomAudience")]
	public class BattleRoomAudience : global::ProtoBuf.IExtensible
	{
		public BattleRoomAudience() {}
		
		/// <summary>
		/// Key 0x0A; a non-null Profile whose fields are all default still costs two bytes and
		/// decodes as non-null.
		/// </summary>
		private global::structure.Profile _profile = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"profile", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
	
	/// <summary>
	/// Ten fields that overlap Player, but several tags differ: user is tag 1 here and 10 there,
	/// cpuLevel 8 here and 2 there. The bytes of one therefore do not decode correctly as the
	/// other, even though groupId, groupIndex and isBot share tags 4, 5 and 7.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleRoomPlayer")]
	public class BattleRoomPlayer : global::ProtoBuf.IExtensible
	{
		public BattleRoomPlayer() {}
		
		/// <summary>
		/// A nested User, the contract in this file with the most fields (28); null omits it
		/// entirely.
		/// </summary>
		private global::structure.User _user = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.User user
		{
			get { return _user; }
			set { _user = value; }
		}
		
		/// <summary>
		/// HeroInfo nested under key 0x12, holding its own costume and medal lists.
		/// </summary>
		private global::structure.HeroInfo _heroInfo = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"heroInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.HeroInfo heroInfo
		{
			get { return _heroInfo; }
			set { _heroInfo = value; }
		}
		
		/// <summary>
		/// Key 0x1A; a deck with no cards set still encodes as two bytes if non-null.
		/// </summary>
		private global::structure.BattleDeckInfo _battleDeckInfo = null;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"battleDeckInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.BattleDeckInfo battleDeckInfo
		{
			get { return _battleDeckInfo; }
			set { _battleDeckInfo = value; }
		}
		
		/// <summary>
		/// Tag 4, the same tag as Player.groupId.
		/// </summary>
		private int _groupId = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"groupId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int groupId
		{
			get { return _groupId; }
			set { _groupId = value; }
		}
		
		/// <summary>
		/// Tag 5, the same tag as Player.groupIndex.
		/// </summary>
		private int _groupIndex = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"groupIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int groupIndex
		{
			get { return _groupIndex; }
			set { _groupIndex = value; }
		}
		
		/// <summary>
		/// Key 0x30 here but tag 9 in Player.
		/// </summary>
		private int _playerIndex = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"playerIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int playerIndex
		{
			get { return _playerIndex; }
			set { _playerIndex = value; }
		}
		
		/// <summary>
		/// Key 0x38, matching Player.isBot.
		/// </summary>
		private bool _isBot = default(bool);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"isBot", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isBot
		{
			get { return _isBot; }
			set { _isBot = value; }
		}
		
		/// <summary>
		/// Stored even when isBot is false. The two fields are independent, and neither is checked
		/// against the other.
		/// </summary>
		private int _cpuLevel = default(int);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"cpuLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int cpuLevel
		{
			get { return _cpuLevel; }
			set { _cpuLevel = value; }
		}
		
		/// <summary>
		/// Key 0x48; deck id 0 is omitted.
		/// </summary>
		private int _deckId = default(int);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"deckId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int deckId
		{
			get { return _deckId; }
			set { _deckId = value; }
		}
		
		/// <summary>
		/// Key 0x50, the one field Player has no counterpart for.
		/// </summary>
		private int _localHostId = default(int);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"localHostId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int localHostId
		{
			get { return _localHostId; }
			set { _localHostId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Has no fields of its own, only the nested RoomStatus enum, whose sole member NONE is 0.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleRoomStatus")]
	public class BattleRoomStatus : global::ProtoBuf.IExtensible
	{
		public BattleRoomStatus() {}
		
		[global::ProtoBuf.ProtoContract(Name=@"RoomStatus")]
		public enum RoomStatus
		{
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Twelve counters and one float. Only captureCount (4), expandingAreaTimeSeconds (7),
	/// killAssistCount (10) and killCount (11) share tags with BattleScoreTotal, so the two cannot
	/// decode each other's bytes field for field.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleScoreSystem")]
	public class BattleScoreSystem : global::ProtoBuf.IExtensible
	{
		public BattleScoreSystem() {}
		
		/// <summary>
		/// A counter under key 0x08; a count of 200 takes two bytes (0xC8 0x01).
		/// </summary>
		private int _actionHealCount = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"actionHealCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int actionHealCount
		{
			get { return _actionHealCount; }
			set { _actionHealCount = value; }
		}
		
		/// <summary>
		/// Tag 2 here but tag 1 in BattleScoreTotal.
		/// </summary>
		private int _assistCount = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"assistCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int assistCount
		{
			get { return _assistCount; }
			set { _assistCount = value; }
		}
		
		/// <summary>
		/// Tag 3 here but tag 2 in BattleScoreTotal.
		/// </summary>
		private int _battleCount = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"battleCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int battleCount
		{
			get { return _battleCount; }
			set { _battleCount = value; }
		}
		
		/// <summary>
		/// Tag 4, the same tag captureCount has in BattleScoreTotal.
		/// </summary>
		private int _captureCount = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"captureCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int captureCount
		{
			get { return _captureCount; }
			set { _captureCount = value; }
		}
		
		/// <summary>
		/// Key 0x28; BattleScoreTotal has no field by this name.
		/// </summary>
		private int _cardHealCount = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"cardHealCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int cardHealCount
		{
			get { return _cardHealCount; }
			set { _cardHealCount = value; }
		}
		
		/// <summary>
		/// Tag 6 here but tag 5 in BattleScoreTotal.
		/// </summary>
		private int _cardSkillCount = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"cardSkillCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int cardSkillCount
		{
			get { return _cardSkillCount; }
			set { _cardSkillCount = value; }
		}
		
		/// <summary>
		/// A float on tag 7 in both score classes. Fractional seconds are kept at single precision:
		/// 12.5 round-trips unchanged, while 0.1 comes back as the nearest float.
		/// </summary>
		private float _expandingAreaTimeSeconds = default(float);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"expandingAreaTimeSeconds", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float expandingAreaTimeSeconds
		{
			get { return _expandingAreaTimeSeconds; }
			set { _expandingAreaTimeSeconds = value; }
		}
		
		/// <summary>
		/// Tag 8 here but tag 9 in BattleScoreTotal.
		/// </summary>
		private int _heroId = default(int);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		
		/// <summary>
		/// Key 0x48; kept apart from cardHealCount and actionHealCount, with no total derived here.
		/// </summary>
		private int _heroSkillHealCount = default(int);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"heroSkillHealCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroSkillHealCount
		{
			get { return _heroSkillHealCount; }
			set { _heroSkillHealCount = value; }
		}
		
		/// <summary>
		/// Tag 10 in both score classes.
		/// </summary>
		private int _killAssistCount = default(int);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"killAssistCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int killAssistCount
		{
			get { return _killAssistCount; }
			set { _killAssistCount = value; }
		}
		
		/// <summary>
		/// Tag 11 in both score classes.
		/// </summary>
		private int _killCount = default(int);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"killCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int killCount
		{
			get { return _killCount; }
			set { _killCount = value; }
		}
		
		/// <summary>
		/// Tag 12 here but tag 15 in BattleScoreTotal.
		/// </summary>
		private int _specialSkillCount = default(int);
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"specialSkillCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int specialSkillCount
		{
			get { return _specialSkillCount; }
			set { _specialSkillCount = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Sixteen fields. winCount on tag 16 is the first field in this file whose key needs two bytes
	/// (0x80 0x01).
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleScoreTotal")]
	public class BattleScoreTotal : global::ProtoBuf.IExtensible
	{
		public BattleScoreTotal() {}
		
		/// <summary>
		/// Key 0x08; 0 is omitted.
		/// </summary>
		private int _assistCount = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assistCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int assistCount
		{
			get { return _assistCount; }
			set { _assistCount = value; }
		}
		
		/// <summary>
		/// Key 0x10; nothing here checks winCount against it, so winCount may exceed battleCount.
		/// </summary>
		private int _battleCount = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"battleCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int battleCount
		{
			get { return _battleCount; }
			set { _battleCount = value; }
		}
		
		/// <summary>
		/// Key 0x18; stored as given.
		/// </summary>
		private int _bestPlayerCount = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"bestPlayerCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int bestPlayerCount
		{
			get { return _bestPlayerCount; }
			set { _bestPlayerCount = value; }
		}
		
		/// <summary>
		/// Key 0x20, sharing tag 4 with BattleScoreSystem.
		/// </summary>
		private int _captureCount = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"captureCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int captureCount
		{
			get { return _captureCount; }
			set { _captureCount = value; }
		}
		
		/// <summary>
		/// Tag 5 here but tag 6 in BattleScoreSystem.
		/// </summary>
		private int _cardSkillCount = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"cardSkillCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int cardSkillCount
		{
			get { return _cardSkillCount; }
			set { _cardSkillCount = value; }
		}
		
		/// <summary>
		/// Key 0x30; BattleScoreSystem has no death counter.
		/// </summary>
		private int _deathCount = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"deathCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int deathCount
		{
			get { return _deathCount; }
			set { _deathCount = value; }
		}
		
		/// <summary>
		/// FixedSize float on tag 7, always five bytes once non-zero.
		/// </summary>
		private float _expandingAreaTimeSeconds = default(float);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"expandingAreaTimeSeconds", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float expandingAreaTimeSeconds
		{
			get { return _expandingAreaTimeSeconds; }
			set { _expandingAreaTimeSeconds = value; }
		}
		
		/// <summary>
		/// An int total, so it cannot hold more than 2147483647, and a negative value would cost
		/// ten bytes.
		/// </summary>
		private int _heal = default(int);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"heal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heal
		{
			get { return _heal; }
			set { _heal = value; }
		}
		
		/// <summary>
		/// Tag 9 here but tag 8 in BattleScoreSystem.
		/// </summary>
		private int _heroId = default(int);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		
		/// <summary>
		/// Tag 10 in both score classes.
		/// </summary>
		private int _killAssistCount = default(int);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"killAssistCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int killAssistCount
		{
			get { return _killAssistCount; }
			set { _killAssistCount = value; }
		}
		
		/// <summary>
		/// Tag 11 in both score classes.
		/// </summary>
		private int _killCount = default(int);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"killCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int killCount
		{
			get { return _killCount; }
			set { _killCount = value; }
		}
		
		/// <summary>
		/// A float under key 0x65; large distances lose precision beyond about seven significant
		/// digits.
		/// </summary>
		private float _movingDistance = default(float);
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"movingDistance", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float movingDistance
		{
			get { return _movingDistance; }
			set { _movingDistance = value; }
		}
		
		/// <summary>
		/// Key 0x68; a damage total of 20000 takes three varint bytes.
		/// </summary>
		private int _receivedDamage = default(int);
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"receivedDamage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int receivedDamage
		{
			get { return _receivedDamage; }
			set { _receivedDamage = value; }
		}
		
		/// <summary>
		/// Key 0x70; kept independently of receivedDamage.
		/// </summary>
		private int _sentDamage = default(int);
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"sentDamage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int sentDamage
		{
			get { return _sentDamage; }
			set { _sentDamage = value; }
		}
		
		/// <summary>
		/// Tag 15, the last tag with a one-byte key (0x78).
		/// </summary>
		private int _specialSkillCount = default(int);
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"specialSkillCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int specialSkillCount
		{
			get { return _specialSkillCount; }
			set { _specialSkillCount = value; }
		}
		
		/// <summary>
		/// Its key is 0x80 0x01, so a win count of 3 costs three bytes in all.
		/// </summary>
		private int _winCount = default(int);
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"winCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int winCount
		{
			get { return _winCount; }
			set { _winCount = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Three ints on tags 1 to 3; an instance with all three at 0 encodes to nothing.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleSkillParam")]
	public class BattleSkillParam : global::ProtoBuf.IExtensible
	{
		public BattleSkillParam() {}
		
		/// <summary>
		/// Key 0x08; 0 is omitted.
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		
		/// <summary>
		/// Key 0x10; skill 0 cannot be told apart from no skill.
		/// </summary>
		private int _skillId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"skillId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int skillId
		{
			get { return _skillId; }
			set { _skillId = value; }
		}
		
		/// <summary>
		/// Level 0 is omitted, so an unset level and level 0 read the same.
		/// </summary>
		private int _level = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}
		
		[global::ProtoBuf.ProtoContract(Name=@"Type")]
		public enum Type
		{
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No declared fields; everything it receives is stored in and re-emitted from extensionObject.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleSkillParamParameter")]
	public class BattleSkillParamParameter : global::ProtoBuf.IExtensible
	{
		public BattleSkillParamParameter() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Five ints whose names mix snake_case with gachaId. The Name attributes copy them exactly,
	/// which matters only for schema export, not for the bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CardGacha")]
	public class CardGacha : global::ProtoBuf.IExtensible
	{
		public CardGacha() {}
		
		/// <summary>
		/// Key 0x08; a count of 0 is omitted.
		/// </summary>
		private int _current_count = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"current_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int current_count
		{
			get { return _current_count; }
			set { _current_count = value; }
		}
		
		/// <summary>
		/// A second, independent counter; nothing keeps it in step with current_count or
		/// total_count.
		/// </summary>
		private int _current_count2 = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"current_count2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int current_count2
		{
			get { return _current_count2; }
			set { _current_count2 = value; }
		}
		
		/// <summary>
		/// Tag 3 here, whereas HeroGacha puts gachaId on tag 1.
		/// </summary>
		private int _gachaId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"gachaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int gachaId
		{
			get { return _gachaId; }
			set { _gachaId = value; }
		}
		
		/// <summary>
		/// A signed 32-bit int, so it cannot store values above 2147483647.
		/// </summary>
		private int _last_play_date = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"last_play_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int last_play_date
		{
			get { return _last_play_date; }
			set { _last_play_date = value; }
		}
		
		/// <summary>
		/// Not derived from current_count; the class stores whatever it is given, so total_count 5
		/// alongside current_count 9 is accepted.
		/// </summary>
		private int _total_count = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"total_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int total_count
		{
			get { return _total_count; }
			set { _total_count = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Five ints describing one card; BattleDeckInfo embeds up to four of them.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CardInfo")]
	public class CardInfo : global::ProtoBuf.IExtensible
	{
		public CardInfo() {}
		
		/// <summary>
		/// int under key 0x08; 0 is omitted.
		/// </summary>
		private int _acquisitionDate = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"acquisitionDate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int acquisitionDate
		{
			get { return _acquisitionDate; }
			set { _acquisitionDate = value; }
		}
		
		/// <summary>
		/// Key 0x10; card id 0 reads the same as an absent field.
		/// </summary>
		private int _cardId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int cardId
		{
			get { return _cardId; }
			set { _cardId = value; }
		}
		
		/// <summary>
		/// Key 0x18; a negative count is accepted and costs ten bytes.
		/// </summary>
		private int _count = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int count
		{
			get { return _count; }
			set { _count = value; }
		}
		
		/// <summary>
		/// Key 0x20; an exp of 100000 takes three varint bytes.
		/// </summary>
		private int _exp = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int exp
		{
			get { return _exp; }
			set { _exp = value; }
		}
		
		/// <summary>
		/// Key 0x28; 0 is not written, so a card with no limit break carries no field 5.
		/// </summary>
		private int _limitBreak = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"limitBreak", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int limitBreak
		{
			get { return _limitBreak; }
			set { _limitBreak = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Unlike BattleDeckInfo, the four card fields here are plain ints rather than CardInfo
	/// messages, so a non-negative slot costs at most six bytes and a 0 leaves it off the wire.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DeckInfo")]
	public class DeckInfo : global::ProtoBuf.IExtensible
	{
		public DeckInfo() {}
		
		/// <summary>
		/// 0 is the default and is not written, so a slot holding card id 0 cannot be told apart
		/// from an empty one.
		/// </summary>
		private int _card1 = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"card1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int card1
		{
			get { return _card1; }
			set { _card1 = value; }
		}
		
		/// <summary>
		/// Key 0x10; stored independently of card1, so duplicate ids across slots are accepted.
		/// </summary>
		private int _card2 = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"card2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int card2
		{
			get { return _card2; }
			set { _card2 = value; }
		}
		
		/// <summary>
		/// Key 0x18.
		/// </summary>
		private int _card3 = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"card3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int card3
		{
			get { return _card3; }
			set { _card3 = value; }
		}
		
		/// <summary>
		/// Key 0x20, the last card slot.
		/// </summary>
		private int _card4 = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"card4", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int card4
		{
			get { return _card4; }
			set { _card4 = value; }
		}
		
		/// <summary>
		/// Key 0x28; deck index 0 is omitted and reads back as 0.
		/// </summary>
		private int _index = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int index
		{
			get { return _index; }
			set { _index = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single string field; an empty text produces an empty message.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ErrorReport")]
	public class ErrorReport : global::ProtoBuf.IExtensible
	{
		public ErrorReport() {}
		
		/// <summary>
		/// No length limit is applied here: a 300-byte text costs key 0x0A, two length bytes (0xAC
		/// 0x02) and the 300 bytes.
		/// </summary>
		private string _text = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string text
		{
			get { return _text; }
			set { _text = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Has no fields of its own; any content arrives as unknown fields kept in extensionObject.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EventLog")]
	public class EventLog : global::ProtoBuf.IExtensible
	{
		public EventLog() {}
		
		[global::ProtoBuf.ProtoContract(Name=@"Type")]
		public enum Type
		{
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Three nested messages on tags 1 to 3, each of which may be null independently; an instance
	/// with all three null encodes to zero bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FriendDeckInfo")]
	public class FriendDeckInfo : global::ProtoBuf.IExtensible
	{
		public FriendDeckInfo() {}
		
		/// <summary>
		/// BattleDeckInfo under key 0x0A.
		/// </summary>
		private global::structure.BattleDeckInfo _deckInfo = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"deckInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.BattleDeckInfo deckInfo
		{
			get { return _deckInfo; }
			set { _deckInfo = value; }
		}
		
		/// <summary>
		/// HeroInfo under key 0x12.
		/// </summary>
		private global::structure.HeroInfo _heroInfo = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"heroInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.HeroInfo heroInfo
		{
			get { return _heroInfo; }
			set { _heroInfo = value; }
		}
		
		/// <summary>
		/// A full User under key 0x1A.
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
	/// Two BattleRank fields plus a card level, a type and a user; nothing here compares the before
	/// and after ranks.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FriendInformation")]
	public class FriendInformation : global::ProtoBuf.IExtensible
	{
		public FriendInformation() {}
		
		/// <summary>
		/// After is tag 1 and Before tag 2, the reverse of the natural reading order, and a swap in
		/// code that builds or reads them would not show on the wire.
		/// </summary>
		private global::structure.BattleRank _battleRankAfter = default(global::structure.BattleRank);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"battleRankAfter", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.BattleRank))]
		public global::structure.BattleRank battleRankAfter
		{
			get { return _battleRankAfter; }
			set { _battleRankAfter = value; }
		}
		
		/// <summary>
		/// Key 0x10; NONE is omitted, so a friend with no earlier rank carries no field 2.
		/// </summary>
		private global::structure.BattleRank _battleRankBefore = default(global::structure.BattleRank);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"battleRankBefore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.BattleRank))]
		public global::structure.BattleRank battleRankBefore
		{
			get { return _battleRankBefore; }
			set { _battleRankBefore = value; }
		}
		
		/// <summary>
		/// Key 0x18; stored regardless of type.
		/// </summary>
		private int _cardLevel = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"cardLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int cardLevel
		{
			get { return _cardLevel; }
			set { _cardLevel = value; }
		}
		
		/// <summary>
		/// BATTLE_RANK_UP is 0 and the default, so it is never written, and a FriendInformation
		/// with no type field decodes as BATTLE_RANK_UP.
		/// </summary>
		private global::structure.FriendInformation.Type _type = default(global::structure.FriendInformation.Type);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.FriendInformation.Type))]
		public global::structure.FriendInformation.Type type
		{
			get { return _type; }
			set { _type = value; }
		}
		
		/// <summary>
		/// Nested User under key 0x2A; null is omitted.
		/// </summary>
		private global::structure.User _user = null;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.User user
		{
			get { return _user; }
			set { _user = value; }
		}
		
		/// <summary>
		/// Three values 0 to 2; CARD_FAVORITE costs two bytes (0x20 0x01) on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"Type")]
		public enum Type
		{
			[global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RANK_UP", Value=0)]
			BATTLE_RANK_UP = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"CARD_FAVORITE", Value=1)]
			CARD_FAVORITE = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"CARD_RARITY_UP", Value=2)]
			CARD_RARITY_UP = 2,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Three ids and a float time; an all-zero rule encodes as nothing.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameRule")]
	public class GameRule : global::ProtoBuf.IExtensible
	{
		public GameRule() {}
		
		/// <summary>
		/// Key 0x08; 0 is omitted.
		/// </summary>
		private int _bgmId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"bgmId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int bgmId
		{
			get { return _bgmId; }
			set { _bgmId = value; }
		}
		
		/// <summary>
		/// Key 0x10; rule 0 reads the same as no rule.
		/// </summary>
		private int _ruleId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ruleId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int ruleId
		{
			get { return _ruleId; }
			set { _ruleId = value; }
		}
		
		/// <summary>
		/// Key 0x18.
		/// </summary>
		private int _stageId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"stageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int stageId
		{
			get { return _stageId; }
			set { _stageId = value; }
		}
		
		/// <summary>
		/// A float here, whereas RoomInfo.time is an int, so the two do not share an encoding.
		/// </summary>
		private float _time = default(float);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float time
		{
			get { return _time; }
			set { _time = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Eleven fields, including a nested Profile for the master and a list of member Profiles;
	/// memberNum is a separate int, not computed from members.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Guild")]
	public class Guild : global::ProtoBuf.IExtensible
	{
		public Guild() {}
		
		/// <summary>
		/// UTF-8 under key 0x0A; there is no length check here.
		/// </summary>
		private string _description = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string description
		{
			get { return _description; }
			set { _description = value; }
		}
		
		/// <summary>
		/// Key 0x10; guild id 0 is omitted.
		/// </summary>
		private int _guildId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"guildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int guildId
		{
			get { return _guildId; }
			set { _guildId = value; }
		}
		
		/// <summary>
		/// A Profile nested under key 0x1A. It is not required to be one of the members entries.
		/// </summary>
		private global::structure.Profile _guildMaster = null;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"guildMaster", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Profile guildMaster
		{
			get { return _guildMaster; }
			set { _guildMaster = value; }
		}
		
		/// <summary>
		/// Key 0x20.
		/// </summary>
		private int _iconId = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"iconId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int iconId
		{
			get { return _iconId; }
			set { _iconId = value; }
		}
		
		/// <summary>
		/// Key 0x28; only true is written.
		/// </summary>
		private bool _isMainGuild = default(bool);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"isMainGuild", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isMainGuild
		{
			get { return _isMainGuild; }
			set { _isMainGuild = value; }
		}
		
		/// <summary>
		/// ACCEPTED is 0 and the default, so a guild with joinStatus ACCEPTED carries no field 6,
		/// and one with no field 6 reads as ACCEPTED.
		/// </summary>
		private global::structure.Guild.JoinStatus _joinStatus = default(global::structure.Guild.JoinStatus);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"joinStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.Guild.JoinStatus))]
		public global::structure.Guild.JoinStatus joinStatus
		{
			get { return _joinStatus; }
			set { _joinStatus = value; }
		}
		
		/// <summary>
		/// Stored, never derived: members.Count and memberNum can disagree, for example memberNum
		/// 30 with an empty members list.
		/// </summary>
		private int _memberNum = default(int);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"memberNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int memberNum
		{
			get { return _memberNum; }
			set { _memberNum = value; }
		}
		
		/// <summary>
		/// Each member is its own key 0x42 record; order is kept, and duplicates are not filtered.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Profile> _members = new global::System.Collections.Generic.List<global::structure.Profile>();
		[global::ProtoBuf.ProtoMember(8, Name=@"members", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Profile> members
		{
			get { return _members; }
		}
		
		/// <summary>
		/// Key 0x4A; empty is omitted.
		/// </summary>
		private string _name = "";
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		/// <summary>
		/// Key 0x52; an empty notice and an absent one both read as "".
		/// </summary>
		private string _notice = "";
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"notice", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string notice
		{
			get { return _notice; }
			set { _notice = value; }
		}
		
		/// <summary>
		/// Key 0x5A; no length limit relative to name is applied here.
		/// </summary>
		private string _shortName = "";
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"shortName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string shortName
		{
			get { return _shortName; }
			set { _shortName = value; }
		}
		
		/// <summary>
		/// Four values 0 to 3: ACCEPTED, JOIN, JOINED and KICKED, each one byte on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"JoinStatus")]
		public enum JoinStatus
		{
			[global::ProtoBuf.ProtoEnum(Name=@"ACCEPTED", Value=0)]
			ACCEPTED = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"JOIN", Value=1)]
			JOIN = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"JOINED", Value=2)]
			JOINED = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"KICKED", Value=3)]
			KICKED = 3,
		}
		
		[global::ProtoBuf.ProtoContract(Name=@"JoinType")]
		public enum JoinType
		{
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Eight fields plus a nested list of GuildTweetReply; seq and userId are plain ints.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildTweetInfo")]
	public class GuildTweetInfo : global::ProtoBuf.IExtensible
	{
		public GuildTweetInfo() {}
		
		/// <summary>
		/// A signed 32-bit int under key 0x08.
		/// </summary>
		private int _date = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int date
		{
			get { return _date; }
			set { _date = value; }
		}
		
		/// <summary>
		/// Key 0x10; the replies in reply carry no guildId of their own.
		/// </summary>
		private int _guildId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"guildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int guildId
		{
			get { return _guildId; }
			set { _guildId = value; }
		}
		
		/// <summary>
		/// Key 0x18; icon 0 is omitted.
		/// </summary>
		private int _icon = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int icon
		{
			get { return _icon; }
			set { _icon = value; }
		}
		
		/// <summary>
		/// Each reply is a key 0x22 record, kept in wire order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.GuildTweetInfo.GuildTweetReply> _reply = new global::System.Collections.Generic.List<global::structure.GuildTweetInfo.GuildTweetReply>();
		[global::ProtoBuf.ProtoMember(4, Name=@"reply", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.GuildTweetInfo.GuildTweetReply> reply
		{
			get { return _reply; }
		}
		
		/// <summary>
		/// Key 0x28; the class does not enforce uniqueness of seq across tweets.
		/// </summary>
		private int _seq = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"seq", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int seq
		{
			get { return _seq; }
			set { _seq = value; }
		}
		
		/// <summary>
		/// Key 0x30.
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		
		/// <summary>
		/// UTF-8 under key 0x3A; a message of 200 ASCII characters costs 203 bytes, since its
		/// length needs two varint bytes.
		/// </summary>
		private string _message = "";
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string message
		{
			get { return _message; }
			set { _message = value; }
		}
		
		/// <summary>
		/// Key 0x42.
		/// </summary>
		private string _name = "";
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		/// <summary>
		/// Five fields, but its tags do not line up with the parent's: icon is tag 2 here and tag 3
		/// in GuildTweetInfo, so the bytes of one are not readable as the other.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildTweetReply")]
		public class GuildTweetReply : global::ProtoBuf.IExtensible
		{
			public GuildTweetReply() {}
			
			/// <summary>
			/// Key 0x08.
			/// </summary>
			private int _date = default(int);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int date
			{
				get { return _date; }
				set { _date = value; }
			}
			
			/// <summary>
			/// Key 0x10.
			/// </summary>
			private int _icon = default(int);
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int icon
			{
				get { return _icon; }
				set { _icon = value; }
			}
			
			/// <summary>
			/// Key 0x18.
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
			/// Key 0x22; empty is omitted.
			/// </summary>
			private string _message = "";
			[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string message
			{
				get { return _message; }
				set { _message = value; }
			}
			
			/// <summary>
			/// Key 0x2A.
			/// </summary>
			private string _name = "";
			[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string name
			{
				get { return _name; }
				set { _name = value; }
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
	/// No declared fields; a round trip keeps its data only through extensionObject.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildUserMessage")]
	public class GuildUserMessage : global::ProtoBuf.IExtensible
	{
		public GuildUserMessage() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Four values; UNKNOWN (0) is the default, so an unset state reads as UNKNOWN.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"HeaderPlayerState")]
	public enum HeaderPlayerState
	{
		[global::ProtoBuf.ProtoEnum(Name=@"UNKNOWN", Value=0)]
		UNKNOWN = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"BATTLE_LOAD", Value=1)]
		BATTLE_LOAD = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"GAME_END", Value=2)]
		GAME_END = 2,
		/// <summary>
		/// Named Help in mixed case; the ProtoEnum Name copies the same spelling for schema export.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"Help", Value=3)]
		Help = 3,
	}
	
	/// <summary>
	/// Three ints. Compared with CardGacha it has no current counters, and its tags differ: gachaId
	/// is tag 1 here and tag 3 there.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HeroGacha")]
	public class HeroGacha : global::ProtoBuf.IExtensible
	{
		public HeroGacha() {}
		
		/// <summary>
		/// Key 0x08.
		/// </summary>
		private int _gachaId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"gachaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int gachaId
		{
			get { return _gachaId; }
			set { _gachaId = value; }
		}
		
		/// <summary>
		/// Tag 2 here, tag 4 in CardGacha.
		/// </summary>
		private int _last_play_date = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"last_play_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int last_play_date
		{
			get { return _last_play_date; }
			set { _last_play_date = value; }
		}
		
		/// <summary>
		/// Tag 3 here, tag 5 in CardGacha.
		/// </summary>
		private int _total_count = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"total_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int total_count
		{
			get { return _total_count; }
			set { _total_count = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Holds a repeated int list, two scalars and a medal list; the costume list is unpacked.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HeroInfo")]
	public class HeroInfo : global::ProtoBuf.IExtensible
	{
		public HeroInfo() {}
		
		/// <summary>
		/// Each costume number costs key 0x08 plus its varint, so three costumes numbered under 128
		/// take six bytes.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _costumeList = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(1, Name=@"costumeList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> costumeList
		{
			get { return _costumeList; }
		}
		
		/// <summary>
		/// Not checked against costumeList, so a costumeNo missing from the list is stored as
		/// given.
		/// </summary>
		private int _costumeNo = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"costumeNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int costumeNo
		{
			get { return _costumeNo; }
			set { _costumeNo = value; }
		}
		
		/// <summary>
		/// Key 0x18; 0 is omitted.
		/// </summary>
		private int _heroId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		
		/// <summary>
		/// Each HeroMedalInfo is a key 0x22 record; merging into an existing HeroInfo appends to
		/// this list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.HeroMedalInfo> _medalList = new global::System.Collections.Generic.List<global::structure.HeroMedalInfo>();
		[global::ProtoBuf.ProtoMember(4, Name=@"medalList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.HeroMedalInfo> medalList
		{
			get { return _medalList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Five fields describing one medal, one of them an enum.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HeroMedalInfo")]
	public class HeroMedalInfo : global::ProtoBuf.IExtensible
	{
		public HeroMedalInfo() {}
		
		/// <summary>
		/// Key 0x08.
		/// </summary>
		private int _costumeNo = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"costumeNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int costumeNo
		{
			get { return _costumeNo; }
			set { _costumeNo = value; }
		}
		
		/// <summary>
		/// Key 0x10; not checked against the owning HeroInfo.heroId.
		/// </summary>
		private int _heroId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		
		/// <summary>
		/// BLUE is 0 and the default, so blue medals omit this field, while YELLOW (3) costs two
		/// bytes (0x18 0x03).
		/// </summary>
		private global::structure.HeroMedalInfo.Color _medalColor = default(global::structure.HeroMedalInfo.Color);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"medalColor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.HeroMedalInfo.Color))]
		public global::structure.HeroMedalInfo.Color medalColor
		{
			get { return _medalColor; }
			set { _medalColor = value; }
		}
		
		/// <summary>
		/// Key 0x20.
		/// </summary>
		private int _medalId = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"medalId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int medalId
		{
			get { return _medalId; }
			set { _medalId = value; }
		}
		
		/// <summary>
		/// medalIndex 0 is omitted and reads back as 0, so the first index needs no bytes.
		/// </summary>
		private int _medalIndex = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"medalIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int medalIndex
		{
			get { return _medalIndex; }
			set { _medalIndex = value; }
		}
		
		/// <summary>
		/// Four colours from 0 to 3; its numbering differs from AttributeType, where GREEN is 2
		/// rather than 1.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"Color")]
		public enum Color
		{
			[global::ProtoBuf.ProtoEnum(Name=@"BLUE", Value=0)]
			BLUE = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"GREEN", Value=1)]
			GREEN = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"PURPLE", Value=2)]
			PURPLE = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"YELLOW", Value=3)]
			YELLOW = 3,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Eight fields mixing floats, ids and flags; none of them is derived from another here.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LandInfo")]
	public class LandInfo : global::ProtoBuf.IExtensible
	{
		public LandInfo() {}
		
		/// <summary>
		/// A FixedSize float under key 0x0D.
		/// </summary>
		private float _areaSize = default(float);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"areaSize", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float areaSize
		{
			get { return _areaSize; }
			set { _areaSize = value; }
		}
		
		/// <summary>
		/// Key 0x10; kept even when isCapturing is false.
		/// </summary>
		private int _capturingId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"capturingId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int capturingId
		{
			get { return _capturingId; }
			set { _capturingId = value; }
		}
		
		/// <summary>
		/// Key 0x18; independent of groupId.
		/// </summary>
		private int _completeGroupId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"completeGroupId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int completeGroupId
		{
			get { return _completeGroupId; }
			set { _completeGroupId = value; }
		}
		
		/// <summary>
		/// Key 0x20.
		/// </summary>
		private int _groupId = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"groupId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int groupId
		{
			get { return _groupId; }
			set { _groupId = value; }
		}
		
		/// <summary>
		/// isCapturing and capturingId are separate fields, and nothing here clears one when the
		/// other changes.
		/// </summary>
		private bool _isCapturing = default(bool);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"isCapturing", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isCapturing
		{
			get { return _isCapturing; }
			set { _isCapturing = value; }
		}
		
		/// <summary>
		/// Key 0x30; only true is written.
		/// </summary>
		private bool _isGuarding = default(bool);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"isGuarding", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isGuarding
		{
			get { return _isGuarding; }
			set { _isGuarding = value; }
		}
		
		/// <summary>
		/// Key 0x38; land id 0 is omitted.
		/// </summary>
		private int _landId = default(int);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"landId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int landId
		{
			get { return _landId; }
			set { _landId = value; }
		}
		
		/// <summary>
		/// A float under key 0x45, five bytes once non-zero.
		/// </summary>
		private float _timer = default(float);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"timer", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float timer
		{
			get { return _timer; }
			set { _timer = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Has no declared fields, so the entries of User.limitedPurchaseList keep their content only
	/// through extensionObject.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LimitedPurchase")]
	public class LimitedPurchase : global::ProtoBuf.IExtensible
	{
		public LimitedPurchase() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single member, NONE (0).
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"LobbyRoomEventType")]
	public enum LobbyRoomEventType
	{
		[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
		NONE = 0,
	}
	
	/// <summary>
	/// Nine fields, two of them enums; isCompleted and state are stored independently.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Mission")]
	public class Mission : global::ProtoBuf.IExtensible
	{
		public Mission() {}
		
		/// <summary>
		/// A signed 32-bit int under key 0x08.
		/// </summary>
		private int _accept_date = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"accept_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int accept_date
		{
			get { return _accept_date; }
			set { _accept_date = value; }
		}
		
		/// <summary>
		/// Key 0x10; a negative add costs ten bytes.
		/// </summary>
		private int _add = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"add", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int add
		{
			get { return _add; }
			set { _add = value; }
		}
		
		/// <summary>
		/// Key 0x18; not derived from add or total.
		/// </summary>
		private bool _isCompleted = default(bool);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"isCompleted", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isCompleted
		{
			get { return _isCompleted; }
			set { _isCompleted = value; }
		}
		
		/// <summary>
		/// Key 0x20; only true is written.
		/// </summary>
		private bool _isNew = default(bool);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"isNew", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isNew
		{
			get { return _isNew; }
			set { _isNew = value; }
		}
		
		/// <summary>
		/// Key 0x28.
		/// </summary>
		private int _missionId = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"missionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int missionId
		{
			get { return _missionId; }
			set { _missionId = value; }
		}
		
		/// <summary>
		/// Key 0x30.
		/// </summary>
		private int _missionSeq = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"missionSeq", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int missionSeq
		{
			get { return _missionSeq; }
			set { _missionSeq = value; }
		}
		
		/// <summary>
		/// ACHIEVEMENT is 0, the default, so it is never written and an absent missionType reads as
		/// ACHIEVEMENT.
		/// </summary>
		private global::structure.Mission.Type _missionType = default(global::structure.Mission.Type);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"missionType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.Mission.Type))]
		public global::structure.Mission.Type missionType
		{
			get { return _missionType; }
			set { _missionType = value; }
		}
		
		/// <summary>
		/// State has only NONE (0), the default, so a declared value never reaches the wire.
		/// </summary>
		private global::structure.Mission.State _state = default(global::structure.Mission.State);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.Mission.State))]
		public global::structure.Mission.State state
		{
			get { return _state; }
			set { _state = value; }
		}
		
		/// <summary>
		/// Independent of add: add 7 with total 5 is stored as given.
		/// </summary>
		private int _total = default(int);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"total", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int total
		{
			get { return _total; }
			set { _total = value; }
		}
		
		[global::ProtoBuf.ProtoContract(Name=@"State")]
		public enum State
		{
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
		}
		
		[global::ProtoBuf.ProtoContract(Name=@"TabType")]
		public enum TabType
		{
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
		}
		
		/// <summary>
		/// Five values from 0 to 4; SERVER_RANDOM costs two bytes (0x38 0x04).
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"Type")]
		public enum Type
		{
			[global::ProtoBuf.ProtoEnum(Name=@"ACHIEVEMENT", Value=0)]
			ACHIEVEMENT = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"BASE_DB", Value=1)]
			BASE_DB = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"MISSION_FOR_ALL", Value=2)]
			MISSION_FOR_ALL = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"RANDOM", Value=3)]
			RANDOM = 3,
			[global::ProtoBuf.ProtoEnum(Name=@"SERVER_RANDOM", Value=4)]
			SERVER_RANDOM = 4,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Two ints; an all-zero instance encodes to nothing but, when non-null inside Player, still
	/// costs two bytes there.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"P2P")]
	public class P2P : global::ProtoBuf.IExtensible
	{
		public P2P() {}
		
		/// <summary>
		/// An int, so any value with the top bit set is negative and costs ten bytes; 0 is omitted.
		/// </summary>
		private int _ip = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ip", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int ip
		{
			get { return _ip; }
			set { _ip = value; }
		}
		
		/// <summary>
		/// A port up to 65535 costs at most three varint bytes; 65535 itself encodes as 0xFF 0xFF
		/// 0x03.
		/// </summary>
		private int _port = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"port", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int port
		{
			get { return _port; }
			set { _port = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No declared fields; its data exists only as unknown fields held in extensionObject.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PacketArrivalTimeReport")]
	public class PacketArrivalTimeReport : global::ProtoBuf.IExtensible
	{
		public PacketArrivalTimeReport() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Ten fields. p2p on tag 8 is the only one BattleRoomPlayer lacks, and localHostId the only
	/// BattleRoomPlayer field missing here.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Player")]
	public class Player : global::ProtoBuf.IExtensible
	{
		public Player() {}
		
		/// <summary>
		/// Tag 1 here but tag 3 in BattleRoomPlayer.
		/// </summary>
		private global::structure.BattleDeckInfo _battleDeckInfo = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"battleDeckInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.BattleDeckInfo battleDeckInfo
		{
			get { return _battleDeckInfo; }
			set { _battleDeckInfo = value; }
		}
		
		/// <summary>
		/// Key 0x10; stored whether or not isBot is true.
		/// </summary>
		private int _cpuLevel = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cpuLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int cpuLevel
		{
			get { return _cpuLevel; }
			set { _cpuLevel = value; }
		}
		
		/// <summary>
		/// Key 0x18.
		/// </summary>
		private int _deckId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"deckId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int deckId
		{
			get { return _deckId; }
			set { _deckId = value; }
		}
		
		/// <summary>
		/// Tag 4, the same tag as BattleRoomPlayer.groupId.
		/// </summary>
		private int _groupId = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"groupId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int groupId
		{
			get { return _groupId; }
			set { _groupId = value; }
		}
		
		/// <summary>
		/// Tag 5, the same as in BattleRoomPlayer.
		/// </summary>
		private int _groupIndex = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"groupIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int groupIndex
		{
			get { return _groupIndex; }
			set { _groupIndex = value; }
		}
		
		/// <summary>
		/// Tag 6 here but tag 2 in BattleRoomPlayer.
		/// </summary>
		private global::structure.HeroInfo _heroInfo = null;
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"heroInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.HeroInfo heroInfo
		{
			get { return _heroInfo; }
			set { _heroInfo = value; }
		}
		
		/// <summary>
		/// Tag 7 in both player contracts.
		/// </summary>
		private bool _isBot = default(bool);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"isBot", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isBot
		{
			get { return _isBot; }
			set { _isBot = value; }
		}
		
		/// <summary>
		/// P2P nested under key 0x42; null omits it.
		/// </summary>
		private global::structure.P2P _p2p = null;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"p2p", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.P2P p2p
		{
			get { return _p2p; }
			set { _p2p = value; }
		}
		
		/// <summary>
		/// Tag 9 here but tag 6 in BattleRoomPlayer.
		/// </summary>
		private int _playerIndex = default(int);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"playerIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int playerIndex
		{
			get { return _playerIndex; }
			set { _playerIndex = value; }
		}
		
		/// <summary>
		/// Tag 10 here but tag 1 in BattleRoomPlayer.
		/// </summary>
		private global::structure.User _user = null;
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
	/// Five values from 0 to 4 with mixed name casing; PLAY_MODE_NONE is the default.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"PlayMode")]
	public enum PlayMode
	{
		[global::ProtoBuf.ProtoEnum(Name=@"PLAY_MODE_NONE", Value=0)]
		PLAY_MODE_NONE = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"REPLAY", Value=1)]
		REPLAY = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"Single", Value=2)]
		Single = 2,
		[global::ProtoBuf.ProtoEnum(Name=@"StopAll", Value=3)]
		StopAll = 3,
		[global::ProtoBuf.ProtoEnum(Name=@"Multi", Value=4)]
		Multi = 4,
	}
	
	/// <summary>
	/// Three FixedSize floats: a point with x, y and z all non-zero costs fifteen bytes, or
	/// seventeen once nested with its key and length.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Position")]
	public class Position : global::ProtoBuf.IExtensible
	{
		public Position() {}
		
		/// <summary>
		/// Key 0x0D; x of 0 is omitted.
		/// </summary>
		private float _x = default(float);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float x
		{
			get { return _x; }
			set { _x = value; }
		}
		
		/// <summary>
		/// Key 0x15; kept even when x and z are 0.
		/// </summary>
		private float _y = default(float);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float y
		{
			get { return _y; }
			set { _y = value; }
		}
		
		/// <summary>
		/// Key 0x1D.
		/// </summary>
		private float _z = default(float);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"z", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float z
		{
			get { return _z; }
			set { _z = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Eight fields that overlap User but use other tags, e.g. name is 8 here and 20 in User,
	/// userId 7 here and 27 in User, so one cannot be decoded as the other.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Profile")]
	public class Profile : global::ProtoBuf.IExtensible
	{
		public Profile() {}
		
		/// <summary>
		/// Key 0x08; NONE is omitted.
		/// </summary>
		private global::structure.BattleRank _battleRank = default(global::structure.BattleRank);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"battleRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.BattleRank))]
		public global::structure.BattleRank battleRank
		{
			get { return _battleRank; }
			set { _battleRank = value; }
		}
		
		/// <summary>
		/// Key 0x10.
		/// </summary>
		private int _followNum = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"followNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int followNum
		{
			get { return _followNum; }
			set { _followNum = value; }
		}
		
		/// <summary>
		/// Key 0x18; independent of followNum.
		/// </summary>
		private int _followerNum = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"followerNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int followerNum
		{
			get { return _followerNum; }
			set { _followerNum = value; }
		}
		
		/// <summary>
		/// Key 0x20; only true is written.
		/// </summary>
		private bool _isPrime = default(bool);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"isPrime", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isPrime
		{
			get { return _isPrime; }
			set { _isPrime = value; }
		}
		
		/// <summary>
		/// A signed 32-bit int under key 0x28.
		/// </summary>
		private int _lastLogin = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"lastLogin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int lastLogin
		{
			get { return _lastLogin; }
			set { _lastLogin = value; }
		}
		
		/// <summary>
		/// Key 0x30.
		/// </summary>
		private int _mainHeroId = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"mainHeroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int mainHeroId
		{
			get { return _mainHeroId; }
			set { _mainHeroId = value; }
		}
		
		/// <summary>
		/// Key 0x38; id 0 reads the same as absent.
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		
		/// <summary>
		/// Key 0x42; empty is omitted.
		/// </summary>
		private string _name = "";
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Four fields; ranking and rankValue are separate ints, and neither is computed from point.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RankingInfo")]
	public class RankingInfo : global::ProtoBuf.IExtensible
	{
		public RankingInfo() {}
		
		/// <summary>
		/// Key 0x08.
		/// </summary>
		private int _point = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"point", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int point
		{
			get { return _point; }
			set { _point = value; }
		}
		
		/// <summary>
		/// Nested Profile under key 0x12.
		/// </summary>
		private global::structure.Profile _profile = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"profile", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Profile profile
		{
			get { return _profile; }
			set { _profile = value; }
		}
		
		/// <summary>
		/// Key 0x18; rank 0 is omitted.
		/// </summary>
		private int _ranking = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ranking", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int ranking
		{
			get { return _ranking; }
			set { _ranking = value; }
		}
		
		/// <summary>
		/// Key 0x20.
		/// </summary>
		private int _rankValue = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"rankValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int rankValue
		{
			get { return _rankValue; }
			set { _rankValue = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No declared fields; only unknown fields kept in extensionObject travel with it.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RewardBox")]
	public class RewardBox : global::ProtoBuf.IExtensible
	{
		public RewardBox() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Same as RewardBox: a fresh instance writes no bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RewardLogin")]
	public class RewardLogin : global::ProtoBuf.IExtensible
	{
		public RewardLogin() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Six fields, one bool and five ints, none derived from another.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RewardLoginStraight")]
	public class RewardLoginStraight : global::ProtoBuf.IExtensible
	{
		public RewardLoginStraight() {}
		
		/// <summary>
		/// Key 0x08.
		/// </summary>
		private int _count = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int count
		{
			get { return _count; }
			set { _count = value; }
		}
		
		/// <summary>
		/// Key 0x10; not computed from lastDate.
		/// </summary>
		private bool _isToday = default(bool);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isToday", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isToday
		{
			get { return _isToday; }
			set { _isToday = value; }
		}
		
		/// <summary>
		/// A signed 32-bit int under key 0x18.
		/// </summary>
		private int _lastDate = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"lastDate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int lastDate
		{
			get { return _lastDate; }
			set { _lastDate = value; }
		}
		
		/// <summary>
		/// Key 0x20.
		/// </summary>
		private int _reserveDate = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"reserveDate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int reserveDate
		{
			get { return _reserveDate; }
			set { _reserveDate = value; }
		}
		
		/// <summary>
		/// Key 0x28.
		/// </summary>
		private int _reserveRewardId = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"reserveRewardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int reserveRewardId
		{
			get { return _reserveRewardId; }
			set { _reserveRewardId = value; }
		}
		
		/// <summary>
		/// Key 0x30.
		/// </summary>
		private int _rewardLoginStraightId = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"rewardLoginStraightId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
	/// Three ints named like User fields but on tags 1 to 3, whereas User uses 17 and 18 for the
	/// money fields.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RewardOverwrite")]
	public class RewardOverwrite : global::ProtoBuf.IExtensible
	{
		public RewardOverwrite() {}
		
		/// <summary>
		/// Key 0x08; 0 is omitted, so this message cannot carry an explicit zero apart from
		/// absence.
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
		/// Key 0x10, with the same zero rule.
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
		/// Key 0x18.
		/// </summary>
		private int _totalUserExp = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"totalUserExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
	/// No declared fields; its content rides only in extensionObject.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Room")]
	public class Room : global::ProtoBuf.IExtensible
	{
		public Room() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single member, ROOM_CHANGE_TYPE_NONE (0).
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"RoomChangeType")]
	public enum RoomChangeType
	{
		[global::ProtoBuf.ProtoEnum(Name=@"ROOM_CHANGE_TYPE_NONE", Value=0)]
		ROOM_CHANGE_TYPE_NONE = 0,
	}
	
	/// <summary>
	/// Seven fields, five ints and two strings.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoomInfo")]
	public class RoomInfo : global::ProtoBuf.IExtensible
	{
		public RoomInfo() {}
		
		/// <summary>
		/// Key 0x08.
		/// </summary>
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		
		/// <summary>
		/// A plain int rather than ArenaType, so any number is carried.
		/// </summary>
		private int _roomType = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"roomType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomType
		{
			get { return _roomType; }
			set { _roomType = value; }
		}
		
		/// <summary>
		/// An int here, unlike the float GameRule.time.
		/// </summary>
		private int _time = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int time
		{
			get { return _time; }
			set { _time = value; }
		}
		
		/// <summary>
		/// Key 0x20.
		/// </summary>
		private int _userIcon = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"userIcon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userIcon
		{
			get { return _userIcon; }
			set { _userIcon = value; }
		}
		
		/// <summary>
		/// Key 0x28.
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		
		/// <summary>
		/// Key 0x32; an empty string is omitted.
		/// </summary>
		private string _userMessage = "";
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"userMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string userMessage
		{
			get { return _userMessage; }
			set { _userMessage = value; }
		}
		
		/// <summary>
		/// Key 0x3A.
		/// </summary>
		private string _userName = "";
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"userName", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
	/// No declared fields; all data is held in extensionObject.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Rotation")]
	public class Rotation : global::ProtoBuf.IExtensible
	{
		public Rotation() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No fields of its own, only the nested Environment enum with NONE (0).
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Server")]
	public class Server : global::ProtoBuf.IExtensible
	{
		public Server() {}
		
		[global::ProtoBuf.ProtoContract(Name=@"Environment")]
		public enum Environment
		{
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A challenge list plus a hero id.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SingleBoard")]
	public class SingleBoard : global::ProtoBuf.IExtensible
	{
		public SingleBoard() {}
		
		/// <summary>
		/// Each SingleChallenge is a key 0x0A record kept in order; the class does not sort it by
		/// challengeNo.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.SingleChallenge> _challengeList = new global::System.Collections.Generic.List<global::structure.SingleChallenge>();
		[global::ProtoBuf.ProtoMember(1, Name=@"challengeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.SingleChallenge> challengeList
		{
			get { return _challengeList; }
		}
		
		/// <summary>
		/// Key 0x10.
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
	/// Two fields: a number and a state.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SingleChallenge")]
	public class SingleChallenge : global::ProtoBuf.IExtensible
	{
		public SingleChallenge() {}
		
		/// <summary>
		/// Key 0x08; challenge 0 is omitted.
		/// </summary>
		private int _challengeNo = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"challengeNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int challengeNo
		{
			get { return _challengeNo; }
			set { _challengeNo = value; }
		}
		
		/// <summary>
		/// LOCK is 0, so locked challenges omit the state field, and an absent state reads as LOCK.
		/// </summary>
		private global::structure.SingleChallenge.State _state = default(global::structure.SingleChallenge.State);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.SingleChallenge.State))]
		public global::structure.SingleChallenge.State state
		{
			get { return _state; }
			set { _state = value; }
		}
		
		/// <summary>
		/// Five states from 0 to 4 in the order LOCK, OPEN, ANALYZE, CLEAR, COMPLETE; numeric
		/// comparison follows that order.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"State")]
		public enum State
		{
			[global::ProtoBuf.ProtoEnum(Name=@"LOCK", Value=0)]
			LOCK = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"OPEN", Value=1)]
			OPEN = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"ANALYZE", Value=2)]
			ANALYZE = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"CLEAR", Value=3)]
			CLEAR = 3,
			[global::ProtoBuf.ProtoEnum(Name=@"COMPLETE", Value=4)]
			COMPLETE = 4,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Six fields: an id, a dash flag and four floats; it has x and z but no y.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Stick")]
	public class Stick : global::ProtoBuf.IExtensible
	{
		public Stick() {}
		
		/// <summary>
		/// Key 0x08.
		/// </summary>
		private int _id = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// Key 0x10; only true is written.
		/// </summary>
		private bool _isDash = default(bool);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isDash", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isDash
		{
			get { return _isDash; }
			set { _isDash = value; }
		}
		
		/// <summary>
		/// A float under key 0x1D.
		/// </summary>
		private float _rot = default(float);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rot", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float rot
		{
			get { return _rot; }
			set { _rot = value; }
		}
		
		/// <summary>
		/// A float under key 0x25.
		/// </summary>
		private float _timer = default(float);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"timer", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float timer
		{
			get { return _timer; }
			set { _timer = value; }
		}
		
		/// <summary>
		/// Key 0x2D.
		/// </summary>
		private float _x = default(float);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float x
		{
			get { return _x; }
			set { _x = value; }
		}
		
		/// <summary>
		/// Key 0x35.
		/// </summary>
		private float _z = default(float);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"z", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float z
		{
			get { return _z; }
			set { _z = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Four fields; isStarted and isEnded are independent bools, and nothing rejects isEnded true
	/// with isStarted false.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SyncGame")]
	public class SyncGame : global::ProtoBuf.IExtensible
	{
		public SyncGame() {}
		
		/// <summary>
		/// Key 0x08.
		/// </summary>
		private bool _isEnded = default(bool);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"isEnded", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isEnded
		{
			get { return _isEnded; }
			set { _isEnded = value; }
		}
		
		/// <summary>
		/// Key 0x10.
		/// </summary>
		private bool _isStarted = default(bool);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isStarted", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isStarted
		{
			get { return _isStarted; }
			set { _isStarted = value; }
		}
		
		/// <summary>
		/// BATTLE_RESULT_NONE is 0 and the default, so an unset result is not written.
		/// </summary>
		private global::structure.SyncGame.BattleResult _result = default(global::structure.SyncGame.BattleResult);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.SyncGame.BattleResult))]
		public global::structure.SyncGame.BattleResult result
		{
			get { return _result; }
			set { _result = value; }
		}
		
		/// <summary>
		/// A float under key 0x25.
		/// </summary>
		private float _time = default(float);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float time
		{
			get { return _time; }
			set { _time = value; }
		}
		
		/// <summary>
		/// Eight values; Draw (1) and RESULT_DRAW (4) are distinct numbers, so a test for one does
		/// not match the other.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"BattleResult")]
		public enum BattleResult
		{
			[global::ProtoBuf.ProtoEnum(Name=@"BATTLE_RESULT_NONE", Value=0)]
			BATTLE_RESULT_NONE = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"Draw", Value=1)]
			Draw = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"Player1", Value=2)]
			Player1 = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"Player2", Value=3)]
			Player2 = 3,
			[global::ProtoBuf.ProtoEnum(Name=@"RESULT_DRAW", Value=4)]
			RESULT_DRAW = 4,
			[global::ProtoBuf.ProtoEnum(Name=@"RESULT_LOSE", Value=5)]
			RESULT_LOSE = 5,
			[global::ProtoBuf.ProtoEnum(Name=@"RESULT_NONE", Value=6)]
			RESULT_NONE = 6,
			[global::ProtoBuf.ProtoEnum(Name=@"RESULT_WIN", Value=7)]
			RESULT_WIN = 7,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Three fields; buffDebuffCount is stored apart from buffList.Count, so the two may differ.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SyncHeroBuffInfo")]
	public class SyncHeroBuffInfo : global::ProtoBuf.IExtensible
	{
		public SyncHeroBuffInfo() {}
		
		/// <summary>
		/// Key 0x08.
		/// </summary>
		private int _buffDebuffCount = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"buffDebuffCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int buffDebuffCount
		{
			get { return _buffDebuffCount; }
			set { _buffDebuffCount = value; }
		}
		
		/// <summary>
		/// Each BattleBuffParam is a key 0x12 record kept in order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.BattleBuffParam> _buffList = new global::System.Collections.Generic.List<global::structure.BattleBuffParam>();
		[global::ProtoBuf.ProtoMember(2, Name=@"buffList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.BattleBuffParam> buffList
		{
			get { return _buffList; }
		}
		
		/// <summary>
		/// Key 0x18.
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
	/// Twenty-five fields; tags 16 to 25 (neetLevel through userId) each need a two-byte key.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SyncHeroInfo")]
	public class SyncHeroInfo : global::ProtoBuf.IExtensible
	{
		public SyncHeroInfo() {}
		
		/// <summary>
		/// A Target nested under key 0x0A; null omits it.
		/// </summary>
		private global::structure.Target _attack_target = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"attack_target", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Target attack_target
		{
			get { return _attack_target; }
			set { _attack_target = value; }
		}
		
		/// <summary>
		/// Key 0x10; independent of buffList.Count.
		/// </summary>
		private int _buffDebuffCount = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"buffDebuffCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int buffDebuffCount
		{
			get { return _buffDebuffCount; }
			set { _buffDebuffCount = value; }
		}
		
		/// <summary>
		/// Key 0x1A per buff, kept in order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.BattleBuffParam> _buffList = new global::System.Collections.Generic.List<global::structure.BattleBuffParam>();
		[global::ProtoBuf.ProtoMember(3, Name=@"buffList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.BattleBuffParam> buffList
		{
			get { return _buffList; }
		}
		
		/// <summary>
		/// Key 0x20.
		/// </summary>
		private int _continuousKillCount = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"continuousKillCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int continuousKillCount
		{
			get { return _continuousKillCount; }
			set { _continuousKillCount = value; }
		}
		
		/// <summary>
		/// Key 0x28.
		/// </summary>
		private int _equipSlot = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"equipSlot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int equipSlot
		{
			get { return _equipSlot; }
			set { _equipSlot = value; }
		}
		
		/// <summary>
		/// Key 0x30.
		/// </summary>
		private int _generateCount = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"generateCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int generateCount
		{
			get { return _generateCount; }
			set { _generateCount = value; }
		}
		
		/// <summary>
		/// An int, so negative hp is allowed by the type and would cost ten bytes; 0 is omitted.
		/// </summary>
		private int _hp = default(int);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int hp
		{
			get { return _hp; }
			set { _hp = value; }
		}
		
		/// <summary>
		/// Despite the name, id is a nested Target message, so it carries both an id and a type.
		/// </summary>
		private global::structure.Target _id = null;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Target id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// Each Stick input is its own key 0x4A record, kept in wire order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Stick> _inputList = new global::System.Collections.Generic.List<global::structure.Stick>();
		[global::ProtoBuf.ProtoMember(9, Name=@"inputList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Stick> inputList
		{
			get { return _inputList; }
		}
		
		/// <summary>
		/// Key 0x50.
		/// </summary>
		private bool _isDash = default(bool);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"isDash", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isDash
		{
			get { return _isDash; }
			set { _isDash = value; }
		}
		
		/// <summary>
		/// Key 0x58.
		/// </summary>
		private bool _isDead = default(bool);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"isDead", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isDead
		{
			get { return _isDead; }
			set { _isDead = value; }
		}
		
		/// <summary>
		/// Key 0x60.
		/// </summary>
		private bool _isHeroAction = default(bool);
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"isHeroAction", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isHeroAction
		{
			get { return _isHeroAction; }
			set { _isHeroAction = value; }
		}
		
		/// <summary>
		/// Key 0x68.
		/// </summary>
		private bool _isJump = default(bool);
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"isJump", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isJump
		{
			get { return _isJump; }
			set { _isJump = value; }
		}
		
		/// <summary>
		/// Key 0x70.
		/// </summary>
		private bool _isOnBeltConveyor = default(bool);
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"isOnBeltConveyor", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isOnBeltConveyor
		{
			get { return _isOnBeltConveyor; }
			set { _isOnBeltConveyor = value; }
		}
		
		/// <summary>
		/// A nested Target under key 0x7A, the last one-byte key in this class.
		/// </summary>
		private global::structure.Target _lastKillerId = null;
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"lastKillerId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Target lastKillerId
		{
			get { return _lastKillerId; }
			set { _lastKillerId = value; }
		}
		
		/// <summary>
		/// The first two-byte key here: 0x80 0x01, so a value of 5 costs three bytes in all.
		/// </summary>
		private int _neetLevel = default(int);
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"neetLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int neetLevel
		{
			get { return _neetLevel; }
			set { _neetLevel = value; }
		}
		
		/// <summary>
		/// A Position under key 0x8A 0x01.
		/// </summary>
		private global::structure.Position _pos = null;
		[global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"pos", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Position pos
		{
			get { return _pos; }
			set { _pos = value; }
		}
		
		/// <summary>
		/// A float under key 0x95 0x01, six bytes once non-zero.
		/// </summary>
		private float _rotY = default(float);
		[global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"rotY", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float rotY
		{
			get { return _rotY; }
			set { _rotY = value; }
		}
		
		/// <summary>
		/// A float under key 0x9D 0x01.
		/// </summary>
		private float _skillGauge = default(float);
		[global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"skillGauge", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float skillGauge
		{
			get { return _skillGauge; }
			set { _skillGauge = value; }
		}
		
		/// <summary>
		/// Key 0xA0 0x01.
		/// </summary>
		private int _skillSequenceNo = default(int);
		[global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"skillSequenceNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int skillSequenceNo
		{
			get { return _skillSequenceNo; }
			set { _skillSequenceNo = value; }
		}
		
		/// <summary>
		/// A Target under key 0xAA 0x01.
		/// </summary>
		private global::structure.Target _skill_target = null;
		[global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"skill_target", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Target skill_target
		{
			get { return _skill_target; }
			set { _skill_target = value; }
		}
		
		/// <summary>
		/// A Position, unlike attack_target and skill_target, which are Target messages.
		/// </summary>
		private global::structure.Position _target = null;
		[global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"target", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Position target
		{
			get { return _target; }
			set { _target = value; }
		}
		
		/// <summary>
		/// Key 0xB8 0x01.
		/// </summary>
		private int _targetGenerateCount = default(int);
		[global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"targetGenerateCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int targetGenerateCount
		{
			get { return _targetGenerateCount; }
			set { _targetGenerateCount = value; }
		}
		
		/// <summary>
		/// Nested under key 0xC2 0x01; it carries two lists of its own.
		/// </summary>
		private global::structure.TeslaCoilSkillStatus _teslaCoilSkillStatus = null;
		[global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"teslaCoilSkillStatus", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.TeslaCoilSkillStatus teslaCoilSkillStatus
		{
			get { return _teslaCoilSkillStatus; }
			set { _teslaCoilSkillStatus = value; }
		}
		
		/// <summary>
		/// Key 0xC8 0x01, the highest tag here.
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
	/// A position and an elapsed time.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SyncSkillObjInfo")]
	public class SyncSkillObjInfo : global::ProtoBuf.IExtensible
	{
		public SyncSkillObjInfo() {}
		
		/// <summary>
		/// Key 0x0A; null omits it.
		/// </summary>
		private global::structure.Position _pos = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"pos", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Position pos
		{
			get { return _pos; }
			set { _pos = value; }
		}
		
		/// <summary>
		/// A float under key 0x15.
		/// </summary>
		private float _totalElapsedTime = default(float);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"totalElapsedTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float totalElapsedTime
		{
			get { return _totalElapsedTime; }
			set { _totalElapsedTime = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Two ints. BattleAttackParam.owner and four SyncHeroInfo fields use it, and type is a plain
	/// int.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Target")]
	public class Target : global::ProtoBuf.IExtensible
	{
		public Target() {}
		
		/// <summary>
		/// Key 0x08.
		/// </summary>
		private int _id = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// Key 0x10.
		/// </summary>
		private int _type = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Five fields. startCoilId and endCoilId are not checked against any TeslaCoilInfo.id.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TeslaCoilFieldInfo")]
	public class TeslaCoilFieldInfo : global::ProtoBuf.IExtensible
	{
		public TeslaCoilFieldInfo() {}
		
		/// <summary>
		/// A plain int rather than AttributeType.
		/// </summary>
		private int _attribute = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"attribute", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int attribute
		{
			get { return _attribute; }
			set { _attribute = value; }
		}
		
		/// <summary>
		/// Key 0x10.
		/// </summary>
		private int _endCoilId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"endCoilId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int endCoilId
		{
			get { return _endCoilId; }
			set { _endCoilId = value; }
		}
		
		/// <summary>
		/// Key 0x18.
		/// </summary>
		private int _id = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// A float under key 0x25.
		/// </summary>
		private float _life = default(float);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"life", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float life
		{
			get { return _life; }
			set { _life = value; }
		}
		
		/// <summary>
		/// Key 0x28.
		/// </summary>
		private int _startCoilId = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"startCoilId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int startCoilId
		{
			get { return _startCoilId; }
			set { _startCoilId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// An id, a Position and a rotation.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TeslaCoilInfo")]
	public class TeslaCoilInfo : global::ProtoBuf.IExtensible
	{
		public TeslaCoilInfo() {}
		
		/// <summary>
		/// Key 0x08.
		/// </summary>
		private int _id = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// Key 0x12.
		/// </summary>
		private global::structure.Position _position = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::structure.Position position
		{
			get { return _position; }
			set { _position = value; }
		}
		
		/// <summary>
		/// A float under key 0x1D.
		/// </summary>
		private float _rotationY = default(float);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rotationY", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float rotationY
		{
			get { return _rotationY; }
			set { _rotationY = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Two lists; nothing ties fields in fieldInfoList to entries in coilInfoList.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TeslaCoilSkillStatus")]
	public class TeslaCoilSkillStatus : global::ProtoBuf.IExtensible
	{
		public TeslaCoilSkillStatus() {}
		
		/// <summary>
		/// Key 0x0A per coil.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.TeslaCoilInfo> _coilInfoList = new global::System.Collections.Generic.List<global::structure.TeslaCoilInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"coilInfoList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.TeslaCoilInfo> coilInfoList
		{
			get { return _coilInfoList; }
		}
		
		/// <summary>
		/// Key 0x12 per field.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.TeslaCoilFieldInfo> _fieldInfoList = new global::System.Collections.Generic.List<global::structure.TeslaCoilFieldInfo>();
		[global::ProtoBuf.ProtoMember(2, Name=@"fieldInfoList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.TeslaCoilFieldInfo> fieldInfoList
		{
			get { return _fieldInfoList; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Two ints; zero values are omitted.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TicketInfo")]
	public class TicketInfo : global::ProtoBuf.IExtensible
	{
		public TicketInfo() {}
		
		/// <summary>
		/// Key 0x08.
		/// </summary>
		private int _count = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int count
		{
			get { return _count; }
			set { _count = value; }
		}
		
		/// <summary>
		/// Key 0x10.
		/// </summary>
		private int _id = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Six fields: three nested enums, a string date and an AttributeType.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TimeReward")]
	public class TimeReward : global::ProtoBuf.IExtensible
	{
		public TimeReward() {}
		
		/// <summary>
		/// Key 0x08.
		/// </summary>
		private int _index = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int index
		{
			get { return _index; }
			set { _index = value; }
		}
		
		/// <summary>
		/// initial is 0, so it is never written and an absent state reads as initial.
		/// </summary>
		private global::structure.TimeReward.State _state = default(global::structure.TimeReward.State);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.TimeReward.State))]
		public global::structure.TimeReward.State state
		{
			get { return _state; }
			set { _state = value; }
		}
		
		/// <summary>
		/// NORMAL is 0, the default.
		/// </summary>
		private global::structure.TimeReward.Type _type = default(global::structure.TimeReward.Type);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.TimeReward.Type))]
		public global::structure.TimeReward.Type type
		{
			get { return _type; }
			set { _type = value; }
		}
		
		/// <summary>
		/// ObtainBy has only NONE (0), so a declared value never reaches the wire.
		/// </summary>
		private global::structure.TimeReward.ObtainBy _obtainBy = default(global::structure.TimeReward.ObtainBy);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"obtainBy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.TimeReward.ObtainBy))]
		public global::structure.TimeReward.ObtainBy obtainBy
		{
			get { return _obtainBy; }
			set { _obtainBy = value; }
		}
		
		/// <summary>
		/// A string, unlike the int dates elsewhere in this file; empty is omitted.
		/// </summary>
		private string _completedDate = "";
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"completedDate", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string completedDate
		{
			get { return _completedDate; }
			set { _completedDate = value; }
		}
		
		/// <summary>
		/// BLUE is 0 in AttributeType, so an unset attr reads as BLUE.
		/// </summary>
		private global::structure.AttributeType _attr = default(global::structure.AttributeType);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"attr", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.AttributeType))]
		public global::structure.AttributeType attr
		{
			get { return _attr; }
			set { _attr = value; }
		}
		
		[global::ProtoBuf.ProtoContract(Name=@"ObtainBy")]
		public enum ObtainBy
		{
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
		}
		
		/// <summary>
		/// Several names share one value: waiting, Working and WAIT_RECEIVE are all 1, while
		/// complete, Completed and RECEIVED are all 5. A decoded 1 equals all three names, and a
		/// switch cannot have separate cases for them.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"State")]
		public enum State
		{
			[global::ProtoBuf.ProtoEnum(Name=@"initial", Value=0)]
			initial = 0,
			/// <summary>
			/// Value 1, identical to Working and WAIT_RECEIVE.
			/// </summary>
			[global::ProtoBuf.ProtoEnum(Name=@"waiting", Value=1)]
			waiting = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"Working", Value=1)]
			Working = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"WAIT_RECEIVE", Value=1)]
			WAIT_RECEIVE = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"Open", Value=4)]
			Open = 4,
			/// <summary>
			/// Value 5, identical to Completed and RECEIVED.
			/// </summary>
			[global::ProtoBuf.ProtoEnum(Name=@"complete", Value=5)]
			complete = 5,
			[global::ProtoBuf.ProtoEnum(Name=@"Completed", Value=5)]
			Completed = 5,
			/// <summary>
			/// Value 7; nothing uses 2, 3 or 6.
			/// </summary>
			[global::ProtoBuf.ProtoEnum(Name=@"Take", Value=7)]
			Take = 7,
			[global::ProtoBuf.ProtoEnum(Name=@"RECEIVED", Value=5)]
			RECEIVED = 5,
		}
		
		/// <summary>
		/// Twelve values from 0 to 11; every one fits a single varint byte.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"Type")]
		public enum Type
		{
			[global::ProtoBuf.ProtoEnum(Name=@"NORMAL", Value=0)]
			NORMAL = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"RECORD", Value=1)]
			RECORD = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"SUPER_RECORD", Value=2)]
			SUPER_RECORD = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"SUPER_SUPER_RECORD", Value=3)]
			SUPER_SUPER_RECORD = 3,
			[global::ProtoBuf.ProtoEnum(Name=@"EXTRA1", Value=4)]
			EXTRA1 = 4,
			[global::ProtoBuf.ProtoEnum(Name=@"EXTRA2", Value=5)]
			EXTRA2 = 5,
			[global::ProtoBuf.ProtoEnum(Name=@"TYPE_0", Value=6)]
			TYPE_0 = 6,
			[global::ProtoBuf.ProtoEnum(Name=@"TYPE_1", Value=7)]
			TYPE_1 = 7,
			[global::ProtoBuf.ProtoEnum(Name=@"TYPE_2", Value=8)]
			TYPE_2 = 8,
			[global::ProtoBuf.ProtoEnum(Name=@"TYPE_3", Value=9)]
			TYPE_3 = 9,
			[global::ProtoBuf.ProtoEnum(Name=@"TYPE_4", Value=10)]
			TYPE_4 = 10,
			[global::ProtoBuf.ProtoEnum(Name=@"TYPE_5", Value=11)]
			TYPE_5 = 11,
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Three values from 0 to 2.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"TutorialId")]
	public enum TutorialId
	{
		[global::ProtoBuf.ProtoEnum(Name=@"BATTLE_ARENA_START", Value=0)]
		BATTLE_ARENA_START = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"BATTLE_SINGLE_HERO_SELECT", Value=1)]
		BATTLE_SINGLE_HERO_SELECT = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"MISSION_1ST", Value=2)]
		MISSION_1ST = 2,
	}
	
	/// <summary>
	/// Eight fields; id is a long, unlike the int seq of GuildTweetInfo.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TweetInfo")]
	public class TweetInfo : global::ProtoBuf.IExtensible
	{
		public TweetInfo() {}
		
		/// <summary>
		/// Key 0x08.
		/// </summary>
		private int _date = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int date
		{
			get { return _date; }
			set { _date = value; }
		}
		
		/// <summary>
		/// Unpacked ints: each entry costs key 0x10 plus its varint.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _hashTag = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(2, Name=@"hashTag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> hashTag
		{
			get { return _hashTag; }
		}
		
		/// <summary>
		/// Key 0x18.
		/// </summary>
		private int _icon = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int icon
		{
			get { return _icon; }
			set { _icon = value; }
		}
		
		/// <summary>
		/// A long varint under key 0x20; values up to long.MaxValue take nine bytes.
		/// </summary>
		private long _id = default(long);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// Key 0x2A per reply.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.TweetInfo.Reply> _reply = new global::System.Collections.Generic.List<global::structure.TweetInfo.Reply>();
		[global::ProtoBuf.ProtoMember(5, Name=@"reply", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.TweetInfo.Reply> reply
		{
			get { return _reply; }
		}
		
		/// <summary>
		/// Key 0x30.
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		
		/// <summary>
		/// Key 0x3A.
		/// </summary>
		private string _message = "";
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string message
		{
			get { return _message; }
			set { _message = value; }
		}
		
		/// <summary>
		/// Key 0x42.
		/// </summary>
		private string _name = "";
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		/// <summary>
		/// Six fields, including its own hashTag list, which GuildTweetReply has no counterpart
		/// for.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Reply")]
		public class Reply : global::ProtoBuf.IExtensible
		{
			public Reply() {}
			
			/// <summary>
			/// Key 0x08.
			/// </summary>
			private int _date = default(int);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int date
			{
				get { return _date; }
				set { _date = value; }
			}
			
			/// <summary>
			/// Key 0x10 per entry, unpacked.
			/// </summary>
			private readonly global::System.Collections.Generic.List<int> _hashTag = new global::System.Collections.Generic.List<int>();
			[global::ProtoBuf.ProtoMember(2, Name=@"hashTag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public global::System.Collections.Generic.List<int> hashTag
			{
				get { return _hashTag; }
			}
			
			/// <summary>
			/// Key 0x18.
			/// </summary>
			private int _icon = default(int);
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int icon
			{
				get { return _icon; }
				set { _icon = value; }
			}
			
			/// <summary>
			/// Key 0x20.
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
			/// Key 0x2A.
			/// </summary>
			private string _message = "";
			[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string message
			{
				get { return _message; }
				set { _message = value; }
			}
			
			/// <summary>
			/// Key 0x32.
			/// </summary>
			private string _name = "";
			[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string name
			{
				get { return _name; }
				set { _name = value; }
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
	/// Twenty-eight fields; tags 16 to 28 each need a two-byte key.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"User")]
	public class User : global::ProtoBuf.IExtensible
	{
		public User() {}
		
		/// <summary>
		/// Key 0x08.
		/// </summary>
		private int _battleExp = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"battleExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int battleExp
		{
			get { return _battleExp; }
			set { _battleExp = value; }
		}
		
		/// <summary>
		/// Key 0x10.
		/// </summary>
		private int _battlePoint = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"battlePoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int battlePoint
		{
			get { return _battlePoint; }
			set { _battlePoint = value; }
		}
		
		/// <summary>
		/// NONE is omitted.
		/// </summary>
		private global::structure.BattleRank _battleRank = default(global::structure.BattleRank);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"battleRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.BattleRank))]
		public global::structure.BattleRank battleRank
		{
			get { return _battleRank; }
			set { _battleRank = value; }
		}
		
		/// <summary>
		/// Key 0x20.
		/// </summary>
		private int _exp = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int exp
		{
			get { return _exp; }
			set { _exp = value; }
		}
		
		/// <summary>
		/// Key 0x28.
		/// </summary>
		private int _followNum = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"followNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int followNum
		{
			get { return _followNum; }
			set { _followNum = value; }
		}
		
		/// <summary>
		/// Key 0x30.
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
		/// Key 0x3A; empty is omitted.
		/// </summary>
		private string _friendCode = "";
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"friendCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string friendCode
		{
			get { return _friendCode; }
			set { _friendCode = value; }
		}
		
		/// <summary>
		/// Key 0x40.
		/// </summary>
		private int _friendDeckNo = default(int);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"friendDeckNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int friendDeckNo
		{
			get { return _friendDeckNo; }
			set { _friendDeckNo = value; }
		}
		
		/// <summary>
		/// Each Guild is a key 0x4A record kept in order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.Guild> _guildList = new global::System.Collections.Generic.List<global::structure.Guild>();
		[global::ProtoBuf.ProtoMember(9, Name=@"guildList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.Guild> guildList
		{
			get { return _guildList; }
		}
		
		/// <summary>
		/// Key 0x50.
		/// </summary>
		private int _iconNo = default(int);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"iconNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int iconNo
		{
			get { return _iconNo; }
			set { _iconNo = value; }
		}
		
		/// <summary>
		/// Key 0x5A.
		/// </summary>
		private string _inquiryCode = "";
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"inquiryCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string inquiryCode
		{
			get { return _inquiryCode; }
			set { _inquiryCode = value; }
		}
		
		/// <summary>
		/// Key 0x60.
		/// </summary>
		private bool _isSubscription = default(bool);
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"isSubscription", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isSubscription
		{
			get { return _isSubscription; }
			set { _isSubscription = value; }
		}
		
		/// <summary>
		/// Key 0x68.
		/// </summary>
		private int _lastLogin = default(int);
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"lastLogin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int lastLogin
		{
			get { return _lastLogin; }
			set { _lastLogin = value; }
		}
		
		/// <summary>
		/// Key 0x72 per entry.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::structure.LimitedPurchase> _limitedPurchaseList = new global::System.Collections.Generic.List<global::structure.LimitedPurchase>();
		[global::ProtoBuf.ProtoMember(14, Name=@"limitedPurchaseList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::structure.LimitedPurchase> limitedPurchaseList
		{
			get { return _limitedPurchaseList; }
		}
		
		/// <summary>
		/// Key 0x78.
		/// </summary>
		private int _mainDeckNo = default(int);
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"mainDeckNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int mainDeckNo
		{
			get { return _mainDeckNo; }
			set { _mainDeckNo = value; }
		}
		
		/// <summary>
		/// Key 0x80 0x01.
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
		/// Key 0x88 0x01.
		/// </summary>
		private int _moneyCharge = default(int);
		[global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"moneyCharge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyCharge
		{
			get { return _moneyCharge; }
			set { _moneyCharge = value; }
		}
		
		/// <summary>
		/// Key 0x90 0x01.
		/// </summary>
		private int _moneyFree = default(int);
		[global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"moneyFree", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyFree
		{
			get { return _moneyFree; }
			set { _moneyFree = value; }
		}
		
		/// <summary>
		/// Key 0x98 0x01; not checked against battleRank.
		/// </summary>
		private global::structure.BattleRank _mostBattleRank = default(global::structure.BattleRank);
		[global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"mostBattleRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::structure.BattleRank))]
		public global::structure.BattleRank mostBattleRank
		{
			get { return _mostBattleRank; }
			set { _mostBattleRank = value; }
		}
		
		/// <summary>
		/// Key 0xA2 0x01.
		/// </summary>
		private string _name = "";
		[global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		/// <summary>
		/// Key 0xA8 0x01 per entry, unpacked.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _phrase = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(21, Name=@"phrase", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> phrase
		{
			get { return _phrase; }
		}
		
		/// <summary>
		/// Key 0xB0 0x01.
		/// </summary>
		private int _primeDays = default(int);
		[global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"primeDays", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int primeDays
		{
			get { return _primeDays; }
			set { _primeDays = value; }
		}
		
		/// <summary>
		/// Key 0xB8 0x01.
		/// </summary>
		private int _primeEndDate = default(int);
		[global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"primeEndDate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int primeEndDate
		{
			get { return _primeEndDate; }
			set { _primeEndDate = value; }
		}
		
		/// <summary>
		/// Key 0xC0 0x01.
		/// </summary>
		private int _reviewFlg = default(int);
		[global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"reviewFlg", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int reviewFlg
		{
			get { return _reviewFlg; }
			set { _reviewFlg = value; }
		}
		
		/// <summary>
		/// Key 0xCA 0x01; empty is omitted.
		/// </summary>
		private string _sno = "";
		[global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"sno", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string sno
		{
			get { return _sno; }
			set { _sno = value; }
		}
		
		/// <summary>
		/// Key 0xD0 0x01.
		/// </summary>
		private int _ticketHeroGacha = default(int);
		[global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"ticketHeroGacha", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int ticketHeroGacha
		{
			get { return _ticketHeroGacha; }
			set { _ticketHeroGacha = value; }
		}
		
		/// <summary>
		/// Key 0xD8 0x01.
		/// </summary>
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		
		/// <summary>
		/// restrictStatus breaks the name order of the other tags; its tag 28 is what identifies it
		/// on the wire, so its place in the class does not affect the bytes.
		/// </summary>
		private int _restrictStatus = default(int);
		[global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"restrictStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int restrictStatus
		{
			get { return _restrictStatus; }
			set { _restrictStatus = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No declared fields; its data is only what extensionObject holds.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserFollow")]
	public class UserFollow : global::ProtoBuf.IExtensible
	{
		public UserFollow() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A bool and a nested Profile.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserFollowProfile")]
	public class UserFollowProfile : global::ProtoBuf.IExtensible
	{
		public UserFollowProfile() {}
		
		/// <summary>
		/// Key 0x08; only true is written.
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
		/// Key 0x12.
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
	
	/// <summary>
	/// Two ints.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserMedalInfo")]
	public class UserMedalInfo : global::ProtoBuf.IExtensible
	{
		public UserMedalInfo() {}
		
		/// <summary>
		/// Key 0x08.
		/// </summary>
		private int _count = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int count
		{
			get { return _count; }
			set { _count = value; }
		}
		
		/// <summary>
		/// A plain int rather than an enum.
		/// </summary>
		private int _medalType = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"medalType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int medalType
		{
			get { return _medalType; }
			set { _medalType = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
