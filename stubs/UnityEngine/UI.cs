// Stand-in for the engine (UnityEngine): UnityEngine.UI components (Graphic, Text, Image, Button, Toggle, ToggleGroup, InputField, Dropdown, Slider, ScrollRect, layout) plus Canvas/CanvasGroup — state is kept and events fire; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        /// <summary>True when no Canvas sits above this one in the hierarchy.</summary>
        public bool isRootCanvas
        {
            get
            {
                Transform p = transform.parent;
                while (p != null)
                {
                    if (p.GetComponent<Canvas>() != null) return false;
                    p = p.parent;
                }
                return true;
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public enum TextAnchor
    {
        MiddleCenter = 4
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The point of the rect's plane under a screen point, in the rect's local space: without a camera
        /// the screen is the canvas plane (overlay), with one the camera's ray is cut with the rect's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (cam == null)
                world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            else
            {
                Ray ray = cam.ScreenPointToRay(new Vector3(screenPoint.x, screenPoint.y, 0f));
                Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
                float enter;
                if (!plane.Raycast(ray, out enter)) return false;
                world = ray.GetPoint(enter);
            }
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            if (cam != null) return cam.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f));
            return new Ray(new Vector3(screenPos.x, screenPos.y, 0f), Vector3.forward);
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        Color m_color = Color.white;

        public virtual Color color { get { return m_color; } set { m_color = value; } }
        public virtual Material material { get; set; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_text = "";

        public Text() { color = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f); }

        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
        public int fontSize { get; set; } = 14;

        // No glyphs are laid out: one line height per line.
        public virtual float preferredHeight
        {
            get
            {
                if (m_text.Length == 0) return 0f;
                return m_text.Split('\n').Length * fontSize;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        float m_fillAmount = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_fillAmount; } set { m_fillAmount = Mathf.Clamp01(value); } }
        public bool fillClockwise { get; set; } = true;

    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }

        /// <summary>Sizes the rect to the texture's pixel size.</summary>
        public void SetNativeSize()
        {
            if (texture == null || rectTransform == null) return;
            rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        bool m_interactable = true;

        public bool interactable { get { return m_interactable; } set { m_interactable = value; } }
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        /// <summary>Interactable and not blocked by a CanvasGroup above it.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_interactable) return false;
            Transform t = transform;
            while (t != null)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
                t = t.parent;
            }
            return true;
        }

        // There is no selection focus to move here.
        public virtual void Select() { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>A tap: fires onClick when the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored here, so a click with any pointer button fires onClick; Unity's
            // Button acts only on the left button.
            if (!IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        bool m_isOn;
        ToggleGroup m_group;

        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>The group this toggle is one of (one on at a time).</summary>
        public ToggleGroup group
        {
            get { return m_group; }
            set
            {
                if (m_group != null) m_group.m_toggles.Remove(this);
                m_group = value;
                if (m_group != null) m_group.m_toggles.Add(this);
            }
        }

        /// <summary>Setting a new value fires onValueChanged; in a group, turning one on first turns the
        /// others off, and the one on stays on.</summary>
        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value) return;
                if (!value && m_group != null && !m_group.m_toggles.Exists(t => t != this && t.m_isOn)) return;
                m_isOn = value;
                if (value && m_group != null)
                    foreach (Toggle other in m_group.m_toggles.ToArray()) if (other != this) other.isOn = false;
                onValueChanged.Invoke(m_isOn);
            }
        }

        /// <summary>A tap flips isOn when the toggle is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored here, so any pointer button flips the toggle; Unity's Toggle
            // reacts only to the left button.
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    /// <summary>Toggles of which one at a time is on (their group set to it).</summary>
    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> m_toggles = new List<Toggle>();
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        string m_text = "";

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public Graphic placeholder { get; set; }

        /// <summary>Setting a different text fires onValueChanged.</summary>
        public string text
        {
            get { return m_text; }
            set
            {
                string v = value ?? "";
                if (v == m_text) return;
                m_text = v;
                onValueChanged.Invoke(m_text);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }

            public string text { get; set; }
            public Sprite image { get; set; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        List<OptionData> m_options = new List<OptionData>();
        int m_value;

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public Text captionText { get; set; }

        public List<OptionData> options
        {
            get { return m_options; }
            set { m_options = value ?? new List<OptionData>(); RefreshShownValue(); }
        }

        /// <summary>The chosen index (clamped to the options); a change fires onValueChanged.</summary>
        public int value
        {
            get { return m_value; }
            set
            {
                int v = Mathf.Clamp(value, 0, Math.Max(0, m_options.Count - 1));
                if (v == m_value) return;
                m_value = v;
                RefreshShownValue();
                onValueChanged.Invoke(m_value);
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string s in options) m_options.Add(new OptionData(s));
            RefreshShownValue();
        }
        public void ClearOptions() { m_options.Clear(); m_value = 0; RefreshShownValue(); }

        /// <summary>Puts the chosen option into the caption.</summary>
        public void RefreshShownValue()
        {
            OptionData d = m_value >= 0 && m_value < m_options.Count ? m_options[m_value] : null;
            if (captionText != null) captionText.text = d != null ? d.text ?? "" : "";
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float m_value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;

        /// <summary>Clamped to [minValue, maxValue]; a change fires onValueChanged.</summary>
        public float value
        {
            get { return m_value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_value) return;
                m_value = v;
                onValueChanged.Invoke(m_value);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        float m_verticalNormalizedPosition;

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        /// <summary>0 (bottom) .. 1 (top); a change fires onValueChanged with (0, value).</summary>
        public float verticalNormalizedPosition
        {
            // Here this is only a stored, clamped number, and content is never moved. Unity works
            // it out from the content and viewport bounds, and setting it moves the content.
            get { return m_verticalNormalizedPosition; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == m_verticalNormalizedPosition) return;
                m_verticalNormalizedPosition = v;
                onValueChanged.Invoke(new Vector2(0f, v));
            }
        }

        public void StopMovement() { velocity = Vector2.zero; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        public float minWidth { get; set; } = -1f;
        public float minHeight { get; set; } = -1f;
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
        public float flexibleWidth { get; set; } = -1f;
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();

        // The stand-in does no layout pass of its own; the game's explicit calls are accepted.
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    [RequireComponent(typeof(RectTransform))]
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }

    public class Shadow : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Outline : Shadow { }
}
