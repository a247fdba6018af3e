/*
 * Records one player's result for a battle as a protobuf-net message made only of scalar counters
 * and measures. Everything is a ZigZag int except two fixed four-byte floats, and every member
 * defaults to zero and is skipped when zero, so a fresh BattleScore writes no field bytes and a
 * receiver reads any missing stat as 0. Merging two serialized scores keeps the later value of
 * each field rather than adding them.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace structure
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BattleScore")]
    public class BattleScore : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Worked size: timeSeconds of 90 becomes ZigZag 180, a two-byte varint after a one-byte
        /// key, three bytes in all; fields numbered 1 to 15 all get one-byte keys.
        /// </summary>
        private int _timeSeconds;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"timeSeconds", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int timeSeconds
        {
            get { return _timeSeconds; }
            set { _timeSeconds = value; }
        }

        private int _battleRank;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"battleRank", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int battleRank
        {
            get { return _battleRank; }
            set { _battleRank = value; }
        }

        private int _heroId;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"heroId", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int heroId
        {
            get { return _heroId; }
            set { _heroId = value; }
        }

        /// <summary>
        /// Numbering jumps from 3 to 10 here; the numbers, not declaration order, decide the wire
        /// tags, so renumbering would stop already written data from reading back. killCount 3
        /// encodes as key byte 80 followed by 6.
        /// </summary>
        private int _killCount;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"killCount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int killCount
        {
            get { return _killCount; }
            set { _killCount = value; }
        }

        private int _deathCount;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"deathCount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int deathCount
        {
            get { return _deathCount; }
            set { _deathCount = value; }
        }

        private int _assistCount;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"assistCount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int assistCount
        {
            get { return _assistCount; }
            set { _assistCount = value; }
        }

        private int _battleScore;
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"battleScore", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int battleScore
        {
            get { return _battleScore; }
            set { _battleScore = value; }
        }

        private int _captureCount;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"captureCount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int captureCount
        {
            get { return _captureCount; }
            set { _captureCount = value; }
        }

        /// <summary>
        /// Damage counts are plain ints, and ZigZag keeps negative values cheap on the wire: -5 is
        /// written as 9.
        /// </summary>
        private int _sentDamage;
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"sentDamage", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int sentDamage
        {
            get { return _sentDamage; }
            set { _sentDamage = value; }
        }

        /// <summary>
        /// From field 16 on, keys take two bytes because 16 shifted left three bits is 128, past
        /// the one-byte varint limit; a receivedDamage of 0 still costs nothing since it is not
        /// written.
        /// </summary>
        private int _receivedDamage;
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"receivedDamage", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int receivedDamage
        {
            get { return _receivedDamage; }
            set { _receivedDamage = value; }
        }

        private int _heal;
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"heal", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int heal
        {
            get { return _heal; }
            set { _heal = value; }
        }

        private float _movingDistance;
        /// <summary>
        /// FixedSize stores this as an IEEE-754 single in four bytes with wire type 5, so with its
        /// two-byte key (18 &lt;&lt; 3 | 5 = 149) a non-zero distance always takes six bytes,
        /// whatever its size.
        /// </summary>
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"movingDistance", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float movingDistance
        {
            get { return _movingDistance; }
            set { _movingDistance = value; }
        }

        private int _cardSkillCount;
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"cardSkillCount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int cardSkillCount
        {
            get { return _cardSkillCount; }
            set { _cardSkillCount = value; }
        }

        private int _specialSkillCount;
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"specialSkillCount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int specialSkillCount
        {
            get { return _specialSkillCount; }
            set { _specialSkillCount = value; }
        }

        private float _expandingAreaTimeSeconds;
        /// <summary>
        /// Same four-byte float encoding as movingDistance, so the value keeps single precision,
        /// about seven significant digits.
        /// </summary>
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"expandingAreaTimeSeconds", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float expandingAreaTimeSeconds
        {
            get { return _expandingAreaTimeSeconds; }
            set { _expandingAreaTimeSeconds = value; }
        }

        /// <summary>
        /// killAssistCount has its own field 22, apart from killCount (10) and assistCount (12);
        /// this class derives none of them from the others, so a sender must fill each.
        /// </summary>
        private int _killAssistCount;
        [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name = @"killAssistCount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int killAssistCount
        {
            get { return _killAssistCount; }
            set { _killAssistCount = value; }
        }

        private int _changeAttrCount;
        [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name = @"changeAttrCount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int changeAttrCount
        {
            get { return _changeAttrCount; }
            set { _changeAttrCount = value; }
        }

        private int _heroActionCount;
        [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name = @"heroActionCount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int heroActionCount
        {
            get { return _heroActionCount; }
            set { _heroActionCount = value; }
        }

        /// <summary>
        /// Like every field here it is replaced, not summed, when two messages are merged, so a
        /// running total has to be kept outside this object.
        /// </summary>
        private int _continuousKillMax;
        [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name = @"continuousKillMax", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int continuousKillMax
        {
            get { return _continuousKillMax; }
            set { _continuousKillMax = value; }
        }

        /// <summary>
        /// cardHealCount, actionHealCount and heroSkillHealCount (26–28) are stored apart from heal
        /// (17); nothing in this class checks that they agree with it.
        /// </summary>
        private int _cardHealCount;
        [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name = @"cardHealCount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int cardHealCount
        {
            get { return _cardHealCount; }
            set { _cardHealCount = value; }
        }

        private int _actionHealCount;
        [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name = @"actionHealCount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int actionHealCount
        {
            get { return _actionHealCount; }
            set { _actionHealCount = value; }
        }

        private int _heroSkillHealCount;
        [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name = @"heroSkillHealCount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int heroSkillHealCount
        {
            get { return _heroSkillHealCount; }
            set { _heroSkillHealCount = value; }
        }
        /// <summary>
        /// Holds fields this contract does not declare; GetExtensionObject creates it lazily, only
        /// when createIfMissing is true, so a score read and written again keeps those fields.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);



    
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
