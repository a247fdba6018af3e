using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

/// <summary>
/// Loads the game's assets by path ("Icon/...", "MasterData/...", "Fx/..._pack"). The assets are
/// the files that ship with the game, read through the engine's Resources: there is no asset
/// server here, so nothing is downloaded and every "changed assets" download completes at once.
/// With isCache the loaded asset is kept in memory until ClearMemoryCache/ClearAssetCache.
/// </summary>
public class LcAssetBundleLoaderEx
{
	private static LcAssetBundleLoaderEx s_instance = null;

	private readonly Dictionary<string, UnityEngine.Object> m_assetCache = new Dictionary<string, UnityEngine.Object>();
	private readonly Dictionary<string, UnityEngine.Object[]> m_packageCache = new Dictionary<string, UnityEngine.Object[]>();
	private readonly Subject<Unit> m_onManifestReloaded = new Subject<Unit>();
	private bool m_isDirty = false;

	public static LcAssetBundleLoaderEx Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new LcAssetBundleLoaderEx();
			}
			return s_instance;
		}
	}

	/// <summary>Asset server base URL, as the server's auth/login answers give it.</summary>
	public string ServerBaseUrl { get; set; }

	/// <summary>Hash of the asset metadata last read; none is read here, so it stays empty.</summary>
	public string MetadataHash { get; private set; }

	/// <summary>Set once the application has finished booting.</summary>
	public bool IsApplicationReady { get; set; }

	/// <summary>Read assets from Resources instead of bundles (the only source here).</summary>
	public bool IsEnableResourceEmulatation { get; set; }

	/// <summary>Emits after the asset manifest is reloaded, so loaded texts can be reloaded.</summary>
	public UniRx.IObservable<Unit> OnManifestReloaded
	{
		get { return m_onManifestReloaded; }
	}

	private LcAssetBundleLoaderEx()
	{
		MetadataHash = string.Empty;
		IsEnableResourceEmulatation = true;
	}

	/// <summary>Marks whether the changed assets must be downloaded again.</summary>
	public void SetDirty(bool aIsDirty)
	{
		m_isDirty = aIsDirty;
	}

	/// <summary>Downloads the assets changed on the server: none here, so it emits at once.</summary>
	public UniRx.IObservable<Unit> DownloadAllChangedAssetsAsObservable()
	{
		m_isDirty = false;
		return Observable.Return(Unit.Default);
	}

	/// <summary>The asset revision: the metadata hash, empty while none is read.</summary>
	public UniRx.IObservable<string> GetRevisionAsObservable()
	{
		return Observable.Return(MetadataHash);
	}

	/// <summary>The master data revision: the master files ship with the game, so it is empty.</summary>
	public UniRx.IObservable<string> GetMasterRevisionAsObservable()
	{
		return Observable.Return(string.Empty);
	}

	public void ClearMemoryCache()
	{
		m_assetCache.Clear();
		m_packageCache.Clear();
	}

	public void ClearAssetCache()
	{
		ClearMemoryCache();
		MetadataHash = string.Empty;
		m_isDirty = true;
	}

	public static UniRx.IObservable<UnityEngine.Object> LoadAssetAsObservable(string path, bool isCache = false)
	{
		return LoadAssetAsObservable<UnityEngine.Object>(path, isCache);
	}

	/// <summary>Emits the asset at path (null when there is none), then completes.</summary>
	public static UniRx.IObservable<T> LoadAssetAsObservable<T>(string path, bool isCache = false) where T : UnityEngine.Object
	{
		return Observable.Defer(() => Observable.Return(Instance._loadAsset<T>(path, isCache)));
	}

	/// <summary>Emits every asset of type T shipped under the pack's path (none: an empty array).</summary>
	public static UniRx.IObservable<T[]> LoadAssetPackageAsObservable<T>(string assetBundlePath, bool isCache = false) where T : UnityEngine.Object
	{
		return Observable.Defer(() => Observable.Return(Instance._loadPackage<T>(assetBundlePath, isCache)));
	}

	/// <summary>Loads the scene of that name through the engine's scene manager.</summary>
	public static UniRx.IObservable<Unit> LoadSceneAsObservable(string sceneName, LoadSceneMode mode = LoadSceneMode.Additive)
	{
		return Observable.FromCoroutine<Unit>(obs => _loadScene(obs, sceneName, mode));
	}

	private static IEnumerator _loadScene(UniRx.IObserver<Unit> aObserver, string aSceneName, LoadSceneMode aMode)
	{
		AsyncOperation op = null;
		try
		{
			op = SceneManager.LoadSceneAsync(aSceneName, aMode);
		}
		catch (System.Exception e)
		{
			aObserver.OnError(e);
			yield break;
		}
		if (op == null)
		{
			aObserver.OnError(new System.Exception("Scene not found: " + aSceneName));
			yield break;
		}
		while (!op.isDone)
		{
			yield return null;
		}
		aObserver.OnNext(Unit.Default);
		aObserver.OnCompleted();
	}

	private T _loadAsset<T>(string aPath, bool aIsCache) where T : UnityEngine.Object
	{
		UnityEngine.Object cached;
		string key = typeof(T).FullName + ":" + aPath;
		if (m_assetCache.TryGetValue(key, out cached) && cached != null)
		{
			return cached as T;
		}
		T asset = Resources.Load(aPath, typeof(T)) as T;
		if (aIsCache && asset != null)
		{
			m_assetCache[key] = asset;
		}
		return asset;
	}

	private T[] _loadPackage<T>(string aPath, bool aIsCache) where T : UnityEngine.Object
	{
		UnityEngine.Object[] cached;
		string key = typeof(T).FullName + ":" + aPath;
		if (m_packageCache.TryGetValue(key, out cached))
		{
			return (T[])cached;
		}
		UnityEngine.Object[] loaded = Resources.LoadAll(aPath, typeof(T));
		List<T> assets = new List<T>();
		if (loaded != null)
		{
			foreach (UnityEngine.Object obj in loaded)
			{
				T asset = obj as T;
				if (asset != null)
				{
					assets.Add(asset);
				}
			}
		}
		T[] result = assets.ToArray();
		if (aIsCache)
		{
			m_packageCache[key] = result;
		}
		return result;
	}
}

/// <summary>Loading an asset by its path string ("Icon/...".LoadAssetAsObservable&lt;Sprite&gt;()).</summary>
public static class LcAssetBundleLoaderExtension
{
	public static UniRx.IObservable<T> LoadAssetAsObservable<T>(this string path, bool isCache = false) where T : UnityEngine.Object
	{
		return LcAssetBundleLoaderEx.LoadAssetAsObservable<T>(path, isCache);
	}
}
