#define DEBUG_LEVEL_LOG
#define DEBUG_LEVEL_ERROR

using UnityEngine;

// A point in the world that keeps up to SpawnInstancesMax objects of one kind alive. The objects come from the
// object pool (prefabName):
// - a character is added to CharacterManager.actors, linked back through CharacterBase.spawnPoint, initialised and
//   given allegienceOnSpawn (the character's own class sets a default allegiance in Initialize; the spawn point's wins);
// - a work point (the chicken coop's eggs) is linked back through WorkPoint.SpawnPoint and registered with the
//   WorkPointManager.
// The spawned object gives its place back when it is gone (Character.Collapse, WorkPoint.EatEgg decrement
// SpawnInstancesCurrent); the next Spawn fills the missing places.
public class SpawnPoint : ObjectBase
{
	// Object pool type of the spawned object, e.g. "Human Peasant Male_Prefab".
	public string prefabName = string.Empty;

	public int SpawnInstancesMax = 1;
	public int SpawnInstancesCurrent;

	// Spawns only through SpawnManual (quests, cut-scenes); the zone triggers and Spawn leave it alone.
	public bool isManuallyTriggered;

	public CharacterBase.Allegience allegienceOnSpawn = CharacterBase.Allegience.CHAOS;

	// Several instances stand on a circle of this radius around the point.
	public float spawnRadius = 3.0f;

	public override void Awake()
	{
		base.Awake();
		useGUILayout = false;
	}

	// First contact (GameManager's zone triggers): an automatic spawn point populates its places at once.
	public override void Initialize()
	{
		if (isInitialized)
		{
			return;
		}

		base.Initialize();
		isInitialized = true;

		if (!isManuallyTriggered)
		{
			SpawnMissingInstances();
		}
	}

	public void Spawn()
	{
		if (isManuallyTriggered)
		{
			DebugManager.Log(DebugManager.DebugMode.High, "SpawnPoint.Spawn()->{0} spawns only when triggered manually", cachedName);
			return;
		}

		SpawnMissingInstances();
	}

	public void SpawnManual()
	{
		SpawnMissingInstances();
	}

	private void SpawnMissingInstances()
	{
		if (!isInitialized)
		{
			base.Initialize();
			isInitialized = true;
		}

		if (string.IsNullOrEmpty(prefabName))
		{
			DebugManager.Error("SpawnPoint {0} has no prefab to spawn", cachedName);
			return;
		}

		while (SpawnInstancesCurrent < SpawnInstancesMax)
		{
			if (!SpawnInstance())
			{
				return;
			}
		}
	}

	private bool SpawnInstance()
	{
		Vector3 position = cachedTransform.position;
		if (SpawnInstancesMax > 1 && spawnRadius > 0.0f)
		{
			Vector2[] places = Helpers.GetPointsOnCircle(spawnRadius, SpawnInstancesMax);
			Vector2 place = places[Mathf.Clamp(SpawnInstancesCurrent, 0, places.Length - 1)];
			position.x += place.x;
			position.z += place.y;
		}

		GameObject go = ObjectPoolManager.instance.GetObjectForType(prefabName, position, cachedTransform.eulerAngles, false);
		if (go == null)
		{
			DebugManager.Error("SpawnPoint {0}: the object pool has no {1}", cachedName, prefabName);
			return false;
		}

		// An object instantiated because the pool ran dry comes without the position asked for.
		go.transform.position = position;
		go.transform.rotation = cachedTransform.rotation;

		SpawnInstancesCurrent++;
		DebugManager.Log(DebugManager.DebugMode.High, "SpawnPoint {0} spawned {1} ({2}/{3})", cachedName, prefabName, SpawnInstancesCurrent, SpawnInstancesMax);

		Character character = go.GetComponent<Character>();
		if (character != null)
		{
			SpawnCharacter(character);
			return true;
		}

		WorkPoint workPoint = go.GetComponent<WorkPoint>();
		if (workPoint != null)
		{
			SpawnWorkPoint(workPoint);
		}

		return true;
	}

	private void SpawnCharacter(Character character)
	{
		character.spawnPoint = this;

		if (CharacterManager.actors != null && !CharacterManager.actors.Contains(character))
		{
			CharacterManager.actors.Add(character);
		}

		character.Initialize();
		character.SetAllegience(allegienceOnSpawn);
	}

	private void SpawnWorkPoint(WorkPoint workPoint)
	{
		workPoint.SpawnPoint = cachedTransform;
		workPoint.worker = null;
		workPoint.reserver = null;

		// A pooled work point that worked before is initialised already: only its start state is restored.
		if (workPoint.isInitialized)
		{
			workPoint.ChangeState(workPoint.stateAtStartup, true);
		}
		else
		{
			workPoint.Initialize();
		}

		if (WorkPointManager.instance != null)
		{
			WorkPointManager.instance.Add(workPoint.cachedGameObject.tag, workPoint);
		}
	}
}
