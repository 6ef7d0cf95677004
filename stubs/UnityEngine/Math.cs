// Stand-in for the Unity engine: vectors, rotations, rectangles, Mathf and Random.
using System;

namespace UnityEngine;

public struct Vector2 {

	public float x, y ;

	public Vector2(float x, float y) { this.x = x ; this.y = y ; }

	public static readonly Vector2 zero = new Vector2(0, 0), one = new Vector2(1, 1), right = new Vector2(1, 0) ;

	public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y) ; }
	public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y) ; }
	public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d) ; }

	public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return a + (b - a) * Mathf.Clamp01(t) ; }

	public override string ToString() { return FormattableString.Invariant($"({x:F2}, {y:F2})") ; }
}

public struct Vector3 {

	public float x, y, z ;

	public Vector3(float x, float y, float z) { this.x = x ; this.y = y ; this.z = z ; }

	public static readonly Vector3 zero = new Vector3(0, 0, 0), one = new Vector3(1, 1, 1) ;
	public static readonly Vector3 up = new Vector3(0, 1, 0), right = new Vector3(1, 0, 0), forward = new Vector3(0, 0, 1) ;

	internal float this[int i] {
		// Any index other than 0 or 1 reads or writes z, unlike Unity, which throws for an index
		// outside 0 to 2.
		get { return i == 0 ? x : i == 1 ? y : z ; }
		set { if(i == 0) x = value ; else if(i == 1) y = value ; else z = value ; }
	}

	public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z) ; } }

	public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero ; } }

	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z) ; }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z) ; }
	public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z) ; }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d) ; }
	public static Vector3 operator *(float d, Vector3 a) { return a * d ; }
	public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d) ; }
	/// <summary>
	/// Equality here is exact per component, unlike Unity, whose == also counts vectors as equal
	/// when they differ only by a tiny amount.
	/// </summary>
	public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z ; }
	public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b) ; }
	public override bool Equals(object other) { return other is Vector3 v && v == this ; }
	public override int GetHashCode() { return HashCode.Combine(x, y, z) ; }

	public static Vector3 Normalize(Vector3 v) { return v.normalized ; }
	public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude ; }
	public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z ; }
	public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x) ; }
	public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z) ; }
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t) ; }

	public override string ToString() { return FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})") ; }
}

// Rotations compose as the engine's: Euler turns about z, then x, then y.
public struct Quaternion {

	public float x, y, z, w ;

	public Quaternion(float x, float y, float z, float w) { this.x = x ; this.y = y ; this.z = z ; this.w = w ; }

	public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1) ;

	public static Quaternion operator *(Quaternion a, Quaternion b) {
		return new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z) ;
	}

	public static Vector3 operator *(Quaternion q, Vector3 v) {
		var u = new Vector3(q.x, q.y, q.z) ;
		var t = Vector3.Cross(u, v) * 2 ;
		return v + t * q.w + Vector3.Cross(u, t) ;
	}

	internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w) ; }

	static Quaternion Axis(Vector3 axis, float degrees) {
		float half = degrees * Mathf.Deg2Rad / 2 ;
		return new Quaternion(axis.x * MathF.Sin(half), axis.y * MathF.Sin(half), axis.z * MathF.Sin(half), MathF.Cos(half)) ;
	}

	public static Quaternion Euler(Vector3 euler) {
		return Axis(Vector3.up, euler.y) * Axis(Vector3.right, euler.x) * Axis(Vector3.forward, euler.z) ;
	}

	// Each angle in 0..360.
	public Vector3 eulerAngles {
		get {
			float ex = MathF.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1)) ;
			float ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)) ;
			float ez = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)) ;
			return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez)) ;
		}
	}

	static float Wrap(float radians) { return ((radians * Mathf.Rad2Deg) % 360 + 360) % 360 ; }

	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
		t = Mathf.Clamp01(t) ;
		float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w ;
		if(dot < 0){ dot = -dot ; b = new Quaternion(-b.x, -b.y, -b.z, -b.w) ; }
		float wa = 1 - t, wb = t ;
		if(dot < 0.9995f){
			float angle = MathF.Acos(dot) ;
			wa = MathF.Sin(wa * angle) / MathF.Sin(angle) ;
			wb = MathF.Sin(wb * angle) / MathF.Sin(angle) ;
		}
		return Normalize(new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb)) ;
	}

	static Quaternion Normalize(Quaternion q) {
		float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w) ;
		return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n) ;
	}

	public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
		var a = fromDirection.normalized ;
		var b = toDirection.normalized ;
		float dot = Vector3.Dot(a, b) ;
		if(dot < -0.99999f){
			var axis = Vector3.Cross(Vector3.right, a) ;
			if(axis.magnitude < 1e-4f) axis = Vector3.Cross(Vector3.up, a) ;
			return Axis(axis.normalized, 180) ;
		}
		var c = Vector3.Cross(a, b) ;
		return Normalize(new Quaternion(c.x, c.y, c.z, 1 + dot)) ;
	}
}

// Only the scale and offset that GUI.matrix needs.
public struct Matrix4x4 {

	public Vector3 offset, scale ;

	public static readonly Matrix4x4 identity = new Matrix4x4 { scale = Vector3.one } ;

	/// <summary>
	/// The rotation is ignored and only offset and scale are kept, unlike Unity, whose TRS builds a
	/// full matrix that includes the rotation.
	/// </summary>
	public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4 { offset = pos, scale = s } ; }
}

public struct Rect {

	public float x, y, width, height ;

	public Rect(float x, float y, float width, float height) { this.x = x ; this.y = y ; this.width = width ; this.height = height ; }

	public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height ; }
}

public struct Ray {

	public Vector3 origin, direction ;

	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin ; this.direction = direction.normalized ; }
}

public static class Mathf {

	public const float Infinity = float.PositiveInfinity, PI = MathF.PI, Deg2Rad = PI / 180, Rad2Deg = 1 / Deg2Rad ;

	public static float Sin(float f) { return MathF.Sin(f) ; }
	public static float Abs(float f) { return MathF.Abs(f) ; }
	public static int Abs(int i) { return Math.Abs(i) ; }
	public static float Max(float a, float b) { return MathF.Max(a, b) ; }
	public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value ; }
	public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value ; }
	public static float Clamp01(float value) { return Clamp(value, 0, 1) ; }
	public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t) ; }

	public static float MoveTowards(float current, float target, float maxDelta) {
		if(MathF.Abs(target - current) <= maxDelta) return target ;
		return current + MathF.Sign(target - current) * maxDelta ;
	}
}

public static class Random {

	// The host may seed it.
	public static System.Random source = new System.Random(1) ;

	/// <summary>
	/// Draws come from a source seeded with 1, so every run repeats the same numbers, unlike Unity,
	/// which seeds from an arbitrary value such as the clock.
	/// </summary>
	public static int Range(int min, int max) { return source.Next(min, max) ; }

	public static float Range(float min, float max) { return min + (max - min) * (float)source.NextDouble() ; }
}
