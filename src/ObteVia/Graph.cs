/*
 * Draws a scrolling line plot from a list of 2D points, numbering each point by its position in Z,
 * and drops the oldest point once more than 200 are held.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace ObteVia
{
	public class Graph
	{
		public Vector4 color;

		List<Vector2> data = new List<Vector2>();

		private SimplePolygonRender polygonRender;

		public Graph()
		{
			polygonRender = new SimplePolygonRender(true);
			color = new Vector4(1f, 0f, 0f, 0.5f);
		}

		public void Render(GraphicsContext graphics)
		{
			// The X shift falls by 0.01 per point, so 100 points give 0 and 200 give −1; Y is
			// pinned at −1.
			var translate = Matrix4.Translation(new Vector3(-data.Count / 100f + 1f, -1f, 0));
			if (data.Count > 200) data.RemoveAt(0);
			List<Vector3> dataList = new List<Vector3>();
			for (int i = 0; i < data.Count; i++)
			{
				dataList.Add(new Vector3(data[i].X, data[i].Y, i));
			}
			if (polygonRender != null) polygonRender.RenderLines(graphics, dataList.ToArray(), translate, color, 1f);
		}
	}
}
