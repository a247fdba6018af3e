/*
 * Default config entry behaviour: Open and Close do nothing, and IsVisible returns false unless a
 * subclass overrides them.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentBase : LcMonoBehaviour
{
	public virtual void Open()
	{
	}

	public virtual void Close()
	{
	}

	public virtual bool IsVisible()
	{
		return false;
	}
}
