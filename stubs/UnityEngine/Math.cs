// Stand-in of the Unity engine's value types and maths: Vector2/3/4, Quaternion, Color, Rect, Mathf, Random,
// AnimationCurve and Keyframe.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public static Vector2 one { get { return new Vector2 (1, 1); } }
		public static Vector2 up { get { return new Vector2 (0, 1); } }
		public static Vector2 down { get { return new Vector2 (0, -1); } }
		public static Vector2 left { get { return new Vector2 (-1, 0); } }
		public static Vector2 right { get { return new Vector2 (1, 0); } }
		public float magnitude { get { return Mathf.Sqrt (x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		/// <summary>
		/// Any index other than 0 reads or writes y in this stub, whereas Unity throws
		/// IndexOutOfRangeException for indexes outside 0 and 1.
		/// </summary>
		public float this[int i] { get { return i == 0 ? x : y; } set { if (i == 0) x = value; else y = value; } }
		public static float Distance (Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static Vector2 Lerp (Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01 (t); return a + (b - a) * t; }
		public static Vector2 MoveTowards (Vector2 a, Vector2 b, float d) { Vector2 v = b - a; float m = v.magnitude; return m <= d || m == 0 ? b : a + v / m * d; }
		public static float Dot (Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
		public static float Angle (Vector2 a, Vector2 b) { float d = a.magnitude * b.magnitude; return d == 0 ? 0 : Mathf.Acos (Mathf.Clamp (Dot (a, b) / d, -1, 1)) * Mathf.Rad2Deg; }
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static Vector2 operator - (Vector2 a) { return new Vector2 (-a.x, -a.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2 (a.x * d, a.y * d); }
		public static Vector2 operator * (float d, Vector2 a) { return a * d; }
		public static Vector2 operator / (Vector2 a, float d) { return new Vector2 (a.x / d, a.y / d); }
		public static bool operator == (Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator != (Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
		public override bool Equals (object o) { return o is Vector2 v && this == v; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () << 2; }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1})", x, y); }
	}

	[Serializable]
	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 (float x, float y) { this.x = x; this.y = y; z = 0; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 back { get { return new Vector3 (0, 0, -1); } }
		public float magnitude { get { return Mathf.Sqrt (x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public float this[int i] {
			// Any index other than 0 or 1, negative ones included, reads or writes z here, whereas
			// Unity throws IndexOutOfRangeException outside 0 to 2.
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}
		public void Set (float nx, float ny, float nz) { x = nx; y = ny; z = nz; }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01 (t); return a + (b - a) * t; }
		public static Vector3 LerpUnclamped (Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public static Vector3 MoveTowards (Vector3 a, Vector3 b, float d) { Vector3 v = b - a; float m = v.magnitude; return m <= d || m == 0 ? b : a + v / m * d; }
		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Normalize (Vector3 v) { return v.normalized; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () << 2 ^ z.GetHashCode () >> 2; }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	[Serializable]
	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4 (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	[Serializable]
	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }
		public static Quaternion Euler (float ex, float ey, float ez)
		{
			float cx = Mathf.Cos (ex * Mathf.Deg2Rad / 2), sx = Mathf.Sin (ex * Mathf.Deg2Rad / 2);
			float cy = Mathf.Cos (ey * Mathf.Deg2Rad / 2), sy = Mathf.Sin (ey * Mathf.Deg2Rad / 2);
			float cz = Mathf.Cos (ez * Mathf.Deg2Rad / 2), sz = Mathf.Sin (ez * Mathf.Deg2Rad / 2);
			// Unity applies z, then x, then y.
			return new Quaternion (0, sy, 0, cy) * new Quaternion (sx, 0, 0, cx) * new Quaternion (0, 0, sz, cz);
		}
		public static Quaternion Euler (Vector3 e) { return Euler (e.x, e.y, e.z); }
		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			float s = Mathf.Sin (angle * Mathf.Deg2Rad / 2);
			return new Quaternion (n.x * s, n.y * s, n.z * s, Mathf.Cos (angle * Mathf.Deg2Rad / 2));
		}
		public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01 (t);
			var q = new Quaternion (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
			float m = Mathf.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m == 0 ? identity : new Quaternion (q.x / m, q.y / m, q.z / m, q.w / m);
		}
		/// <summary>
		/// This stub returns the normalized linear blend from Lerp rather than the spherical
		/// interpolation Unity performs, so in-between rotations differ from Unity's except at the
		/// ends of the range.
		/// </summary>
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) { return Lerp (a, b, t); }
		public Vector3 eulerAngles {
			get {
				float sx = 2 * (w * x - y * z);
				float ex = Mathf.Abs (sx) >= 1 ? 90 * Mathf.Sign (sx) : Mathf.Asin (sx) * Mathf.Rad2Deg;
				float ey = Mathf.Atan2 (2 * (w * y + x * z), 1 - 2 * (x * x + y * y)) * Mathf.Rad2Deg;
				float ez = Mathf.Atan2 (2 * (w * z + x * y), 1 - 2 * (x * x + z * z)) * Mathf.Rad2Deg;
				return new Vector3 (Mathf.Repeat (ex, 360), Mathf.Repeat (ey, 360), Mathf.Repeat (ez, 360));
			}
			set { this = Euler (value); }
		}
		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var p = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (p.x, p.y, p.z);
		}
		/// <summary>
		/// Every component must match exactly here. Unity treats two quaternions as equal when
		/// their dot product is just under one or above, so tiny float noise, and a quaternion
		/// against its negation, compare equal there but not here.
		/// </summary>
		public static bool operator == (Quaternion a, Quaternion b) { return a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w; }
		public static bool operator != (Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals (object o) { return o is Quaternion q && this == q; }
		public override int GetHashCode () { return x.GetHashCode () ^ w.GetHashCode (); }
	}

	[Serializable]
	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) : this (r, g, b, 1f) { }
		public static Color white { get { return new Color (1, 1, 1); } }
		public static Color black { get { return new Color (0, 0, 0); } }
		public static Color red { get { return new Color (1, 0, 0); } }
		public static Color green { get { return new Color (0, 1, 0); } }
		public static Color blue { get { return new Color (0, 0, 1); } }
		public static Color yellow { get { return new Color (1, 0.92f, 0.016f); } }
		public static Color gray { get { return new Color (0.5f, 0.5f, 0.5f); } }
		public static Color grey { get { return gray; } }
		public static Color clear { get { return new Color (0, 0, 0, 0); } }
		public static Color Lerp (Color x, Color y, float t)
		{
			t = Mathf.Clamp01 (t);
			return new Color (x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
		public static Color operator * (Color c, float f) { return new Color (c.r * f, c.g * f, c.b * f, c.a * f); }
		public static Color operator * (Color x, Color y) { return new Color (x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a); }
		public static Color operator + (Color x, Color y) { return new Color (x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
		public static Color operator - (Color x, Color y) { return new Color (x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }
		/// <summary>
		/// Channels are compared exactly here, whereas Unity compares colours as Vector4 with a
		/// small tolerance, so colours that differ only by rounding noise are equal in Unity but
		/// not in this stub.
		/// </summary>
		public static bool operator == (Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator != (Color x, Color y) { return !(x == y); }
		public static implicit operator Color (Color32 c) { return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
		public static implicit operator Vector4 (Color c) { return new Vector4 (c.r, c.g, c.b, c.a); }
		public override bool Equals (object o) { return o is Color c && this == c; }
		public override int GetHashCode () { return r.GetHashCode () ^ g.GetHashCode () ^ b.GetHashCode () ^ a.GetHashCode (); }
		public override string ToString () { return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	[Serializable]
	public struct Color32
	{
		public byte r, g, b, a;
		public Color32 (byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color32 (Color c)
		{
			return new Color32 ((byte)Mathf.RoundToInt (Mathf.Clamp01 (c.r) * 255), (byte)Mathf.RoundToInt (Mathf.Clamp01 (c.g) * 255),
				(byte)Mathf.RoundToInt (Mathf.Clamp01 (c.b) * 255), (byte)Mathf.RoundToInt (Mathf.Clamp01 (c.a) * 255));
		}
	}

	[Serializable]
	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
		public Vector2 center { get { return new Vector2 (x + width / 2, y + height / 2); } }
		public Vector2 size { get { return new Vector2 (width, height); } }
		public Vector2 position { get { return new Vector2 (x, y); } }
		public bool Contains (Vector2 p) { return p.x >= x && p.x < xMax && p.y >= y && p.y < yMax; }
		public bool Contains (Vector3 p) { return Contains ((Vector2)p); }
		public override string ToString () { return string.Format ("(x:{0}, y:{1}, width:{2}, height:{3})", x, y, width, height); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float Epsilon = float.Epsilon;
		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Cos (float f) { return (float)Math.Cos (f); }
		public static float Tan (float f) { return (float)Math.Tan (f); }
		public static float Asin (float f) { return (float)Math.Asin (f); }
		public static float Acos (float f) { return (float)Math.Acos (f); }
		public static float Atan (float f) { return (float)Math.Atan (f); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		public static float Abs (float f) { return Math.Abs (f); }
		public static int Abs (int i) { return Math.Abs (i); }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static int Min (int a, int b) { return a < b ? a : b; }
		public static float Max (float a, float b) { return a > b ? a : b; }
		public static int Max (int a, int b) { return a > b ? a : b; }
		public static float Pow (float f, float p) { return (float)Math.Pow (f, p); }
		public static float Exp (float p) { return (float)Math.Exp (p); }
		public static float Log (float f) { return (float)Math.Log (f); }
		public static float Log10 (float f) { return (float)Math.Log10 (f); }
		public static float Ceil (float f) { return (float)Math.Ceiling (f); }
		public static float Floor (float f) { return (float)Math.Floor (f); }
		public static float Round (float f) { return (float)Math.Round (f); }
		public static int CeilToInt (float f) { return (int)Math.Ceiling (f); }
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
		public static int RoundToInt (float f) { return (int)Math.Round (f); }
		public static float Sign (float f) { return f >= 0f ? 1f : -1f; }
		public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp (int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01 (float v) { return Clamp (v, 0f, 1f); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
		public static float LerpUnclamped (float a, float b, float t) { return a + (b - a) * t; }
		public static float InverseLerp (float a, float b, float v) { return a != b ? Clamp01 ((v - a) / (b - a)) : 0f; }
		public static float MoveTowards (float c, float t, float d) { return Abs (t - c) <= d ? t : c + Sign (t - c) * d; }
		public static float Repeat (float t, float length) { return Clamp (t - Floor (t / length) * length, 0f, length); }
		public static float PingPong (float t, float length) { t = Repeat (t, length * 2f); return length - Abs (t - length); }
		public static float SmoothStep (float from, float to, float t) { t = Clamp01 (t); t = -2f * t * t * t + 3f * t * t; return to * t + from * (1f - t); }
		public static bool Approximately (float a, float b) { return Abs (b - a) < Max (1E-06f * Max (Abs (a), Abs (b)), Epsilon * 8f); }
		public static float DeltaAngle (float c, float t) { float d = Repeat (t - c, 360f); return d > 180f ? d - 360f : d; }
		public static float LerpAngle (float a, float b, float t) { return a + DeltaAngle (a, b) * Clamp01 (t); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random ();
		/// <summary>
		/// Seeding System.Random means a given seed yields a different sequence from Unity's own
		/// generator.
		/// </summary>
		public static void InitState (int seed) { rng = new System.Random (seed); }
		public static int seed { set { InitState (value); } }
		/// Integers: max exclusive; floats: max inclusive, as in Unity.
		public static int Range (int min, int max) { return max <= min ? min : rng.Next (min, max); }
		/// <summary>
		/// NextDouble lies in [0, 1), so the result never reaches max, unlike Unity, whose float
		/// Range can return max itself.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)rng.NextDouble () * (max - min); }
		public static float value { get { return (float)rng.NextDouble (); } }
		public static Vector2 insideUnitCircle { get { float a = Range (0f, 2 * Mathf.PI), r = Mathf.Sqrt (value); return new Vector2 (Mathf.Cos (a) * r, Mathf.Sin (a) * r); } }
		public static Vector3 insideUnitSphere { get { return new Vector3 (Range (-1f, 1f), Range (-1f, 1f), Range (-1f, 1f)).normalized * value; } }
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe (float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
		public Keyframe (float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve (params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public int length { get { return keys.Length; } }
		public Keyframe this[int i] { get { return keys[i]; } }
		/// <summary>
		/// When a key already sits at that time, Unity adds nothing and returns -1. This stub adds
		/// a second key at the same time and returns the index of the first key found with that
		/// time.
		/// </summary>
		public int AddKey (float time, float value) { var l = new System.Collections.Generic.List<Keyframe> (keys) { new Keyframe (time, value) }; l.Sort ((p, q) => p.time.CompareTo (q.time)); keys = l.ToArray (); return l.FindIndex (k => k.time == time); }
		/// Hermite interpolation between the keys, as Unity evaluates a curve.
		public float Evaluate (float t)
		{
			if (keys.Length == 0) return 0f;
			if (t <= keys[0].time) return keys[0].value;
			if (t >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
			int i = 1;
			while (keys[i].time < t) i++;
			Keyframe a = keys[i - 1], b = keys[i];
			float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
		public static AnimationCurve Linear (float ts, float vs, float te, float ve) { float t = (ve - vs) / (te - ts); return new AnimationCurve (new Keyframe (ts, vs, 0, t), new Keyframe (te, ve, t, 0)); }
		public static AnimationCurve EaseInOut (float ts, float vs, float te, float ve) { return new AnimationCurve (new Keyframe (ts, vs), new Keyframe (te, ve)); }
	}
}
