#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace structure
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BattleRegulation")]
    public class BattleRegulation : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// The members fall in blocks (0–9, 101–104, 201–206, 301), and each ProtoEnum Value must
        /// equal its C# value, since that integer and not the name is what travels on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"RegulationType")]
        public enum RegulationType
        {
            
            [global::ProtoBuf.ProtoEnum(Name = @"CARD_LEVEL_MIN", Value = 0)]
            CARD_LEVEL_MIN = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"CARD_LEVEL_MAX", Value = 1)]
            CARD_LEVEL_MAX = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"BATTLE_TIME", Value = 2)]
            BATTLE_TIME = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"GAME_SPEED", Value = 3)]
            GAME_SPEED = 3,
            [global::ProtoBuf.ProtoEnum(Name = @"ATTRIBUTE_DAMEGE", Value = 4)]
            ATTRIBUTE_DAMEGE = 4,
            [global::ProtoBuf.ProtoEnum(Name = @"HERO_SKILL_POWER", Value = 5)]
            HERO_SKILL_POWER = 5,
            [global::ProtoBuf.ProtoEnum(Name = @"HERO_ATTACK", Value = 6)]
            HERO_ATTACK = 6,
            [global::ProtoBuf.ProtoEnum(Name = @"HERO_DEFENSE", Value = 7)]
            HERO_DEFENSE = 7,
            [global::ProtoBuf.ProtoEnum(Name = @"HERO_LIFE", Value = 8)]
            HERO_LIFE = 8,
            [global::ProtoBuf.ProtoEnum(Name = @"HERO_MEDAL", Value = 9)]
            HERO_MEDAL = 9,
            /// <summary>
            /// The type field is ZigZag-encoded, so 101 goes out as 202, which needs a two-byte
            /// varint, while the 0–9 block stays in one byte (HERO_MEDAL 9 becomes 18).
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name = @"CARD_UR_NUM", Value = 101)]
            CARD_UR_NUM = 101,
            [global::ProtoBuf.ProtoEnum(Name = @"CARD_SR_NUM", Value = 102)]
            CARD_SR_NUM = 102,
            [global::ProtoBuf.ProtoEnum(Name = @"CARD_R_NUM", Value = 103)]
            CARD_R_NUM = 103,
            [global::ProtoBuf.ProtoEnum(Name = @"CARD_TYPE", Value = 104)]
            CARD_TYPE = 104,
            [global::ProtoBuf.ProtoEnum(Name = @"HERO_ATTCKER_LIMITED", Value = 201)]
            HERO_ATTCKER_LIMITED = 201,
            [global::ProtoBuf.ProtoEnum(Name = @"HERO_TANK_LIMITED", Value = 202)]
            HERO_TANK_LIMITED = 202,
            [global::ProtoBuf.ProtoEnum(Name = @"HERO_SPRINTER_LIMITED", Value = 203)]
            HERO_SPRINTER_LIMITED = 203,
            [global::ProtoBuf.ProtoEnum(Name = @"HERO_GUNNER_LIMITED", Value = 204)]
            HERO_GUNNER_LIMITED = 204,
            [global::ProtoBuf.ProtoEnum(Name = @"HERO_GENGER", Value = 205)]
            HERO_GENGER = 205,
            [global::ProtoBuf.ProtoEnum(Name = @"HERO_LIMITED", Value = 206)]
            HERO_LIMITED = 206,
            [global::ProtoBuf.ProtoEnum(Name = @"SYSTEM_BOT", Value = 301)]
            SYSTEM_BOT = 301
        }

        /// <summary>
        /// Starts at CARD_LEVEL_MIN, the zero member that DefaultValue also names, so a regulation
        /// of that type writes no type bytes and reads back the same when the field is absent.
        /// </summary>
        private RegulationType _type = RegulationType.CARD_LEVEL_MIN;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(RegulationType.CARD_LEVEL_MIN)]
        public RegulationType type
        {
            get { return _type; }
            set { _type = value; }
        }

        private bool _enabled;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// valueInt, valueFloat and valueBool sit in separate fields 11–13, and nothing in this
        /// class ties one of them to a given type, so a reader has to know which slot its
        /// regulation uses; a zero is not written and reads back like an unset slot.
        /// </summary>
        private int _valueInt;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"valueInt", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int valueInt
        {
            get { return _valueInt; }
            set { _valueInt = value; }
        }

        private float _valueFloat;
        /// <summary>
        /// FixedSize writes this float as four raw bytes whenever it is not 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"valueFloat", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float valueFloat
        {
            get { return _valueFloat; }
            set { _valueFloat = value; }
        }

        private bool _valueBool;
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"valueBool", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool valueBool
        {
            get { return _valueBool; }
            set { _valueBool = value; }
        }

        /// <summary>
        /// Readonly and get-only, so the list object is never swapped: callers fill it with Add,
        /// and deserializing appends the read items to this same list; each element goes out as its
        /// own ZigZag entry and an empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _options = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(21, Name = @"options", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public global::System.Collections.Generic.List<int> options
        {
            get { return _options; }
        }

        /// <summary>
        /// Holds fields this contract does not declare so they are kept through a read and a later
        /// write; GetExtensionObject builds it on first need only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);



    
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
