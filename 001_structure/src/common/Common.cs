// Protocol contracts (protogen style). Tags are sequential per class: client and stand-in server
// share these classes, so the numbering is ours end to end.
namespace common
{
	/// <summary>
	/// Integer-backed enum. The wire carries only the number, so the Value numbers are the
	/// contract. Reordering the declarations changes nothing on the wire, but changing a Value
	/// breaks agreement between the two ends. The values run without gaps from 0 to 21, and NONE is
	/// 0, which is what default(BattleRank) yields.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"BattleRank")]
	public enum BattleRank
	{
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
		/// The tier names carry on the same sequence instead of starting a new range. FIFTEENTH is
		/// 15 and BRONZE1 is 16, so a numeric comparison ranks every BRONZE and SILVER value above
		/// every ordinal place.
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
	/// One rule entry: a type, an enabled flag, three typed value slots and an integer list. Every
	/// slot exists on every instance, and the class does not link any slot to any type. Which of
	/// valueBool, valueFloat, valueInt or options carries meaning for a given type is left to the
	/// code that reads the entry. IExtensible lets fields this contract does not declare survive a
	/// read-then-write round trip.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleRegulation")]
	public class BattleRegulation : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The serializer creates instances through this public parameterless constructor before it
		/// fills fields, so it must stay public and take no arguments. Every field then starts at
		/// its declared initializer, which is also its DefaultValue.
		/// </summary>
		public BattleRegulation() {}
		
		/// <summary>
		/// Backing field for tag 1. It starts false, the same value the DefaultValue attribute
		/// names.
		/// </summary>
		private bool _enabled = default(bool);
		/// <summary>
		/// Optional field whose DefaultValue equals its initial false. When enabled is false, tag 1
		/// is left out of the output, and a reader that finds no tag 1 keeps false. An explicit
		/// false and an absent field therefore cannot be told apart.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}
		
		/// <summary>
		/// Readonly and created here, with a getter-only property, so deserialization adds decoded
		/// elements to this same list instance. Merging into an object that already holds items
		/// appends after them; it does not replace them.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _options = new global::System.Collections.Generic.List<int>();
		/// <summary>
		/// Repeated field without IsPacked, so each element is written as its own tag-2 varint
		/// entry, and an empty list writes nothing. With TwosComplement a negative int becomes a
		/// ten-byte varint. For example, -1 costs ten bytes plus its tag, while 5 costs one byte
		/// plus its tag.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, Name=@"options", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> options
		{
			get { return _options; }
		}
		
		/// <summary>
		/// Starts at default(RegulationType), which is COST_LIMIT because that member has the value
		/// 0.
		/// </summary>
		private global::common.BattleRegulation.RegulationType _type = default(global::common.BattleRegulation.RegulationType);
		/// <summary>
		/// The DefaultValue here is COST_LIMIT. A COST_LIMIT regulation is written without tag 3
		/// and reads back as COST_LIMIT from the initializer. Every other type is written as its
		/// integer; for example, TIME_LIMIT goes out as 20.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::common.BattleRegulation.RegulationType))]
		public global::common.BattleRegulation.RegulationType type
		{
			get { return _type; }
			set { _type = value; }
		}
		
		/// <summary>
		/// Boolean slot for tag 4. Like enabled, false is never written, so a reader always sees
		/// false when the sender left it unset.
		/// </summary>
		private bool _valueBool = default(bool);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"valueBool", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool valueBool
		{
			get { return _valueBool; }
			set { _valueBool = value; }
		}
		
		/// <summary>
		/// Float slot for tag 5, initialized to 0.0, which also matches its DefaultValue.
		/// </summary>
		private float _valueFloat = default(float);
		/// <summary>
		/// FixedSize writes the float as a four-byte little-endian IEEE value rather than a varint,
		/// so any nonzero value costs exactly four bytes plus the tag. A value of exactly 0.0 is
		/// omitted.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"valueFloat", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float valueFloat
		{
			get { return _valueFloat; }
			set { _valueFloat = value; }
		}
		
		/// <summary>
		/// Integer slot for tag 6. A valueInt of 0 is not sent, so a receiver cannot tell an
		/// explicit 0 from a slot that was never set.
		/// </summary>
		private int _valueInt = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"valueInt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int valueInt
		{
			get { return _valueInt; }
			set { _valueInt = value; }
		}
		
