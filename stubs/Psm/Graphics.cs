// Stand-in for the SDK's graphics (Sce.PlayStation.Core.Graphics and .Imaging): a 960 x 544 screen
// that draws nothing. Loaders check that their file exists, textures read their size from the PNG
// header, and SwapBuffers paces the main loop to 60 frames a second.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Sce.PlayStation.Core.Imaging
{
	public enum FontAlias { System }
	public enum FontStyle { Regular }

	public struct ImageRect
	{
		public int X, Y, Width, Height;
		public ImageRect(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
	}

	internal static class AppFile
	{
		/// <summary>Throws FileNotFoundException for a missing file, as the device does.</summary>
		internal static string Check(string path)
		{
			if (!File.Exists(path)) throw new FileNotFoundException("file not found: " + path, path);
			return path;
		}

		/// <summary>Width and height from the IHDR chunk of a PNG file.</summary>
		internal static int[] PngSize(string path)
		{
			byte[] head = new byte[24];
			using (var stream = File.OpenRead(Check(path))) stream.Read(head, 0, head.Length);
			return new int[] { ReadBigEndian(head, 16), ReadBigEndian(head, 20) };
		}

		static int ReadBigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
	}
}

namespace Sce.PlayStation.Core.Graphics
{
	using Sce.PlayStation.Core.Imaging;

	public enum BlendFuncFactor { SrcAlpha, OneMinusSrcAlpha }
	public enum BlendFuncMode { Add }
	public enum CullFaceMode { Front }
	public enum CullFaceDirection { Cw }
	public enum DrawMode { LineStrip, TriangleStrip, Triangles }
	public enum VertexFormat { Float2, Float3, Float4 }

	[Flags]
	public enum EnableMode { None = 0, Blend = 1, CullFace = 2, DepthTest = 4, Dither = 8, ScissorTest = 16, StencilTest = 32 }

	public class FrameBuffer
	{
		public int Width { get { return 960; } }
		public int Height { get { return 544; } }
		public float AspectRatio { get { return (float)Width / Height; } }
		public ImageRect Rectangle { get { return new ImageRect(0, 0, Width, Height); } }
	}

	public class GraphicsContext : IDisposable
	{
		readonly FrameBuffer screen = new FrameBuffer();
		readonly Stopwatch sinceSwap = Stopwatch.StartNew();
		EnableMode enableMode;
		ShaderProgram shaderProgram;

		public FrameBuffer Screen { get { return screen; } }

		public void SetClearColor(float r, float g, float b, float a) { }
		/// <summary>
		/// Clearing and drawing do nothing here, unlike the SDK, which renders into the frame
		/// buffer; the Enable flags are only recorded.
		/// </summary>
		public void Clear() { }
		public void Enable(EnableMode mode, bool status) { enableMode = status ? enableMode | mode : enableMode & ~mode; }
		public EnableMode GetEnableMode() { return enableMode; }
		public void SetCullFace(CullFaceMode mode, CullFaceDirection direction) { }
		public void SetBlendFunc(BlendFuncMode mode, BlendFuncFactor src, BlendFuncFactor dst) { }
		public void SetShaderProgram(ShaderProgram program) { shaderProgram = program; }
		public ShaderProgram GetShaderProgram() { return shaderProgram; }
		public void SetTexture(int index, Texture2D texture) { }
		public void SetVertexBuffer(int index, VertexBuffer buffer) { }
		public void DrawArrays(DrawMode mode, int first, int count) { }

		/// <summary>Waits out the rest of 1/60 s since the previous swap.</summary>
		public void SwapBuffers()
		{
			// 1000 / 60 is integer division, giving 16 ms, so the loop runs at up to about 62.5
			// frames a second; unlike the SDK's swap, no frame is shown.
			int rest = 1000 / 60 - (int)sinceSwap.ElapsedMilliseconds;
			if (rest > 0) Thread.Sleep(rest);
			sinceSwap.Restart();
		}

		public void Dispose() { }
	}

	public class ShaderProgram : IDisposable
	{
		/// <summary>
		/// This stub only checks that the file exists, where the SDK loads the shader; the binding
		/// and uniform setters below store nothing.
		/// </summary>
		public ShaderProgram(string path) { AppFile.Check(path); }
		public void SetUniformBinding(int index, string name) { }
		public void SetAttributeBinding(int index, string name) { }
		public void SetUniformValue(int index, ref Matrix4 value) { }
		public void SetUniformValue(int index, ref Vector3 value) { }
		public void SetUniformValue(int index, ref Vector4 value) { }
		public void Dispose() { }
	}

	public class Texture2D : IDisposable
	{
		readonly int[] size;
		/// <summary>
		/// This stub reads only the width and height from the PNG header, ignores mipmap and loads
		/// no pixels, unlike the SDK, which builds a texture from the image.
		/// </summary>
		public Texture2D(string path, bool mipmap) { size = AppFile.PngSize(path); }
		public int Width { get { return size[0]; } }
		public int Height { get { return size[1]; } }
		public void Dispose() { }
	}

	public class VertexBuffer : IDisposable
	{
		readonly int vertexCount;
		public VertexBuffer(int vertexCount, params VertexFormat[] formats) : this(vertexCount, 0, formats) { }
		public VertexBuffer(int vertexCount, int indexCount, params VertexFormat[] formats) { this.vertexCount = vertexCount; }
		public int VertexCount { get { return vertexCount; } }
		public void SetIndices(ushort[] indices) { }
		public void SetVertices(int stream, Array vertices) { }
		public void Dispose() { }
	}
}
