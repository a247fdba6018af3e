using UnityEngine;

/// <summary>
/// MonoBehaviour base whose Awake, Start and OnDestroy call the template methods _onAwake,
/// _onStart and _onDestroy. TransformLink is the transform, looked up once.
/// </summary>
public class LcMonoBehaviour : MonoBehaviour
{
	private Transform m_transformLink = null;

	public Transform TransformLink
	{
		get
		{
			if (m_transformLink == null)
			{
				m_transformLink = transform;
			}
			return m_transformLink;
		}
	}

	protected virtual void Awake()
	{
		_onAwake();
	}

	protected virtual void Start()
	{
		_onStart();
	}

	protected virtual void OnDestroy()
	{
		_onDestroy();
	}

	protected virtual void _onAwake()
	{
	}

	protected virtual void _onStart()
	{
	}

	protected virtual void _onDestroy()
	{
	}
}
