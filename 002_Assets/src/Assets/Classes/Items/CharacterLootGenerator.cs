using UnityEngine;

// Generates the loot profile of the character it sits on. A character looks its profile up while
// CharacterManager.CharacterInitialize resets it, before its class has set its classification type, so the profile
// it keeps may be the default one. When the character collapses, the generator looks the profile up again from the
// character's own type; Character.SpawnLoot (3 s after the collapse) fills the corpse's inventory from it.
public class CharacterLootGenerator : MonoBehaviour
{
	private Character mCharacter;

	void Awake()
	{
		useGUILayout = false;
	}

	void Start()
	{
		mCharacter = GetComponent<Character>();

		if (mCharacter != null)
		{
			mCharacter.Collapsed += OnCollapsed;
		}
	}

	void OnDestroy()
	{
		if (mCharacter != null)
		{
			mCharacter.Collapsed -= OnCollapsed;
		}
	}

	private void OnCollapsed()
	{
		mCharacter.lootProfile = ClassificationManager.LookupLootProfile(mCharacter.classification.classificationType);
	}
}
