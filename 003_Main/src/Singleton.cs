using UnityEngine;

/// <summary>
/// A MonoBehaviour of which one instance is in use at a time. Instance returns the instance that
/// awoke first, else finds one in the loaded scenes, else creates a GameObject named after T
/// holding a new one. IsValid and instance only report the current instance, they create nothing.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_instance = null;

	private static Transform s_transformLink = null;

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
					// Awake has normally set it already; an inactive object does not awake.
					if (s_instance == null)
					{
						s_instance = created;
					}
				}
			}
			return s_instance;
		}
	}

	/// <summary>The current instance, or null. Creates nothing.</summary>
	public static T instance
	{
		get { return s_instance; }
	}

	public static bool IsValid
	{
		get { return s_instance != null; }
	}

	/// <summary>The instance's transform, looked up once.</summary>
	public static Transform TransformLink
	{
		get
		{
			if (s_transformLink == null)
			{
				s_transformLink = Instance.transform;
			}
			return s_transformLink;
		}
	}

	protected virtual void Awake()
	{
		// The first instance to awake is kept; a later copy leaves it in place.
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
			s_transformLink = null;
		}
	}
}
