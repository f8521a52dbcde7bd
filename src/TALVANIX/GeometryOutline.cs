/*
 * Draws a line strip with an unlit material fed from a GPU buffer of segment records. SetData
 * turns a path into ComputeLine records, replaces the buffer and binds it to the material.
 * OnRenderObject then issues a procedural draw, but only for RendererCamera. The material is
 * created in Awake, so SetData works only after that.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TALVANIX
{
	public class GeometryOutline : MonoBehaviour
	{
		public int PointsCount
		{
			get; private set;
		}

		private Material material;
		private ComputeBuffer buffer;

		public Camera RendererCamera;
		public Color Color = new Color(0.75f, 0.75f, 0.75f, 1f);

		protected virtual void Awake()
		{
			material = new Material(Shader.Find("Unlit/OutlinedUnlit"));
			if (RendererCamera == null)
			{
				// Resolved once here, so a camera that becomes main later is not picked up.
				RendererCamera = Camera.main;
			}
		}

		void OnRenderObject()
		{
			if (Camera.current != RendererCamera)
			{
				return;
			}

			material.SetPass(0);
			material.SetColor("_Color", Color);
			// Draws one vertex per stored record.
			Graphics.DrawProcedural(MeshTopology.LineStrip, PointsCount);
		}

		public void SetData(IList<Vector2> path)
		{
			var data = GetData(path);
			PointsCount = data.Length;
			// The old buffer is released before it is replaced, so repeated calls keep one GPU
			// buffer alive.
			if (buffer != null)
			{
				buffer.Release();
			}
			buffer = new ComputeBuffer(data.Length, ComputeLine.GetSize());
			buffer.SetData(data);
			material.SetBuffer("buffer", buffer);
		}

		public struct ComputeLine
		{
			public ComputeLine(Vector2 point0, Vector2 point1)
			{
				Pt0 = point0;
				Pt1 = point1;
			}

			public Vector2 Pt0;
			public Vector2 Pt1;

			public static int GetSize()
			{
				// Four floats, 16 bytes, matching the two Vector2 fields in order.
				return sizeof(float) * 4;
			}
		}

		public ComputeLine[] GetData(IList<Vector2> path)
		{
			var pathPointsCount = path.Count;
			var result = new ComputeLine[pathPointsCount];

			// Record i joins points i and i+1, but the array has one entry per point. For three
			// points it holds two segments, and the last record keeps its default zero value.
			for (var i = 0; i < pathPointsCount - 1; i++)
			{
				var pt0 = path[i];
				var pt1 = path[i + 1];
				var computeLine = new ComputeLine(pt0, pt1);
				result[i] = computeLine;
			}
			return result;
		}

		void OnDestroy()
		{
			// Frees the GPU buffer and the material created in Awake.
			if (buffer != null)
			{
				buffer.Release();
			}
			Destroy(material);
		}
	}
}
