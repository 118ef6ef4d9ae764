// Stand-in of the iTween tweening library: MoveTo, FadeTo, ColorTo, StopByName and Hash, as the game calls them.
// In-process and plain: each call adds an iTween component to the target GameObject; the component moves the
// transform (or changes the alpha of its SpriteRenderers and UI Graphics) over the frames with Time.deltaTime,
// honouring time, delay, easetype, looptype and name, and at the end sends oncomplete (with oncompleteparams) to
// oncompletetarget (the target by default) by GameObject.SendMessage.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad,
		easeOutExpo,
		easeInOutExpo,
		linear
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	private enum Kind
	{
		Move,
		Color
	}

	private const float DefaultTime = 1f;
	private const EaseType DefaultEase = EaseType.easeOutExpo;

	private Kind kind;
	private string tweenName;
	private float duration;
	private float delay;
	private EaseType easeType;
	private LoopType loopType;
	private bool isLocal;
	private string onComplete;
	private object onCompleteParams;
	private GameObject onCompleteTarget;

	// Move: which axes are driven and their end values.
	private bool hasX, hasY, hasZ;
	private Vector3 endPosition;
	private Vector3 startPosition;

	// Colour: the end alpha and each renderer's starting colour.
	private float endAlpha;
	private SpriteRenderer[] spriteRenderers;
	private Graphic[] graphics;
	private Color[] spriteStartColors;
	private Color[] graphicStartColors;

	private float elapsed;
	private bool started;
	private bool reverse;
	private bool finished;
	private int startOrder;
	private static int startCounter;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash needs pairs of key and value.");
			return null;
		}
		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Move);
		if (tween == null)
		{
			return;
		}
		// Unlike iTween, which also takes a Transform for "position", this stub takes only a
		// Vector3; any other value throws an InvalidCastException.
		if (args.Contains("position"))
		{
			tween.endPosition = (Vector3)args["position"];
			tween.hasX = tween.hasY = tween.hasZ = true;
		}
		if (args.Contains("x"))
		{
			tween.endPosition.x = ToFloat(args["x"]);
			tween.hasX = true;
		}
		if (args.Contains("y"))
		{
			tween.endPosition.y = ToFloat(args["y"]);
			tween.hasY = true;
		}
		if (args.Contains("z"))
		{
			tween.endPosition.z = ToFloat(args["z"]);
			tween.hasZ = true;
		}
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		LaunchColor(target, args);
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		LaunchColor(target, args);
	}

	/// <summary>Stops the tweens on target that were given this name; they send no oncomplete.</summary>
	public static void StopByName(GameObject target, string name)
	{
		if (target == null)
		{
			return;
		}
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween != null && !tween.finished && tween.tweenName == name)
			{
				tween.Stop();
			}
		}
	}

	private static void LaunchColor(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Color);
		if (tween == null)
		{
			return;
		}
		// In this stub, FadeTo and ColorTo both fade only the alpha: they read "alpha" (1 when
		// absent) and ignore "color", "r", "g" and "b". iTween's ColorTo tweens the whole colour.
		tween.endAlpha = args.Contains("alpha") ? ToFloat(args["alpha"]) : 1f;
	}

	private static iTween Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (target == null)
		{
			Debug.LogError("iTween: the target GameObject is null.");
			return null;
		}
		if (args == null)
		{
			args = new Hashtable();
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.tweenName = args.Contains("name") ? (string)args["name"] : null;
		// iTween also accepts "speed" in place of "time". This stub ignores it, so such a tween
		// runs for the one-second default.
		tween.duration = args.Contains("time") ? ToFloat(args["time"]) : DefaultTime;
		tween.delay = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
		// This stub accepts only the enum values for "easetype" and "looptype", and a string name
		// throws an InvalidCastException. iTween also accepts the type's name as a string.
		tween.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : DefaultEase;
		tween.loopType = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		tween.onComplete = args.Contains("oncomplete") ? (string)args["oncomplete"] : null;
		tween.onCompleteParams = args.Contains("oncompleteparams") ? args["oncompleteparams"] : null;
		tween.onCompleteTarget = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
		return tween;
	}

	private static float ToFloat(object value)
	{
		return Convert.ToSingle(value);
	}

	private void Update()
	{
		if (finished)
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (!started)
		{
			if (elapsed < delay)
			{
				return;
			}
			elapsed -= delay;
			Begin();
		}

		float percentage = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		Apply(Ease(easeType, reverse ? 1f - percentage : percentage));
		if (percentage < 1f)
		{
			return;
		}

		switch (loopType)
		{
			case LoopType.loop:
				elapsed = 0f;
				break;
			case LoopType.pingPong:
				elapsed = 0f;
				reverse = !reverse;
				break;
			default:
				Complete();
				break;
		}
	}

	/// <summary>
	/// Reads the start values once the delay has passed. A newer tween of the same kind on the object
	/// replaces the older ones, which stop where they are.
	/// </summary>
	private void Begin()
	{
		started = true;
		startOrder = ++startCounter;
		foreach (iTween other in gameObject.GetComponents<iTween>())
		{
			if (other != null && other != this && other.started && !other.finished && other.kind == kind && other.startOrder < startOrder)
			{
				other.Stop();
			}
		}

		if (kind == Kind.Move)
		{
			startPosition = isLocal ? transform.localPosition : transform.position;
			if (!hasX) endPosition.x = startPosition.x;
			if (!hasY) endPosition.y = startPosition.y;
			if (!hasZ) endPosition.z = startPosition.z;
		}
		else
		{
			spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
			graphics = gameObject.GetComponentsInChildren<Graphic>(true);
			spriteStartColors = new Color[spriteRenderers.Length];
			for (int i = 0; i < spriteRenderers.Length; i++)
			{
				spriteStartColors[i] = spriteRenderers[i].color;
			}
			graphicStartColors = new Color[graphics.Length];
			for (int i = 0; i < graphics.Length; i++)
			{
				graphicStartColors[i] = graphics[i].color;
			}
		}
	}

	private void Apply(float t)
	{
		if (kind == Kind.Move)
		{
			Vector3 position = Vector3.LerpUnclamped(startPosition, endPosition, t);
			if (isLocal)
			{
				transform.localPosition = position;
			}
			else
			{
				transform.position = position;
			}
			return;
		}

		for (int i = 0; i < spriteRenderers.Length; i++)
		{
			if (spriteRenderers[i] != null)
			{
				Color color = spriteRenderers[i].color;
				color.a = Mathf.LerpUnclamped(spriteStartColors[i].a, endAlpha, t);
				spriteRenderers[i].color = color;
			}
		}
		for (int i = 0; i < graphics.Length; i++)
		{
			if (graphics[i] != null)
			{
				Color color = graphics[i].color;
				color.a = Mathf.LerpUnclamped(graphicStartColors[i].a, endAlpha, t);
				graphics[i].color = color;
			}
		}
	}

	private void Stop()
	{
		finished = true;
		Destroy(this);
	}

	private void Complete()
	{
		Stop();
		if (string.IsNullOrEmpty(onComplete) || onCompleteTarget == null)
		{
			return;
		}
		if (onCompleteParams != null)
		{
			onCompleteTarget.SendMessage(onComplete, onCompleteParams);
		}
		else
		{
			onCompleteTarget.SendMessage(onComplete);
		}
	}

	private static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.easeInQuad:
				return t * t;
			case EaseType.easeOutExpo:
				return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f) return 0f;
				if (t >= 1f) return 1f;
				return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
			default:
				return t;
		}
	}
}
