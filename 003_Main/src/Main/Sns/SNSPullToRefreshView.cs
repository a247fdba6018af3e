/*
 * Each LateUpdate it copies a scroll target's anchored position onto a header and switches between
 * two hint objects around y = -200. It raises the bound event once the header comes back from
 * beyond -200 while below y = 1. Setup binds the target and event and shows the view; Clear
 * unbinds them, resets the offset and hides it.
 */
using System;
using MainTaskExt;
using SerializableType;
using structure;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;

namespace Main.Sns {
	public class SNSPullToRefreshView : MonoBehaviour {
		[SerializeField]
		private RectTransform pullToRefresh;
		[SerializeField]
		private RectTransform adjust;
		[SerializeField]
		private GameObject pullToRefreshText1;
		[SerializeField]
		private GameObject pullToRefreshText2;
        [SerializeField]
        private Text pullToRefreshDate;

        private RectTransform m_Target;
		private UnityEvent m_OnEvent;
        private bool isRefresh;

		private void LateUpdate()
		{
			if(m_Target == null)
			{
				return;
			}

			pullToRefresh.anchoredPosition = m_Target.anchoredPosition;
			var pos = pullToRefresh.anchoredPosition;

			// Past -200 the second hint shows and the refresh is disarmed. Coming back to -200 or
			// above arms it, so in most cases it fires on that same frame, e.g. at y = -150.
			if(pos.y < -200)
			{
                pullToRefreshText1.SetActive(false);
                pullToRefreshText2.SetActive(true);
				isRefresh = false;
			}
			else
			{
				// Only the frame that flips back from the second hint arms the refresh, so resting
				// above -200 never re-arms it.
				if(pullToRefreshText1.activeSelf == false)
				{
					pullToRefreshText1.SetActive(true);
					pullToRefreshText2.SetActive(false);
					isRefresh = true;
				}
			}

            if(isRefresh){
    			if(pullToRefresh.anchoredPosition.y < 1f)
    			{
    				isRefresh = false;
    				m_OnEvent.Invoke();
    			}
            }
		}

		public void Setup(RectTransform target, UnityEvent onEvent)
		{
			m_Target = target;
			m_OnEvent = onEvent;
			gameObject.SetActive(true);
		}

		public void Clear()
		{
			m_Target = null;
			m_OnEvent = null;
			// Clear resets the offset set by SetYOffset so a later Setup starts from zero.
			adjust.anchoredPosition = Vector2.zero;
			gameObject.SetActive(false);
		}

		public void SetYOffset(float offset)
		{
			var pos = adjust.anchoredPosition;
			pos.y = offset;
			adjust.anchoredPosition = pos;
		}

        public void SetLastUpdate(string dateString){
            // Skipping identical text matters because SNSPullToRefresh calls this every frame.
            if(!pullToRefreshDate.text.Equals(dateString)){
                pullToRefreshDate.text = dateString;
            }
        }
    }
}
