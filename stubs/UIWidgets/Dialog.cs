// Stand-in for UIWidgets (the uGUI list/dialog add-on): dialogs. A dialog is registered once as a
// named template; Dialog.Template(name) gives a shown copy, Show fills its title and message and
// makes one button per action (a copy of DefaultButton); a button runs its action and the dialog
// hides when the action returns true. Hide puts the copy back for reuse.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
	/// <summary>Button label → action; an action returning true closes the dialog.</summary>
	public class DialogActions : Dictionary<string, Func<bool>>
	{
	}

	/// <summary>Named templates of T and the hidden copies of each kept for reuse.</summary>
	public class Templates<T> where T : Component
	{
		private readonly Dictionary<string, T> m_templates = new Dictionary<string, T>();
		private readonly Dictionary<string, List<T>> m_cache = new Dictionary<string, List<T>>();

		/// <summary>True when a template of that name is registered and its object still exists.</summary>
		public bool Exists(string name)
		{
			T template;
			return m_templates.TryGetValue(name, out template) && template != null;
		}

		/// <summary>Registers the template under the name (hidden; it is only copied from).</summary>
		public void Add(string name, T template, bool replace = true)
		{
			if (Exists(name) && !replace)
			{
				throw new ArgumentException("A template named " + name + " is registered already.");
			}
			m_templates[name] = template;
			template.gameObject.SetActive(false);
		}

		/// <summary>A copy of the named template (a hidden one reused when there is one).</summary>
		public T Instance(string name)
		{
			T template;
			if (!m_templates.TryGetValue(name, out template) || template == null)
			{
				throw new ArgumentException("No template named " + name + ".");
			}
			List<T> cached;
			T instance;
			if (m_cache.TryGetValue(name, out cached))
			{
				cached.RemoveAll(c => c == null);
			}
			if (cached != null && cached.Count > 0)
			{
				instance = cached[cached.Count - 1];
				cached.RemoveAt(cached.Count - 1);
			}
			else
			{
				instance = UnityEngine.Object.Instantiate(template, template.transform.parent);
			}
			instance.gameObject.SetActive(true);
			return instance;
		}

		/// <summary>Hides the copy and keeps it for the next Instance of that name.</summary>
		public void ToCache(T instance, string name)
		{
			instance.gameObject.SetActive(false);
			List<T> cached;
			if (!m_cache.TryGetValue(name, out cached))
			{
				cached = new List<T>();
				m_cache[name] = cached;
			}
			cached.Add(instance);
		}
	}

	public class Dialog : MonoBehaviour
	{
		public Text TitleText;
		public Text ContentText;
		public Image Icon;
		/// <summary>The button the action buttons are copied from.</summary>
		public Button DefaultButton;

		private static readonly Templates<Dialog> s_templates = new Templates<Dialog>();

		private string m_templateName;
		private readonly List<Button> m_buttons = new List<Button>();

		public static Templates<Dialog> Templates
		{
			get { return s_templates; }
		}

		/// <summary>A dialog made from the named template.</summary>
		public static Dialog Template(string name)
		{
			Dialog dialog = s_templates.Instance(name);
			dialog.m_templateName = name;
			return dialog;
		}

		/// <summary>The action that closes the dialog.</summary>
		public static bool Close()
		{
			return true;
		}

		public void Show(string title = null, string message = null, DialogActions buttons = null, string focusButton = null, Vector3? position = null, Sprite icon = null, bool modal = false, Sprite modalSprite = null, Color? modalColor = null, Canvas canvas = null)
		{
			if (canvas != null)
			{
				transform.SetParent(canvas.transform, false);
			}
			if (position.HasValue)
			{
				transform.localPosition = position.Value;
			}
			if (TitleText != null && title != null)
			{
				TitleText.text = title;
			}
			if (ContentText != null && message != null)
			{
				ContentText.text = message;
			}
			if (Icon != null && icon != null)
			{
				Icon.sprite = icon;
			}

			foreach (Button old in m_buttons)
			{
				Destroy(old.gameObject);
			}
			m_buttons.Clear();
			if (buttons != null && DefaultButton != null)
			{
				foreach (KeyValuePair<string, Func<bool>> entry in buttons)
				{
					Button button = Instantiate(DefaultButton, DefaultButton.transform.parent);
					button.gameObject.name = entry.Key;
					button.gameObject.SetActive(true);
					Text label = button.GetComponentInChildren<Text>();
					if (label != null)
					{
						label.text = entry.Key;
					}
					Func<bool> action = entry.Value;
					button.onClick.AddListener(() =>
					{
						if (action == null || action())
						{
							Hide();
						}
					});
					m_buttons.Add(button);
				}
				DefaultButton.gameObject.SetActive(false);
			}
			gameObject.SetActive(true);
			// No screen here: what the dialog shows goes to the console.
			// A dialog without actions shows its own buttons (its helper's): they are listed by name.
			var names = new List<string>();
			if (buttons != null) names.AddRange(buttons.Keys);
			else foreach (Button b in GetComponentsInChildren<Button>()) names.Add(b.name);
			Debug.Log("[Dialog] " + (TitleText != null ? TitleText.text : title) + ": " + (ContentText != null ? ContentText.text : message)
				+ (names.Count > 0 ? " [" + string.Join(" | ", names) + "]" : ""));
		}

		/// <summary>Hides the dialog; one made from a template goes back to be reused.</summary>
		public void Hide()
		{
			if (m_templateName != null)
			{
				s_templates.ToCache(this, m_templateName);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
}
