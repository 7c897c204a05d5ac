using UnityEngine;
using System.Collections.Generic;

// Fits decal meshes to the ground. Decal.Create drops each vertex of its grid onto the terrain (or water) with a ray;
// a vertex whose ray hit nothing (off the map, over a hole) is left at height 0 and would drag the decal under the
// ground. Solve resolves those heights within the mesh: each such vertex takes the mean height of its neighbours that
// did land, spreading inwards until every vertex rests on the ground; the normals and bounds then follow the heights.
public static class DecalManager
{
	public static void Solve(Mesh mesh)
	{
		if (mesh == null)
		{
			return;
		}

		Vector3[] vertices = mesh.vertices;
		int count = vertices.Length;

		bool[] landed = new bool[count];
		int unresolved = 0;
		for (int i = 0; i < count; i++)
		{
			landed[i] = vertices[i].y != 0.0f;
			if (!landed[i])
			{
				unresolved++;
			}
		}

		// Nothing to resolve, or nothing to resolve it from.
		if (unresolved == 0 || unresolved == count)
		{
			return;
		}

		List<int>[] neighbours = FindNeighbours(mesh.triangles, count);
		List<int> resolvedThisPass = new List<int>();

		while (unresolved > 0)
		{
			resolvedThisPass.Clear();

			for (int i = 0; i < count; i++)
			{
				if (landed[i])
				{
					continue;
				}

				float heightSum = 0.0f;
				int heightCount = 0;
				for (int n = 0; n < neighbours[i].Count; n++)
				{
					int neighbour = neighbours[i][n];
					if (landed[neighbour])
					{
						heightSum += vertices[neighbour].y;
						heightCount++;
					}
				}

				if (heightCount > 0)
				{
					vertices[i].y = heightSum / heightCount;
					resolvedThisPass.Add(i);
				}
			}

			// Vertices cut off from every landed one keep their height.
			if (resolvedThisPass.Count == 0)
			{
				break;
			}

			for (int r = 0; r < resolvedThisPass.Count; r++)
			{
				landed[resolvedThisPass[r]] = true;
			}
			unresolved -= resolvedThisPass.Count;
		}

		mesh.vertices = vertices;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
	}

	// The vertices sharing a triangle edge with each vertex.
	private static List<int>[] FindNeighbours(int[] triangles, int vertexCount)
	{
		List<int>[] neighbours = new List<int>[vertexCount];
		for (int i = 0; i < vertexCount; i++)
		{
			neighbours[i] = new List<int>();
		}

		for (int t = 0; t + 2 < triangles.Length; t += 3)
		{
			Link(neighbours, triangles[t], triangles[t + 1]);
			Link(neighbours, triangles[t + 1], triangles[t + 2]);
			Link(neighbours, triangles[t + 2], triangles[t]);
		}

		return neighbours;
	}

	private static void Link(List<int>[] neighbours, int a, int b)
	{
		if (a < 0 || b < 0 || a >= neighbours.Length || b >= neighbours.Length)
		{
			return;
		}

		if (!neighbours[a].Contains(b))
		{
			neighbours[a].Add(b);
		}

		if (!neighbours[b].Contains(a))
		{
			neighbours[b].Add(a);
		}
	}
}
