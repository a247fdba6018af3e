/*
 * Turns pointer clicks on this object into calls of the onClick UnityEvent, dropping clicks while
 * IsEnabled is false; AddClickHandler adds listeners at runtime.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UniRx;
using UniRx.Triggers;

namespace Main.World {
	public class HeroEventHandler : ObservableTriggerBase, IPointerClickHandler {
		public bool IsEnabled = true;
		[SerializeField] private UnityEvent onClick;

		private Subject<PointerEventData> onPointerClick = new Subject<PointerEventData>();

		void Start() {
			// The first click passes, and further clicks within the next 10 frames are dropped.
			// Clicks arriving before Start subscribes are lost, since the Subject keeps none.
			onPointerClick.ThrottleFirstFrame(10).Subscribe(_ => {
				onClick.Invoke();
			});

		}

		public void OnPointerClick(PointerEventData eventData) {
			if (IsEnabled) {		
				onPointerClick.OnNext(eventData);
			}
		}

		public void AddClickHandler(UnityAction handler) {
			this.onClick.AddListener(handler);
		}

		protected override void RaiseOnCompletedOnDestroy()
		{
			if (onPointerClick != null) onPointerClick.OnCompleted();
		}
	}
}
