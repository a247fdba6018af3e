using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An Image with asynchronous sprite loading: LoadAsync loads the sprite at a path through the
/// asset loader, shows it and calls back; a newer load or Dispose cancels the one running.
/// </summary>
public class AcUguiImage : MonoBehaviour
{
	[SerializeField]
	private Image m_imageLink = null;

	private IDisposable m_loading = null;

	/// <summary>The Image shown (the one set in the scene, else this object's own).</summary>
	public Image ImageLink
	{
		get
		{
			if (m_imageLink == null)
			{
				m_imageLink = GetComponent<Image>();
				if (m_imageLink == null)
				{
					m_imageLink = gameObject.AddComponent<Image>();
				}
			}
			return m_imageLink;
		}
	}

	public bool IsValid()
	{
		return ImageLink != null;
	}

	public void SetSprite(Sprite aSprite)
	{
		ImageLink.sprite = aSprite;
	}

	public void SetColor(Color aColor)
	{
		ImageLink.color = aColor;
	}

	public void SetIsEnable(bool aIsEnable)
	{
		ImageLink.enabled = aIsEnable;
	}

	/// <summary>Loads the sprite at aPath, shows it, then calls aOnLoaded with this image.</summary>
	public void LoadAsync(string aPath, Action<AcUguiImage> aOnLoaded)
	{
		Dispose();
		m_loading = LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(aPath, true)
			.Subscribe(sprite =>
			{
				m_loading = null;
				SetSprite(sprite);
				if (aOnLoaded != null)
				{
					aOnLoaded(this);
				}
			});
	}

	/// <summary>Cancels a load still running.</summary>
	public void Dispose()
	{
		if (m_loading != null)
		{
			m_loading.Dispose();
			m_loading = null;
		}
	}

	private void OnDestroy()
	{
		Dispose();
	}
}
