using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Small shared routines: terrain height, type and normal under a point (found by casting a ray straight down),
/// the layer masks used for those casts, points on a circle, list and array look-ups, layers and renderers of
/// object hierarchies, colours from 0-255 components, base64, sequenced sound names and villagers' names.
/// </summary>
public static class Helpers
{
	public enum TerrainType
	{
		Earth,
		Water
	}

	#region Layer masks
	public static readonly LayerMask layerMaskTerrainWater =
		1 << GameManager.LAYER_TERRAIN | 1 << GameManager.LAYER_WATER;

	public static readonly LayerMask layerMaskTerrainWaterDefault =
		1 << GameManager.LAYER_TERRAIN | 1 << GameManager.LAYER_WATER | 1 << GameManager.LAYER_DEFAULT;

	public static readonly LayerMask layerMaskTerrainWaterDefaultIgnoreRaycast =
		1 << GameManager.LAYER_TERRAIN | 1 << GameManager.LAYER_WATER | 1 << GameManager.LAYER_DEFAULT | 1 << GameManager.LAYER_IGNORERAYCAST;

	private static readonly LayerMask layerMaskPathBlocking =
		1 << GameManager.LAYER_PATHBLOCKING | 1 << GameManager.LAYER_PATHBLOCKINGNOINTERACTION;
	#endregion

	// Two positions closer than this (on the ground plane) count as the same spot when spreading units out.
	private const float NodeProximityDistance = 4.0f;

	// Radius of the space a character needs to stand at a location.
	private const float ReachableClearance = 1.0f;

	// Sample spacing used to derive the ground's slope.
	private const float NormalSampleDistance = 1.0f;

	#region Terrain
	// Height of the ground or water surface under (x, z), found by a ray cast down from the given height;
	// sea level (0) when nothing is below.
	public static float GetTerrainAltitudeAboveSeaLevel(float x, float z, float rayHeight)
	{
		return GetTerrainAltitudeAboveSeaLevel(x, z, rayHeight, layerMaskTerrainWater);
	}

	public static float GetTerrainAltitudeAboveSeaLevel(float x, float z, float rayHeight, LayerMask mask)
	{
		RaycastHit hit;
		if (CastDown(x, z, rayHeight, mask, out hit))
		{
			return hit.point.y;
		}
		return 0.0f;
	}

	// Whether the surface under (x, z) is water or land.
	public static TerrainType GetTerrainTypeAtLocation(float x, float z, float rayHeight)
	{
		RaycastHit hit;
		if (CastDown(x, z, rayHeight, layerMaskTerrainWater, out hit) && hit.collider != null
			&& hit.collider.gameObject.layer == GameManager.LAYER_WATER)
		{
			return TerrainType.Water;
		}
		return TerrainType.Earth;
	}

	// The up-facing normal of the ground under (x, z), from the slope between three nearby height samples;
	// straight up when the ground cannot be sampled.
	public static Vector3 GetNormalAtLocation(float x, float z, float rayHeight)
	{
		RaycastHit hitCentre;
		RaycastHit hitX;
		RaycastHit hitZ;

		if (!CastDown(x, z, rayHeight, layerMaskTerrainWaterDefault, out hitCentre)
			|| !CastDown(x + NormalSampleDistance, z, rayHeight, layerMaskTerrainWaterDefault, out hitX)
			|| !CastDown(x, z + NormalSampleDistance, rayHeight, layerMaskTerrainWaterDefault, out hitZ))
		{
			return Vector3.up;
		}

		float slopeX = (hitX.point.y - hitCentre.point.y) / NormalSampleDistance;
		float slopeZ = (hitZ.point.y - hitCentre.point.y) / NormalSampleDistance;

		return new Vector3(-slopeX, 1.0f, -slopeZ).normalized;
	}

	// A location a character can stand on: not on water and not inside a path-blocking obstacle.
	public static bool IsLocationReachable(Vector3 position)
	{
		if (GetTerrainTypeAtLocation(position.x, position.z, position.y + 400.0f) == TerrainType.Water)
		{
			return false;
		}

		Collider[] colliders = Physics.OverlapSphere(position, ReachableClearance);
		int blockingMask = layerMaskPathBlocking;
		for (int i = 0; i < colliders.Length; i++)
		{
			if (colliders[i] != null && ((1 << colliders[i].gameObject.layer) & blockingMask) != 0)
			{
				return false;
			}
		}

		return true;
	}

