/*
 * Wraps a list of BattleRegulation messages in one protobuf-net message, so a whole rule set
 * travels as a single payload.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace structure
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BattleRegulationList")]
    public class BattleRegulationList : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Each regulation is written as its own length-prefixed sub-message under field 1; the
        /// list instance is never replaced, so callers add to it, and an empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BattleRegulation> _regulations = new global::System.Collections.Generic.List<BattleRegulation>();
        [global::ProtoBuf.ProtoMember(1, Name = @"regulations", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BattleRegulation> regulations
        {
            get { return _regulations; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);



    
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
