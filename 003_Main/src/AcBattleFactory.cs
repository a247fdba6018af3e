using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Makes the battle's effects and card images. Effect prefabs come from the effect packs
/// ("Fx/fx_&lt;hero&gt;_pack", loaded on first ask through IsLoadEffect) or one by one from "Fx/&lt;name&gt;",
/// through the asset loader, and are kept by name.
/// </summary>
public class AcBattleFactory : Singleton<AcBattleFactory>
{
	private readonly Dictionary<string, GameObject> m_effectPrefabs = new Dictionary<string, GameObject>();
	private readonly HashSet<string> m_loadedPacks = new HashSet<string>();

	/// <summary>
	/// Creates the effect aName at aPosition/aRotation (local to aParent with aIsLocal, else in the
	/// world), scaled by aScale (aParticleScale is the particles' drawing size, not used here). Without
	/// aIsKeep the effect removes itself once its particle systems have stopped playing.
	/// </summary>
	public GameObject CreateEffect(string aName, Vector3 aPosition, Quaternion aRotation, Vector3 aScale, float aParticleScale = 1f, Transform aParent = null, bool aIsLocal = false, bool aIsKeep = false)
	{
		return _createEffect(aName, aPosition, aRotation, aScale, aParticleScale, aParent, aIsLocal, aIsKeep, false);
	}

	/// <summary>As CreateEffect, keeping the prefab's own offset on top of the given position and rotation.</summary>
	public GameObject CreateEffectWithOffset(string aName, Vector3 aPosition, Quaternion aRotation, Vector3 aScale, float aParticleScale = 1f, Transform aParent = null, bool aIsLocal = false, bool aIsKeep = false)
	{
		return _createEffect(aName, aPosition, aRotation, aScale, aParticleScale, aParent, aIsLocal, aIsKeep, true);
	}

	/// <summary>The effect prefab of that name (loaded on first use), or null.</summary>
	public GameObject GetEffectPrefab(string aName)
	{
		GameObject prefab;
		if (!m_effectPrefabs.TryGetValue(aName, out prefab))
		{
			LcAssetBundleLoaderEx.LoadAssetAsObservable<GameObject>("Fx/" + aName, true)
				.Subscribe(obj => prefab = obj);
			if (prefab != null)
			{
				m_effectPrefabs[aName] = prefab;
			}
		}
		return prefab;
	}

	/// <summary>
	/// Whether the effect pack of the hero (short name, e.g. "nt00") is loaded; asking starts its
	/// load.
	/// </summary>
	public bool IsLoadEffect(string aHeroShortName)
	{
		if (!m_loadedPacks.Contains(aHeroShortName))
		{
			LcAssetBundleLoaderEx.LoadAssetPackageAsObservable<GameObject>("Fx/fx_" + aHeroShortName + "_pack", true)
				.Subscribe(prefabs =>
				{
					foreach (GameObject prefab in prefabs)
					{
						if (prefab != null)
						{
							m_effectPrefabs[prefab.name] = prefab;
						}
					}
					m_loadedPacks.Add(aHeroShortName);
				});
		}
		return m_loadedPacks.Contains(aHeroShortName);
	}

	/// <summary>The skill card picture of the card file name (Card/ui_game_skill_&lt;file&gt;).</summary>
	public Sprite GetCardImage(string aFile)
	{
		Sprite sprite = null;
		LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("Card/ui_game_skill_" + aFile, true)
			.Subscribe(obj => sprite = obj);
		return sprite;
	}

	private GameObject _createEffect(string aName, Vector3 aPosition, Quaternion aRotation, Vector3 aScale, float aParticleScale, Transform aParent, bool aIsLocal, bool aIsKeep, bool aIsWithOffset)
	{
		GameObject prefab = GetEffectPrefab(aName);
		GameObject effect = prefab != null ? Instantiate(prefab) : new GameObject(aName);
		effect.name = aName;
		Transform trans = effect.transform;
		Vector3 position = aPosition;
		Quaternion rotation = aRotation;
		if (aIsWithOffset && prefab != null)
		{
			position += prefab.transform.localPosition;
			rotation = rotation * prefab.transform.localRotation;
		}
		if (aParent != null)
		{
			trans.SetParent(aParent, false);
		}
		if (aIsLocal && aParent != null)
		{
			trans.localPosition = position;
			trans.localRotation = rotation;
		}
		else
		{
			trans.position = position;
			trans.rotation = rotation;
		}
		trans.localScale = aScale;

		if (!aIsKeep)
		{
			StartCoroutine(_crtnDestroyWhenStopped(effect));
		}
		return effect;
	}

	/// <summary>Removes a one-shot effect once none of its particle systems plays any more.</summary>
	private IEnumerator _crtnDestroyWhenStopped(GameObject aEffect)
	{
		yield return null;
		while (aEffect != null)
		{
			bool isPlaying = false;
			foreach (ParticleSystem particle in aEffect.GetComponentsInChildren<ParticleSystem>(true))
			{
				isPlaying |= particle.isPlaying;
			}
			if (!isPlaying)
			{
				Destroy(aEffect);
				yield break;
			}
			yield return null;
		}
	}
}