	private static bool CastDown(float x, float z, float rayHeight, int mask, out RaycastHit hit)
	{
		return Physics.Raycast(new Vector3(x, rayHeight, z), -Vector3.up, out hit, Mathf.Infinity, mask);
	}
	#endregion

	#region Geometry
	// count points evenly spaced on a circle of the given radius around the origin (x, y = ground x, z).
	public static Vector2[] GetPointsOnCircle(float radius, int count)
	{
		return GetPointsOnCircle(radius, count, new Vector2[count > 0 ? count : 0]);
	}

	// Fills buffer with the points instead of allocating.
	public static Vector2[] GetPointsOnCircle(float radius, int count, Vector2[] buffer)
	{
		int n = Math.Min(count, buffer.Length);
		float step = count > 0 ? (Mathf.PI * 2.0f) / count : 0.0f;

		for (int i = 0; i < n; i++)
		{
			float angle = step * i;
			buffer[i] = new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
		}

		return buffer;
	}

	// Squared distance on the ground plane, ignoring height.
	public static float PlanarDistanceSqr(Vector3 a, Vector3 b)
	{
		float dx = a.x - b.x;
		float dz = a.z - b.z;
		return dx * dx + dz * dz;
	}

	// Whether position lies within reach of one of the positions already taken (zero entries are unused slots).
	public static bool NodeProximityCheck(Vector3 position, Vector3[] nodes)
	{
		if (nodes == null)
		{
			return false;
		}

		float proximitySqr = NodeProximityDistance * NodeProximityDistance;
		for (int i = 0; i < nodes.Length; i++)
		{
			if (nodes[i] == Vector3.zero)
			{
				continue;
			}

			if (PlanarDistanceSqr(position, nodes[i]) < proximitySqr)
			{
				return true;
			}
		}

		return false;
	}

	// Index of the waypoint nearest to t, with its squared distance; -1 (and infinity) when there is none.
	public static int ClosestWaypoint(Transform t, List<Waypoint> waypoints, out float distance)
	{
		int closest = -1;
		distance = Mathf.Infinity;

		if (t == null || waypoints == null)
		{
			return closest;
		}

		Vector3 position = t.position;
		for (int i = 0, count = waypoints.Count; i < count; i++)
		{
			if (waypoints[i] == null)
			{
				continue;
			}

			Transform waypointTransform = waypoints[i].cachedTransform != null ? waypoints[i].cachedTransform : waypoints[i].transform;
			float sqrDistance = (waypointTransform.position - position).sqrMagnitude;
			if (sqrDistance < distance)
			{
				distance = sqrDistance;
				closest = i;
			}
		}

		return closest;
	}
	#endregion

	#region Look-ups
	// Finds the work point whose game object has the given instance ID.
	public static bool Contains(List<WorkPoint> list, int instanceID, out int index)
	{
		index = -1;

		if (list == null)
		{
			return false;
		}

		for (int i = 0, count = list.Count; i < count; i++)
		{
			if (list[i] == null)
			{
				continue;
			}

			GameObject go = list[i].cachedGameObject != null ? list[i].cachedGameObject : list[i].gameObject;
			if (go.GetInstanceID() == instanceID)
			{
				index = i;
				return true;
			}
		}

		return false;
	}

