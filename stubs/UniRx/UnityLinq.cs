// Stand-in for Unity.Linq (the GameObject query add-on that comes with UniRx): only GetOrAddComponent.
using UnityEngine;

namespace Unity.Linq
{
	public static class GameObjectExtensions
	{
		/// <summary>The GameObject's component of type T, added first when it has none.</summary>
		public static T GetOrAddComponent<T>(this GameObject self) where T : Component
		{
			var component = self.GetComponent<T>();
			if (component == null) component = self.AddComponent<T>();
			return component;
		}
	}
}

/// <summary>The same helper where a caller names the class without importing Unity.Linq (a plain
/// static call; not an extension, so `go.GetOrAddComponent` stays the game's own LcUtility one).</summary>
public static class GameObjectExtensions
{
	public static T GetOrAddComponent<T>(GameObject self) where T : Component
	{
		return Unity.Linq.GameObjectExtensions.GetOrAddComponent<T>(self);
	}
}
