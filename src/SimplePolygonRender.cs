/*
 * Draws untextured single-colour meshes with one shader program, lit or unlit, chosen at
 * construction. Each Render method builds or fetches a vertex buffer of plain positions and passes
 * it to DrawVertex. DrawVertex combines the world matrix, a translation to pos and the orientation
 * into the matrix for uniform 0, then draws a triangle list. Box and cylinder buffers are kept in
 * a static cache keyed by their dimensions. Triangle, rectangle and line buffers are created and
 * disposed on every call.
 */
using System;
using System.Collections;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using ObteVia;

//簡易2Dレンダリングサンプル(mesh)
public class SimplePolygonRender
{
	private ShaderProgram	program;
	private bool enableLight = false;

	//vertexBufferCache
	private static Hashtable vBufferCache = new Hashtable();

	//コンストラクタ
	public SimplePolygonRender (bool lighting=false)
	{
		// DrawVertex uses enableLight to decide whether to set uniform 2. Only the lit shader
		// loaded below binds that slot, so the flag and the shader must agree.
		enableLight = lighting;
		//simpleシェーダプログラムの読み込み
		if (lighting) {
			program = new ShaderProgram (Language.name ("/Application/shaders/SimpleLightning.cgx"));
					
			//ワールド行列用の変数にuniform 0で固定する
			program.SetUniformBinding (0, "WorldViewProj");
			program.SetUniformBinding (1, "MaterialColor"); //Appから値を設定する
			program.SetUniformBinding (2, "LocalLightDirection"); //Appから値を設定する
			program.SetAttributeBinding (0, "a_Position"); //attribute 0固定のa_Position変数を頂点座標とする
		} else {
			program = new ShaderProgram (Language.name ("/Application/shaders/Simple.cgx"));
					
			//ワールド行列用の変数にuniform 0で固定する
			program.SetUniformBinding (0, "WorldViewProj");
			program.SetUniformBinding (1, "MaterialColor"); //Appから値を設定する
			program.SetAttributeBinding (0, "a_Position"); //attribute 0固定のa_Position変数を頂点座標とする
		}
	}
	
	//調伍処理
	public void Dispose ()
	{
		program.Dispose ();	
	}
	public static bool HasCache(string cacheName) {
		return vBufferCache.ContainsKey(cacheName);	
	}
	public static VertexBuffer LoadCache (string cacheName) {
		return (VertexBuffer)vBufferCache[cacheName];	
	}
	public static void SaveCache (string cacheName, VertexBuffer buffer) {
		vBufferCache [cacheName] = buffer;
		Console.WriteLine ("save model cache:" + cacheName);
	}
	/*************************
	　Rendering(draw Meshs)
	*************************/
	public void RenderBox (GraphicsContext graphics, float w, float h, float z, Vector3 pos, Matrix4 world, Vector4 color, Matrix4 orientation)
	{
		// The key uses the full sizes and CreateBox gets half sizes. For example, w=10, h=4, z=2
		// gives "box10x4x2", a box spanning -5..5 on x, -2..2 on y and -1..1 on z.
		string key = "box" + w + "x" + h + "x" + z;
		if(!HasCache(key)) {
			SaveCache(key, CreateBox(w/2, h/2, z/2));
		}
		DrawVertex (graphics, LoadCache (key), pos, world, orientation, color);
	}
	public void RenderTriangle (GraphicsContext graphics, float w, float h, Vector3 pos, Matrix4 world, Vector4 color, Matrix4 orientation)
	{
		// Triangles and rectangles get a new buffer on every call and are not put in the cache, so
		// the buffer is released after drawing.
		VertexBuffer vbuffer = CreateTriangle (w/2, h/2);
		DrawVertex (graphics, vbuffer, pos, world, orientation, color);
		vbuffer.Dispose ();
	}
	public void RenderRectangle (GraphicsContext graphics, float w, float h, Vector3 pos, Matrix4 world, Vector4 color, Matrix4 orientation)
	{
		VertexBuffer vbuffer = CreateRectangle (w/2, h/2);
		DrawVertex (graphics, vbuffer, pos, world, orientation, color);
		vbuffer.Dispose ();
	}
	public void RenderCylinder (GraphicsContext graphics, int div, float r, float h, Vector3 pos, Matrix4 world, Vector4 color, Matrix4 orientation)
	{
		// div is the number of segments around the axis. The cached mesh holds div*12 vertices,
		// and h is halved so the cylinder spans -h/2..h/2 on y.
		string key = "cylinder" + div + "x" + r + "x" + h;
		if(!HasCache(key)) {
			SaveCache(key, CreateCylinder (div, r, h/2));
		}
		DrawVertex (graphics, LoadCache(key), pos, world, orientation, color);
	}

