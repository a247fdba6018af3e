/// <summary>
/// Interface
/// </summary>
public interface IBytesProvider<T>{
	/// <summary>
	/// Gets the bytes.
	/// </summary>
	/// <returns>The bytes.</returns>
	/// <param name="value">Value.</param>
	byte[] GetBytes (T value);
}
