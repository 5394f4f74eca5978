/*
 * Provides the matrices for a perspective 3D camera and for a fixed orthographic projection sized
 * to the screen. GetViewMatrix and GetProjectionMatrix rebuild their matrices from the public
 * fields on every call, so changes take effect at the next call. The orthographic pair is built
 * only once, in the constructor.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using ObteVia;

public class Camera
{
	public Matrix4 worldProj = Matrix4.Identity; //ワールド投影行列の宣言
	private Matrix4 ortho; //ワールド投影行列の宣言
	private Matrix4 orthoView;

	public float aspect;//画面のアスペクト比
	public float fov;//視野角

	public Vector3 position = Vector3.One; //視点座標
	public Vector3 cameraCenter = Vector3.Zero;
	public Vector3 cameraUp = Vector3.UnitY;
	
	public Camera (GraphicsContext graphics)
	{
		aspect = graphics.Screen.AspectRatio;
		fov = FMath.Radians (40.0f);

		position = new Vector3 (0.0f, 55.0f, 70.0f);
		cameraCenter = new Vector3 (0.0f, 0.0f, -20.0f);
		cameraUp = new Vector3 (0.0f, 1.0f, 0.0f);
		// Reads App.Width and App.Height, so App.SetupGraphics must already have run. Left is
		// +Width/2 and right is -Width/2, which mirrors x.
		ortho = Matrix4.Ortho (App.Width/2, -App.Width/2, -App.Height/2, App.Height/2, 0.0f, 32768.0f);
		orthoView = Matrix4.LookAt (new Vector3 (0, 0, -1), Vector3.Zero, Vector3.UnitY);
	}
	public Matrix4 GetViewMatrix ()
	{
	     return Matrix4.LookAt (position, cameraCenter, cameraUp);
	}
	public Matrix4 GetOrthoMatrix ()
	{
		return ortho;
	}
	public Matrix4 GetOrthoViewMatrix ()
	{
		return orthoView;
	}
	public Matrix4 GetProjectionMatrix ()
	{
	     return Matrix4.Perspective (fov, aspect, 1.0f, 1000.0f);
	}
}
