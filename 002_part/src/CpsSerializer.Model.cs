using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
/// The model half of the precompiled serializer: the key table that the static constructor fills,
/// and the three TypeModel members that protobuf-net 2.x calls. The field work is handed to a
/// runtime model built from the same ProtoContract attributes, so the bytes are the ones
/// Serializer.Serialize would write.
/// </summary>
public sealed partial class CpsSerializer
{
    private static readonly Dictionary<Type, int> knownTypes;
    private static Type[] keyToType;
    private static readonly RuntimeTypeModel inner = RuntimeTypeModel.Create();

    /// <summary>Holds the raw field bytes of one message while they are copied between models.</summary>
    private sealed class Raw : IExtensible
    {
        public readonly IExtension ext = new BufferExtension();
        public IExtension GetExtensionObject(bool createIfMissing) { return ext; }
    }

    private static Type TypeOfKey(int key)
    {
        Type[] table = keyToType;
        if (table == null)
        {
            table = new Type[knownTypes.Count];
            foreach (KeyValuePair<Type, int> kv in knownTypes) table[kv.Value] = kv.Key;
            keyToType = table;
        }
        return table[key];
    }

    protected override int GetKeyImpl(Type type)
    {
        int key;
        return knownTypes.TryGetValue(type, out key) ? key : -1;
    }

    protected override void Serialize(int key, object value, ProtoWriter dest)
    {
        MemoryStream ms = new MemoryStream();
        inner.Serialize(ms, value);
        Raw raw = new Raw();
        Stream s = raw.ext.BeginAppend();
        s.Write(ms.GetBuffer(), 0, (int)ms.Length);
        raw.ext.EndAppend(s, true);
        ProtoWriter.AppendExtensionData(raw, dest);
    }

    protected override object Deserialize(int key, object value, ProtoReader source)
    {
        Raw raw = new Raw();
        while (source.ReadFieldHeader() > 0) source.AppendExtensionData(raw);
        MemoryStream ms = new MemoryStream();
        Stream q = raw.ext.BeginQuery();
        if (q != null)
        {
            q.CopyTo(ms);
            raw.ext.EndQuery(q);
        }
        ms.Position = 0;
        return inner.Deserialize(ms, value, TypeOfKey(key));
    }
}
