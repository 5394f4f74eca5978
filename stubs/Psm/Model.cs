// Stand-in for the SDK's 3D model library (Sce.PlayStation.HighLevel.Model). It reads no model
// data: each model has one motion, frames 0 to 240, played at 60 frames a second of Animate steps.
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.HighLevel.Model
{
	public enum BasicEnableMode { Lighting, Fog }
	public enum BasicMotionRepeatMode { Loop, Hold }

	public class BasicMotion
	{
		public float FrameStart = 0;
		public float FrameEnd = 240;
		public BasicMotionRepeatMode FrameRepeat = BasicMotionRepeatMode.Loop;
	}

	public class BasicModel : IDisposable
	{
		public BasicMotion[] Motions = new BasicMotion[] { new BasicMotion() };
		int currentMotion;

		public BasicModel(string path, uint index) { AppFile.Check(path); }

		public float CurrentFrame { get; private set; }

		public void SetCurrentMotion(int index, float delay)
		{
			currentMotion = index;
			CurrentFrame = Motions[index].FrameStart;
		}

		public void Animate(float step)
		{
			BasicMotion motion = Motions[currentMotion];
			CurrentFrame += step * 60f;
			if (CurrentFrame <= motion.FrameEnd) return;
			if (motion.FrameRepeat == BasicMotionRepeatMode.Hold) {
				CurrentFrame = motion.FrameEnd;
			} else {
				CurrentFrame = motion.FrameStart + (CurrentFrame - motion.FrameStart) % (motion.FrameEnd - motion.FrameStart);
			}
		}

		/// <summary>
		/// The matrix is ignored here; the SDK's BasicModel keeps it as the model's world
		/// transform.
		/// </summary>
		public void SetWorldMatrix(ref Matrix4 world) { }
		public void Update() { }
		/// <summary>
		/// Draws nothing, unlike the SDK's BasicModel.Draw, which renders the model with the given
		/// program.
		/// </summary>
		public void Draw(GraphicsContext graphics, BasicProgram program) { }
		public void Dispose() { }
	}

	public class BasicParameters
	{
		public void Enable(BasicEnableMode mode, bool status) { }
		public void SetViewMatrix(ref Matrix4 view) { }
		public void SetProjectionMatrix(ref Matrix4 projection) { }
		public void SetLightCount(int count) { }
		public void SetLightAmbient(ref Vector3 color) { }
		public void SetLightDirection(int index, ref Vector3 direction) { }
		public void SetLightDiffuse(int index, ref Vector3 color) { }
		public void SetLightSpecular(int index, ref Vector3 color) { }
	}

	public class BasicProgram
	{
		readonly BasicParameters parameters = new BasicParameters();
		public BasicProgram(string vertexShader, string fragmentShader, string options) { AppFile.Check(vertexShader); }
		public BasicParameters Parameters { get { return parameters; } }
	}
}

// The 2D engine is imported but unused: its namespaces only need to exist.
namespace Sce.PlayStation.HighLevel.GameEngine2D { internal static class Unused2DEngine { } }
namespace Sce.PlayStation.HighLevel.GameEngine2D.Base { internal static class Unused2DEngineBase { } }
