/*
 * Builds a grid mesh on its own game object that follows the ground by raycasting down at each
 * vertex, then textures and lifts it as a decal. Create does all the work: it finds or adds the
 * MeshFilter and MeshRenderer, samples heights through AddVert, fills vertices, UVs and triangles,
 * reverses the winding with FlipNormals, hands the mesh to DecalManager.Solve and sets the
 * object's height to altitude. The mesh is the filter's shared mesh and is cleared and refilled on
 * each call, so calling Create again rebuilds it in place.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Decal : MonoBehaviour
{
	#region Constants
	/// <summary>
	/// Height of the raycast.
	/// </summary>
		public static float RAYCAST_HEIGHT = 400.0f;
	#endregion
	
	#region Public data
	public	float			gridSize			= 10.0f;
	public	float			altitude			= 0.1f;
	public	int				axisVertexCount		= 11;
	public	float			TileX				= 0.1f;
	public	float			TileZ				= 0.1f;
	
	public	float			altitudeClampVariation = 1.0f;

	public	GameObject		goDecal;
	public	Transform		goDecalTransform;
	public	Material		DecalMaterial;
	public	Vector3			pos;
	public	Mesh			mesh;

	public	Vector3[]		vertsStored;

	public	Transform		altitudeClamp;
	#endregion

	#region Private data
	private	MeshFilter		meshFilter;
	private	MeshRenderer	meshRenderer;
	
	private	int				xAxisVertexCount	= 11;
	private	int				zAxisVertexCount	= 11;
	
	// Texture scale
	private	float			textureScale		= 0.1f;
	#endregion

	#region Mono
	public void Awake()
	{
		// Optimise.
		useGUILayout = false;
	}
	#endregion

	#region Create
	public void Create( float uvTileX = 0.1f, float uvTileY = 0.1f, float uvOffsetX = 0.0f, float uvOffsetY = 0.0f, int pAxisVertexCount = 11, float pGridSize = 1.0f )
	{
		TileX = uvTileX;
		TileZ = uvTileY;
		axisVertexCount = pAxisVertexCount;
		gridSize = pGridSize;

		xAxisVertexCount = axisVertexCount;
		zAxisVertexCount = axisVertexCount;
		// Spacing between neighbouring vertices. With gridSize 1 and 11 vertices per axis it is
		// 0.1, giving 121 vertices over a 1 by 1 square, 10 by 10 cells and 200 triangles;
		// axisVertexCount must be at least 2 or this divides by zero.
		textureScale = gridSize / ( axisVertexCount - 1 );
		
		goDecal = gameObject;
		if (meshFilter == null)
		{
			meshFilter = goDecal.GetComponent( typeof( MeshFilter ) ) as MeshFilter;
			if (meshFilter == null)
			{
				meshFilter = goDecal.AddComponent( typeof( MeshFilter ) ) as MeshFilter;
			}
		}
		
		if (meshRenderer == null)
		{
			meshRenderer = goDecal.GetComponent( typeof( MeshRenderer ) ) as MeshRenderer;
			if (meshRenderer == null)
			{
				meshRenderer = goDecal.AddComponent( typeof( MeshRenderer ) ) as MeshRenderer;
			}
		}
		
		goDecalTransform = goDecal.transform;
		
		// Reuses the filter's existing shared mesh when there is one, so anything else sharing
		// that mesh sees the rebuild.
		mesh = ( goDecal.GetComponent( typeof( MeshFilter ) ) as MeshFilter ).sharedMesh;
		if ( mesh == null )
		{
			mesh = new Mesh();
			( goDecal.GetComponent( typeof( MeshFilter ) ) as MeshFilter ).sharedMesh = mesh;
		}
		
		mesh.Clear();

		pos = goDecal.transform.position;
		int x, y;
		
		// Vert buffer
		Stack<Vector3> buffer = new Stack<Vector3>();
		// Vertices run in rows along x, then z; Stack.ToArray returns them in pop order, the
		// reverse of the order pushed.
		for ( y = 0; y < zAxisVertexCount; y++ )
		{
			for ( x = 0; x < xAxisVertexCount; x++ )
			{
				buffer.Push( AddVert( pos, x * textureScale, y * textureScale ) );
			}
		}
		mesh.vertices		= buffer.ToArray();
		vertsStored			= mesh.vertices;
		
		// UV map
		Stack<Vector2> uvBuffer = new Stack<Vector2>();
		foreach ( Vector3 vertex in buffer )
		{
			// The textureScale terms cancel, so u is vertex.x times uvTileX minus uvOffsetX times
			// gridSize: x 0.5, tile 0.1, offset 0.2 and gridSize 1 give 0.05 minus 0.2, or -0.15.
			uvBuffer.Push( new Vector2(
				( vertex.x / ( float )textureScale ) * uvTileX * textureScale - uvOffsetX * textureScale * ( axisVertexCount - 1 ),
				( vertex.z / ( float )textureScale ) * uvTileY * textureScale - uvOffsetY * textureScale * ( axisVertexCount - 1 ) ) );
		}
				
		mesh.uv = uvBuffer.ToArray();
		
		// Triangles
		Stack<int> triBuffer = new Stack<int>();
		for ( y = 0; y < zAxisVertexCount - 1; y++ )
		{
			for ( x = 0; x < xAxisVertexCount - 1; x++ )
			{
				// i0 is a cell's corner in the current row and i1 the same corner in the next row;
				// each cell is split into two triangles along the diagonal from i0 to i1 + 1.
				int i0 = x + y * xAxisVertexCount;
				int i1 = x + ( y + 1 ) * xAxisVertexCount;
				
				triBuffer.Push( i0 );
				triBuffer.Push( i1 );
				triBuffer.Push( i1 + 1 );
				
				triBuffer.Push( i0 );
				triBuffer.Push( i1 + 1 );
				triBuffer.Push( i0 + 1 );
			}
		}
		
		mesh.triangles = triBuffer.ToArray();
				
		FlipNormals();
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();		

		// Solve coordinates locally, so the decal only makes contact with the terrain.
		DecalManager.Solve(mesh);

		// Set texture...
		if ( DecalMaterial != null ) goDecal.renderer.sharedMaterial = DecalMaterial;
		
		// Lift decal up a bit.
		goDecal.transform.position = new Vector3( pos.x, altitude, pos.z );
		goDecal.renderer.castShadows = false;
		goDecal.renderer.receiveShadows = true;
	}
	#endregion

	#region Miscellaneous
	Vector3 AddVert(Vector3 pos, float x, float z)
	{
		RaycastHit hit;
		// Only colliders on layers 4 and 10 are hit.
		LayerMask layerMask = 1<<10 | 1<<4;
		Physics.Raycast( new Vector3( x + pos.x, Decal.RAYCAST_HEIGHT, z + pos.z ), -Vector3.up, out hit, Mathf.Infinity, layerMask );

		// x and z stay local offsets from pos while y is the world height of the hit, so the
		// object's own y later acts as a lift above the sampled ground.
		return new Vector3( x, hit.point.y, z );
	}

	/// <summary>
	/// Negates the stored normals and swaps the first two indices of every triangle in every
	/// submesh, which reverses the winding and so which face is drawn.
	/// </summary>
	void FlipNormals()
	{
		Vector3[] normals = mesh.normals;
		for ( int i = 0; i < normals.Length; i++ ) normals[ i ] = -normals[ i ];
		mesh.normals = normals;
				
		// Reverse the triangle indices so we can see the mesh.
		for ( int m = 0; m < mesh.subMeshCount; ++m )
		{
			int[] tri = mesh.GetTriangles(m);
			
			for ( int i = 0; i < ( int ) tri.Length; i += 3 )
			{
				int temp    = tri[i];
                tri[i]      = tri[i + 1];
                tri[i + 1]  = temp;
            }
            mesh.SetTriangles( tri, m );
        }
	}
	#endregion
}
