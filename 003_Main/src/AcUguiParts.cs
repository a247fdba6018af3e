using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A text outline whose colour the battle GUI sets (team, damage, heal).</summary>
public class AcUguiOutline : Outline
{
}

/// <summary>An image that shows one of its sprites by index (e.g. a button's pop / pop-inverted look).</summary>
public class AcUguiImageSwitch : MonoBehaviour
{
	public Image TargetImage;
	public Sprite[] SpriteList = new Sprite[0];

	public void SetSprite(int aIndex)
	{
		if (TargetImage == null)
		{
			TargetImage = GetComponent<Image>();
		}
		if (TargetImage != null && aIndex >= 0 && aIndex < SpriteList.Length)
		{
			TargetImage.sprite = SpriteList[aIndex];
		}
	}
}

/// <summary>The buttons and images of one GUI widget, addressed together.</summary>
public class AcUguiWidgetList : MonoBehaviour, IDisposable
{
	public Button[] TargetButtonList = new Button[0];
	public Image[] TargetImageList = new Image[0];

	/// <summary>Removes the buttons' listeners.</summary>
	public void Dispose()
	{
		for (int i = 0; i < TargetButtonList.Length; i++)
		{
			if (TargetButtonList[i] != null)
			{
				TargetButtonList[i].onClick.RemoveAllListeners();
			}
		}
	}
}

/// <summary>
/// A background image and a foreground image shown together (a card or hero icon on its
/// attribute colour): the foreground sprite is loaded by path.
/// </summary>
public class AcUguiImageBgFgPair : MonoBehaviour, IDisposable
{
	public Image ImageBg;
	public Image ImageFg;

	private bool m_isLoadComplete = true;
	private IDisposable m_loading;

	public Sprite SpriteFg { get { return ImageFg != null ? ImageFg.sprite : null; } }

	public bool IsLoadComplete()
	{
		return m_isLoadComplete;
	}

	public void SetBgColor(Color aColor)
	{
		if (ImageBg != null) { ImageBg.color = aColor; }
	}

	public void SetFgColor(Color aColor)
	{
		if (ImageFg != null) { ImageFg.color = aColor; }
	}

	public void SetFgSprite(Sprite aSprite)
	{
		if (ImageFg != null) { ImageFg.sprite = aSprite; }
	}

	public void Clear()
	{
		Dispose();
		SetFgSprite(null);
	}

	/// <summary>Loads the foreground sprite at aPath, then shows it with the two colours.</summary>
	public void LoadAsync(string aPath, Color aBgColor, Color aFgColor, bool aIsShowOnLoaded, Action<AcUguiImageBgFgPair> aOnLoaded)
	{
		Dispose();
		m_isLoadComplete = false;
		m_loading = UniRx.ObservableExtensions.Subscribe(LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(aPath, true), sprite =>
		{
			SetBgColor(aBgColor);
			SetFgColor(aFgColor);
			SetFgSprite(sprite);
			if (aIsShowOnLoaded)
			{
				gameObject.SetActive(true);
			}
			m_isLoadComplete = true;
			if (aOnLoaded != null)
			{
				aOnLoaded(this);
			}
		});
	}

	public void Dispose()
	{
		if (m_loading != null)
		{
			m_loading.Dispose();
			m_loading = null;
		}
		m_isLoadComplete = true;
	}
}

/// <summary>Destroys the material instances of its renderers when the object is destroyed.</summary>
public class AutoDestroyMaterials : MonoBehaviour
{
	private void OnDestroy()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			Material[] materials = renderers[i].materials;
			for (int j = 0; materials != null && j < materials.Length; j++)
			{
				if (materials[j] != null)
				{
					Destroy(materials[j]);
				}
			}
		}
	}
}

/// <summary>An invisible graphic that only catches pointer input (a larger tap area).</summary>
public class LcGraphicCast : Graphic
{
}
