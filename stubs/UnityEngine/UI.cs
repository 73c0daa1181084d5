// Stand-in for Unity's UI (UnityEngine.UI) and UnityEngine.Events: components that keep what is
// set (texts, sprites, colors, layout sizes) and buttons whose onClick listeners the host invokes.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public int listenerCount { get { return listeners.Count; } }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.UI
{
    public class UIBehaviour : MonoBehaviour { }
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material = new Material();
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        internal override void OnCopied() { material = new Material { color = material.color }; }
    }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public float lineSpacing = 1;
        /// <summary>Lines times the font's line height.</summary>
        public float preferredHeight { get { return text.Split('\n').Length * fontSize * 1.2f * lineSpacing; } }
        /// <summary>
        /// Width is the character count times the font size, whatever the glyphs, whereas Unity
        /// measures the laid-out text with the font.
        /// </summary>
        public float preferredWidth { get { return text.Length * fontSize; } }
    }
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;
        public bool preserveAspect;
    }
    public class RawImage : MaskableGraphic { public Texture texture; }
    public class Selectable : UIBehaviour { public bool interactable = true; public Graphic targetGraphic; }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        internal override void OnCopied() { onClick = new ButtonClickedEvent(); }
    }
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        /// <summary>
        /// Setting isOn fires no onValueChanged in this stub, unlike Unity's Toggle, whose isOn
        /// setter invokes the listeners.
        /// </summary>
        public bool isOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        internal override void OnCopied() { onValueChanged = new ToggleEvent(); }
    }
    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        string _text = "";
        /// <summary>
        /// characterLimit is not applied to assigned text here, while Unity's InputField cuts text
        /// that is longer than a positive limit.
        /// </summary>
        public string text { get { return _text; } set { _text = value ?? ""; if (textComponent != null) textComponent.text = _text; onValueChanged.Invoke(_text); } }
        public int characterLimit;
        public Text textComponent;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        internal override void OnCopied() { onValueChanged = new OnChangeEvent(); onEndEdit = new SubmitEvent(); }
    }
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        /// <summary>
        /// normalizedPosition is not tied to the vertical and horizontal values here, while in
        /// Unity it reads and writes both of them.
        /// </summary>
        public Vector2 normalizedPosition;
        public float verticalNormalizedPosition = 1, horizontalNormalizedPosition;
    }
    public class LayoutGroup : UIBehaviour { public RectOffset padding = new RectOffset(); }
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing; }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { public Vector2 spacing; public Vector2 cellSize = new Vector2(100, 100); }
    public class LayoutElement : UIBehaviour { public float preferredHeight = -1, preferredWidth = -1, minHeight = -1, minWidth = -1, flexibleHeight = -1, flexibleWidth = -1; }
    public class ContentSizeFitter : UIBehaviour { }
    public class CanvasScaler : UIBehaviour { public Vector2 referenceResolution = new Vector2(640, 1136); public float matchWidthOrHeight; }
    public class GraphicRaycaster : UIBehaviour { }
    public class Mask : UIBehaviour { }
    public class Outline : UIBehaviour { public Color effectColor; }
    public class Shadow : UIBehaviour { public Color effectColor; }
}

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public class RectOffset { public int left, right, top, bottom; }
    public class CanvasGroup : Behaviour { public float alpha = 1; public bool interactable = true, blocksRaycasts = true; }
}
