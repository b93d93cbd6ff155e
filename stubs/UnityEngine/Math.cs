// A stand-in for the Unity engine: its vector, rotation, rect, colour and random types, computed plainly.
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);

		public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);

		// A zero vector stays zero.
		public Vector3 normalized { get { float m = magnitude; return m > 0 ? this / m : zero; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		// Unsigned angle in degrees; 0 when either vector is zero.
		public static float Angle(Vector3 from, Vector3 to)
		{
			float m = from.magnitude * to.magnitude;
			// Only an exact zero product returns 0 in this stub; Unity also returns 0 when the
			// product of the magnitudes is below a tiny epsilon.
			if (m == 0)
			{
				return 0;
			}
			return (float)System.Math.Acos(Mathf.Clamp(Dot(from, to) / m, -1, 1)) / Mathf.Deg2Rad;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}

		internal N.Vector3 Num => new N.Vector3(x, y, z);
		internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
	}

	public struct Quaternion
	{
		internal N.Quaternion q;

		public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };
		}

		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

		public static Quaternion Inverse(Quaternion r) => new Quaternion { q = N.Quaternion.Inverse(r.q) };

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };

		public static Vector3 operator *(Quaternion r, Vector3 v) => Vector3.From(N.Vector3.Transform(v.Num, r.q));
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(System.Math.PI / 180);

		public static float Sin(float f) => (float)System.Math.Sin(f);
		public static float Cos(float f) => (float)System.Math.Cos(f);
		public static float Sqrt(float f) => (float)System.Math.Sqrt(f);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
	}

	public static class Random
	{
		static System.Random source = new System.Random();

		// Stand-in: reseeds the generator.
		public static int seed { set => source = new System.Random(value); }

		// The maximum is excluded.
		public static int Range(int min, int max) => max > min ? source.Next(min, max) : min;

		// The maximum is included.
		public static float Range(float min, float max) => min + source.Next(0x1000001) / (float)0x1000000 * (max - min);
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString()
		{
			// Prints as "[x, y widthxheight]" rounded to whole numbers, unlike Unity's Rect, which
			// prints labelled fields such as "(x:0.00, y:0.00, width:800.00, height:480.00)".
			return string.Format(CultureInfo.InvariantCulture, "[{0:0}, {1:0} {2:0}x{3:0}]", x, y, width, height);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1;
		}

		public static Color black => new Color(0, 0, 0);
		public static Color cyan => new Color(0, 1, 1);
		public static Color green => new Color(0, 1, 0);
		public static Color magenta => new Color(1, 0, 1);
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}
}
