/*
 * Defines the protobuf-net GamePacket message with two optional sub-messages, session under tag 1
 * and rpc under tag 2, each written only when non-null. Fields under unknown tags are kept in the
 * extension object.
 */
namespace packet {

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GamePacket")]
  public class GamePacket : global::ProtoBuf.IExtensible {

    private Session _session = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"session", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Session session {
      get { return _session; }
      set { _session = value; }
    }
    private Rpc _rpc = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"rpc", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Rpc rpc {
      get { return _rpc; }
      set { _rpc = value; }
    }
    /// <summary>
    /// Keeps fields under undeclared tags so they are written back when the packet is serialized
    /// again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