	//Lines
	public void RenderLines (GraphicsContext graphics, Vector3[] points, Matrix4 world, Vector4 color, float lineWidth)
	{	
		// An empty array returns here, before any buffer is created.
		if (points.Length == 0)
			return;
		
		//バーテックスバッファを作る
		var vbuffer = new VertexBuffer (points.Length, VertexFormat.Float3);
		vbuffer.SetVertices (0, points);
		
		// world goes straight into uniform 0 with no translation or orientation applied. Neither
		// the light uniform nor the cull mode is set here.
		program.SetUniformValue (0, ref world);
		program.SetUniformValue (1, ref color);
		graphics.SetShaderProgram (program);
		graphics.SetVertexBuffer (0, vbuffer);
		// LineStrip joins consecutive points, so n points draw n-1 segments.
		graphics.DrawArrays (DrawMode.LineStrip, 0, vbuffer.VertexCount);
		vbuffer.Dispose ();
	}


	/*************************
	　Mesh Maker
	*************************/
	
	//バーテックスバッファを作る Triangle
	public VertexBuffer CreateTriangle (float w, float h)
	{
		var vbuffer = new VertexBuffer (3, VertexFormat.Float3);
		
		var points = new Vector3[] {
			new Vector3 (0.0f, h, 0.0f),
			new Vector3 (-w, -h, 0.0f),
			new Vector3 (w, -h, 0.0f)
		};
		vbuffer.SetVertices (0, points);
		
		return vbuffer;
	}

	//バーテックスバッファを作る　Rectangle
	public VertexBuffer CreateRectangle (float w, float h)
	{
		// Builds two triangles that share the (-w,h) to (w,-h) diagonal. Since RenderRectangle
		// passes half sizes, a width of 4 and height of 2 covers -2..2 by -1..1.
		var vbuffer = new VertexBuffer (6, VertexFormat.Float3);
		
		var points = new Vector3[] {
			new Vector3 (-w, -h, 0.0f),
			new Vector3 (w, -h, 0.0f),
			new Vector3 (-w, h, 0.0f),
			
			new Vector3 (-w, h, 0.0f),
			new Vector3 (w, -h, 0.0f),
			new Vector3 (w, h, 0.0f)
		};
		vbuffer.SetVertices (0, points);
		
		return vbuffer;
	}
	
