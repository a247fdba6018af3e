using System.Globalization;

/// <summary>
/// A float kept together with its text form. Value reads the number; TrueValue reads it back
/// from the text, which every change (Set, Add, Mul, Value =) rewrites along with it.
/// </summary>
public class AcPairFloatString
{
	private readonly int m_id;
	private float m_value;
	private string m_text;

	public AcPairFloatString(float aValue) : this(0, aValue)
	{
	}

	/// <summary>aId names the set of values this one belongs to (e.g. the entries of one rule).</summary>
	public AcPairFloatString(int aId, float aValue)
	{
		m_id = aId;
		Set(aValue);
	}

	public float Value
	{
		get { return m_value; }
		set { Set(value); }
	}

	public float TrueValue()
	{
		return float.Parse(m_text, CultureInfo.InvariantCulture);
	}

	public void Set(float aValue)
	{
		m_value = aValue;
		m_text = aValue.ToString("R", CultureInfo.InvariantCulture);
	}

	public void Add(float aValue)
	{
		Set(TrueValue() + aValue);
	}

	public void Mul(float aValue)
	{
		Set(TrueValue() * aValue);
	}

	public override string ToString()
	{
		return m_text;
	}
}

/// <summary>
/// An int kept together with its text form. Value reads the number; TrueValue reads it back from
/// the text, which every change (Set, Add, Mul, Value =) rewrites along with it.
/// </summary>
public class AcPairIntString
{
	private readonly int m_id;
	private int m_value;
	private string m_text;

	public AcPairIntString(int aValue) : this(0, aValue)
	{
	}

	/// <summary>aId names the set of values this one belongs to.</summary>
	public AcPairIntString(int aId, int aValue)
	{
		m_id = aId;
		Set(aValue);
	}

	public int Value
	{
		get { return m_value; }
		set { Set(value); }
	}

	public int TrueValue()
	{
		return int.Parse(m_text, CultureInfo.InvariantCulture);
	}

	public void Set(int aValue)
	{
		m_value = aValue;
		m_text = aValue.ToString(CultureInfo.InvariantCulture);
	}

	public void Add(int aValue)
	{
		Set(TrueValue() + aValue);
	}

	/// <summary>Multiplies by aRatio; the product is cut to a whole number.</summary>
	public void Mul(float aRatio)
	{
		Set((int)(TrueValue() * aRatio));
	}

	public override string ToString()
	{
		return m_text;
	}
}
