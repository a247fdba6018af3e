using System;
using UnityEngine;

/// <summary>
/// A singleton created on first use of Instance. A component type gets its own GameObject that
/// survives scene loads; any other class is constructed. IsInstantiated tells whether it exists
/// yet, without creating it.
/// </summary>
public class CreatableSingleton<T> where T : class
{
	private static T s_instance = null;

	public static T Instance
	{
		get
		{
			if (!IsInstantiated)
			{
				if (typeof(Component).IsAssignableFrom(typeof(T)))
				{
					GameObject go = new GameObject(typeof(T).Name);
					UnityEngine.Object.DontDestroyOnLoad(go);
					s_instance = go.AddComponent(typeof(T)) as T;
				}
				else
				{
					s_instance = (T)Activator.CreateInstance(typeof(T), true);
				}
			}
			return s_instance;
		}
	}

	public static bool IsInstantiated
	{
		get
		{
			UnityEngine.Object obj = s_instance as UnityEngine.Object;
			if (obj is not null)
			{
				// A destroyed component no longer counts.
				return obj != null;
			}
			return s_instance != null;
		}
	}
}
