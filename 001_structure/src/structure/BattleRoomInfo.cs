/*
 * Carries one room update as a protobuf-net message: what kind of change, which user, and the
 * room's id, stage, modes, play count, host and two int lists. Fields are grouped by number (1–2,
 * 11–15, 21–23), and a value equal to its DefaultValue is not written, so a receiver sees zero, an
 * empty string or the named default for anything left out.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace structure
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BattleRoomInfo")]
    public class BattleRoomInfo : global::ProtoBuf.IExtensible
    {

        private RoomChangeType _type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(RoomChangeType.ROOM_CHANGE_TYPE_NONE)]
        public RoomChangeType type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// ZigZag maps 0, -1, 1, -2 to 0, 1, 2, 3, so a negative id still costs few bytes; a userId
        /// of 0 equals the default and is not sent at all.
        /// </summary>
        private int _userId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"userId", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        /// <summary>
        /// Starts as string.Empty rather than null, so reading a message without roomId gives an
        /// empty string, and an empty roomId matches the DefaultValue and is skipped when written.
        /// </summary>
        private string _roomId = string.Empty;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"roomId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string roomId
        {
            get { return _roomId; }
            set { _roomId = value; }
        }

        private int _stageId;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"stageId", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int stageId
        {
            get { return _stageId; }
            set { _stageId = value; }
        }

        private PlayMode _playMode;
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"playMode", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(PlayMode.PLAY_MODE_NONE)]
        public PlayMode playMode
        {
            get { return _playMode; }
            set { _playMode = value; }
        }

        /// <summary>
        /// BATTLE_MODE_NONE is 0 in BattleMode, the same as this field's starting value, so an
        /// unset battle mode is neither written nor read back as anything else.
        /// </summary>
        private BattleMode _battleMode;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"battleMode", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(BattleMode.BATTLE_MODE_NONE)]
        public BattleMode battleMode
        {
            get { return _battleMode; }
            set { _battleMode = value; }
        }

        private int _playNum;
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"playNum", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int playNum
        {
            get { return _playNum; }
            set { _playNum = value; }
        }

        private int _hostId;
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"hostId", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int hostId
        {
            get { return _hostId; }
            set { _hostId = value; }
        }

        /// <summary>
        /// attackList and defenseList are readonly and get-only: each instance lives as long as
        /// this object, callers add to it, and deserializing into an existing object appends to
        /// what it already holds.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _attackList = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(22, Name = @"attackList", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public global::System.Collections.Generic.List<int> attackList
        {
            get { return _attackList; }
        }

        private readonly global::System.Collections.Generic.List<int> _defenseList = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(23, Name = @"defenseList", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public global::System.Collections.Generic.List<int> defenseList
        {
            get { return _defenseList; }
        }

        /// <summary>
        /// Keeps fields this contract does not declare, so re-serializing a received room update
        /// writes them back out.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);



    
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
