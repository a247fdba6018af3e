using UnityEngine;

/// <summary>
/// A MonoBehaviour singleton kept by the instance that awoke first. Instance finds one in the
/// scenes when none has awoken, or creates a GameObject for it. A later copy stays a plain object;
/// the subclass decides what to do with it (compare this with Instance). IsValid tells whether one
/// exists without creating it.
/// </summary>
public class SingletonGameObject<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_instance = null;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = (T)FindObjectOfType(typeof(T));
				if (s_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					T created = go.AddComponent<T>();
					if (s_instance == null)
					{
						s_instance = created;
					}
				}
			}
			return s_instance;
		}
	}

	/// <summary>Whether an instance exists (creates nothing).</summary>
	public static bool IsValid
	{
		get { return s_instance != null; }
	}

	protected virtual void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this as T;
		}
	}

	protected virtual void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}
}