	//バーテックスバッファを作る cylinder
	float cos (float t)
	{
		return (float)Math.Cos (t);	
	}
	float sin (float t)
	{
		return (float)Math.Sin (t);
	}
	public VertexBuffer CreateCylinder (int div, float r, float h)
	{
		VertexBuffer vbuffer=new VertexBuffer (div*12, VertexFormat.Float3);
		Vector3[] points = new Vector3[div*12];
		
		int idx=0;
		// This is the angle step per segment. For example, div = 4 gives π/2, placing segment
		// edges at 0, 90, 180 and 270 degrees.
		float delta = (1.0f/div)*2*(float)Math.PI;
		// Each segment writes 12 vertices: one top cap triangle, two side triangles that form a
		// quad, and one bottom cap triangle. Together they fill exactly div*12 slots.
		for (int i=0; i<div; i++) {
			float a1 = i*delta;
			float a2 = (i+1)*delta;
			
			Vector3 v0 = new Vector3 (0, h, 0);
			Vector3 v1 = new Vector3 (r*cos (a1), h, r*sin (a1));
			Vector3 v2 = new Vector3 (r*cos (a2), h, r*sin (a2));

			// These copies of the top ring are mirrored to -h to make the bottom ring. Vector3 is
			// a struct, so negating _v0.Y leaves v0 unchanged.
			Vector3 _v0=v0;
			Vector3 _v1=v1;
			Vector3 _v2=v2;

			_v0.Y=-_v0.Y;
			_v1.Y=-_v1.Y;
			_v2.Y=-_v2.Y;

			//point up
			points [idx++]=v0;
			// The top cap is wound v0,v2,v1 and the bottom cap _v0,_v1,_v2, in the opposite order,
			// because the two caps face opposite ways. DrawVertex culls by winding, so reversing
			// either order would hide that cap.
			points [idx++]=v2;
			points [idx++]=v1;
			
			//side
			points [idx++]=v1;
			points [idx++]=v2;
			points [idx++]=_v2;
			
			points [idx++]=_v2;
			points [idx++]=_v1;
			points [idx++]=v1;
			
			//point down
			points [idx++]=_v0;
			points [idx++]=_v1;
			points [idx++]=_v2;
		}
		
		vbuffer.SetVertices (0, points);
		
		return vbuffer;
	}

	//バーテックスバッファを作る　box
	public VertexBuffer CreateBox (float w, float h, float z)
	{
		// Six faces with two triangles each make 36 vertices, stored as 108 floats, three per
		// vertex.
		VertexBuffer vbuffer=new VertexBuffer (6*6, VertexFormat.Float3);
		float[] points = {
			-w, h, z,	w, h, z,	w, h, -z,	//up
			-w, h, z,	w, h, -z,	-w, h, -z,
			w, h, -z,	w, -h, -z,	-w, h, -z,	//back
			w, -h, -z,	-w, -h, -z,	-w, h, -z,
			-w, -h, z,	w, -h, -z,	w, -h, z,	//down
			-w, -h, z,	-w, -h, -z,	w, -h, -z,
			w, h, -z,	w, h, z,	w, -h, -z,	//right
			w, h, z,	w, -h, z,	w, -h, -z,
			-w, h, z,	-w, h, -z,	-w, -h, z,	//left
			-w, -h, -z,	-w, -h, z,	-w, h, -z,
			-w, -h, z,	w, h, z,	-w, h, z,	//front
			w, h, z,	-w, -h, z,	w, -h, z
		};
		vbuffer.SetVertices (0, points);
		
		return vbuffer;
	}
		
	public void DrawVertex (GraphicsContext graphics, VertexBuffer vbuffer, Vector3 pos, Matrix4 world, Matrix4 orientation, Vector4 materialColor)
	{
		//移動行列
		var m = Matrix4.Translation (pos);
		// The product is world * translation * orientation, so the orientation rotates the mesh
		// about its own origin before it is moved to pos and then transformed by world.
		var local = world * m;

		DrawVertex(graphics, vbuffer, local * orientation, materialColor);
	}
	public void DrawVertex (GraphicsContext graphics, VertexBuffer vbuffer, Matrix4 matrix, Vector4 materialColor)
	{
		Console.WriteLine ("simple render");
		program.SetUniformValue (0, ref matrix);
		program.SetUniformValue (1, ref materialColor);
		// The lit shader always receives a light direction of +x.
		if (enableLight) {
			var dir = new Vector3 (1, 0, 0);
			program.SetUniformValue (2, ref dir);
		}
		//プログラムの登録
		graphics.SetShaderProgram (program);
		//バーテックスバッファの登録
		graphics.SetVertexBuffer (0, vbuffer);

		//背面除去
		graphics.SetCullFace (CullFaceMode.Front, CullFaceDirection.Cw);
			
		//プリミティブの描画
		graphics.DrawArrays (DrawMode.Triangles, 0, vbuffer.VertexCount);
	}
}
