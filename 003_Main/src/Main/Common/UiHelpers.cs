using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UniRx;

namespace Main.Common
{
	/// <summary>
	/// A row of tab buttons of which one is selected. Pressing another tab selects it and raises
	/// OnSelectTab with its index.
	/// </summary>
	public class TabButtonPanel : MonoBehaviour
	{
		[Serializable]
		public class SelectTabEvent : UnityEvent<int> { }

		[SerializeField] private Button[] tabButtons = new Button[0];
		[SerializeField] private GameObject[] selectedMarks = new GameObject[0];

		public SelectTabEvent OnSelectTab = new SelectTabEvent();

		private int currentTabIndex = -1;

		public int CurrentTabIndex
		{
			get { return currentTabIndex; }
		}

		private void Start()
		{
			for (int i = 0; i < tabButtons.Length; i++)
			{
				int index = i;
				tabButtons[i].OnClickAsObservable().Subscribe(_ => SelectTab(index)).AddTo(this);
			}
		}

		/// <summary>
		/// Selects aIndex, without raising OnSelectTab, when no tab is selected yet (the first
		/// display) and returns true; returns false, changing nothing, when a tab is already selected.
		/// </summary>
		public bool Init(int aIndex)
		{
			if (currentTabIndex >= 0)
			{
				return false;
			}
			ApplySelection(aIndex);
			return true;
		}

		/// <summary>Selects aIndex and raises OnSelectTab.</summary>
		public void SelectTab(int aIndex)
		{
			ApplySelection(aIndex);
			OnSelectTab.Invoke(aIndex);
		}

		private void ApplySelection(int aIndex)
		{
			currentTabIndex = aIndex;
			for (int i = 0; i < tabButtons.Length; i++)
			{
				tabButtons[i].interactable = (i != aIndex);
			}
			for (int i = 0; i < selectedMarks.Length; i++)
			{
				selectedMarks[i].SetActive(i == aIndex);
			}
		}
	}

	/// <summary>
	/// A confirm-by-holding button: onStartPress when pressed, onStopPress when released early,
	/// onFinish once it has been held for pressTime seconds (game time).
	/// </summary>
	public class EventHelperLongPressConfirm : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		[SerializeField] private float pressTime = 1.5f;

		public UnityEvent onStartPress = new UnityEvent();
		public UnityEvent onStopPress = new UnityEvent();
		public UnityEvent onFinish = new UnityEvent();

		private bool pressing = false;
		private float elapsed = 0f;


		public void OnPointerDown(PointerEventData eventData)
		{
			pressing = true;
			elapsed = 0f;
			onStartPress.Invoke();
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			Stop();
		}

		private void Stop()
		{
			if (!pressing)
			{
				return;
			}
			pressing = false;
			elapsed = 0f;
			onStopPress.Invoke();
		}

		private void OnDisable()
		{
			pressing = false;
			elapsed = 0f;
		}

		private void Update()
		{
			if (!pressing)
			{
				return;
			}
			elapsed += Time.deltaTime;
			if (elapsed >= pressTime)
			{
				pressing = false;
				elapsed = 0f;
				onFinish.Invoke();
			}
		}
	}

	/// <summary>Emits once each time the pointer has been held down on this object for holdTime seconds.</summary>
	public class ObservableLongPointerDownTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		[SerializeField] private float holdTime = 0.5f;

		private Subject<Unit> onLongPointerDown;
		private bool pressing = false;
		private float elapsed = 0f;

		public UniRx.IObservable<Unit> OnLongPointerDownAsObservable()
		{
			if (onLongPointerDown == null)
			{
				onLongPointerDown = new Subject<Unit>();
			}
			return onLongPointerDown;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			pressing = true;
			elapsed = 0f;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			pressing = false;
		}

		private void Update()
		{
			if (!pressing)
			{
				return;
			}
			elapsed += Time.deltaTime;
			if (elapsed >= holdTime)
			{
				pressing = false;
				if (onLongPointerDown != null)
				{
					onLongPointerDown.OnNext(Unit.Default);
				}
			}
		}

		private void OnDestroy()
		{
			if (onLongPointerDown != null)
			{
				onLongPointerDown.OnCompleted();
			}
		}
	}

	/// <summary>
	/// Grows a multi-line input field's layout height with its text: one line height per line,
	/// from minLine to maxLine lines.
	/// </summary>
	public class MultiLineInputFieldResizer : MonoBehaviour
	{
		[SerializeField] private LayoutElement layoutElement;
		[SerializeField] private float lineHeight = 30f;
		[SerializeField] private float padding = 10f;
		[SerializeField] private int minLine = 1;
		[SerializeField] private int maxLine = 5;

		public void SetData(string aText)
		{
			int lines = string.IsNullOrEmpty(aText) ? 1 : aText.Split('\n').Length;
			lines = Mathf.Clamp(lines, minLine, maxLine);
			layoutElement.preferredHeight = lines * lineHeight + padding;
		}
	}
}

namespace Main
{
	/// <summary>
	/// A text that scrolls across its mask from right to left (a notice ticker). Play starts it
	/// from the right edge; it repeats until the object is disabled.
	/// </summary>
	public class FlowingTxt : MonoBehaviour
	{
		[SerializeField] private RectTransform mask;
		[SerializeField] private RectTransform text;
		[SerializeField] private float speed = 100f;

		private bool playing = false;

		public void Play()
		{
			playing = true;
			Restart();
		}

		private void Restart()
		{
			var pos = text.anchoredPosition;
			pos.x = mask.rect.width;
			text.anchoredPosition = pos;
		}

		private void OnDisable()
		{
			playing = false;
		}

		private void Update()
		{
			if (!playing)
			{
				return;
			}
			var pos = text.anchoredPosition;
			pos.x -= speed * Time.deltaTime;
			text.anchoredPosition = pos;
			if (pos.x < -text.rect.width)
			{
				Restart();
			}
		}
	}
}

namespace Main.Competition
{
	/// <summary>Shows a reward of the reward master: its icon and its amount.</summary>
	public class RewardUiSetter : MonoBehaviour
	{
		[SerializeField] private Image imgIcon;
		[SerializeField] private Text txtNum;

		public int RewardId { get; private set; }

		public void SetDataNum(int aRewardId)
		{
			RewardId = aRewardId;
			var record = Singleton<AcMasterDataReward>.Instance.GetRecordById(aRewardId);
			gameObject.SetActive(record != null);
			if (record == null)
			{
				return;
			}
			txtNum.text = record.Num();
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(record.Icon(), true).Subscribe(s => imgIcon.sprite = s);
		}
	}
}

/// <summary>A UI rectangle the user can drag around inside its parent (enabled toggles dragging).</summary>
public class DraggableRect : MonoBehaviour, IDragHandler
{
	public void OnDrag(PointerEventData eventData)
	{
		if (!enabled)
		{
			return;
		}
		var rect = transform as RectTransform;
		if (rect != null)
		{
			rect.anchoredPosition += eventData.delta;
		}
	}
}
