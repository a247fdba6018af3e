/*
 * Overlays this object's image and shows its descendants while the parent Button is
 * non-interactable or disabled, and hides them again once the button is usable. Awake caches the
 * parent button and the descendant list once. Update acts only on transitions, which it tracks in
 * the disable flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

namespace Main.Common
{
	/// 半透明の四角を表示することでボタンを無効にしているように見せる
	/// ボタンクリックに依存する。ボタンの子にアタッチ
	public class ButtonHelperDisableImage : MonoBehaviour
	{
		private Button btnTarget;
		private Image imgDisable;
		private List<Transform> childs;
		private bool disable;

		void Awake()
		{
			btnTarget = transform.parent.GetComponent<Button>();
			imgDisable = GetComponent<Image>();
			imgDisable.enabled = false;
			// GetComponentsInChildren also returns this object's own Transform, so it is filtered
			// out. Descendants added after Awake are not in the list.
			childs = GetComponentsInChildren<Transform>()
				.Where(c => 
					{
						return this.gameObject != c.gameObject;
					})
					.ToList();
			childs.ForEach(o => o.gameObject.SetActive(false) );
			disable = false;
		}

		void Update()
		{
			if(btnTarget == null || imgDisable == null)
			{
				return;
			}

            if( !disable ) {
                if( btnTarget.interactable == false || btnTarget.enabled == false ) {
                    imgDisable.enabled = true;
                    childs.ForEach(o => o.gameObject.SetActive(true));

                    disable = true;
                }
            }
            else {
                if(btnTarget.interactable && btnTarget.enabled) {
                    imgDisable.enabled = false;
                    childs.ForEach(o => o.gameObject.SetActive(false));
                    disable = false;
                }
            }
        }
	}
}
