using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// General helpers of the game: null-or-empty checks, GameObject activation and lookup,
/// callbacks, index arithmetic and the collection extensions (ForEachIdx, Pop, Random,
/// FindAllNonAlloc, GetDigit).
/// </summary>
public static class LcUtility
{
	// ---- null or empty ----
	public static bool IsNullOrEmpty<T>(this ICollection<T> aCollection)
	{
		return aCollection == null || aCollection.Count == 0;
	}

	public static bool IsNullOrEmptyList<T>(this ICollection<T> aList)
	{
		return aList == null || aList.Count == 0;
	}

	public static bool IsNullOrEmptyArray<T>(this T[] aArray)
	{
		return aArray == null || aArray.Length == 0;
	}

	// ---- collections ----
	/// <summary>Calls aAction with each item and its index, in order.</summary>
	public static void ForEachIdx<T>(this IEnumerable<T> aSource, Action<T, int> aAction)
	{
		int index = 0;
		foreach (T item in aSource)
		{
			aAction(item, index++);
		}
	}

	/// <summary>Removes the first item of the list and returns it (the list must not be empty).</summary>
	public static T Pop<T>(this IList<T> aList)
	{
		T item = aList[0];
		aList.RemoveAt(0);
		return item;
	}

	/// <summary>An item picked at random (engine random), or the default for an empty list.</summary>
	public static T Random<T>(this IList<T> aList)
	{
		if (aList == null || aList.Count == 0)
		{
			return default(T);
		}
		return aList[UnityEngine.Random.Range(0, aList.Count)];
	}

	/// <summary>Whether the list has an element at aIndex.</summary>
	public static bool IsDefinedAt<T>(this IList<T> aList, int aIndex)
	{
		return aList != null && aIndex >= 0 && aIndex < aList.Count;
	}

	/// <summary>
	/// Shuffles the list (engine random) and moves the elements of each other list the same way,
	/// so items at one index stay together. Other lists shorter than this one keep their missing
	/// places missing (only indexes they have are moved).
	/// </summary>
	public static void ShuffleWithSameList<T>(this List<T> aList, params System.Collections.IList[] aOthers)
	{
		for (int i = aList.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			_swap(aList, i, j);
			foreach (System.Collections.IList other in aOthers)
			{
				if (other != null && i < other.Count && j < other.Count)
				{
					_swap(other, i, j);
				}
			}
		}
	}

	private static void _swap(System.Collections.IList aList, int aA, int aB)
	{
		object tmp = aList[aA];
		aList[aA] = aList[aB];
		aList[aB] = tmp;
	}

	/// <summary>Adds every item matching the predicate to aResult (which is not cleared).</summary>
	public static void FindAllNonAlloc<T>(this List<T> aList, List<T> aResult, ref Predicate<T> aMatch)
	{
		for (int i = 0, count = aList.Count; i < count; i++)
		{
			if (aMatch(aList[i]))
			{
				aResult.Add(aList[i]);
			}
		}
	}

	/// <summary>Number of decimal digits (0 has one; the sign is not counted).</summary>
	public static int GetDigit(this int aValue)
	{
		long value = Math.Abs((long)aValue);
		int digit = 1;
		while (value >= 10)
		{
			value /= 10;
			digit++;
		}
		return digit;
	}

	public static string AppendStringList(string[] aList, string aSeparator)
	{
		return string.Join(aSeparator, aList);
	}

	// ---- index and range ----
	/// <summary>aIndex wrapped into [aMin, aMax]: past aMax it starts again at aMin, below aMin at aMax.</summary>
	public static int LimitLoopIndex(int aMin, int aMax, int aIndex)
	{
		if (aIndex > aMax)
		{
			return aMin;
		}
		if (aIndex < aMin)
		{
			return aMax;
		}
		return aIndex;
	}

	public static bool IsRangeInt(int aValue, int aMin, int aMax)
	{
		return aValue >= aMin && aValue <= aMax;
	}

	/// <summary>"RRGGBBAA" hex to a colour.</summary>
	public static Color StringToRgba(string aHex)
	{
		uint value = Convert.ToUInt32(aHex, 16);
		return new Color(((value >> 24) & 0xff) / 255f, ((value >> 16) & 0xff) / 255f, ((value >> 8) & 0xff) / 255f, (value & 0xff) / 255f);
	}

	// ---- callbacks ----
	public static void ExecAction(Action aAction)
	{
		if (aAction != null)
		{
			aAction();
		}
	}

	public static void ExecAction<T1>(Action<T1> aAction, T1 a1)
	{
		if (aAction != null)
		{
			aAction(a1);
		}
	}

	public static void ExecAction<T1, T2>(Action<T1, T2> aAction, T1 a1, T2 a2)
	{
		if (aAction != null)
		{
			aAction(a1, a2);
		}
	}

