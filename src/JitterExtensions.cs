using Sce.PlayStation.Core;
using Jitter.LinearMath;

/// <summary>
/// Glue between the physics and the SDK's maths. Jitter turns a row vector (v * M), the SDK a
/// column vector (M * v), so each row of a Jitter orientation becomes a column of the Matrix4.
/// </summary>
public static class JitterExtensions
{
	public static Vector3 ToVector3(this JVector v)
	{
		return new Vector3(v.X, v.Y, v.Z);
	}

	public static Matrix4 ToMatrix4(this JMatrix m)
	{
		return new Matrix4(
			new Vector4(m.M11, m.M12, m.M13, 0),
			new Vector4(m.M21, m.M22, m.M23, 0),
			new Vector4(m.M31, m.M32, m.M33, 0),
			new Vector4(0, 0, 0, 1));
	}
}