		/// <summary>
		/// The names appear in alphabetical order, not value order. CUSTOM_AUDIENCE (21) is
		/// declared third and TURN_LIMIT (2) near the end. Only the number is stored, so
		/// declaration order is cosmetic. Every value from 0 through 22 is taken, so a new type
		/// needs 23 or higher.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"RegulationType")]
		public enum RegulationType
		{
			[global::ProtoBuf.ProtoEnum(Name=@"COST_LIMIT", Value=0)]
			COST_LIMIT = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"CPS_ETHICAL_RACE", Value=1)]
			CPS_ETHICAL_RACE = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"CUSTOM_AUDIENCE", Value=21)]
			CUSTOM_AUDIENCE = 21,
			[global::ProtoBuf.ProtoEnum(Name=@"DETERMINE_WINNER", Value=3)]
			DETERMINE_WINNER = 3,
			[global::ProtoBuf.ProtoEnum(Name=@"DUPLICATE_ONLY_LY08", Value=4)]
			DUPLICATE_ONLY_LY08 = 4,
			[global::ProtoBuf.ProtoEnum(Name=@"ENTRY_LIMIT", Value=5)]
			ENTRY_LIMIT = 5,
			[global::ProtoBuf.ProtoEnum(Name=@"GACHA_TIME_LIMIT", Value=6)]
			GACHA_TIME_LIMIT = 6,
			[global::ProtoBuf.ProtoEnum(Name=@"ITEM_PROHIBITION", Value=7)]
			ITEM_PROHIBITION = 7,
			[global::ProtoBuf.ProtoEnum(Name=@"MAINTENANCE_COST", Value=8)]
			MAINTENANCE_COST = 8,
			[global::ProtoBuf.ProtoEnum(Name=@"NUDE_PROHIBITION", Value=9)]
			NUDE_PROHIBITION = 9,
			[global::ProtoBuf.ProtoEnum(Name=@"NUDE_PROHIBITION_PREWASH", Value=10)]
			NUDE_PROHIBITION_PREWASH = 10,
			[global::ProtoBuf.ProtoEnum(Name=@"PARTY_ABILITY_FLAG", Value=11)]
			PARTY_ABILITY_FLAG = 11,
			[global::ProtoBuf.ProtoEnum(Name=@"PARTY_SKILL_SUB_FLAG", Value=12)]
			PARTY_SKILL_SUB_FLAG = 12,
			[global::ProtoBuf.ProtoEnum(Name=@"PARTY_SLOT_HERO_MAX", Value=13)]
			PARTY_SLOT_HERO_MAX = 13,
			[global::ProtoBuf.ProtoEnum(Name=@"RACE_LIMIT", Value=14)]
			RACE_LIMIT = 14,
			[global::ProtoBuf.ProtoEnum(Name=@"RESPAWN_LIMIT", Value=15)]
			RESPAWN_LIMIT = 15,
			[global::ProtoBuf.ProtoEnum(Name=@"RULE_VICTORY", Value=16)]
			RULE_VICTORY = 16,
			[global::ProtoBuf.ProtoEnum(Name=@"RULE_VICTORY_WINNER_AWARD", Value=17)]
			RULE_VICTORY_WINNER_AWARD = 17,
			[global::ProtoBuf.ProtoEnum(Name=@"SPECTATE_FLAG", Value=18)]
			SPECTATE_FLAG = 18,
			[global::ProtoBuf.ProtoEnum(Name=@"STAGE_ID", Value=19)]
			STAGE_ID = 19,
			[global::ProtoBuf.ProtoEnum(Name=@"TIME_LIMIT", Value=20)]
			TIME_LIMIT = 20,
			/// <summary>
			/// TURN_LIMIT keeps the value 2 even though it is declared after TIME_LIMIT (20).
			/// Enum.GetValues returns members sorted by value, so in that listing TURN_LIMIT comes
			/// third.
			/// </summary>
			[global::ProtoBuf.ProtoEnum(Name=@"TURN_LIMIT", Value=2)]
			TURN_LIMIT = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"WINNER_AWARD", Value=22)]
			WINNER_AWARD = 22,
		}
		/// <summary>
		/// Stores fields read from the wire whose tags this class does not declare. It stays null
		/// until the serializer asks for it with createIfMissing set to true.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Explicit interface implementation, so it is reachable only through an IExtensible
		/// reference. The library helper fills the ref field lazily. When createIfMissing is false
		/// and nothing was ever stored, it returns null.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Wraps the regulation collection in its own message so CompetitionRoom can hold the whole set
	/// as one nullable field. A room with a null wrapper writes nothing for that field. A room with
	/// an empty but non-null wrapper still writes a zero-length tag-16 entry, so the two cases stay
	/// distinct on the wire.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleRegulationList")]
	public class BattleRegulationList : global::ProtoBuf.IExtensible
	{
		public BattleRegulationList() {}
		
		/// <summary>
		/// Readonly list owned by this wrapper. Callers fill it through the getter, because there
		/// is no setter to swap in another list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.BattleRegulation> _regulations = new global::System.Collections.Generic.List<global::common.BattleRegulation>();
		/// <summary>
		/// Each BattleRegulation is written as a separate length-delimited tag-1 entry in list
		/// order. On read, entries are appended in the order they arrive, so order survives the
		/// round trip.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, Name=@"regulations", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.BattleRegulation> regulations
		{
			get { return _regulations; }
		}
		/// <summary>
		/// Unknown-field store for the wrapper, created on demand in the same way as the one in
		/// BattleRegulation.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// NONE is 0, the value any unset BattleResult decodes to; Win, Loss and Draw are 1 to 3 and
	/// each has its own value.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"BattleResult")]
	public enum BattleResult
	{
		[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
		NONE = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"Win", Value=1)]
		Win = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"Loss", Value=2)]
		Loss = 2,
		[global::ProtoBuf.ProtoEnum(Name=@"Draw", Value=3)]
		Draw = 3,
	}
	
	/// <summary>
	/// Flat per-player statistics record: 23 optional scalars, all zero by default. Each
	/// DefaultValue equals its initializer, so only nonzero fields are written. For example, a
	/// record with heroId 7 and killCount 2 emits just tags 13 and 16. No field is computed from
	/// another here; receivedDamage and receivedDamageRaw, like sentDamage and sentDamageRaw, are
	/// set independently.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleScore")]
	public class BattleScore : global::ProtoBuf.IExtensible
	{
		public BattleScore() {}
		
		/// <summary>
		/// Tags follow the alphabetical order of the field names, beginning with actionHealCount at
		/// 1. A new counter must take the next free tag (24) wherever its name would sort, because
		/// shifting existing tags would break decoding of the other end's data.
		/// </summary>
		private int _actionHealCount = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"actionHealCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int actionHealCount
		{
			get { return _actionHealCount; }
			set { _actionHealCount = value; }
		}
		
		private int _assistCount = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"assistCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int assistCount
		{
			get { return _assistCount; }
			set { _assistCount = value; }
		}
		
		/// <summary>
		/// The battleScore property is an ordinary int counter inside BattleScore. Nothing in this
		/// class sums or derives it from the other counters.
		/// </summary>
		private int _battleScore = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"battleScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int battleScore
		{
			get { return _battleScore; }
			set { _battleScore = value; }
		}
		
		private int _captureCount = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"captureCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int captureCount
		{
			get { return _captureCount; }
			set { _captureCount = value; }
		}
		
		private int _cardHealCount = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"cardHealCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int cardHealCount
		{
			get { return _cardHealCount; }
			set { _cardHealCount = value; }
		}
		
		private int _cardSkillCount = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"cardSkillCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int cardSkillCount
		{
			get { return _cardSkillCount; }
			set { _cardSkillCount = value; }
		}
		
		private int _changeAttrCount = default(int);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"changeAttrCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int changeAttrCount
		{
			get { return _changeAttrCount; }
			set { _changeAttrCount = value; }
		}
		
		/// <summary>
		/// continuousKillMax is stored as given. This class does not check it against killCount or
		/// any other field.
		/// </summary>
		private int _continuousKillMax = default(int);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"continuousKillMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int continuousKillMax
		{
			get { return _continuousKillMax; }
			set { _continuousKillMax = value; }
		}
		
		private int _deathCount = default(int);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"deathCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int deathCount
		{
			get { return _deathCount; }
			set { _deathCount = value; }
		}
		
		/// <summary>
		/// One of only two float fields in this record. The other, movingDistance, also uses
		/// FixedSize.
		/// </summary>
		private float _expandingAreaTimeSeconds = default(float);
		/// <summary>
		/// FixedSize means this value always costs four bytes plus its tag when nonzero, whatever
		/// its magnitude. The record's other time field, timeSeconds, is an int.
		/// </summary>
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"expandingAreaTimeSeconds", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float expandingAreaTimeSeconds
		{
			get { return _expandingAreaTimeSeconds; }
			set { _expandingAreaTimeSeconds = value; }
		}
		
		private int _heal = default(int);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"heal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heal
		{
			get { return _heal; }
			set { _heal = value; }
		}
		
		private int _heroActionCount = default(int);
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"heroActionCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroActionCount
		{
			get { return _heroActionCount; }
			set { _heroActionCount = value; }
		}
		
		/// <summary>
		/// heroId is a plain int. Since 0 is both its default and the value that is never written,
		/// an id of 0 cannot be told apart from a missing one.
		/// </summary>
		private int _heroId = default(int);
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		
		private int _heroSkillHealCount = default(int);
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"heroSkillHealCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int heroSkillHealCount
		{
			get { return _heroSkillHealCount; }
			set { _heroSkillHealCount = value; }
		}
		
		private int _killAssistCount = default(int);
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"killAssistCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int killAssistCount
		{
			get { return _killAssistCount; }
			set { _killAssistCount = value; }
		}
		
		private int _killCount = default(int);
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"killCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int killCount
		{
			get { return _killCount; }
			set { _killCount = value; }
		}
		
		/// <summary>
		/// Float distance, written as a fixed four bytes whenever it is nonzero.
		/// </summary>
		private float _movingDistance = default(float);
		[global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"movingDistance", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float movingDistance
		{
			get { return _movingDistance; }
			set { _movingDistance = value; }
		}
		
		/// <summary>
		/// Stored independently of receivedDamageRaw. Setting one never changes the other.
		/// </summary>
		private int _receivedDamage = default(int);
		[global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"receivedDamage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int receivedDamage
		{
			get { return _receivedDamage; }
			set { _receivedDamage = value; }
		}
		
		private int _receivedDamageRaw = default(int);
		[global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"receivedDamageRaw", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int receivedDamageRaw
		{
			get { return _receivedDamageRaw; }
			set { _receivedDamageRaw = value; }
		}
		
		/// <summary>
		/// Stored independently of sentDamageRaw. As elsewhere in this record, a 0 value is simply
		/// not sent.
		/// </summary>
		private int _sentDamage = default(int);
		[global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"sentDamage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int sentDamage
		{
			get { return _sentDamage; }
			set { _sentDamage = value; }
		}
		
		private int _sentDamageRaw = default(int);
		[global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"sentDamageRaw", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int sentDamageRaw
		{
			get { return _sentDamageRaw; }
			set { _sentDamageRaw = value; }
		}
		
		private int _specialSkillCount = default(int);
		[global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"specialSkillCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int specialSkillCount
		{
			get { return _specialSkillCount; }
			set { _specialSkillCount = value; }
		}
		
		/// <summary>
		/// Whole seconds as an int, unlike the float expandingAreaTimeSeconds. A caller holding a
		/// float must convert it, and an explicit cast truncates; for example, 12.9 becomes 12.
		/// </summary>
		private int _timeSeconds = default(int);
		[global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"timeSeconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int timeSeconds
		{
			get { return _timeSeconds; }
			set { _timeSeconds = value; }
		}
		/// <summary>
		/// Keeps any undeclared fields of a received score so that re-serializing the same object
		/// writes them back out.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Eleven distinct values. CUSTOM (3), CUSTOM_BATTLE (4) and the lower-case custom (10) are
	/// separate members that compare unequal. BATTLE_TYPE_RANKING is 0, and therefore the default,
	/// while RANK is 9.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"BattleType")]
	public enum BattleType
	{
		[global::ProtoBuf.ProtoEnum(Name=@"BATTLE_TYPE_RANKING", Value=0)]
		BATTLE_TYPE_RANKING = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"COMPE", Value=1)]
		COMPE = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"COMPETITION", Value=2)]
		COMPETITION = 2,
		[global::ProtoBuf.ProtoEnum(Name=@"CUSTOM", Value=3)]
		CUSTOM = 3,
		[global::ProtoBuf.ProtoEnum(Name=@"CUSTOM_BATTLE", Value=4)]
		CUSTOM_BATTLE = 4,
		[global::ProtoBuf.ProtoEnum(Name=@"EVENT", Value=5)]
		EVENT = 5,
		[global::ProtoBuf.ProtoEnum(Name=@"FRIEND", Value=6)]
		FRIEND = 6,
		[global::ProtoBuf.ProtoEnum(Name=@"NORMAL", Value=7)]
		NORMAL = 7,
		[global::ProtoBuf.ProtoEnum(Name=@"QUEST", Value=8)]
		QUEST = 8,
		[global::ProtoBuf.ProtoEnum(Name=@"RANK", Value=9)]
		RANK = 9,
		/// <summary>
		/// Differs from CUSTOM only by letter case and has its own value, 10. Lookups by name must
		/// be case-sensitive to reach the intended member.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"custom", Value=10)]
		custom = 10,
	}
	
	/// <summary>
	/// One chat line: text, an integer date, the sender's name, team and id. The strings start as
	/// empty rather than null, so fields that were never sent read back as empty strings.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ChatMessage")]
	public class ChatMessage : global::ProtoBuf.IExtensible
	{
		public ChatMessage() {}
		
		/// <summary>
		/// Initialized to an empty string matching DefaultValue(""), so an empty message body
		/// writes no tag 1. A null assigned by a caller is also skipped on write and reads back
		/// empty on the other side.
		/// </summary>
		private string _chatMessage = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"chatMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string chatMessage
		{
			get { return _chatMessage; }
			set { _chatMessage = value; }
		}
		
		/// <summary>
		/// An int with no unit fixed by this class, so sender and receiver must agree on its
		/// meaning. A value of 0 is omitted on the wire.
		/// </summary>
		private int _date = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int date
		{
			get { return _date; }
			set { _date = value; }
		}
		
		private string _playerName = "";
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string playerName
		{
			get { return _playerName; }
			set { _playerName = value; }
		}
		
		/// <summary>
		/// Defaults to CompetitionTeam.NONE (0). Because None is also 0, either name compares equal
		/// to an unset team.
		/// </summary>
		private global::common.CompetitionTeam _team = default(global::common.CompetitionTeam);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"team", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::common.CompetitionTeam))]
		public global::common.CompetitionTeam team
		{
			get { return _team; }
			set { _team = value; }
		}
		
		/// <summary>
		/// Sender id as an int. When it is 0 it is not written, the same as for every other scalar
		/// here.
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
		/// Keeps undeclared fields of a received chat line so they can be written back on
		/// re-serialization.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// ALL_TEAM is 0, so a ChatSendType left at its default selects ALL_TEAM without anyone
	/// choosing it.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"ChatSendType")]
	public enum ChatSendType
	{
		[global::ProtoBuf.ProtoEnum(Name=@"ALL_TEAM", Value=0)]
		ALL_TEAM = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"ONLY_MY_TEAM", Value=1)]
		ONLY_MY_TEAM = 1,
	}
	
	/// <summary>
	/// Per-battle summary: a land count for each team colour and the list of winning members, whose
	/// type is nested inside this class.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompeBattleLog")]
	public class CompeBattleLog : global::ProtoBuf.IExtensible
	{
		public CompeBattleLog() {}
		
		/// <summary>
		/// The blue and red counts are independent ints. This class neither compares them nor
		/// derives winMember from them.
		/// </summary>
		private int _blueTeamLandCount = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"blueTeamLandCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int blueTeamLandCount
		{
			get { return _blueTeamLandCount; }
			set { _blueTeamLandCount = value; }
		}
		
		private int _redTeamLandCount = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"redTeamLandCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int redTeamLandCount
		{
			get { return _redTeamLandCount; }
			set { _redTeamLandCount = value; }
		}
		
		/// <summary>
		/// Readonly list. Deserialization appends WinMember entries to this instance in arrival
		/// order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.CompeBattleLog.WinMember> _winMember = new global::System.Collections.Generic.List<global::common.CompeBattleLog.WinMember>();
		/// <summary>
		/// Repeated message field. Each winner is written as its own length-delimited tag-3 entry,
		/// and an empty list writes nothing.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, Name=@"winMember", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.CompeBattleLog.WinMember> winMember
		{
			get { return _winMember; }
		}
		
		/// <summary>
		/// Nested contract, referred to as CompeBattleLog.WinMember. Its own tags start again at 1,
		/// independent of the outer class's tags.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"WinMember")]
		public class WinMember : global::ProtoBuf.IExtensible
		{
			public WinMember() {}
			
			private int _mainHeroId = default(int);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mainHeroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int mainHeroId
			{
				get { return _mainHeroId; }
				set { _mainHeroId = value; }
			}
			
			/// <summary>
			/// Name string that defaults to empty. An unset or empty name is not written and reads
			/// back as an empty string.
			/// </summary>
			private string _name = "";
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string name
			{
				get { return _name; }
				set { _name = value; }
			}
			
			private int _userId = default(int);
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int userId
			{
				get { return _userId; }
				set { _userId = value; }
			}
			
			/// <summary>
			/// Plain int with 0 as its default and not-sent value; this class attaches no other
			/// meaning to it.
			/// </summary>
			private int _variationNo = default(int);
			[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"variationNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int variationNo
			{
				get { return _variationNo; }
				set { _variationNo = value; }
			}
			/// <summary>
			/// Unknown-field store for one winner entry. Each WinMember in the list keeps its own
			/// store.
			/// </summary>
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
		/// <summary>
		/// Unknown-field store for the enclosing log, separate from the stores in its WinMember
		/// entries.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Declares only a nested EventType enum and no data members. Every field it receives therefore
	/// lands in its extension store and is written back unchanged.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompeMatchingEventInfo")]
	public class CompeMatchingEventInfo : global::ProtoBuf.IExtensible
	{
		public CompeMatchingEventInfo() {}
		
		/// <summary>
		/// Has a single member, NONE = 0. Casting any other integer to EventType still produces a
		/// legal C# value, just one without a name.
		/// </summary>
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
	/// Has no declared fields, so serializing a fresh instance produces an empty message. Anything
	/// a sender includes is kept only in the extension store.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompeMatchingUserInfo")]
	public class CompeMatchingUserInfo : global::ProtoBuf.IExtensible
	{
		public CompeMatchingUserInfo() {}
		/// <summary>
		/// The only state this class holds: the lazily created unknown-field store.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Profile of one participant. CompePrizeWinner embeds it as a nested message under tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompeMemberProfile")]
	public class CompeMemberProfile : global::ProtoBuf.IExtensible
	{
		public CompeMemberProfile() {}
		
		private int _bestPlayerCount = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"bestPlayerCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int bestPlayerCount
		{
			get { return _bestPlayerCount; }
			set { _bestPlayerCount = value; }
		}
		
		/// <summary>
		/// An int join date with no unit fixed here, omitted on the wire when it is 0.
		/// </summary>
		private int _compeJoinDate = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"compeJoinDate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int compeJoinDate
		{
			get { return _compeJoinDate; }
			set { _compeJoinDate = value; }
		}
		
		private string _name = "";
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		/// <summary>
		/// Uses CompetitionTeam, so the stored value is just the integer. Assigning TEAM_BLUE and
		/// reading back gives a value equal to BLUE and Blue as well.
		/// </summary>
		private global::common.CompetitionTeam _team = default(global::common.CompetitionTeam);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"team", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::common.CompetitionTeam))]
		public global::common.CompetitionTeam team
		{
			get { return _team; }
			set { _team = value; }
		}
		
		private int _userId = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		/// <summary>
		/// Keeps undeclared profile fields so a relayed profile loses nothing on re-serialization.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Counter pair, current and total, attached to a reward id. Both are plain ints, and the class
	/// keeps no relation between them; any bound on current is up to the code that sets it.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompeMission")]
	public class CompeMission : global::ProtoBuf.IExtensible
	{
		public CompeMission() {}
		
		private int _compeRewardId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"compeRewardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int compeRewardId
		{
			get { return _compeRewardId; }
			set { _compeRewardId = value; }
		}
		
		/// <summary>
		/// Omitted on the wire at 0, so a mission with no progress sends no tag 2.
		/// </summary>
		private int _current = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"current", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int current
		{
			get { return _current; }
			set { _current = value; }
		}
		
		private int _total = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"total", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int total
		{
			get { return _total; }
			set { _total = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Single member NONE = 0, which is also what any unset field of this type holds.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"CompeMissionState")]
	public enum CompeMissionState
	{
		[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
		NONE = 0,
	}
	
	/// <summary>
	/// Pairs a member profile with a reward. Both are nested messages that start out null.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompePrizeWinner")]
	public class CompePrizeWinner : global::ProtoBuf.IExtensible
	{
		public CompePrizeWinner() {}
		
		/// <summary>
		/// Starts null, matching DefaultValue(null).
		/// </summary>
		private global::common.CompeMemberProfile _member = null;
		/// <summary>
		/// A null member is not written. When tag 1 is absent, the reader leaves member null, so
		/// consumers must handle null as well as a populated profile.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"member", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.CompeMemberProfile member
		{
			get { return _member; }
			set { _member = value; }
		}
		
		/// <summary>
		/// Same rule as member: null is not sent and stays null on read. A non-null reward with
		/// all-zero fields is still written as an empty nested message.
		/// </summary>
		private global::common.CompetitionReward _reward = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.CompetitionReward reward
		{
			get { return _reward; }
			set { _reward = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Contains only an empty nested Member contract. Neither type declares fields, so any data
	/// they carry lives only in their extension stores.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompetitionBattle")]
	public class CompetitionBattle : global::ProtoBuf.IExtensible
	{
		public CompetitionBattle() {}
		
		/// <summary>
		/// Referred to as CompetitionBattle.Member. It is a separate type from CompeMemberProfile
		/// and shares no fields with it.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Member")]
		public class Member : global::ProtoBuf.IExtensible
		{
			public Member() {}
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Two independent ints, id and rewardIndex. CompetitionRoom.rewardList holds a sequence of
	/// these, and CompePrizeWinner points to one.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompetitionReward")]
	public class CompetitionReward : global::ProtoBuf.IExtensible
	{
		public CompetitionReward() {}
		
		private int _id = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		private int _rewardIndex = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"rewardIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int rewardIndex
		{
			get { return _rewardIndex; }
			set { _rewardIndex = value; }
		}
		/// <summary>
		/// Unknown-field store for a reward. Each element of a rewardList keeps its own store.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Room record: settings, state, creator and join data, a nested regulation set and a reward
	/// list, under 21 tags in alphabetical field order. Scalars and strings follow the
	/// omit-when-default rule, so a freshly built room serializes to almost nothing. regulationList
	/// is null until assigned, while rewardList always exists and may be empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompetitionRoom")]
	public class CompetitionRoom : global::ProtoBuf.IExtensible
	{
		public CompetitionRoom() {}
		
		/// <summary>
		/// Neither capacity nor joinedUserNum is bounded by this class. Any relation between them
		/// is kept by the code that sets them.
		/// </summary>
		private int _capacity = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"capacity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int capacity
		{
			get { return _capacity; }
			set { _capacity = value; }
		}
		
		private string _comment = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"comment", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string comment
		{
			get { return _comment; }
			set { _comment = value; }
		}
		
		/// <summary>
		/// An int start value with no unit fixed here. Pairing it with competitionTermMinutes
		/// requires knowing that unit, which this class does not define.
		/// </summary>
		private int _competitionStartTime = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"competitionStartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int competitionStartTime
		{
			get { return _competitionStartTime; }
			set { _competitionStartTime = value; }
		}
		
		/// <summary>
		/// CompetitionState has members that share values, and only the integer is stored. A room
		/// set to AGGREGATE reads back equal to AFTER_BATTLE, AGGREGATION and BATTLE_END too,
		/// because all four are 4.
		/// </summary>
		private global::common.CompetitionState _competitionState = default(global::common.CompetitionState);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"competitionState", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::common.CompetitionState))]
		public global::common.CompetitionState competitionState
		{
			get { return _competitionState; }
			set { _competitionState = value; }
		}
		
		private int _competitionTermMinutes = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"competitionTermMinutes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int competitionTermMinutes
		{
			get { return _competitionTermMinutes; }
			set { _competitionTermMinutes = value; }
		}
		
		private int _createUserId = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"createUserId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int createUserId
		{
			get { return _createUserId; }
			set { _createUserId = value; }
		}
		
		/// <summary>
		/// Defaults to GUILD_FIRST, the 0 member. A room using GUILD_FIRST therefore sends no tag
		/// 7.
		/// </summary>
		private global::common.TeamDistributeType _distType = default(global::common.TeamDistributeType);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"distType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::common.TeamDistributeType))]
		public global::common.TeamDistributeType distType
		{
			get { return _distType; }
			set { _distType = value; }
		}
		
		/// <summary>
		/// The four flags from here through isOfficial are optional bools. false is never written,
		/// so a receiver sees false both when the sender cleared a flag and when it never set it.
		/// </summary>
		private bool _isJoinHost = default(bool);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"isJoinHost", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isJoinHost
		{
			get { return _isJoinHost; }
			set { _isJoinHost = value; }
		}
		
		private bool _isJoined = default(bool);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"isJoined", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isJoined
		{
			get { return _isJoined; }
			set { _isJoined = value; }
		}
		
		private bool _isNeedPassword = default(bool);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"isNeedPassword", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isNeedPassword
		{
			get { return _isNeedPassword; }
			set { _isNeedPassword = value; }
		}
		
		private bool _isOfficial = default(bool);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"isOfficial", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isOfficial
		{
			get { return _isOfficial; }
			set { _isOfficial = value; }
		}
		
		/// <summary>
		/// joinRank is a plain int, not a BattleRank. Any mapping onto that enum happens outside
		/// this class.
		/// </summary>
		private int _joinRank = default(int);
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"joinRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int joinRank
		{
			get { return _joinRank; }
			set { _joinRank = value; }
		}
		
		private int _joinedUserNum = default(int);
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"joinedUserNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int joinedUserNum
		{
			get { return _joinedUserNum; }
			set { _joinedUserNum = value; }
		}
		
		private string _name = "";
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		/// <summary>
		/// Travels as an ordinary length-delimited string like the other text fields. An empty
		/// password is omitted and reads back empty.
		/// </summary>
		private string _password = "";
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string password
		{
			get { return _password; }
			set { _password = value; }
		}
		
		/// <summary>
		/// Nested wrapper that starts null. Assigning a new BattleRegulationList is the only way to
		/// attach regulations, because the room exposes no list of its own for them.
		/// </summary>
		private global::common.BattleRegulationList _regulationList = null;
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"regulationList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::common.BattleRegulationList regulationList
		{
			get { return _regulationList; }
			set { _regulationList = value; }
		}
		
		/// <summary>
		/// Always present and readonly. Rewards are added through the getter, and on read they are
		/// appended in wire order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::common.CompetitionReward> _rewardList = new global::System.Collections.Generic.List<global::common.CompetitionReward>();
		[global::ProtoBuf.ProtoMember(17, Name=@"rewardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::common.CompetitionReward> rewardList
		{
			get { return _rewardList; }
		}
		
		private int _roomId = default(int);
		[global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		
		private string _searchId = "";
		[global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"searchId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string searchId
		{
			get { return _searchId; }
			set { _searchId = value; }
		}
		
		private string _sponsorUserName = "";
		[global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"sponsorUserName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string sponsorUserName
		{
			get { return _sponsorUserName; }
			set { _sponsorUserName = value; }
		}
		
		private global::common.CompeUserStatus _userStatus = default(global::common.CompeUserStatus);
		[global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"userStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(global::common.CompeUserStatus))]
		public global::common.CompeUserStatus userStatus
		{
			get { return _userStatus; }
			set { _userStatus = value; }
		}
		/// <summary>
		/// Keeps undeclared room fields so they survive when a received room is re-sent.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Many names share one integer. AFTER_BATTLE, AGGREGATE, AGGREGATION and BATTLE_END are all 4,
	/// and BATTLE, BATTLE_UPDATE, BEFORE, COMPETITION, JOINING and UNDER_WAY are all 26. Members
	/// with equal values compare equal, and a switch cannot list two of them as separate cases
	/// because the labels would collide. ToString on such a value returns one of the names, with no
	/// fixed choice.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"CompetitionState")]
	public enum CompetitionState
	{
		[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
		NONE = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"AFTER_BATTLE", Value=4)]
		AFTER_BATTLE = 4,
		[global::ProtoBuf.ProtoEnum(Name=@"AGGREGATE", Value=4)]
		AGGREGATE = 4,
		[global::ProtoBuf.ProtoEnum(Name=@"AGGREGATING", Value=3)]
		AGGREGATING = 3,
		[global::ProtoBuf.ProtoEnum(Name=@"AGGREGATION", Value=4)]
		AGGREGATION = 4,
		/// <summary>
		/// Accepting, BEFORE_START, ENTERABLE, MATCHING and SELECT_TEAM are all 15. A test such as
		/// state == MATCHING is also true for a room set to ENTERABLE.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"Accepting", Value=15)]
		Accepting = 15,
		[global::ProtoBuf.ProtoEnum(Name=@"BATTLE", Value=26)]
		BATTLE = 26,
		[global::ProtoBuf.ProtoEnum(Name=@"BATTLE_END", Value=4)]
		BATTLE_END = 4,
		[global::ProtoBuf.ProtoEnum(Name=@"BATTLE_UPDATE", Value=26)]
		BATTLE_UPDATE = 26,
		[global::ProtoBuf.ProtoEnum(Name=@"BEFORE", Value=26)]
		BEFORE = 26,
		[global::ProtoBuf.ProtoEnum(Name=@"BEFORE_START", Value=15)]
		BEFORE_START = 15,
		/// <summary>
		/// CLOSED, FINISH, FINISHED and RESULT share 18. Any one of them matches a stored 18.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"CLOSED", Value=18)]
		CLOSED = 18,
		[global::ProtoBuf.ProtoEnum(Name=@"COMPETITION", Value=26)]
		COMPETITION = 26,
		/// <summary>
		/// CONFIRM_DECK (13) and EDIT_DECK (14) each have their own value and are not aliased to
		/// anything else.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"CONFIRM_DECK", Value=13)]
		CONFIRM_DECK = 13,
		[global::ProtoBuf.ProtoEnum(Name=@"EDIT_DECK", Value=14)]
		EDIT_DECK = 14,
		[global::ProtoBuf.ProtoEnum(Name=@"ENTERABLE", Value=15)]
		ENTERABLE = 15,
		[global::ProtoBuf.ProtoEnum(Name=@"ENTRY", Value=16)]
		ENTRY = 16,
		[global::ProtoBuf.ProtoEnum(Name=@"FINISH", Value=18)]
		FINISH = 18,
		[global::ProtoBuf.ProtoEnum(Name=@"FINISHED", Value=18)]
		FINISHED = 18,
		[global::ProtoBuf.ProtoEnum(Name=@"FIXED", Value=19)]
		FIXED = 19,
		[global::ProtoBuf.ProtoEnum(Name=@"INVALID", Value=20)]
		INVALID = 20,
		[global::ProtoBuf.ProtoEnum(Name=@"JOINING", Value=26)]
		JOINING = 26,
		[global::ProtoBuf.ProtoEnum(Name=@"MATCHING", Value=15)]
		MATCHING = 15,
		[global::ProtoBuf.ProtoEnum(Name=@"OPEN", Value=23)]
		OPEN = 23,
		[global::ProtoBuf.ProtoEnum(Name=@"RESULT", Value=18)]
		RESULT = 18,
		[global::ProtoBuf.ProtoEnum(Name=@"SELECT_TEAM", Value=15)]
		SELECT_TEAM = 15,
		[global::ProtoBuf.ProtoEnum(Name=@"UNDER_WAY", Value=26)]
		UNDER_WAY = 26,
		[global::ProtoBuf.ProtoEnum(Name=@"VOTING", Value=27)]
		VOTING = 27,
		[global::ProtoBuf.ProtoEnum(Name=@"WATCH", Value=28)]
		WATCH = 28,
	}
	
	/// <summary>
	/// Several names for each side. BLUE, Blue, TEAM_1 and TEAM_BLUE are all 1, RED, Red, TEAM_2
	/// and TEAM_RED are all 5, and NONE and None are 0. Only the integer is stored, so a team
	/// written as TEAM_RED reads back equal to Red. NOT_JOIN (3) and USER_TEAM (11) each stand
	/// alone.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"CompetitionTeam")]
	public enum CompetitionTeam
	{
		[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
		NONE = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"BLUE", Value=1)]
		BLUE = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"Blue", Value=1)]
		Blue = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"NOT_JOIN", Value=3)]
		NOT_JOIN = 3,
		/// <summary>
		/// Same value as NONE, so default(CompetitionTeam) equals both names.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"None", Value=0)]
		None = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"RED", Value=5)]
		RED = 5,
		[global::ProtoBuf.ProtoEnum(Name=@"Red", Value=5)]
		Red = 5,
		[global::ProtoBuf.ProtoEnum(Name=@"TEAM_1", Value=1)]
		TEAM_1 = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"TEAM_2", Value=5)]
		TEAM_2 = 5,
		[global::ProtoBuf.ProtoEnum(Name=@"TEAM_BLUE", Value=1)]
		TEAM_BLUE = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"TEAM_RED", Value=5)]
		TEAM_RED = 5,
		[global::ProtoBuf.ProtoEnum(Name=@"USER_TEAM", Value=11)]
		USER_TEAM = 11,
	}
	
	/// <summary>
	/// Every member has its own value from 0 to 6. Unlike CompetitionState, each status compares
	/// unequal to all the others.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"CompeUserStatus")]
	public enum CompeUserStatus
	{
		[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
		NONE = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"CloseRoomEnterd", Value=1)]
		CloseRoomEnterd = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"DONT_BATTLE", Value=2)]
		DONT_BATTLE = 2,
		[global::ProtoBuf.ProtoEnum(Name=@"FINISH", Value=3)]
		FINISH = 3,
		[global::ProtoBuf.ProtoEnum(Name=@"NORMAL", Value=4)]
		NORMAL = 4,
		[global::ProtoBuf.ProtoEnum(Name=@"Playing", Value=5)]
		Playing = 5,
		[global::ProtoBuf.ProtoEnum(Name=@"STANDBY", Value=6)]
		STANDBY = 6,
	}
	
	/// <summary>
	/// No declared fields. A serialized fresh instance is an empty message, and received fields
	/// persist only in the extension store.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MatchingCardInfo")]
	public class MatchingCardInfo : global::ProtoBuf.IExtensible
	{
		public MatchingCardInfo() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Same shape as MatchingCardInfo: nothing but an extension store, created on demand.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MatchingDeckInfo")]
	public class MatchingDeckInfo : global::ProtoBuf.IExtensible
	{
		public MatchingDeckInfo() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Single member NONE = 0, which any unset OsType holds.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"OsType")]
	public enum OsType
	{
		[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
		NONE = 0,
	}
	
	/// <summary>
	/// GUILD_FIRST is 0, so it is what CompetitionRoom.distType holds by default and leaves off the
	/// wire. The other members run from 1 to 5 with no shared values.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"TeamDistributeType")]
	public enum TeamDistributeType
	{
		[global::ProtoBuf.ProtoEnum(Name=@"GUILD_FIRST", Value=0)]
		GUILD_FIRST = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"MANY_GUILD", Value=1)]
		MANY_GUILD = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"NumBalance", Value=2)]
		NumBalance = 2,
		[global::ProtoBuf.ProtoEnum(Name=@"PlayerScore", Value=3)]
		PlayerScore = 3,
		[global::ProtoBuf.ProtoEnum(Name=@"RANDOM", Value=4)]
		RANDOM = 4,
		[global::ProtoBuf.ProtoEnum(Name=@"TeamScore", Value=5)]
		TeamScore = 5,
	}
}
