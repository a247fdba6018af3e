using System.Text;

/// <summary>
/// A shared temporary string buffer for building short texts. Sbt is the buffer, cleared on each
/// use: `Sbt + a + b` and `Sbt.i + a` concatenate, ToString/ToStringBuilder format numbers
/// (a digit count pads with zeros, -1 leaves the number as it is) or join values; they return their own
/// text and leave the buffer as it is, so `Sbt.i + Sbt.ToStringBuilder(m, 2) + ":"` reads it once.
/// </summary>
public class StringBufferTemporary
{
	private static readonly StringBufferTemporary s_sbt = new StringBufferTemporary();

	private readonly StringBuilder m_builder = new StringBuilder(256);

	/// <summary>The shared buffer, emptied.</summary>
	public static StringBufferTemporary Sbt
	{
		get
		{
			s_sbt.m_builder.Length = 0;
			return s_sbt;
		}
	}

	public static string Format(string aFormat, params object[] aArgs)
	{
		StringBuilder builder = Sbt.m_builder;
		builder.AppendFormat(aFormat, aArgs);
		return builder.ToString();
	}

	/// <summary>The buffer itself, to start a concatenation (`Sbt.i + a + b`).</summary>
	public StringBufferTemporary i
	{
		get { return this; }
	}

	/// <summary>The buffer's StringBuilder, to append to directly.</summary>
	public StringBuilder StringBuilder
	{
		get { return m_builder; }
	}

	/// <summary>The values' texts joined together.</summary>
	public string ToString(params object[] aValues)
	{
		return string.Concat(aValues);
	}

	public string ToString(int aValue)
	{
		return ToString(aValue, -1);
	}

	/// <summary>aValue with at least aDigit digits (zero padded); -1 for no padding.</summary>
	public string ToString(int aValue, int aDigit)
	{
		return aDigit > 0 ? aValue.ToString("D" + aDigit) : aValue.ToString();
	}

	/// <summary>aValue in aFormat when it holds a format item ("{0:#0.0}"), else aValue followed by that text ("pt": 12pt).</summary>
	public string ToString(float aValue, string aFormat)
	{
		return aFormat.Contains("{") ? string.Format(aFormat, aValue) : aValue + aFormat;
	}

	public string ToStringBuilder(int aValue, int aDigit)
	{
		return ToString(aValue, aDigit);
	}

	public override string ToString()
	{
		return m_builder.ToString();
	}

	public static string operator +(StringBufferTemporary aSbt, object aValue)
	{
		return aSbt.m_builder.ToString() + aValue;
	}

	public static implicit operator string(StringBufferTemporary aSbt)
	{
		return aSbt.m_builder.ToString();
	}
}
