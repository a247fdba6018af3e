using System;
using System.IO;

/// <summary>
/// The battle datagram serializer (datagram.GameData / Data / Header and the message types they
/// carry). The datagram contracts are among CpsSerializer's known types, so this hands the work to it.
/// </summary>
public class RendarenSerializer
{
	private static readonly CpsSerializer s_model = new CpsSerializer();

	public void Serialize(Stream dest, object value)
	{
		s_model.Serialize(dest, value);
	}

	public object Deserialize(Stream source, object value, Type type)
	{
		return s_model.Deserialize(source, value, type);
	}
}
