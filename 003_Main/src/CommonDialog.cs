using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// A dialog with a title, a body and buttons added at run time. Each button carries a return
/// value; pressing one closes the dialog and OnReturnAsObservable emits that value.
/// </summary>
public class CommonDialog : MonoBehaviour
{
	[SerializeField] private Text m_txtTitle;
	[SerializeField] private Text m_txtBody;
	[SerializeField] private Button m_buttonTemplate;
	[SerializeField] private Transform m_buttonRoot;

	private class ButtonEntry
	{
		public Button button;
		public Text label;
		public string text;
		public int returnValue;
	}

	private readonly List<ButtonEntry> m_buttons = new List<ButtonEntry>();
	private ButtonEntry m_defaultBackButton;
	private readonly AsyncSubject<int> m_onReturn = new AsyncSubject<int>();
	private readonly AsyncSubject<Unit> m_onClose = new AsyncSubject<Unit>();
	private bool m_isClosed = false;

	/// <summary>The key the dialog was opened with (CommonDialogManager.ShowDialogAsObservable).</summary>
	public string Key { get; set; }

	public bool IsClosed
	{
		get { return m_isClosed; }
	}

	public string TitleText
	{
		get { return m_txtTitle.text; }
		set { m_txtTitle.text = value; }
	}

	public string BodyText
	{
		get { return m_txtBody.text; }
		set { m_txtBody.text = value; }
	}

	private void Awake()
	{
		if (m_buttonTemplate != null)
		{
			m_buttonTemplate.gameObject.SetActive(false);
		}
	}

	private void OnEnable()
	{
		// No screen here: what the dialog shows goes to the console, as the add-on's dialogs do.
		Debug.Log("[Dialog] " + TitleText + ": " + BodyText + " [" + string.Join(" | ", m_buttons.ConvertAll(b => b.text)) + "]");
	}

	/// <summary>
	/// Adds a button that closes the dialog with aReturnValue. With aIsDefaultBack the back key
	/// (CommonDialogManager.InvokeDefaultBackButton) presses this button.
	/// </summary>
	public void AddButton(string aText, int aReturnValue = 0, bool aIsDefaultBack = false)
	{
		Transform parent = (m_buttonRoot != null) ? m_buttonRoot : transform;
		Button button = (m_buttonTemplate != null) ? Instantiate(m_buttonTemplate, parent) : new GameObject("Button").AddComponent<Button>();
		button.transform.SetParent(parent, false);
		button.name = aText;
		button.gameObject.SetActive(true);

		var entry = new ButtonEntry();
		entry.button = button;
		entry.label = button.GetComponentInChildren<Text>(true);
		entry.text = aText;
		entry.returnValue = aReturnValue;
		if (entry.label != null)
		{
			entry.label.text = aText;
		}
		button.onClick.AddListener(() => Return(entry.returnValue));
		m_buttons.Add(entry);

		if (aIsDefaultBack)
		{
			m_defaultBackButton = entry;
		}
	}

	/// <summary>Enables or disables every button; aSuffix is shown after each label (e.g. a countdown).</summary>
	public void SetButtonEnable(bool aEnable, string aSuffix)
	{
		foreach (var entry in m_buttons)
		{
			entry.button.interactable = aEnable;
			if (entry.label != null)
			{
				entry.label.text = entry.text + aSuffix;
			}
		}
	}

	/// <summary>Emits the return value of the button pressed, then completes.</summary>
	public UniRx.IObservable<int> OnReturnAsObservable()
	{
		return m_onReturn;
	}

	/// <summary>Closes the dialog without a return value; emits once it is closed.</summary>
	public UniRx.IObservable<Unit> CloseAsObservable()
	{
		Close();
		return m_onClose;
	}

	/// <summary>Presses the default back button; false when there is none or it is disabled.</summary>
	public bool InvokeDefaultBackButton()
	{
		if (m_defaultBackButton == null || !m_defaultBackButton.button.interactable)
		{
			return false;
		}
		Return(m_defaultBackButton.returnValue);
		return true;
	}

	private void Return(int aReturnValue)
	{
		if (m_isClosed)
		{
			return;
		}
		Close();
		m_onReturn.OnNext(aReturnValue);
		m_onReturn.OnCompleted();
	}

	private void Close()
	{
		if (m_isClosed)
		{
			return;
		}
		m_isClosed = true;
		gameObject.SetActive(false);
		Destroy(gameObject);
		m_onClose.OnNext(Unit.Default);
		m_onClose.OnCompleted();
	}
}

/// <summary>
/// Opens CommonDialogs (a copy of the template per dialog) and knows which are open, so the back
/// key can press the default button of the newest one.
/// </summary>
public class CommonDialogManager : Singleton<CommonDialogManager>
{
	[SerializeField] private CommonDialog m_template;
	[SerializeField] private Canvas m_canvas;

	private readonly List<CommonDialog> m_dialogs = new List<CommonDialog>();

	/// <summary>
	/// Opens a dialog: aSetup fills it (title, body, buttons) before it is shown, then the dialog
	/// is emitted. A dialog already open under the same key (not null) is not opened twice: that
	/// one is emitted. aSortOrder (when not -1) is the sibling index; aParent (when set) the parent.
	/// </summary>
	public UniRx.IObservable<CommonDialog> ShowDialogAsObservable(string aKey, Action<CommonDialog> aSetup, int aSortOrder = -1, Transform aParent = null)
	{
		return Observable.Defer(() =>
		{
			m_dialogs.RemoveAll(d => d == null || d.IsClosed);
			if (aKey != null)
			{
				var opened = m_dialogs.Find(d => d.Key == aKey);
				if (opened != null)
				{
					return Observable.Return(opened);
				}
			}

			Transform parent = aParent;
			if (parent == null)
			{
				parent = (m_canvas != null) ? m_canvas.transform : transform;
			}
			CommonDialog dialog = (m_template != null) ? Instantiate(m_template, parent) : new GameObject("CommonDialog").AddComponent<CommonDialog>();
			dialog.transform.SetParent(parent, false);
			if (aSortOrder != -1)
			{
				dialog.transform.SetSiblingIndex(aSortOrder);
			}
			dialog.Key = aKey;
			if (aSetup != null)
			{
				aSetup(dialog);
			}
			dialog.gameObject.SetActive(true);
			m_dialogs.Add(dialog);
			return Observable.Return(dialog);
		});
	}

	public bool AnyActiveDialog()
	{
		m_dialogs.RemoveAll(d => d == null || d.IsClosed);
		return m_dialogs.Count > 0;
	}

	/// <summary>Presses the default back button of the newest open dialog.</summary>
	public void InvokeDefaultBackButton()
	{
		m_dialogs.RemoveAll(d => d == null || d.IsClosed);
		if (m_dialogs.Count > 0)
		{
			m_dialogs[m_dialogs.Count - 1].InvokeDefaultBackButton();
		}
	}
}