	public static void ExecAction<T1, T2, T3>(Action<T1, T2, T3> aAction, T1 a1, T2 a2, T3 a3)
	{
		if (aAction != null)
		{
			aAction(a1, a2, a3);
		}
	}

	public static void ExecAction<T1, T2, T3, T4>(Action<T1, T2, T3, T4> aAction, T1 a1, T2 a2, T3 a3, T4 a4)
	{
		if (aAction != null)
		{
			aAction(a1, a2, a3, a4);
		}
	}

	// ---- game objects ----
	public static void SetIsGameObjectActive(GameObject aGo, bool aIsActive)
	{
		if (aGo != null && aGo.activeSelf != aIsActive)
		{
			aGo.SetActive(aIsActive);
		}
	}

	public static void SetIsGameObjectActiveArray(IList<GameObject> aGoList, bool aIsActive)
	{
		if (aGoList == null)
		{
			return;
		}
		for (int i = 0; i < aGoList.Count; i++)
		{
			SetIsGameObjectActive(aGoList[i], aIsActive);
		}
	}

	public static void SetMonoBehaviourEnable(Behaviour aBehaviour, bool aIsEnable)
	{
		if (aBehaviour != null)
		{
			aBehaviour.enabled = aIsEnable;
		}
	}

	public static void SetColliderEnabledArray(bool aIsEnable, IList<Collider> aColliderList)
	{
		if (aColliderList == null)
		{
			return;
		}
		for (int i = 0; i < aColliderList.Count; i++)
		{
			if (aColliderList[i] != null)
			{
				aColliderList[i].enabled = aIsEnable;
			}
		}
	}

	/// <summary>Enables/disables every renderer under aGo, except those on objects named in aSkipNameList.</summary>
	public static void SetRendererEnable(GameObject aGo, bool aIsEnable, string[] aSkipNameList)
	{
		if (aGo == null)
		{
			return;
		}
		foreach (Renderer renderer in aGo.GetComponentsInChildren<Renderer>(true))
		{
			if (aSkipNameList != null && Array.IndexOf(aSkipNameList, renderer.gameObject.name) >= 0)
			{
				continue;
			}
			renderer.enabled = aIsEnable;
		}
	}

	/// <summary>Sets the start colour of every particle system under aGo.</summary>
	public static void SetParticleColor(GameObject aGo, Color aColor)
	{
		if (aGo == null)
		{
			return;
		}
		foreach (ParticleSystem particle in aGo.GetComponentsInChildren<ParticleSystem>(true))
		{
			ParticleSystem.MainModule main = particle.main;
			main.startColor = aColor;
		}
	}

	public static void DestroyGameObject(GameObject aGo)
	{
		if (aGo != null)
		{
			UnityEngine.Object.Destroy(aGo);
		}
	}

	public static void DestroyGameObject(GameObject aGo, float aDelay)
	{
		if (aGo != null)
		{
			UnityEngine.Object.Destroy(aGo, aDelay);
		}
	}

	public static T GetOrAddComponent<T>(this GameObject aGo) where T : Component
	{
		T component = aGo.GetComponent<T>();
		if (component == null)
		{
			component = aGo.AddComponent<T>();
		}
		return component;
	}

	/// <summary>The first object named aName under aRoot (aRoot itself included), or null.</summary>
	public static GameObject GetGameObjectByName(GameObject aRoot, string aName)
	{
		if (aRoot == null)
		{
			return null;
		}
		Transform found = GetGameObjectTransform(aRoot.transform, aName);
		return found != null ? found.gameObject : null;
	}

	/// <summary>The first transform named aName in aRoot's hierarchy, depth first, or null.</summary>
	public static Transform GetGameObjectTransform(Transform aRoot, string aName)
	{
		if (aRoot == null)
		{
			return null;
		}
		if (aRoot.name == aName)
		{
			return aRoot;
		}
		for (int i = 0; i < aRoot.childCount; i++)
		{
			Transform found = GetGameObjectTransform(aRoot.GetChild(i), aName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>The material under aGo whose name ends with aSurfix (its own instance), or null.</summary>
	public static Material GetMaterialSurfix(GameObject aGo, string aSurfix)
	{
		if (aGo == null || string.IsNullOrEmpty(aSurfix))
		{
			return null;
		}
		foreach (Renderer renderer in aGo.GetComponentsInChildren<Renderer>(true))
		{
			Material[] materials = renderer.materials;
			if (materials == null)
			{
				continue;
			}
			foreach (Material material in materials)
			{
				if (material != null && material.name.Replace(" (Instance)", "").EndsWith(aSurfix, StringComparison.Ordinal))
				{
					return material;
				}
			}
		}
		return null;
	}
}
