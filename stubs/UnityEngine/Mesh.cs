// Stand-in for UnityEngine.Mesh (Unity 4): holds vertices, uv, normals and triangles per sub-mesh; recalculates normals and bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];
		Vector3[] normalArray = new Vector3[0];
		Vector2[] uvArray = new Vector2[0];
		int[][] subMeshes = { new int[0] };

		public Mesh()
		{
		}

		public Vector3[] vertices
		{
			get { return (Vector3[])vertexArray.Clone(); }
			set { vertexArray = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])normalArray.Clone(); }
			set { normalArray = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])uvArray.Clone(); }
			set { uvArray = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		// All sub-meshes' triangles in one list; setting makes a single sub-mesh.
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] subMesh in subMeshes)
					all.AddRange(subMesh);
				return all.ToArray();
			}
			// No index is checked against the vertex count here, whereas Unity refuses triangles
			// that point past the last vertex and logs an error.
			set { subMeshes = new int[][] { value != null ? (int[])value.Clone() : new int[0] }; }
		}

		public int subMeshCount
		{
			get { return subMeshes.Length; }
		}

		public Bounds bounds { get; set; }

		public int[] GetTriangles(int submesh)
		{
			return (int[])subMeshes[submesh].Clone();
		}

		// A sub-mesh index past the last adds sub-meshes up to it.
		public void SetTriangles(int[] triangles, int submesh)
		{
			// Unity rejects a sub-mesh index at or past subMeshCount with an error, but
			// subMeshCount cannot be set on this stub, so growing here is the only way to add
			// sub-meshes.
			if (submesh >= subMeshes.Length)
			{
				int[][] grown = new int[submesh + 1][];
				Array.Copy(subMeshes, grown, subMeshes.Length);
				for (int i = subMeshes.Length; i < grown.Length; i++)
					grown[i] = new int[0];
				subMeshes = grown;
			}
			else
			{
				subMeshes = (int[][])subMeshes.Clone();
			}
			subMeshes[submesh] = triangles != null ? (int[])triangles.Clone() : new int[0];
		}

		public void Clear()
		{
			vertexArray = new Vector3[0];
			normalArray = new Vector3[0];
			uvArray = new Vector2[0];
			subMeshes = new int[][] { new int[0] };
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (vertexArray.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Vector3 min = vertexArray[0];
			Vector3 max = vertexArray[0];
			foreach (Vector3 v in vertexArray)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		// Each vertex's normal is the normalised sum of the normals of the triangles it belongs to.
		public void RecalculateNormals()
		{
			Vector3[] sums = new Vector3[vertexArray.Length];
			foreach (int[] subMesh in subMeshes)
			{
				for (int i = 0; i + 2 < subMesh.Length; i += 3)
				{
					int a = subMesh[i], b = subMesh[i + 1], c = subMesh[i + 2];
					Vector3 face = Vector3.Cross(vertexArray[b] - vertexArray[a], vertexArray[c] - vertexArray[a]);
					sums[a] += face;
					sums[b] += face;
					sums[c] += face;
				}
			}
			for (int i = 0; i < sums.Length; i++)
				sums[i] = sums[i].normalized;
			normalArray = sums;
		}
	}
}
