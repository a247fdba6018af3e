/*
 * Binds a pull-to-refresh header view to this component's enable and disable events. On enable it
 * records the current server time, applies the configured Y offset and passes the scroll target
 * and refresh event to the view. On disable it clears the view. After Start, every frame formats
 * LastUpdate through ServerDateTime and pushes that text to the view, which rewrites its label
 * only when the text changes.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UniRx;
using UniRx.Triggers;
using Network.WebSocket;
using SerializableType;

namespace Main.Sns {
    public class SNSPullToRefresh : MonoBehaviour {
        [SerializeField]
        private SNSPullToRefreshView m_SnsPullToRefreshView;
        [SerializeField]
        private RectTransform m_TargetRectTransform;
        [SerializeField]
        private float m_YOffset;
        [SerializeField]
        private UnityEvent m_OnEvent;
        private DateTime m_LastUpdate;
        public DateTime LastUpdate
        {
            get { return m_LastUpdate; }
            set { m_LastUpdate = value; }
        }
        private void Start()
        {
            this.UpdateAsObservable()
                .Subscribe(_ => {
                if(m_SnsPullToRefreshView != null){
                    // Runs each frame, so it also picks up changes that SetLastUpdateNowTimeDate
                    // makes after enabling.
                    var currentDateTime = ServerDateTime.FromUnixTimeFormat(LastUpdate);
                    m_SnsPullToRefreshView.SetLastUpdate(currentDateTime);
                }
            });
        }

        /// <summary>
        /// Raises the enable event.
        /// </summary>
        private void OnEnable()
        {
            if(m_SnsPullToRefreshView != null){
                // The time is stamped before Setup so that the label shown right after enabling
                // reflects this enable.
                SetLastUpdateNowTimeDate();
                m_SnsPullToRefreshView.SetYOffset(m_YOffset);
                m_SnsPullToRefreshView.Setup(m_TargetRectTransform, m_OnEvent);
            }
   		}

        /// <summary>
        /// Raises the disable event.
        /// </summary>
        private void OnDisable()
        {
            if(m_SnsPullToRefreshView != null){
                m_SnsPullToRefreshView.Clear();
            }
		}

        public void SetLastUpdateNowTimeDate(){
            var now = ServerDateTime.Now();
            LastUpdate = now;
        }
	}
}
