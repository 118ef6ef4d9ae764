// Stand-in of Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems) and RectTransform: the
// components keep their state (text, sprite, colour, value) so the host can show them and press their buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	/// <summary>
	/// A rect that gives only sizeDelta around the pivot: unlike Unity, where stretched anchors add
	/// the parent's span to the size, the anchors play no part here, and SetSizeWithCurrentAnchors
	/// likewise writes sizeDelta directly.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3 (value.x, value.y, localPosition.z); } }
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
		public Vector2 sizeDelta { get; set; } = new Vector2 (100, 100);
		public Vector2 anchorMin { get; set; } = new Vector2 (0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2 (0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2 (0.5f, 0.5f);
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
		public Rect rect { get { return new Rect (-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
		public void SetSizeWithCurrentAnchors (Axis axis, float size) { sizeDelta = axis == Axis.Horizontal ? new Vector2 (size, sizeDelta.y) : new Vector2 (sizeDelta.x, size); }
		public enum Axis { Horizontal, Vertical }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	public class UnityEventBase
	{
		/// <summary>
		/// Always 0 in this stub, while Unity counts the listeners set in the inspector.
		/// </summary>
		public int GetPersistentEventCount () { return 0; }
		/// Instantiate gives a clone its own event, whose listeners on objects of the clone call the clone's (as Unity's persistent calls).
		internal virtual UnityEventBase CopyFor (Func<object, object> map) { return this; }
		internal static T Repoint<T> (T call, Func<object, object> map) where T : Delegate
		{
			object target = call.Target == null ? null : map (call.Target);
			return target == null ? call : (T)Delegate.CreateDelegate (typeof (T), target, call.Method);
		}
	}
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> calls = new List<UnityAction> ();
		public void AddListener (UnityAction call) { calls.Add (call); }
		public void RemoveListener (UnityAction call) { calls.Remove (call); }
		public void RemoveAllListeners () { calls.Clear (); }
		public int ListenerCount { get { return calls.Count; } }
		public void Invoke () { foreach (UnityAction c in calls.ToArray ()) c (); }
		internal override UnityEventBase CopyFor (Func<object, object> map)
		{
			var copy = (UnityEvent)Activator.CreateInstance (GetType ());
			foreach (UnityAction c in calls) copy.calls.Add (Repoint (c, map));
			return copy;
		}
	}
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>> ();
		public void AddListener (UnityAction<T0> call) { calls.Add (call); }
		public void RemoveListener (UnityAction<T0> call) { calls.Remove (call); }
		public void RemoveAllListeners () { calls.Clear (); }
		public void Invoke (T0 arg) { foreach (UnityAction<T0> c in calls.ToArray ()) c (arg); }
		internal override UnityEventBase CopyFor (Func<object, object> map)
		{
			var copy = (UnityEvent<T0>)Activator.CreateInstance (GetType ());
			foreach (UnityAction<T0> c in calls) copy.calls.Add (Repoint (c, map));
			return copy;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive () { return isActiveAndEnabled; }
	}
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get { return FindObjectOfType<EventSystem> (); } }
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject (GameObject go) { currentSelectedGameObject = go; }
		/// <summary>
		/// Always false here, while Unity reports whether the pointer is over a UI object.
		/// </summary>
		public bool IsPointerOverGameObject () { return false; }
		public bool IsPointerOverGameObject (int id) { return false; }
	}
	public class BaseEventData
	{
		public BaseEventData (EventSystem es) { }
		public GameObject selectedObject { get; set; }
	}
	public class PointerEventData : BaseEventData
	{
		public PointerEventData (EventSystem es) : base (es) { }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerEnter { get; set; }
		public int pointerId { get; set; }
		public int clickCount { get; set; } = 1;
		public InputButton button { get; set; }
		public enum InputButton { Left, Right, Middle }
	}
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick (PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown (PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp (PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter (PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit (PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag (PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag (PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag (PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect (BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect (BaseEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit (BaseEventData eventData); }
	public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected (BaseEventData eventData); }

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }
	/// <summary>
	/// Fires only click, down and up entries; entries for any other event type never run, while
	/// Unity's EventTrigger handles them all.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent ();
		}
		public List<Entry> triggers { get; set; } = new List<Entry> ();
		public List<Entry> delegates { get { return triggers; } set { triggers = value; } }
		void Execute (EventTriggerType id, BaseEventData data) { foreach (Entry e in triggers.Where (t => t.eventID == id).ToArray ()) e.callback.Invoke (data); }
		public virtual void OnPointerClick (PointerEventData d) { Execute (EventTriggerType.PointerClick, d); }
		public virtual void OnPointerDown (PointerEventData d) { Execute (EventTriggerType.PointerDown, d); }
		public virtual void OnPointerUp (PointerEventData d) { Execute (EventTriggerType.PointerUp, d); }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent (typeof (RectTransform))]
	public class Graphic : UIBehaviour
	{
		Color colorValue = Color.white;
		float alphaTarget = -1f, alphaSpeed;
		public virtual Color color { get { return colorValue; } set { colorValue = value; } }
		public bool raycastTarget { get; set; } = true;
		public Material material { get; set; }
		public RectTransform rectTransform { get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform> (); } }
		public Canvas canvas { get { return GetComponentInParent<Canvas> (); } }
		/// Fades the alpha over the duration; the colour keeps its alpha channel, the fade multiplies it as Unity's canvas does.
		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale)
		{
			if (duration <= 0f) { canvasAlpha = alpha; alphaTarget = -1f; return; }
			alphaTarget = alpha; alphaSpeed = Mathf.Abs (alpha - canvasAlpha) / duration; unscaled = ignoreTimeScale;
		}
		/// <summary>
		/// Sets color at once and ignores the duration, while Unity tweens the canvas renderer's
		/// colour and leaves color itself unchanged.
		/// </summary>
		public void CrossFadeColor (Color c, float duration, bool ignoreTimeScale, bool useAlpha) { color = useAlpha ? c : new Color (c.r, c.g, c.b, color.a); }
		public float canvasAlpha { get; private set; } = 1f;
		bool unscaled;
		protected virtual void LateUpdate ()
		{
			if (alphaTarget < 0f) return;
			canvasAlpha = Mathf.MoveTowards (canvasAlpha, alphaTarget, alphaSpeed * (unscaled ? Time.unscaledDeltaTime : Time.deltaTime));
			if (canvasAlpha == alphaTarget) alphaTarget = -1f;
		}
		public virtual void SetAllDirty () { }
		public virtual void SetVerticesDirty () { }
		public virtual void SetLayoutDirty () { }
	}
	public class MaskableGraphic : Graphic { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
	}
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite { get; set; }
		/// <summary>
		/// Aliases sprite, so writing it replaces the base sprite; in Unity the override is a
		/// separate field that only takes precedence while set.
		/// </summary>
		public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01 (value); } }
		float fill = 1f;
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; }
		public bool preserveAspect { get; set; }
		/// <summary>
		/// Does nothing here, while Unity resizes the RectTransform to the sprite's pixel size.
		/// </summary>
		public void SetNativeSize () { }
	}
	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect (0, 0, 1, 1);
	}
	public class Mask : UIBehaviour { public bool showMaskGraphic { get; set; } = true; }
	public class Outline : UIBehaviour { public Color effectColor { get; set; } }
	public class Shadow : UIBehaviour { public Color effectColor { get; set; } }
	public class LayoutElement : UIBehaviour { public float preferredHeight { get; set; } public float preferredWidth { get; set; } }
	public class ContentSizeFitter : UIBehaviour { }
	public class GridLayoutGroup : UIBehaviour { public Vector2 cellSize { get; set; } public Vector2 spacing { get; set; } }
	public class HorizontalLayoutGroup : UIBehaviour { public float spacing { get; set; } }
	public class VerticalLayoutGroup : UIBehaviour { public float spacing { get; set; } }
	public class CanvasScaler : UIBehaviour { }
	public class GraphicRaycaster : UIBehaviour { }

	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
		public float colorMultiplier, fadeDuration;
		public static ColorBlock defaultColorBlock { get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.gray, disabledColor = Color.gray, colorMultiplier = 1, fadeDuration = 0.1f }; } }
	}
	[Serializable]
	public struct SpriteState { public Sprite highlightedSprite, pressedSprite, disabledSprite; }

	public class Selectable : UIBehaviour
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }
		public Image image { get { return targetGraphic as Image ?? GetComponent<Image> (); } set { targetGraphic = value; } }
		public Transition transition { get; set; }
		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
		public SpriteState spriteState { get; set; }
		public Animator animator { get { return GetComponent<Animator> (); } }
		public virtual void Select () { }
	}
	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent ();
		/// A press as the player makes it: only while the button is active and interactable.
		public virtual void OnPointerClick (PointerEventData eventData) { if (IsActive () && interactable) onClick.Invoke (); }
	}
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent ();
		public ToggleGroup group { get; set; }
		public Graphic graphic { get; set; }
		bool on;
		public bool isOn {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (on && group != null) foreach (Toggle t in group.toggles.Where (t => t != this)) t.isOn = false;
				if (graphic != null) graphic.enabled = on;
				onValueChanged.Invoke (on);
			}
		}
		/// <summary>
		/// Turns an on toggle off even inside a group whose allowSwitchOff is false, where Unity
		/// keeps the last toggle on.
		/// </summary>
		public virtual void OnPointerClick (PointerEventData eventData) { if (IsActive () && interactable) isOn = !isOn; }
	}
	public class ToggleGroup : UIBehaviour
	{
		internal IEnumerable<Toggle> toggles { get { return FindObjectsOfType<Toggle> ().Where (t => t.group == this); } }
		public bool allowSwitchOff { get; set; }
		public bool AnyTogglesOn () { return toggles.Any (t => t.isOn); }
		public IEnumerable<Toggle> ActiveToggles () { return toggles.Where (t => t.isOn); }
	}
	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged { get; set; } = new SliderEvent ();
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public bool wholeNumbers { get; set; }
		float v;
		public float value {
			get { return v; }
			set {
				float c = Mathf.Clamp (wholeNumbers ? Mathf.Round (value) : value, minValue, maxValue);
				if (c == v) return;
				v = c;
				onValueChanged.Invoke (v);
			}
		}
		public float normalizedValue { get { return Mathf.InverseLerp (minValue, maxValue, v); } set { value = Mathf.Lerp (minValue, maxValue, value); } }
		public RectTransform fillRect { get; set; }
		public RectTransform handleRect { get; set; }
	}
	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent ();
		float v;
		public float value { get { return v; } set { float c = Mathf.Clamp01 (value); if (c == v) return; v = c; onValueChanged.Invoke (v); } }
		public float size { get; set; } = 0.2f;
		public int numberOfSteps { get; set; }
	}
	public class ScrollRect : UIBehaviour
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent ();
		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public Scrollbar verticalScrollbar { get; set; }
		public Scrollbar horizontalScrollbar { get; set; }
		Vector2 pos = new Vector2 (0, 1);
		/// <summary>
		/// Only stores the position and raises the event; unlike Unity, the content is not moved.
		/// </summary>
		public Vector2 normalizedPosition { get { return pos; } set { if (pos == value) return; pos = value; onValueChanged.Invoke (pos); } }
		public float verticalNormalizedPosition { get { return pos.y; } set { normalizedPosition = new Vector2 (pos.x, value); } }
		public float horizontalNormalizedPosition { get { return pos.x; } set { normalizedPosition = new Vector2 (value, pos.y); } }
		public Vector2 velocity { get; set; }
		public void StopMovement () { velocity = Vector2.zero; }
	}
	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent ();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent ();
		string t = "";
		/// <summary>
		/// Raises onValueChanged even when the text is unchanged and ignores characterLimit, while
		/// Unity skips equal text and truncates to the limit.
		/// </summary>
		public string text { get { return t; } set { t = value ?? ""; onValueChanged.Invoke (t); } }
		public Text textComponent { get; set; }
		public Graphic placeholder { get; set; }
		public int characterLimit { get; set; }
	}
}

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
