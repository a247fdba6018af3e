using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extensions on components and game objects: children lookup, layers, and calling an action
/// later through the component's own coroutines.
/// </summary>
public static class LcExtensionComponent
{
	/// <summary>Every descendant object of aComponent's object (not itself); inactive ones only with aIncludeInactive.</summary>
	public static GameObject[] GetChildren(this Component aComponent, bool aIncludeInactive = false)
	{
		return GetChildren(aComponent.gameObject, aIncludeInactive);
	}

	/// <summary>Every descendant object of aGo (not itself); inactive ones only with aIncludeInactive.</summary>
	public static GameObject[] GetChildren(this GameObject aGo, bool aIncludeInactive = false)
	{
		List<GameObject> children = new List<GameObject>();
		_addChildren(aGo.transform, aIncludeInactive, children);
		return children.ToArray();
	}

	private static void _addChildren(Transform aParent, bool aIncludeInactive, List<GameObject> aChildren)
	{
		for (int i = 0; i < aParent.childCount; i++)
		{
			Transform child = aParent.GetChild(i);
			if (aIncludeInactive || child.gameObject.activeInHierarchy)
			{
				aChildren.Add(child.gameObject);
			}
			_addChildren(child, aIncludeInactive, aChildren);
		}
	}

	/// <summary>Puts aGo and all its descendants on the named layer.</summary>
	public static void SetLayerRecursively(this GameObject aGo, string aLayerName)
	{
		SetLayerRecursively(aGo, LayerMask.NameToLayer(aLayerName));
	}

	public static void SetLayerRecursively(this GameObject aGo, int aLayer)
	{
		aGo.layer = aLayer;
		Transform trans = aGo.transform;
		for (int i = 0; i < trans.childCount; i++)
		{
			SetLayerRecursively(trans.GetChild(i).gameObject, aLayer);
		}
	}

	/// <summary>Calls aAction after aTime seconds of game time, unless the component's coroutines stop first.</summary>
	public static Coroutine CallAfterTime(this Component aComponent, float aTime, Action aAction)
	{
		MonoBehaviour host = aComponent as MonoBehaviour;
		if (host == null)
		{
			return null;
		}
		return host.StartCoroutine(_callAfterTime(aTime, aAction));
	}

	/// <summary>Calls aAction on the next frame, unless the component's coroutines stop first.</summary>
	public static Coroutine CallAfterOneFrame(this Component aComponent, Action aAction)
	{
		MonoBehaviour host = aComponent as MonoBehaviour;
		if (host == null)
		{
			return null;
		}
		return host.StartCoroutine(_callAfterOneFrame(aAction));
	}

	private static IEnumerator _callAfterTime(float aTime, Action aAction)
	{
		yield return new WaitForSeconds(aTime);
		aAction();
	}

	private static IEnumerator _callAfterOneFrame(Action aAction)
	{
		yield return null;
		aAction();
	}
}
