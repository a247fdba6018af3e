using System;

/// <summary>
/// IDisposable base: Dispose runs _onDisposeManaged once; later calls do nothing.
/// </summary>
public class LcDisposable : IDisposable
{
	private bool m_isDisposed = false;

	public void Dispose()
	{
		if (m_isDisposed)
		{
			return;
		}
		m_isDisposed = true;
		_onDisposeManaged();
		GC.SuppressFinalize(this);
	}

	/// <summary>Releases the managed references the subclass holds.</summary>
	protected virtual void _onDisposeManaged()
	{
	}
}