	public static bool Contains(ClassificationManager.ClassificationType[] array, ClassificationManager.ClassificationType value)
	{
		if (array == null)
		{
			return false;
		}

		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] == value)
			{
				return true;
			}
		}

		return false;
	}

	// The index after current, wrapping round to 0.
	public static int GetNextSequencedIndex(int current, int count)
	{
		if (count <= 0)
		{
			return 0;
		}

		int next = current + 1;
		if (next < 0 || next >= count)
		{
			next = 0;
		}
		return next;
	}

	// value / max between 0 and 1 (0 when max is not positive).
	public static float GetPercent(int value, int max)
	{
		if (max <= 0)
		{
			return 0.0f;
		}
		return Mathf.Clamp01((float)value / (float)max);
	}

	// prefix + 0 ... prefix + (count - 1), the names of a numbered set of sounds.
	public static List<string> SequenceStringList(int count, string prefix)
	{
		List<string> list = new List<string>(count > 0 ? count : 0);
		for (int i = 0; i < count; i++)
		{
			list.Add(prefix + i);
		}
		return list;
	}
	#endregion

	#region Hierarchies
	public static void SetLayerRecursively(GameObject go, int layer)
	{
		if (go == null)
		{
			return;
		}

		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}
	}

	// Puts every collider under t back on t's own layer, undoing the per-collider layers set while it was
	// placed, pooled or collapsed.
	public static void ResetColliderLayers(Transform t)
	{
		if (t == null)
		{
			return;
		}

		int layer = t.gameObject.layer;
		Collider[] colliders = t.GetComponentsInChildren<Collider>(true);
		for (int i = 0; i < colliders.Length; i++)
		{
			if (colliders[i] != null)
			{
				colliders[i].gameObject.layer = layer;
			}
		}
	}

	// Shows or hides every renderer of the hierarchy.
	public static void SetVisibility(GameObject go, bool visible)
	{
		if (go == null)
		{
			return;
		}

		Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			if (renderers[i] != null)
			{
				renderers[i].enabled = visible;
			}
		}
	}

	// Switches the given renderers (all of go's when null) on or off, leaving the excluded ones as they are.
	public static void ToggleRenderers(GameObject go, bool enabled, Renderer[] excludedRenderers, Renderer[] renderers)
	{
		if (renderers == null)
		{
			if (go == null)
			{
				return;
			}
			renderers = go.GetComponentsInChildren<Renderer>(true);
		}

		for (int i = 0; i < renderers.Length; i++)
		{
			if (renderers[i] == null || IsExcluded(renderers[i], excludedRenderers))
			{
				continue;
			}
			renderers[i].enabled = enabled;
		}
	}

	private static bool IsExcluded(Renderer renderer, Renderer[] excludedRenderers)
	{
		if (excludedRenderers == null)
		{
			return false;
		}

		for (int i = 0; i < excludedRenderers.Length; i++)
		{
			if (excludedRenderers[i] == renderer)
			{
				return true;
			}
		}

		return false;
	}
	#endregion

	#region Colours and text
	public static Color GetColorFromRGBA(int r, int g, int b)
	{
		return GetColorFromRGBA(r, g, b, 255);
	}

	public static Color GetColorFromRGBA(int r, int g, int b, int a)
	{
		return new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
	}

	// The UTF-8 bytes of s in base64.
	public static string EncodeToBase64(string s)
	{
		if (s == null)
		{
			return string.Empty;
		}
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
	}
	#endregion

	#region Character names
	private static readonly string[] mMaleFirstNames = new string[] {
		"Aldric", "Bartholomew", "Cedric", "Dunstan", "Edmund", "Falk", "Godfrey", "Hamond", "Ivo", "Jocelyn",
		"Lambert", "Mauger", "Norbert", "Osbert", "Piers", "Ralf", "Simkin", "Tobin", "Walter", "Wystan"
	};

	private static readonly string[] mFemaleFirstNames = new string[] {
		"Agnes", "Beatrix", "Cecily", "Douce", "Edith", "Felicia", "Gunnild", "Hawise", "Isolde", "Joan",
		"Letice", "Mabel", "Nest", "Odella", "Petronel", "Rohesia", "Sabina", "Tiffany", "Wymarc", "Ysolda"
	};

	private static readonly string[] mLastNames = new string[] {
		"Ashdown", "Barrow", "Cobb", "Dyer", "Fletcher", "Greenhill", "Hayward", "Ivesby", "Kettle", "Longstaff",
		"Marsh", "Nettles", "Oakley", "Pennywhistle", "Reeve", "Smallwood", "Thatcher", "Underhill", "Wainwright", "Yarrow"
	};

	// Gives a villager a first name (fitting their sex) and a family name where they have none yet;
	// names already set, e.g. copied from the peasant the character replaces, are kept.
	public static void GenerateCharacterName(Character c)
	{
		if (c == null)
		{
			return;
		}

		if (string.IsNullOrEmpty(c.firstName))
		{
			string[] firstNames = c.isMale ? mMaleFirstNames : mFemaleFirstNames;
			c.firstName = firstNames[UnityEngine.Random.Range(0, firstNames.Length)];
		}

		if (string.IsNullOrEmpty(c.lastName))
		{
			c.lastName = mLastNames[UnityEngine.Random.Range(0, mLastNames.Length)];
		}

		c.characterName = c.firstName + " " + c.lastName;
	}
	#endregion
}
