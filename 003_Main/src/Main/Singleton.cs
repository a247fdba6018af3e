using UnityEngine;

namespace Main
{
	/// <summary>
	/// The singleton base as named from inside namespace Main (Main.Singleton&lt;T&gt;). It is the global
	/// Singleton&lt;T&gt;: Instance, instance and IsValid are that class's, one instance per T.
	/// </summary>
	public class Singleton<T> : global::Singleton<T> where T : MonoBehaviour
	{
	}
}
