/*
 * Extension methods that read, replace or remove a dictionary entry and return the value the key
 * held before, or the default value of TValue if the key was absent.
 */
using System.Collections.Generic;

public static class HashMap
{
	public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dic, TKey key)
	{
		TValue val;
		dic.TryGetValue(key, out val);
		return val;
	}

	public static TValue Put<TKey, TValue>(this IDictionary<TKey, TValue> dic, TKey key, TValue value)
	{
		TValue val;
		dic.TryGetValue(key, out val);
		dic[key] = value;
		return val;
	}

	public static TValue Rm<TKey, TValue>(this IDictionary<TKey, TValue> dic, TKey key)
	{
		TValue val;
		dic.TryGetValue(key, out val);
		dic.Remove(key);
		return val;
	}
}
