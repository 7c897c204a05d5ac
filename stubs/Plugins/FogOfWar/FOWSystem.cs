// Stand-in for Tasharen Fog of War FOWSystem: each Update, the cells within the radius of an active revealer become visible and stay explored.
using System.Collections.Generic;
using UnityEngine;

public class FOWSystem : MonoBehaviour
{
	public static FOWSystem instance;

	// The ground (x/z) is cut into square cells of this many world units; a point counts as its cell.
	private const float CellSize = 1f;

	private readonly HashSet<long> explored = new HashSet<long>();
	private readonly List<Vector3> visibleCentres = new List<Vector3>();
	private readonly List<float> visibleRadii = new List<float>();
	// Where each revealer last explored (its cell and radius), so that a revealer standing still costs nothing.
	private readonly Dictionary<FOWRevealer, Vector3> lastExplored = new Dictionary<FOWRevealer, Vector3>();

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (ReferenceEquals(instance, this))
		{
			instance = null;
		}
	}

	private void Update()
	{
		visibleCentres.Clear();
		visibleRadii.Clear();
		foreach (FOWRevealer r in FOWRevealer.revealers)
		{
			if (r == null || !r.isActive || !r.enabled || !r.gameObject.activeInHierarchy)
			{
				continue;
			}
			Vector3 centre = r.transform.position;
			visibleCentres.Add(centre);
			visibleRadii.Add(r.radius);
			Vector3 stamp = new Vector3(Cell(centre.x), r.radius, Cell(centre.z));
			Vector3 last;
			if (!lastExplored.TryGetValue(r, out last) || last != stamp)
			{
				lastExplored[r] = stamp;
				Explore(centre, r.radius);
			}
		}
	}

	public bool IsExplored(Vector3 pos)
	{
		return explored.Contains(Key(Cell(pos.x), Cell(pos.z)));
	}

	public bool IsVisible(Vector3 pos)
	{
		for (int i = 0; i < visibleCentres.Count; i++)
		{
			float dx = pos.x - visibleCentres[i].x;
			float dz = pos.z - visibleCentres[i].z;
			if (dx * dx + dz * dz <= visibleRadii[i] * visibleRadii[i])
			{
				return true;
			}
		}
		return false;
	}

	// Marks every cell whose centre lies within the radius, plus the centre's own cell.
	private void Explore(Vector3 centre, float radius)
	{
		int cx = Cell(centre.x);
		int cz = Cell(centre.z);
		explored.Add(Key(cx, cz));
		int reach = Mathf.CeilToInt(radius / CellSize);
		for (int x = cx - reach; x <= cx + reach; x++)
		{
			for (int z = cz - reach; z <= cz + reach; z++)
			{
				float dx = (x + 0.5f) * CellSize - centre.x;
				float dz = (z + 0.5f) * CellSize - centre.z;
				if (dx * dx + dz * dz <= radius * radius)
				{
					explored.Add(Key(x, z));
				}
			}
		}
	}

	private static int Cell(float v)
	{
		return Mathf.FloorToInt(v / CellSize);
	}

	private static long Key(int x, int z)
	{
		return ((long)x << 32) ^ (uint)z;
	}
}
