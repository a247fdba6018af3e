/*
 * Defines a protobuf-net message that pairs a header and a data payload with a relay flag, and
 * keeps fields that match no declared member in an extension object.
 */
namespace datagram {
    using System;
    using ProtoBuf;
    using System.ComponentModel;
    
    
    [Serializable(), ProtoContract(Name = @"GameData")]
    public class GameData : IExtensible {
        private Header _header;

        private Data _data;

        private bool _isForceRelay;

        /// <summary>
        /// Holds wire fields that match no declared tag, and is filled through the explicit
        /// GetExtensionObject below.
        /// </summary>
        private IExtension extensionObject;

        public GameData() {
        }

        [DefaultValue(null), ProtoMember(1, IsRequired = false, Name = @"header", DataFormat = DataFormat.Default)]
        public Header header {
            get {
                return this._header;
            }
            set {
                this._header = value;
            }
        }

        [DefaultValue(null), ProtoMember(2, IsRequired = false, Name = @"data", DataFormat = DataFormat.Default)]
        public Data data {
            get {
                return this._data;
            }
            set {
                this._data = value;
            }
        }

        /// <summary>
        /// Tag 99 keeps this flag apart from tags 1 and 2, and because its default is false, a
        /// false value is left off the wire.
        /// </summary>
        [DefaultValue(false), ProtoMember(99, IsRequired = false, Name = @"isForceRelay", DataFormat = DataFormat.Default)]
        public bool isForceRelay {
            get {
                return this._isForceRelay;
            }
            set {
                this._isForceRelay = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            // The shared helper allocates the store through the ref field only when
            // createIfMissing is true.
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
