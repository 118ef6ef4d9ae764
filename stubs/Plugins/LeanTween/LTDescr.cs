// Stand-in of LeanTween's LTDescr: one running tween and the chained setters the scripts call (setEase, setDelay,
// setLoopType, setLoopClamp, setLoopPingPong, setRepeat, setOnComplete, setOnCompleteParam, setOnUpdate).
// In-process and plain: LeanTween's hidden runner calls Advance each frame; the values are computed here.
using System;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
	internal enum TweenAction
	{
		Move,
		CanvasMove,
		MoveX,
		MoveY,
		MoveLocalX,
		MoveLocalY,
		Scale,
		CanvasRotateZ,
		RotateAround,
		Alpha,
		ValueFloat,
		ValueVector2,
		ValueVector3,
		ValueColor
	}

	internal readonly GameObject gameObject;
	internal readonly TweenAction action;
	internal bool done;

	internal Vector3 from;
	internal Vector3 to;
	internal Color fromColor;
	internal Color toColor;
	internal Vector3 axis;

	private readonly float time;
	private float delay;
	private float passed;
	private bool started;
	private LeanTweenType easeType = LeanTweenType.linear;
	private LeanTweenType loopType = LeanTweenType.once;
	// Legs still to run when looping (a ping-pong there and back is two legs); -1 loops for ever.
	private int loopCount;
	private bool backwards;

	private Action onComplete;
	private Action<object> onCompleteObject;
	private object onCompleteParam;
	private Action<float> onUpdateFloat;
	private Action<Vector2> onUpdateVector2;
	private Action<Vector3> onUpdateVector3;
	private Action<Color> onUpdateColor;

	// Alpha: the renderers faded and their starting alphas. RotateAround: the angle applied so far.
	private SpriteRenderer[] spriteRenderers;
	private Graphic[] graphics;
	private float[] spriteStartAlpha;
	private float[] graphicStartAlpha;
	private float angleApplied;

	internal LTDescr(GameObject gameObject, TweenAction action, float time)
	{
		this.gameObject = gameObject;
		this.action = action;
		this.time = time;
	}

	internal LTDescr SetTo(Vector3 to)
	{
		this.to = to;
		return this;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setLoopType(LeanTweenType loopType)
	{
		this.loopType = loopType;
		if (loopType != LeanTweenType.once && loopCount == 0)
		{
			loopCount = -1;
		}
		return this;
	}

	/// <summary>Runs again from the start for ever.</summary>
	public LTDescr setLoopClamp()
	{
		loopType = LeanTweenType.clamp;
		loopCount = -1;
		return this;
	}

	/// <summary>Goes there and back loops times (0 or less: for ever).</summary>
	public LTDescr setLoopPingPong(int loops)
	{
		loopType = LeanTweenType.pingPong;
		loopCount = loops > 0 ? loops * 2 : -1;
		return this;
	}

	/// <summary>Runs repeat times in all (-1: for ever), from the start each time unless it ping-pongs.</summary>
	public LTDescr setRepeat(int repeat)
	{
		if (loopType == LeanTweenType.once)
		{
			loopType = LeanTweenType.clamp;
		}
		loopCount = repeat < 0 ? -1 : repeat;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public LTDescr setOnComplete(Action<object> onComplete)
	{
		this.onCompleteObject = onComplete;
		return this;
	}

	public LTDescr setOnCompleteParam(object onCompleteParam)
	{
		this.onCompleteParam = onCompleteParam;
		return this;
	}

	public LTDescr setOnUpdate(Action<float> onUpdate)
	{
		onUpdateFloat = onUpdate;
		return this;
	}

	public LTDescr setOnUpdate(Action<Vector2> onUpdate)
	{
		onUpdateVector2 = onUpdate;
		return this;
	}

	public LTDescr setOnUpdate(Action<Vector3> onUpdate)
	{
		onUpdateVector3 = onUpdate;
		return this;
	}

	public LTDescr setOnUpdate(Action<Color> onUpdate)
	{
		onUpdateColor = onUpdate;
		return this;
	}

	internal void CallOnComplete()
	{
		if (onComplete != null)
		{
			onComplete();
		}
		if (onCompleteObject != null)
		{
			onCompleteObject(onCompleteParam);
		}
	}

	/// <summary>Moves the tween on by dt seconds; true when it has ended.</summary>
	internal bool Advance(float dt)
	{
		passed += dt;
		if (!started)
		{
			if (passed < delay)
			{
				return false;
			}
			passed -= delay;
			started = true;
			Init();
		}

		float ratio = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
		Apply(Ease(easeType, backwards ? 1f - ratio : ratio));
		if (ratio < 1f)
		{
			return false;
		}

		if (loopType == LeanTweenType.once)
		{
			return true;
		}
		if (loopCount > 0)
		{
			loopCount--;
			if (loopCount == 0)
			{
				return true;
			}
		}
		passed = time > 0f ? Mathf.Max(0f, passed - time) : 0f;
		if (loopType == LeanTweenType.pingPong)
		{
			backwards = !backwards;
		}
		return false;
	}

	/// <summary>Reads the start values once the delay is over.</summary>
	private void Init()
	{
		Transform trans = gameObject.transform;
		switch (action)
		{
			case TweenAction.Move:
				from = trans.position;
				break;
			case TweenAction.CanvasMove:
				from = ((RectTransform)trans).anchoredPosition;
				break;
			case TweenAction.MoveX:
				from = new Vector3(trans.position.x, 0f, 0f);
				break;
			case TweenAction.MoveY:
				from = new Vector3(trans.position.y, 0f, 0f);
				break;
			case TweenAction.MoveLocalX:
				from = new Vector3(trans.localPosition.x, 0f, 0f);
				break;
			case TweenAction.MoveLocalY:
				from = new Vector3(trans.localPosition.y, 0f, 0f);
				break;
			case TweenAction.Scale:
				from = trans.localScale;
				break;
			case TweenAction.CanvasRotateZ:
				float z = trans.localEulerAngles.z;
				from = new Vector3(z > 180f ? z - 360f : z, 0f, 0f);
				break;
			case TweenAction.RotateAround:
				angleApplied = 0f;
				break;
			case TweenAction.Alpha:
				spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
				spriteStartAlpha = new float[spriteRenderers.Length];
				for (int i = 0; i < spriteRenderers.Length; i++)
				{
					spriteStartAlpha[i] = spriteRenderers[i].color.a;
				}
				graphics = gameObject.GetComponentsInChildren<Graphic>(true);
				graphicStartAlpha = new float[graphics.Length];
				for (int i = 0; i < graphics.Length; i++)
				{
					graphicStartAlpha[i] = graphics[i].color.a;
				}
				break;
		}
	}

	private void Apply(float t)
	{
		Transform trans = gameObject.transform;
		float x = from.x + (to.x - from.x) * t;
		switch (action)
		{
			case TweenAction.Move:
				trans.position = Vector3.LerpUnclamped(from, to, t);
				break;
			case TweenAction.CanvasMove:
				Vector3 anchored = Vector3.LerpUnclamped(from, to, t);
				((RectTransform)trans).anchoredPosition = new Vector2(anchored.x, anchored.y);
				break;
			case TweenAction.MoveX:
				Vector3 posX = trans.position;
				posX.x = x;
				trans.position = posX;
				break;
			case TweenAction.MoveY:
				Vector3 posY = trans.position;
				posY.y = x;
				trans.position = posY;
				break;
			case TweenAction.MoveLocalX:
				Vector3 localX = trans.localPosition;
				localX.x = x;
				trans.localPosition = localX;
				break;
			case TweenAction.MoveLocalY:
				Vector3 localY = trans.localPosition;
				localY.y = x;
				trans.localPosition = localY;
				break;
			case TweenAction.Scale:
				trans.localScale = Vector3.LerpUnclamped(from, to, t);
				break;
			case TweenAction.CanvasRotateZ:
				Vector3 euler = trans.localEulerAngles;
				euler.z = x;
				trans.localEulerAngles = euler;
				break;
			case TweenAction.RotateAround:
				float angle = to.x * t;
				trans.localRotation = trans.localRotation * Quaternion.AngleAxis(angle - angleApplied, axis);
				angleApplied = angle;
				break;
			case TweenAction.Alpha:
				for (int i = 0; i < spriteRenderers.Length; i++)
				{
					if (spriteRenderers[i] != null)
					{
						Color color = spriteRenderers[i].color;
						color.a = spriteStartAlpha[i] + (to.x - spriteStartAlpha[i]) * t;
						spriteRenderers[i].color = color;
					}
				}
				for (int i = 0; i < graphics.Length; i++)
				{
					if (graphics[i] != null)
					{
						Color color = graphics[i].color;
						color.a = graphicStartAlpha[i] + (to.x - graphicStartAlpha[i]) * t;
						graphics[i].color = color;
					}
				}
				break;
			case TweenAction.ValueFloat:
				if (onUpdateFloat != null)
				{
					onUpdateFloat(x);
				}
				break;
			case TweenAction.ValueVector2:
				if (onUpdateVector2 != null)
				{
					Vector3 v2 = Vector3.LerpUnclamped(from, to, t);
					onUpdateVector2(new Vector2(v2.x, v2.y));
				}
				break;
			case TweenAction.ValueVector3:
				if (onUpdateVector3 != null)
				{
					onUpdateVector3(Vector3.LerpUnclamped(from, to, t));
				}
				break;
			case TweenAction.ValueColor:
				if (onUpdateColor != null)
				{
					onUpdateColor(new Color(
						fromColor.r + (toColor.r - fromColor.r) * t,
						fromColor.g + (toColor.g - fromColor.g) * t,
						fromColor.b + (toColor.b - fromColor.b) * t,
						fromColor.a + (toColor.a - fromColor.a) * t));
				}
				break;
		}
	}

	private static float Ease(LeanTweenType ease, float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeInQuad:
				return t * t;
			case LeanTweenType.easeInOutSine:
				return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
			case LeanTweenType.easeInOutBounce:
				return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) / 2f : (1f + BounceOut(2f * t - 1f)) / 2f;
			case LeanTweenType.easeShake:
				// Out to the end value, through the start to the opposite side, and back to the start.
				return Mathf.Sin(2f * Mathf.PI * t);
			default:
				return t;
		}
	}

	private static float BounceOut(float t)
	{
		const float n = 7.5625f;
		const float d = 2.75f;
		if (t < 1f / d)
		{
			return n * t * t;
		}
		if (t < 2f / d)
		{
			t -= 1.5f / d;
			return n * t * t + 0.75f;
		}
		if (t < 2.5f / d)
		{
			t -= 2.25f / d;
			return n * t * t + 0.9375f;
		}
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}
}
