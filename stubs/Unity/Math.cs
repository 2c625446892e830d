// Stands in for Unity's math types: Vector2, Vector3, Quaternion, Color, Rect, Mathf, Random.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float pX, float pY) { x = pX; y = pY; }
		public static Vector2 operator +(Vector2 pA, Vector2 pB) => new Vector2(pA.x + pB.x, pA.y + pB.y);
		public static Vector2 operator -(Vector2 pA, Vector2 pB) => new Vector2(pA.x - pB.x, pA.y - pB.y);
		public static implicit operator Vector3(Vector2 pValue) => new Vector3(pValue.x, pValue.y, 0);
		public static implicit operator Vector2(Vector3 pValue) => new Vector2(pValue.x, pValue.y);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float pX, float pY, float pZ = 0) { x = pX; y = pY; z = pZ; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 pA, Vector3 pB) => new Vector3(pA.x + pB.x, pA.y + pB.y, pA.z + pB.z);
		public static Vector3 operator -(Vector3 pA, Vector3 pB) => new Vector3(pA.x - pB.x, pA.y - pB.y, pA.z - pB.z);
		public static Vector3 operator -(Vector3 pA) => new Vector3(-pA.x, -pA.y, -pA.z);
		public static Vector3 operator *(Vector3 pA, float pB) => new Vector3(pA.x * pB, pA.y * pB, pA.z * pB);
		public static Vector3 operator *(float pB, Vector3 pA) => pA * pB;
		public static Vector3 operator /(Vector3 pA, float pB) => new Vector3(pA.x / pB, pA.y / pB, pA.z / pB);
		public static bool operator ==(Vector3 pA, Vector3 pB) => (pA - pB).magnitude < 1e-5f;
		public static bool operator !=(Vector3 pA, Vector3 pB) => !(pA == pB);
		public override bool Equals(object pOther) => pOther is Vector3 lOther && this == lOther;
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public static Vector3 Scale(Vector3 pA, Vector3 pB) => new Vector3(pA.x * pB.x, pA.y * pB.y, pA.z * pB.z);
		public static Vector3 Lerp(Vector3 pA, Vector3 pB, float pT) => pA + (pB - pA) * Mathf.Clamp01(pT);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float pX, float pY, float pZ, float pW) { x = pX; y = pY; z = pZ; w = pW; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		public static Quaternion operator *(Quaternion pA, Quaternion pB) => new Quaternion(
			pA.w * pB.x + pA.x * pB.w + pA.y * pB.z - pA.z * pB.y,
			pA.w * pB.y - pA.x * pB.z + pA.y * pB.w + pA.z * pB.x,
			pA.w * pB.z + pA.x * pB.y - pA.y * pB.x + pA.z * pB.w,
			pA.w * pB.w - pA.x * pB.x - pA.y * pB.y - pA.z * pB.z);
		static Quaternion axis(float pDegrees, int pAxis)
		{
			double lHalf = pDegrees * Math.PI / 360;
			float lSin = (float)Math.Sin(lHalf);
			return new Quaternion(pAxis == 0 ? lSin : 0, pAxis == 1 ? lSin : 0, pAxis == 2 ? lSin : 0, (float)Math.Cos(lHalf));
		}
		public static Quaternion Euler(float pX, float pY, float pZ) => axis(pY, 1) * axis(pX, 0) * axis(pZ, 2);
		public static Quaternion Euler(Vector3 pAngles) => Euler(pAngles.x, pAngles.y, pAngles.z);
		static float degrees(double pRadians) => (float)((pRadians * 180 / Math.PI % 360 + 360) % 360);
		public Vector3 eulerAngles => new Vector3(
			degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
			degrees(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
			degrees(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
		public override string ToString() => eulerAngles.ToString();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float pR, float pG, float pB, float pA = 1) { r = pR; g = pG; b = pB; a = pA; }
		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static Color Lerp(Color pA, Color pB, float pT)
		{
			float lT = Mathf.Clamp01(pT);
			return new Color(pA.r + (pB.r - pA.r) * lT, pA.g + (pB.g - pA.g) * lT, pA.b + (pB.b - pA.b) * lT, pA.a + (pB.a - pA.a) * lT);
		}
		/// <summary>
		/// Each channel is compared exactly here, whereas Unity's Color equality allows a small
		/// tolerance, so colours that differ only by rounding compare unequal in this stub.
		/// </summary>
		public static bool operator ==(Color pA, Color pB) => pA.r == pB.r && pA.g == pB.g && pA.b == pB.b && pA.a == pB.a;
		public static bool operator !=(Color pA, Color pB) => !(pA == pB);
		public override bool Equals(object pOther) => pOther is Color lOther && this == lOther;
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float pX, float pY, float pWidth, float pHeight) { x = pX; y = pY; width = pWidth; height = pHeight; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Abs(float pValue) => Math.Abs(pValue);
		public static float Max(float pA, float pB) => Math.Max(pA, pB);
		public static int Max(int pA, int pB) => Math.Max(pA, pB);
		public static float Min(float pA, float pB) => Math.Min(pA, pB);
		public static int Min(int pA, int pB) => Math.Min(pA, pB);
		public static float Floor(float pValue) => (float)Math.Floor(pValue);
		public static int FloorToInt(float pValue) => (int)Math.Floor(pValue);
		public static int CeilToInt(float pValue) => (int)Math.Ceiling(pValue);
		public static float Sign(float pValue) => pValue >= 0 ? 1 : -1;
		public static int RoundToInt(float pValue) => (int)Math.Round(pValue, MidpointRounding.ToEven);
		public static float Sin(float pValue) => (float)Math.Sin(pValue);
		public static float Clamp01(float pValue) => Math.Clamp(pValue, 0f, 1f);
	}

	public static class Random
	{
		/// <summary>
		/// The generator is seeded with zero, unlike Unity, which starts from a varying seed unless
		/// InitState is called, so every run draws the same numbers; reset starts that sequence
		/// over.
		/// </summary>
		static System.Random generator = new System.Random(0);
		internal static void reset() => generator = new System.Random(0);
		/// <summary>
		/// The float range never reaches pMax here, because NextDouble stays below one, whereas
		/// Unity's float Range can return the maximum.
		/// </summary>
		public static float Range(float pMin, float pMax) => pMin + (float)generator.NextDouble() * (pMax - pMin);
		public static int Range(int pMin, int pMax) => pMax <= pMin ? pMin : generator.Next(pMin, pMax);
	}
}
