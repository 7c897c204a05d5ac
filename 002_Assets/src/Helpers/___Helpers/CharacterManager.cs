/*
 * Keeps the shared static lists of characters (selected units, actors, transport) and drives their
 * per-frame updates, a periodic needs decay, box selection, attribute recalculation and melee
 * positioning around each character. Initialize must run before Update, LateUpdate or any static
 * helper that reads these lists, because it creates the lists and colours and starts the needs
 * coroutine. Selection goes from SelectUnits through Character.Select into selectedUnits, and
 * OnSelectionChanged then refreshes the portrait and character sheet. The combat-vector helpers
 * share a ring of eight CombatVector objects per character, built by RecalculateCombatVectors. The
 * static scratch fields c, v3 and go are reused across these static methods instead of being
 * allocated on each call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 0219

public class CharacterManager : MonoBehaviour
{
	/// <summary>
	/// Backing field for instance. Once it is set, FindObjectOfType is no longer called.
	/// </summary>
	private static CharacterManager mInstance = null;

	/// <summary>
	/// Assigned in Initialize by Shader.Find. It stays null before then, or when no shader has that
	/// name.
	/// </summary>
	public static Shader shaderCharacter;

	/// <summary>
	/// The outline and rim colours for each allegiance are set only in Initialize.
	/// </summary>
	public static Color colorOutlineOrder;
	public static Color colorOutlineNeutral;
	public static Color colorOutlineChaos;

	public static Color colorRimOrder;
	public static Color colorRimNeutral;
	public static Color colorRimChaos;

	/// <summary>
	/// Duplicates are kept out by AddToSelectedUnits, which compares GameObject instance IDs. The
	/// list is null until Initialize runs.
	/// </summary>
	public static List<Character> selectedUnits;
	/// <summary>
	/// This is the main list walked by Update, LateUpdate, the needs decay and the search helpers.
	/// </summary>
	public static List<Character> actors;
	/// <summary>
	/// Only Update steps transport entries. LateUpdate does not visit them.
	/// </summary>
	public static List<CharacterBase> transport;

	/// <summary>
	/// Lazy accessor. It first looks for an existing component in the scene. If there is none, it
	/// creates a "CharacterManager" object under a root "Managers" object, creating that root if
	/// needed. It never calls Initialize.
	/// </summary>
	public static CharacterManager instance
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(CharacterManager)) as CharacterManager;
				if(mInstance == null)
				{
					// The leading slash makes GameObject.Find match only a root-level object with
					// that name.
					var managers = GameObject.Find("/Managers");
					if(managers == null)
					{
						managers = new GameObject("Managers");
					}
					
					GameObject container = new GameObject("CharacterManager");
					mInstance = container.AddComponent<CharacterManager>();
					
					container.transform.parent = managers.transform;
					DontDestroyOnLoad(container);
				}
			}
			
			return mInstance;
		}
	}

	/// <summary>
	/// Static guard so that a second call to Initialize does nothing.
	/// </summary>
	private static bool mIsInitialized = false;
	public static bool isInitialized
	{
		get
		{
			return mIsInitialized;
		}
	}

	public void Awake()
	{
		// With useGUILayout off, Unity skips the GUI layout pass for this behaviour.
		useGUILayout = false;
	}

	/// <summary>
	/// One-time setup. It creates the lists, colours and shader, subscribes OnSelectionChanged to
	/// AISquadManager.SelectionChanged and starts the needs coroutine on this component. A repeated
	/// call returns at once, so the coroutine is never started twice.
	/// </summary>
	public void Initialize()
	{
		if(mIsInitialized)
		{
			return;
		}

		selectedUnits = new List<Character>();
		actors = new List<Character>();
		transport = new List<CharacterBase>();

		shaderCharacter = Shader.Find("ShaderCharacter");

		colorOutlineOrder = Helpers.GetColorFromRGBA(255, 255, 255, 255);
		colorRimOrder = Helpers.GetColorFromRGBA(0, 94, 255, 255);

		colorOutlineChaos = Helpers.GetColorFromRGBA(255, 255, 255, 255);
		colorRimChaos = Helpers.GetColorFromRGBA(203, 0, 0, 255);

		colorOutlineNeutral = UserInterfaceManager.COLOR_LIGHTBLUE;
		colorRimNeutral = Helpers.GetColorFromRGBA(156, 0, 0, 255);


		// OnApplicationQuit removes this subscription again.
		AISquadManager.SelectionChanged += OnSelectionChanged;

		StartCoroutine(ProcessBasicNeeds());

		mIsInitialized = true;
	}

	/// <summary>
	/// Every 20 seconds while SceneManager.isRunning, each active, non-collapsed ORDER actor loses
	/// one point of faith, fun, hunger and sleep, each clamped to 0..100, and then ModifyHappiness
	/// runs. Once isRunning is false the coroutine ends, and Initialize will not restart it.
	/// </summary>
	private IEnumerator ProcessBasicNeeds()
	{
		while(SceneManager.isRunning)
		{
			// Count is read once per pass, so actors added during the pass are first handled on
			// the next tick.
			int count = actors.Count;
			for(int i = 0; i < count; i++)
			{
				if(actors[i].allegience != CharacterBase.Allegience.ORDER)
				{
					continue;
				}

				if(!actors[i].cachedGameObject.activeInHierarchy)
				{
					continue;
				}

				if(actors[i].currentState == CharacterBase.State.STATE_COLLAPSED)
				{
					continue;
				}

				// The value is decremented before the clamp. For example, 0 becomes -1 and is
				// clamped back to 0. A value of 150 set elsewhere becomes 149 and is then clamped
				// to 100.
				actors[i].statFaith--;
				actors[i].statFun--;
				actors[i].statHunger--;
				actors[i].statSleep--;

				actors[i].statFaith = Mathf.Clamp(actors[i].statFaith, 0, 100);
				actors[i].statFun = Mathf.Clamp(actors[i].statFun, 0, 100);
				actors[i].statHunger = Mathf.Clamp(actors[i].statHunger, 0, 100);
				actors[i].statSleep = Mathf.Clamp(actors[i].statSleep, 0, 100);

				actors[i].ModifyHappiness();
			}

			// The first decay happens as soon as the coroutine starts. The wait comes after each
			// pass.
			yield return new WaitForSeconds(20.0f);
		}
	}

	/// <summary>
	/// In cutscene mode only CutSceneManager's active actors get DoUpdate, and actors and transport
	/// are skipped for that frame. Otherwise every active actor is updated first, then every active
	/// transport entry.
	/// </summary>
	public void Update()
	{
		if(MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE)
		{
			int numActors = CutSceneManager.instance.actors.Count;
			for(int i = 0; i < numActors; i++)
			{
				if(CutSceneManager.instance.actors[i].cachedGameObject.activeInHierarchy)
				{
					CutSceneManager.instance.actors[i].DoUpdate();
				}
			}
			return;
		}

		int count = actors.Count;
		for(int i = 0; i < count; i++)
		{
			if(actors[i].cachedGameObject.activeInHierarchy)
			{
				actors[i].DoUpdate();
			}
		}

		count = transport.Count;
		for(int i = 0; i < count; i++)
		{
			if(transport[i].cachedGameObject.activeInHierarchy)
			{
				transport[i].DoUpdate();
			}
		}
	}

	/// <summary>
	/// LateUpdate runs in every game mode, cutscenes included. Walking from the end means that
	/// removing the current entry inside DoLateUpdate does not shift the entries still to be
	/// visited.
	/// </summary>
	public void LateUpdate()
	{
		int count = actors.Count;
		for(int i = count - 1; i > -1; i--)
		{
			if(actors[i].cachedGameObject.activeInHierarchy)
			{
				actors[i].DoLateUpdate();
			}
			else
			{
				// Inactive actors are left in the list. This branch only logs them.
				Debug.Log(actors[i].name + " is inactive yet is in CharacterManager.actors");
			}
		}
	}

	/// <summary>
	/// Loads Resources/Animations/&lt;name&gt;, instantiates a copy and adds it under the copy's
	/// name with "(Clone)" removed. For example, "Walk" yields a copy named "Walk(Clone)", which is
	/// registered under the key "Walk".
	/// </summary>
	public void AddAnimation(Character pCharacter, string pAnimationName)
	{
			AnimationClip animation = Instantiate(Resources.Load("Animations/" + pAnimationName)) as AnimationClip;
			pCharacter.aiAnimation.cachedAnimation.AddClip(animation, animation.name.Replace("(Clone)", string.Empty));
	}

	/// <summary>
	/// Adds the given clip itself, not a copy. Removing "(Clone)" keys an already instantiated clip
	/// under its asset name.
	/// </summary>
	public void AddAnimation(Character pCharacter, AnimationClip pAnimationClip)
	{
		pCharacter.aiAnimation.cachedAnimation.AddClip(pAnimationClip, pAnimationClip.name.Replace("(Clone)", string.Empty));
	}

	/// <summary>
	/// Walks backwards so that entries removed from selectedUnits during Unselect do not shift the
	/// ones not yet visited. Null entries are skipped.
	/// </summary>
	public static void UnselectUnits(bool silent = false)
	{
		DebugManager.Log(DebugManager.DebugMode.High, "CharacterManager->UnselectUnits()");

		int count = selectedUnits.Count;
		for(int i = count - 1; i > -1; i--)
		{
			if(selectedUnits[i] != null)
			{
				selectedUnits[i].Unselect(true, silent);
			}
		}
	}

	/// <summary>
	/// Scratch statics. v3 is also written by RecalculateCombatVectors and
	/// NearestCombatVectorIndex.
	/// </summary>
	private static Character c;
	private static Vector3 v3;
	/// <summary>
	/// Box selection. Each actor's localAvoidanceCenter is projected to screen space. The actor is
	/// selected when that point lies inside the rectangle and in front of the camera, the squared
	/// camera distance is at most 250000 (a distance of 500), and the actor is ORDER, not collapsed
	/// and selectable. The existing selection is not cleared here.
	/// </summary>
	public static void SelectUnits(Rect selectionRect)
	{
		DebugManager.Log(DebugManager.DebugMode.High, "CharacterManager->SelectUnits()");

		int count = actors.Count;
		for(int i = 0; i < count; i++)
		{
			// Rect.Contains with a Vector3 tests only x and y, so depth is checked separately
			// below.
			v3 = CameraManager.cam.WorldToScreenPoint(actors[i].localAvoidanceCenter.position);
			if(selectionRect.Contains(v3))
			{
				// A negative z means the point is behind the camera, yet its projected x and y can
				// still fall inside the rectangle.
				if(v3.z < 0)
				{
					continue;
				}

				c = actors[i];
				if(c != null)
				{
					if(c.distanceFromCameraSqr > 250000.0f)
					{
						continue;
					}

					if(c.allegience == CharacterBase.Allegience.ORDER && c.currentState != CharacterBase.State.STATE_COLLAPSED && c.isSelectable)
					{
						c.Select();
					}
				}
			}
		}

		// selectedUnits[0] may be a unit that was selected before this call, because the list is
		// not cleared first.
		if(selectedUnits.Count > 0)
		{
			selectedUnits[0].Voice(SoundGroup.Type.Select);
		}

		OnSelectionChanged();
	}

	/// <summary>
	/// Shows the first selected unit in the portrait. With exactly one unit selected, an open
	/// character sheet showing a different character is switched to that unit. With an empty
	/// selection nothing changes, and the portrait is not hidden.
	/// </summary>
	public static void OnSelectionChanged()
	{
		if(selectedUnits.Count > 0)
		{
			UserInterfaceManager.instance.portrait.SetCharacter(selectedUnits[0]);
			UserInterfaceManager.instance.portrait.SetVisibility(true, false);

			if(selectedUnits.Count == 1)
			{
				if(UserInterfaceManager.instance.characterSheet.isVisible && UserInterfaceManager.instance.characterSheet.character != selectedUnits[0])
				{
					UserInterfaceManager.instance.characterSheet.SetCharacter(selectedUnits[0]);
					UserInterfaceManager.instance.characterSheet.SetVisibility(true, false);
				}
			}
		}
	}

    /// <summary>
    /// Identity is the GameObject instance ID, the same test SelectedUnitsContains uses.
    /// </summary>
    public static void AddToSelectedUnits(Character c)
    {
        if (SelectedUnitsContains(c))
        {
            return;
        }

        selectedUnits.Add(c);
	}

	/// <summary>
	/// Removes only the first entry with the same GameObject instance ID. If there is no match, the
	/// list is unchanged.
	/// </summary>
	public static void RemoveFromSelectedUnits(Character c)
	{
		int count = selectedUnits.Count;
		int id = c.cachedGameObject.GetInstanceID();
		for(int i = 0; i < count; i++)
		{
			if(selectedUnits[i].cachedGameObject.GetInstanceID() == id)
			{
				selectedUnits.RemoveAt(i);
				break;
			}
		}
	}

	public static bool SelectedUnitsContains(Character c)
	{
		int count = selectedUnits.Count;
		int id = c.cachedGameObject.GetInstanceID();
		for(int i = 0; i < count; i++)
		{
			if(selectedUnits[i].cachedGameObject.GetInstanceID() == id)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Movement is tested before Frost, so when both flags are set only the movement roll is made.
	/// A resistance of 30 gives 0.3, which fails whenever the random value exceeds 0.3, about 70%
	/// of the time. With 100 or more, the test 1.0 &lt; r is never true, so the character always
	/// resists. When neither flag is set, the result is false.
	/// </summary>
	public static bool Resists(ClassificationManager.ModifierEffectFlags modifierEffectFlags, Character character)
	{
		if((modifierEffectFlags & ClassificationManager.ModifierEffectFlags.Movement) == ClassificationManager.ModifierEffectFlags.Movement)
		{
			if(character.attributes.resistenceMovement * 0.01f < Random.Range(0.0f, 1.0f))
			{
				return false;
			}

			return true;
		}

		if((modifierEffectFlags & ClassificationManager.ModifierEffectFlags.Frost) == ClassificationManager.ModifierEffectFlags.Frost)
		{
			if(character.attributes.resistenceFrost * 0.01f < Random.Range(0.0f, 1.0f))
			{
				return false;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true as soon as any selected unit has this classification type, and false for an
	/// empty selection.
	/// </summary>
	public static bool SelectedUnitsContainsClassification(ClassificationManager.ClassificationType type)
	{
		int count = selectedUnits.Count;
		for(int i = 0; i < count; i++)
		{
			if(selectedUnits[i].classification.classificationType == type)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Helpers.GenerateCharacterName runs on dest after the names are copied. Only rotation is
	/// copied from the transform, not position.
	/// </summary>
	public static void CopyFromOtherCharacter(Character source, Character dest)
	{
		dest.firstName = source.firstName;
		dest.lastName = source.lastName;
		Helpers.GenerateCharacterName(dest);

		dest.statFaith = source.statFaith;
		dest.statFun = source.statFun;
		dest.statHunger = source.statHunger;
		dest.statSleep = source.statSleep;

		dest.cachedTransform.rotation = source.cachedTransform.rotation;

		dest.currentResidence = source.currentResidence;
		dest.permanentResidence = source.currentResidence;
	}

	/// <summary>
	/// Sets both recycle flags on every actor. The characters act on these flags in their own code.
	/// </summary>
	public void RecycleAllMiniStatus()
	{
		int count = actors.Count;
		for(int i = 0; i < count; i++)
		{
			actors[i].recycleFloatingName = true;
			actors[i].recycleMiniStatus = true;
		}
	}

	/// <summary>
	/// Waits five seconds, then looks up the spawn point by its exact GameObject name, forces ORDER
	/// allegiance and spawns manually. The bool cast uses Unity's existence check on the component.
	/// </summary>
	public IEnumerator RespawnCamphry()
	{
		yield return new WaitForSeconds(5.0f);

		SpawnPoint spawnPoint = GameObject.Find("Prefab SpawnPoint Human Wizard - Camphry Mageflower").GetComponent<SpawnPoint>();
		if((bool)spawnPoint)
		{
			spawnPoint.allegienceOnSpawn = CharacterBase.Allegience.ORDER;
			spawnPoint.SpawnManual();
		}
	}

	/// <summary>
	/// Starts from attacker.Damage and walks every modifier effect on every inventory item. Only
	/// Damage effects change the result, by subtracting their modifierValue. For example, Damage 20
	/// with one Damage effect of 5 returns 15. The other listed types leave the result unchanged.
	/// </summary>
	public static int CalculateDamage(Character attacker, Character victim)
	{
		int damage = attacker.Damage;

		int count = attacker.inventory.items.Count;
		for(int i = 0; i < count; i++)
		{
			int numModifierEffects = attacker.inventory.items[i].classification.modifierEffects.Count;
			for(int j = 0; j < numModifierEffects; j++)
			{
				switch(attacker.inventory.items[i].classification.modifierEffects[j].modifierType)
				{
					case ClassificationManager.ModifierType.Damage:
						damage -= attacker.inventory.items[i].classification.modifierEffects[j].modifierValue;
						break;
					case ClassificationManager.ModifierType.Eviscerate:
						break;
					case ClassificationManager.ModifierType.LifeSteal:
						break;
					case ClassificationManager.ModifierType.MovementSpeed:
						break;
					case ClassificationManager.ModifierType.Stun:
						break;
                }
			}
		}
		return damage;
	}

	/// <summary>
	/// Works in three passes: reset the derived values and set the primaries to their bases, add
	/// the item modifiers, then derive bases from the modified primaries and add them in. This
	/// order matters, because the derived values read the already modified primaries. For example,
	/// baseStrength 10 with items giving Strength +2 and DamageMelee +3 gives currentStrength 12,
	/// baseDamageMelee 12 and currentDamageMelee 3 + 12 = 15.
	/// </summary>
	public static void RecalculateAttributes(CharacterBase cb)
	{
		// Reset all current attributes
		cb.attributes.currentArmour = 0;
		cb.attributes.currentCriticalHitChance = 0;
		cb.attributes.currentDamageMelee = 0;
		cb.attributes.currentDamageRanged = 0;
		cb.attributes.currentDamageMagical = 0;
		cb.attributes.currentEvade = 0;

		cb.attributes.currentResistenceElectrical = 0;
		cb.attributes.currentResistenceFire = 0;
		cb.attributes.currentResistenceFrost = 0;
		cb.attributes.currentResistenceHoly = 0;
		cb.attributes.currentResistenceMovement = 0;
		cb.attributes.currentResistenceNature = 0;
		cb.attributes.currentResistencePoison = 0;
		cb.attributes.currentResistenceShadow = 0;

		cb.attributes.currentHealthMax = 0;
		cb.attributes.currentPowerMax = 0;

		cb.attributes.currentRechargeRatePower = 0;
		cb.attributes.currentRechargeRateHealth = 0;

		// Set current attributes to their defaults
		cb.attributes.currentAgility = cb.attributes.baseAgility;
		cb.attributes.currentMind = cb.attributes.baseMind;
		cb.attributes.currentStrength = cb.attributes.baseStrength;
		cb.attributes.currentVitality = cb.attributes.baseVitality;

		// Add all inventory items' modifiers to current attributes
		int numItems = cb.inventory.items.Count;
		for(int i = 0; i < numItems; i++)
		{
			int numEffects = cb.inventory.items[i].classification.modifierEffects.Count;
			for(int j = 0; j < numEffects; j++)
			{
				int value = cb.inventory.items[i].classification.modifierEffects[j].modifierValue;

				switch(cb.inventory.items[i].classification.modifierEffects[j].modifierType)
				{
					case ClassificationManager.ModifierType.Armour:
						cb.attributes.currentArmour += value;
						break;
					case ClassificationManager.ModifierType.Agility:
						cb.attributes.currentAgility += value;
						break;
					case ClassificationManager.ModifierType.Mind:
						cb.attributes.currentMind += value;
						break;
					case ClassificationManager.ModifierType.Strength:
						cb.attributes.currentStrength += value;
						break;
					case ClassificationManager.ModifierType.Vitality:
						cb.attributes.currentVitality += value;
						break;
					case ClassificationManager.ModifierType.Health:
						cb.attributes.currentHealthMax += value;
						break;
					case ClassificationManager.ModifierType.Power:
						cb.attributes.currentPowerMax += value;
						break;
					case ClassificationManager.ModifierType.Evade:
						cb.attributes.currentEvade += value;
						break;
					case ClassificationManager.ModifierType.ResistenceFire:
						cb.attributes.currentResistenceFire += value;
						break;
					case ClassificationManager.ModifierType.ResistenceFrost:
						cb.attributes.currentResistenceFrost += value;
						break;
					case ClassificationManager.ModifierType.ResistencePoison:
						cb.attributes.currentResistencePoison += value;
						break;
					case ClassificationManager.ModifierType.ResistenceNature:
						cb.attributes.currentResistenceNature += value;
						break;
					case ClassificationManager.ModifierType.ResistenceHoly:
						cb.attributes.currentResistenceHoly += value;
						break;
					case ClassificationManager.ModifierType.ResistenceShadow:
						cb.attributes.currentResistenceShadow += value;
						break;
					case ClassificationManager.ModifierType.ResistenceElectrical:
						cb.attributes.currentResistenceElectrical += value;
						break;
					case ClassificationManager.ModifierType.CriticalHit:
						cb.attributes.currentCriticalHitChance += value;
						break;
					// A generic Damage modifier raises melee, ranged and magical damage by the
					// same value.
					case ClassificationManager.ModifierType.Damage:
						cb.attributes.currentDamageMelee += value;
						cb.attributes.currentDamageRanged += value;
						cb.attributes.currentDamageMagical += value;
						break;
					case ClassificationManager.ModifierType.DamageMelee:
						cb.attributes.currentDamageMelee += value;
						break;
					case ClassificationManager.ModifierType.DamageRanged:
						cb.attributes.currentDamageRanged += value;
						break;
					case ClassificationManager.ModifierType.DamageMagical:
						cb.attributes.currentDamageMagical += value;
						break;
					case ClassificationManager.ModifierType.MovementSpeed:
						cb.attributes.currentMovementSpeed += value;
						break;
				}
			}
		}

		// Calculate the attributes that are based on other attributes
		cb.attributes.baseDamageMelee = cb.attributes.currentStrength;
		cb.attributes.baseDamageRanged = cb.attributes.currentAgility;
		cb.attributes.baseDamageMagical = cb.attributes.currentMind;
		
		cb.attributes.baseArmour = cb.attributes.currentAgility;
		cb.attributes.baseCriticalHitChance = cb.attributes.currentAgility;
		cb.attributes.baseEvade = cb.attributes.currentAgility;

		cb.attributes.baseRechargeRatePower = cb.attributes.currentMind;
		cb.attributes.baseRechargeRateHealth = cb.attributes.currentVitality;

		// Each point of vitality or mind is worth 10 maximum health or power. For example,
		// vitality 8 gives baseHealthMax 80.
		cb.attributes.baseHealthMax = cb.attributes.currentVitality * 10;
		cb.attributes.basePowerMax = cb.attributes.currentMind * 10;

		// Add the calcuated attributes to the current attributes
		cb.attributes.currentArmour += cb.attributes.baseArmour;
		cb.attributes.currentRechargeRatePower += cb.attributes.baseRechargeRatePower;
		cb.attributes.currentRechargeRateHealth += cb.attributes.baseRechargeRateHealth;
		cb.attributes.currentCriticalHitChance += cb.attributes.baseCriticalHitChance;
		cb.attributes.currentEvade += cb.attributes.baseEvade;

		cb.attributes.currentDamageMelee += cb.attributes.baseDamageMelee;
		cb.attributes.currentDamageRanged += cb.attributes.baseDamageRanged;
		cb.attributes.currentDamageMagical += cb.attributes.baseDamageMagical;

		cb.attributes.currentHealthMax += cb.attributes.baseHealthMax;
		cb.attributes.currentPowerMax += cb.attributes.basePowerMax;

		// No resistance base is derived here. The stored base values are added unchanged.
		cb.attributes.currentResistenceElectrical += cb.attributes.baseResistenceElectrical;
		cb.attributes.currentResistenceFire += cb.attributes.baseResistenceFire;
		cb.attributes.currentResistenceFrost += cb.attributes.baseResistenceFrost;
		cb.attributes.currentResistenceHoly += cb.attributes.baseResistenceHoly;
		cb.attributes.currentResistenceMovement += cb.attributes.baseResistenceMovement;
		cb.attributes.currentResistenceNature += cb.attributes.baseResistenceNature;
		cb.attributes.currentResistencePoison += cb.attributes.baseResistencePoison;
		cb.attributes.currentResistenceShadow += cb.attributes.baseResistenceShadow;

		// Keeps health and power between 0 and healthMax or powerMax after the maxima may have
		// changed.
		cb.attributes.currentHealth = Mathf.Clamp(cb.attributes.health, 0, cb.attributes.healthMax);
		cb.attributes.currentPower = Mathf.Clamp(cb.attributes.power, 0, cb.attributes.powerMax);
	}

	/// <summary>
	/// Returns the first actor with the matching classification type and exact, case-sensitive
	/// first and last names. Actors with isActing set are skipped. Returns null when nothing
	/// matches.
	/// </summary>
	public static Character FindCharacterByFullName(string firstName, string lastName, ClassificationManager.ClassificationType classificationType)
	{
		int count = actors.Count;
		for(int i = 0; i < count; i++)
		{
			if(actors[i].classification.classificationType == classificationType)
			{
                if (actors[i].isActing)
                {
                    continue;
                }

				if(actors[i].firstName != firstName)
				{
					continue;
				}

				if(actors[i].lastName != lastName)
				{
					continue;
				}

				return actors[i];
			}
		}

		return null;
	}

	/// <summary>
	/// For each actor of the building's specialistType whose permanentResidence is this building
	/// (compared by instance ID), the residence is cleared and HousingCheck is called. When
	/// HousingCheck returns false, the work point is cancelled. An actor that is idle, moving,
	/// working or carrying then walks to the building's rally point, and actors in any other state
	/// stay where they are.
	/// </summary>
	public static void RehouseSpecialists(Building building)
	{
		int count = actors.Count;
		int id = building.cachedGameObject.GetInstanceID();
		for(int i = 0; i < count; i++)
		{
			if(actors[i].classification.classificationType == building.specialistType)
			{
				if(actors[i].permanentResidence == null)
				{
					continue;
				}

				if(actors[i].permanentResidence.cachedGameObject.GetInstanceID() == id)
				{
					actors[i].permanentResidence = null;

					// A true result skips the work-point cancel and the move for this actor.
					if(actors[i].HousingCheck(id))
					{
						continue;
					}

					actors[i].WorkPointCancel();

					switch(actors[i].currentState)
					{
						case CharacterBase.State.STATE_IDLE:
						case CharacterBase.State.STATE_WALKING:
						case CharacterBase.State.STATE_RUNNING:
						case CharacterBase.State.STATE_WORKING:
						case CharacterBase.State.STATE_CARRYING:
							building.ExitToRallyPoint(actors[i], actors[i].walkingSpeed);
							break;

						case CharacterBase.State.STATE_POOLED:
						case CharacterBase.State.STATE_FIGHTING:
						case CharacterBase.State.STATE_TALKING:
						case CharacterBase.State.STATE_WAVING:
						case CharacterBase.State.STATE_COLLAPSED:
						case CharacterBase.State.STATE_RECOVERING:
						case CharacterBase.State.STATE_SLEEPING:
						case CharacterBase.State.STATE_PATROLLING:
						case CharacterBase.State.STATE_WAITING:
						case CharacterBase.State.STATE_STALKING:
						case CharacterBase.State.STATE_TARGETLOCKED:
						case CharacterBase.State.STATE_TAXIJOURNEY:
						case CharacterBase.State.STATE_SPELLCASTING:
						case CharacterBase.State.STATE_PERFORMINGABILITY:
						case CharacterBase.State.STATE_SURRENDED:
						case CharacterBase.State.STATE_DAZED:
							// DO NOTHING
							break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Removes the static event subscription so it no longer points at this component, stops the
	/// needs coroutine and destroys the manager object at once.
	/// </summary>
	void OnApplicationQuit()
	{
		AISquadManager.SelectionChanged -= OnSelectionChanged;
		StopAllCoroutines();
		DestroyImmediate(gameObject);
	}

	/// <summary>
	/// On the first call (isInitialized false), each missing part is found or added: Seeker,
	/// AIAnimation, collider, attributes, sounds, buffs, inventory and rigidbody. Parts that
	/// already exist are kept. Tools are hidden, components reset and attributes recalculated on
	/// every call, so pooled characters can pass through here again.
	/// </summary>
	public static void CharacterInitialize(CharacterBase cb)
	{
		if(!cb.isInitialized)
		{
			cb.seeker = cb.GetComponent<Seeker>();
			if(cb.seeker == null)
			{
				cb.seeker = cb.cachedGameObject.AddComponent<Seeker>();
			}
			
			cb.aiAnimation = cb.GetComponent<AIAnimation>();
			if(cb.aiAnimation == null)
			{
				cb.aiAnimation = cb.cachedGameObject.AddComponent<AIAnimation>();
			}
			cb.aiAnimation.Initialize();
			
			if(cb.characterCollider == null)
			{
				cb.characterCollider = cb.cachedGameObject.AddComponent<CapsuleCollider>();
			}
			
			if(cb.attributes == null)
			{
				cb.attributes = new CharacterAttributes();
			}
			
			if(cb.sounds == null)
			{
				cb.sounds = new Dictionary<string, SoundGroup>();
				// SoundManager.groups must already contain "Steps". Otherwise the dictionary
				// indexer throws KeyNotFoundException.
				cb.sounds["steps"] = SoundManager.groups["Steps"];
			}
			
			if(cb.buffs == null)
			{
				cb.buffs = cb.cachedGameObject.AddComponent<SpellBuffs>();
				cb.buffs.Initialize();
			}
			
			if(cb.inventory == null)
			{
				cb.inventory = new Inventory();
				cb.inventory.Initialize();
				cb.inventory.characterBase = cb;
				// Any inventory change then calls cb.OnInventoryChanged, which lets the character
				// react to equipment changes.
				cb.inventory.Changed += cb.OnInventoryChanged;
			}

			// The new rigidbody is made kinematic, with no gravity and frozen rotation, so physics
			// forces neither move nor turn the character.
			if(cb.rigidbody == null)
			{
				cb.cachedGameObject.AddComponent<Rigidbody>();
				cb.rigidbody.isKinematic = true;
				cb.rigidbody.useGravity = false;
				cb.rigidbody.freezeRotation = true;
			}

			cb.aggressors = new List<AIAggressor>();
		}

		cb.HideAllTools();
		cb.ResetComponents();
		CharacterManager.RecalculateAttributes(cb);
	}

	private static GameObject go;
	/// <summary>
	/// Builds the ring only once: a "Combat Vectors" child at the character's origin holding eight
	/// tagged children, each with a CombatVector. Every call then places the eight on a circle of
	/// radius collider radius + 3 in the local XZ plane. For example, a collider radius of 0.5
	/// gives a circle of radius 3.5.
	/// </summary>
	public static void RecalculateCombatVectors(Character c)
	{
		if(c == null)
		{
			return;
		}
		
		if(c.combatVectors == null)
		{
			c.combatVectorsContainer = new GameObject("Combat Vectors").transform;
			c.combatVectorsContainer.parent = c.cachedTransform;
			c.combatVectorsContainer.localPosition = Vector3.zero;
			
			c.combatVectors = new CombatVector[8];
			for(int i = 0; i < 8; i++)
			{
				go = new GameObject("Combat Vector " + i);
				go.tag = "Combat Vector";
				c.combatVectors[i] = go.AddComponent<CombatVector>();
				go.transform.parent = c.combatVectorsContainer;
			}
		}
		
		int count = c.combatVectors.Length;
		Vector2[] positions = Helpers.GetPointsOnCircle(c.characterCollider.radius + 3.0f, count);
		for(int i = 0; i < count; i++)
		{
			// The circle's 2D y maps to local z. The local height is fixed at zero, and
			// NearestCombatVectorIndex later snaps it to the terrain.
			v3.x = positions[i].x;
			v3.y = 0.0f;
			v3.z = positions[i].y;
			c.combatVectors[i].cachedTransform.localPosition = v3;
		}
	}

	/// <summary>
	/// Indexes exactly eight slots, so RecalculateCombatVectors must have built the ring first. A
	/// vector counts only when it is both free and reachable.
	/// </summary>
	public static bool HasUnoccupiedCombatVector(Character c)
	{
		if(c == null)
		{
			return false;
		}
		
		for(int i = 0; i < 8; i++)
		{
			if(c.combatVectors[i].isOccupied == false)
			{
				if(c.combatVectors[i].IsReachable(c.characterCollider.radius))
				{
					return true;
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// Frees the first of character's vectors whose occupier is the enemy's transform and returns
	/// true. Returns false when either argument is null or no vector matches.
	/// </summary>
	public static bool ReleaseCombatVector(Character character, Character enemy)
	{
		if(character == null)
		{
			return false;
		}
		
		if(enemy == null)
		{
			return false;
		}

		
		int count = character.combatVectors.Length;
		for(int i = 0; i < count; i++)
		{
			if(character.combatVectors[i].occupier == enemy.cachedTransform)
			{
				character.combatVectors[i].SetOccupier(null);
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Runs two passes over the eight vectors. The first accepts only free vectors whose two ring
	/// neighbours, wrapping between 0 and 7, are also free, which spaces attackers apart. If
	/// nothing is found, the loop restarts and accepts any free vector. Each candidate must pass
	/// IsReachable, and the nearest one by squared distance wins. For example, with 2 and 3
	/// occupied, the first pass skips 1 to 4 and picks from 0, 5, 6 and 7. Returns -1 when no
	/// vector qualifies.
	/// </summary>
	public static int NearestCombatVectorIndex(Character c, Vector3 position)
	{
		if(c == null)
		{
			return -1;
		}
		
		float nearestDistance = Mathf.Infinity;
		int nearestVectorIndex = -1;

		float distance;
		
		bool first = true;
		bool adj = false;
		int adjIndex;
		
		for (int i = 0; i < 8; i++)
		{
			adj = false;

			if (c.combatVectors[i] == null)
			{
				continue;
			}

			if (!c.combatVectors[i].isOccupied)
			{
				if (first)
				{
					adjIndex = i - 1;
					if (adjIndex < 0){ adjIndex = 7; }
					if (c.combatVectors[adjIndex].isOccupied){ adj = true; }
					
					adjIndex = i + 1;
					if(adjIndex > 7){ adjIndex = 0; }
					if (c.combatVectors[adjIndex].isOccupied) { adj = true; }
				}

				if (!adj)
				{
					v3.x = c.combatVectors[i].cachedTransform.position.x;
					v3.z = c.combatVectors[i].cachedTransform.position.z;
					// Snaps the vector's world height to the terrain altitude at its x and z. This
					// change stays on the vector after the call.
					v3.y = Helpers.GetTerrainAltitudeAboveSeaLevel(v3.x, v3.z, 400.0f, Helpers.layerMaskTerrainWaterDefault);
					c.combatVectors[i].cachedTransform.position = v3;

					distance = (position - c.combatVectors[i].cachedTransform.position).sqrMagnitude;
					if(distance < nearestDistance)
					{
						if (c.combatVectors[i].IsReachable(c.characterCollider.radius))
						{
							nearestDistance = distance;
							nearestVectorIndex = i;
						}
					}
				}
			}
			
			// Reached only at index 7 of the first pass with no result. Setting i to -1 makes the
			// loop's increment restart the scan at 0 with neighbour checks off.
			if(i == 7 && first && nearestVectorIndex == -1)
			{
				i = -1;
				first = false;
			}
		}
		
		return nearestVectorIndex;
	}
	
	/// <summary>
	/// Counts the occupied vectors among the fixed eight slots.
	/// </summary>
	public static int NumberOfOccupiedCombatVectors(Character c)
	{
		int count = 0;
		for(int i = 0; i < 8; i++)
		{
			if(c.combatVectors[i].isOccupied)
			{
				count++;
			}
		}
		
		return count;
	}

	/// <summary>
	/// Only militia, knight and wizard classifications count as military.
	/// </summary>
	public static bool IsMilitaryUnit(ClassificationManager.ClassificationType type)
	{
		switch(type)
		{
			case ClassificationManager.ClassificationType.CharacterHumanMilitia:
			case ClassificationManager.ClassificationType.CharacterHumanKnight:
			case ClassificationManager.ClassificationType.CharacterHumanWizard:
				return true;
		}

		return false;
	}

	/// <summary>
	/// Every actor of the building's faction within 50 units of it (squared distance under 2500) is
	/// marked panicked and sent to the building's rally point at running speed.
	/// </summary>
	public static void EvacuateBuilding(Building building)
	{
		bool inRange = false;
		int id = building.cachedGameObject.GetInstanceID();
		int numCharacters = actors.Count;
		for(int i = 0; i < numCharacters; i++)
		{
			if(actors[i].faction == building.faction)
			{
				inRange = false;
				if ((actors[i].cachedTransform.position - building.cachedTransform.position).sqrMagnitude < 2500.0f)
				{
					inRange = true;
				}
				if (inRange)
				{
					actors[i].isPanicked = true;
					building.ExitToRallyPoint(actors[i], actors[i].runningSpeed);
				}
			}
		}
	}
}
