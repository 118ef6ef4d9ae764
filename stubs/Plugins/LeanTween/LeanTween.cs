// Stand-in of the LeanTween tweening library: the LeanTween calls the scripts make (move*, scale, rotate*, alpha,
// value, cancel, cancelAll) and the LeanTweenType values they pass. In-process and plain: every call makes an
// LTDescr that a hidden DontDestroyOnLoad runner advances in its Update with Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	once,
	clamp,
	pingPong,
	linear,
	easeInQuad,
	easeInOutSine,
	easeInOutBounce,
	easeShake
}

public class LeanTween
{
	private static readonly List<LTDescr> tweens = new List<LTDescr>();
	private static LeanTweenRunner runner;

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		return Push(gameObject, LTDescr.TweenAction.Move, time).SetTo(to);
	}

	/// <summary>Moves the anchored position of a UI element.</summary>
	public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
	{
		return Push(rectTrans.gameObject, LTDescr.TweenAction.CanvasMove, time).SetTo(to);
	}

	public static LTDescr moveX(GameObject gameObject, float to, float time)
	{
		return Push(gameObject, LTDescr.TweenAction.MoveX, time).SetTo(new Vector3(to, 0f, 0f));
	}

	public static LTDescr moveY(GameObject gameObject, float to, float time)
	{
		return Push(gameObject, LTDescr.TweenAction.MoveY, time).SetTo(new Vector3(to, 0f, 0f));
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		return Push(gameObject, LTDescr.TweenAction.MoveLocalX, time).SetTo(new Vector3(to, 0f, 0f));
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		return Push(gameObject, LTDescr.TweenAction.MoveLocalY, time).SetTo(new Vector3(to, 0f, 0f));
	}

	public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
	{
		return Push(rectTrans.gameObject, LTDescr.TweenAction.Scale, time).SetTo(to);
	}

	/// <summary>Turns a UI element about its z axis to the given angle.</summary>
	public static LTDescr rotate(RectTransform rectTrans, float to, float time)
	{
		return Push(rectTrans.gameObject, LTDescr.TweenAction.CanvasRotateZ, time).SetTo(new Vector3(to, 0f, 0f));
	}

	/// <summary>Turns the object by add degrees about its own (local) axis, around its pivot.</summary>
	public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
	{
		LTDescr descr = Push(gameObject, LTDescr.TweenAction.RotateAround, time).SetTo(new Vector3(add, 0f, 0f));
		descr.axis = axis;
		return descr;
	}

	public static LTDescr rotateAround(RectTransform rectTrans, Vector3 axis, float add, float time)
	{
		return rotateAround(rectTrans.gameObject, axis, add, time);
	}

	/// <summary>Fades the UI Graphics of the element and its children.</summary>
	public static LTDescr alpha(RectTransform rectTrans, float to, float time)
	{
		return Push(rectTrans.gameObject, LTDescr.TweenAction.Alpha, time).SetTo(new Vector3(to, 0f, 0f));
	}

	/// <summary>Fades the SpriteRenderers (and any UI Graphics) of the object and its children.</summary>
	public static LTDescr alpha(GameObject gameObject, float to, float time)
	{
		return Push(gameObject, LTDescr.TweenAction.Alpha, time).SetTo(new Vector3(to, 0f, 0f));
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
	}

	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		LTDescr descr = Push(gameObject, LTDescr.TweenAction.ValueFloat, time).SetTo(new Vector3(to, 0f, 0f));
		descr.from = new Vector3(from, 0f, 0f);
		return descr;
	}

	public static LTDescr value(GameObject gameObject, Vector2 from, Vector2 to, float time)
	{
		LTDescr descr = Push(gameObject, LTDescr.TweenAction.ValueVector2, time).SetTo(to);
		descr.from = from;
		return descr;
	}

	public static LTDescr value(GameObject gameObject, Vector3 from, Vector3 to, float time)
	{
		LTDescr descr = Push(gameObject, LTDescr.TweenAction.ValueVector3, time).SetTo(to);
		descr.from = from;
		return descr;
	}

	public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
	{
		LTDescr descr = Push(gameObject, LTDescr.TweenAction.ValueColor, time);
		descr.fromColor = from;
		descr.toColor = to;
		return descr;
	}

	/// <summary>Drops every tween of the object; their onComplete is not called.</summary>
	public static void cancel(GameObject gameObject)
	{
		foreach (LTDescr descr in tweens.ToArray())
		{
			if (!descr.done && (object)descr.gameObject == (object)gameObject)
			{
				Remove(descr);
			}
		}
	}

	/// <summary>Drops every running tween, calling their onComplete first when callComplete is true.</summary>
	public static void cancelAll(bool callComplete)
	{
		LTDescr[] all = tweens.ToArray();
		foreach (LTDescr descr in all)
		{
			Remove(descr);
		}
		if (callComplete)
		{
			foreach (LTDescr descr in all)
			{
				descr.CallOnComplete();
			}
		}
	}

	private static LTDescr Push(GameObject gameObject, LTDescr.TweenAction action, float time)
	{
		if (gameObject == null)
		{
			Debug.LogError("LeanTween: the GameObject to tween is null.");
		}
		EnsureRunner();
		LTDescr descr = new LTDescr(gameObject, action, time);
		tweens.Add(descr);
		return descr;
	}

	private static void Remove(LTDescr descr)
	{
		descr.done = true;
		tweens.Remove(descr);
	}

	private static void EnsureRunner()
	{
		if (runner != null)
		{
			return;
		}
		// A new runner means the old one went with everything else (the engine was reset): so did their tweens.
		tweens.Clear();
		GameObject go = new GameObject("~LeanTween");
		UnityEngine.Object.DontDestroyOnLoad(go);
		runner = go.AddComponent<LeanTweenRunner>();
	}

	/// <summary>Advances every tween by one frame; the ones that end are dropped and then call their onComplete.</summary>
	internal static void Step(float dt)
	{
		foreach (LTDescr descr in tweens.ToArray())
		{
			if (descr.done)
			{
				continue;
			}
			if (descr.gameObject == null)
			{
				// The object was destroyed (a scene load, Destroy): its tweens go with it.
				Remove(descr);
				continue;
			}
			// A callback that throws is logged and the other tweens go on, as a frame does in the engine.
			try
			{
				if (descr.Advance(dt))
				{
					Remove(descr);
					descr.CallOnComplete();
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}

/// <summary>The hidden object that runs the tweens each frame.</summary>
internal class LeanTweenRunner : MonoBehaviour
{
	private void Update()
	{
		LeanTween.Step(Time.deltaTime);
	}
}
