/*
 * Defines the protobuf-net Header message: ten scalar and enum fields under tags 1 and 3 through
 * 11, each optional and each written only when it differs from its declared default. The
 * properties are plain get/set pairs with no checks. Fields under undeclared tags, including
 * anything sent under tag 2, are kept in the extension object so they survive a round trip.
 */
namespace datagram {

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Header")]
  public class Header : global::ProtoBuf.IExtensible {

    /// <summary>
    /// The long is encoded as a varint, so a value of 2^31 takes five bytes. 0 is the default and
    /// is not written.
    /// </summary>
    private long _unixTimeStamp = default(long);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"unixTimeStamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long unixTimeStamp {
      get { return _unixTimeStamp; }
      set { _unixTimeStamp = value; }
    }
    /// <summary>
    /// Starts as string.Empty rather than null, and DefaultValue is the empty string. An empty
    /// battleId is therefore omitted on the wire, and a decoded Header without tag 3 reads back as
    /// the empty string.
    /// </summary>
    private string _battleId = string.Empty;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"battleId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string battleId {
      get { return _battleId; }
      set { _battleId = value; }
    }
    /// <summary>
    /// userId, packetId, toId and senderId are all int varints. Each is omitted at 0, and any
    /// negative value takes ten bytes.
    /// </summary>
    private int _userId = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int userId {
      get { return _userId; }
      set { _userId = value; }
    }
    private int _packetId = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"packetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int packetId {
      get { return _packetId; }
      set { _packetId = value; }
    }
    private int _toId = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"toId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int toId {
      get { return _toId; }
      set { _toId = value; }
    }
    /// <summary>
    /// isGuarantee and isCustomBattle are written only when true, each as a one-byte key plus a
    /// one-byte value.
    /// </summary>
    private bool _isGuarantee = default(bool);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"isGuarantee", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool isGuarantee {
      get { return _isGuarantee; }
      set { _isGuarantee = value; }
    }
    private bool _isCustomBattle = default(bool);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"isCustomBattle", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool isCustomBattle {
      get { return _isCustomBattle; }
      set { _isCustomBattle = value; }
    }
    /// <summary>
    /// A header that never sets playerState, or whose state equals UNKNOWN, carries no tag 9 and
    /// reads back as UNKNOWN.
    /// </summary>
    private structure.HeaderPlayerState _playerState = structure.HeaderPlayerState.UNKNOWN;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"playerState", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(structure.HeaderPlayerState.UNKNOWN)]
    public structure.HeaderPlayerState playerState {
      get { return _playerState; }
      set { _playerState = value; }
    }
    /// <summary>
    /// The default is BATTLE_TYPE_RANKING rather than an unset value. A ranking battle sends no tag
    /// 10, and a receiver that finds tag 10 missing also reads BATTLE_TYPE_RANKING, so the two
    /// cases cannot be told apart.
    /// </summary>
    private common.BattleType _battleType = common.BattleType.BATTLE_TYPE_RANKING;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"battleType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(common.BattleType.BATTLE_TYPE_RANKING)]
    public common.BattleType battleType {
      get { return _battleType; }
      set { _battleType = value; }
    }
    private int _senderId = default(int);
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"senderId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int senderId {
      get { return _senderId; }
      set { _senderId = value; }
    }
    /// <summary>
    /// Store for fields under undeclared tags, created on demand through the explicit IExtensible
    /// method below.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
