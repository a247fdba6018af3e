using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Downloads images from the web (banners, gacha images) and keeps them by URL. With isCache a
/// texture already downloaded is answered from memory; ClearAllCache forgets them all.
/// </summary>
public class WebTextureCache : Singleton<WebTextureCache>
{
	private readonly Dictionary<string, Texture2D> m_cache = new Dictionary<string, Texture2D>();

	/// <summary>Emits the texture at the URL (downloaded, or from the cache with aIsCache), or errors.</summary>
	public UniRx.IObservable<Texture2D> LoadTextureAsObservable(string aUrl, bool aIsCache = true)
	{
		return Observable.Defer(() =>
		{
			Texture2D cached;
			if (aIsCache && m_cache.TryGetValue(aUrl, out cached) && cached != null)
			{
				return Observable.Return(cached);
			}
			return ObservableWWW.GetWWW(aUrl).Select(www =>
			{
				Texture2D texture = www.textureNonReadable;
				m_cache[aUrl] = texture;
				return texture;
			});
		});
	}

	public void ClearAllCache()
	{
		m_cache.Clear();
	}
}
