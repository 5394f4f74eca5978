// Stand-in for the SDK's maths types (Sce.PlayStation.Core): only the members the game calls,
// computed for real with column vectors (a matrix is applied as M * v).
using System;

namespace Sce.PlayStation.Core
{
	public static class FMath
	{
		public static float Radians(float degrees) { return degrees * (float)Math.PI / 180f; }
	}

	public struct Vector2
	{
		public float X, Y;
		public Vector2(float x, float y) { X = x; Y = y; }
	}

	/// <summary>
	/// Only +, - and division by a float are defined here; the SDK's Vector3 has more operators.
	/// </summary>
	public struct Vector3
	{
		public float X, Y, Z;
		public static readonly Vector3 Zero = new Vector3(0, 0, 0);
		public static readonly Vector3 One = new Vector3(1, 1, 1);
		public static readonly Vector3 UnitY = new Vector3(0, 1, 0);

		public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

		public Vector3 Normalize()
		{
			float length = (float)Math.Sqrt(X * X + Y * Y + Z * Z);
			return this / length;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.X / f, a.Y / f, a.Z / f); }

		internal static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
		}
		internal static float Dot(Vector3 a, Vector3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
	}

	public struct Vector4
	{
		public float X, Y, Z, W;
		public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
	}

	public struct Rectangle
	{
		public float X, Y, Width, Height;
		public Rectangle(float x, float y, float width, float height) { X = x; Y = y; Width = width; Height = height; }
	}

	/// <summary>Mij is row i, column j; the four Vector4 of the constructor are the columns.</summary>
	public struct Matrix4
	{
		public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

		public static readonly Matrix4 Identity = new Matrix4(
			new Vector4(1, 0, 0, 0), new Vector4(0, 1, 0, 0), new Vector4(0, 0, 1, 0), new Vector4(0, 0, 0, 1));

		public Matrix4(Vector4 x, Vector4 y, Vector4 z, Vector4 w)
		{
			M11 = x.X; M21 = x.Y; M31 = x.Z; M41 = x.W;
			M12 = y.X; M22 = y.Y; M32 = y.Z; M42 = y.W;
			M13 = z.X; M23 = z.Y; M33 = z.Z; M43 = z.W;
			M14 = w.X; M24 = w.Y; M34 = w.Z; M44 = w.W;
		}

		public static Matrix4 Translation(Vector3 t)
		{
			Matrix4 m = Identity;
			m.M14 = t.X; m.M24 = t.Y; m.M34 = t.Z;
			return m;
		}

		public static Matrix4 Scale(Vector3 s)
		{
			Matrix4 m = Identity;
			m.M11 = s.X; m.M22 = s.Y; m.M33 = s.Z;
			return m;
		}

		public static Matrix4 LookAt(Vector3 eye, Vector3 center, Vector3 up)
		{
			Vector3 f = (center - eye).Normalize();
			Vector3 s = Vector3.Cross(f, up).Normalize();
			Vector3 u = Vector3.Cross(s, f);
			return new Matrix4(
				new Vector4(s.X, u.X, -f.X, 0), new Vector4(s.Y, u.Y, -f.Y, 0), new Vector4(s.Z, u.Z, -f.Z, 0),
				new Vector4(-Vector3.Dot(s, eye), -Vector3.Dot(u, eye), Vector3.Dot(f, eye), 1));
		}

		public static Matrix4 Perspective(float fovy, float aspect, float near, float far)
		{
			float f = 1f / (float)Math.Tan(fovy / 2);
			return new Matrix4(
				new Vector4(f / aspect, 0, 0, 0), new Vector4(0, f, 0, 0),
				new Vector4(0, 0, (far + near) / (near - far), -1), new Vector4(0, 0, 2 * far * near / (near - far), 0));
		}

		public static Matrix4 Ortho(float left, float right, float bottom, float top, float near, float far)
		{
			return new Matrix4(
				new Vector4(2 / (right - left), 0, 0, 0), new Vector4(0, 2 / (top - bottom), 0, 0),
				new Vector4(0, 0, -2 / (far - near), 0),
				new Vector4(-(right + left) / (right - left), -(top + bottom) / (top - bottom), -(far + near) / (far - near), 1));
		}

		public static Matrix4 operator *(Matrix4 a, Matrix4 b)
		{
			float[] x = a.ToArray(), y = b.ToArray(), r = new float[16];
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					for (int k = 0; k < 4; k++)
						r[i * 4 + j] += x[i * 4 + k] * y[k * 4 + j];
			return new Matrix4(new Vector4(r[0], r[4], r[8], r[12]), new Vector4(r[1], r[5], r[9], r[13]),
				new Vector4(r[2], r[6], r[10], r[14]), new Vector4(r[3], r[7], r[11], r[15]));
		}

		float[] ToArray()
		{
			return new float[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };
		}
	}
}
