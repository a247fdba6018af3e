/*
 * Shows a scroll guide while a ScrollRect's content still extends below its container, checking
 * every frame. It fades the guide out while the vertical speed is above 10 and back in once it
 * drops to 10 or less. Alpha is set directly when the guide switches on or off, and alpha tweens
 * handle the speed-based fades.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;
using Main.Common;

namespace Main.Common{
	/// スクロールアニメーションを管理するクラス
	public class BottomScrollGuide : MonoBehaviour
	{
		[SerializeField]
		private ScrollRect scrollRect;
		[SerializeField]
		private RectTransform container;

		private bool isGuide;
		private bool isHideScrollguide;

		private CanvasGroup canvasGroup;

		// Start
		private void Start()
		{
			canvasGroup = GetComponent<CanvasGroup>();
			canvasGroup.alpha = 0;
			isGuide = false;
			isHideScrollguide = true;
		}
		// Update
		private void Update()
		{
			// Example: with a container of 500 and content of 800, at y 200 the check is 800 > 700
			// and the guide shows; at y 300 it is 800 > 800, so the guide hides.
			var isActive = container.rect.height < scrollRect.content.rect.height && scrollRect.content.rect.height > container.rect.height + scrollRect.content.anchoredPosition.y;
			
			if(isActive)
			{
				if(!isGuide || canvasGroup.alpha == 0)
				{
					isGuide = true;
					canvasGroup.alpha = 1;
				}
			}
			else
			{
				if(isGuide || canvasGroup.alpha == 1)
				{
					isGuide = false;
					canvasGroup.alpha = 0;
				}
			}

			// スクロール中かつ、非表示状態じゃない場合、非表示状態にする
			if(isGuide && !isHideScrollguide && Mathf.Abs(scrollRect.velocity.y) > 10)
			{
				isHideScrollguide = true;
				uTweenAlpha.Begin(gameObject,0.25f,0,1,0);

			}else if(isGuide && isHideScrollguide && Mathf.Abs(scrollRect.velocity.y) <= 10)
			{
				isHideScrollguide = false;
				uTweenAlpha.Begin(gameObject,0.25f,0,0,1);
			}

		}
	}
}
