/*
 * Sets up and drives a pooled, ORDER-aligned melee character in chainmail whose special abilities
 * are cast at once rather than through animation events. ResetComponents restores base stats,
 * speeds and animation names. Initialize sizes the collider, binds sound groups, seeds nine
 * default abilities when the list is empty and maps entries 4 to 8 onto the action bar. Attack
 * rolls among four melee abilities. SpecialMoves routes five names to methods that check level and
 * power, cast a spell on the militia's own transform, spend power, raise a yellow floating label
 * above the head and stamp the cooldown. GetNextTask and OnCharacterWorkCompleted subscribe to and
 * release a reserved work point.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
[RequireComponent(typeof(CharacterAttributes))]
[RequireComponent(typeof(CharacterLootGenerator))]
[AddComponentMenu("Character/Human Militia")]
public class CharacterHumanMilitia : Character {
    /// <summary>
    /// Static, so the clip events are registered by the first militia to initialise and skipped by
    /// all later ones.
    /// </summary>
    public static bool animationEventsInitialized = false;
    /// <summary>
    /// The definition fetched by the most recent ability method; each method overwrites it before
    /// reading level and cost.
    /// </summary>
    private Spell spell;
    /// <summary>
    /// A scratch position reused by every ability method to place its floating label.
    /// </summary>
    private Vector3 announcePosition;
    /// <summary>
    /// In each melee clip the voice and swing events fire together, the weapon trail is switched on
    /// and off around the swing, and a single Wound event comes after the trail is off. For
    /// example, attack 0 swings at 0.23, shows the trail from 0.26 to 0.4 and wounds at 0.6333333.
    /// </summary>
    static void AddClassAnimationEvents(Transform rootAnimationObject)
    {
        if(!animationEventsInitialized)
        {
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_walking",0.06f,"Steps");
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_walking",0.76f,"Steps");
            
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_running",0.06f,"Steps");
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_running",0.56f,"Steps");
            
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_0",0.23f,"PlayVoice",string.Empty,0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_0",0.23f,"SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_0",0.26f,"Weapon Trail Toggle","active");
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_0",0.4f,"Weapon Trail Toggle","inactive");
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_0",0.6333333f,"Wound");

			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_1",0.16f,"PlayVoice",string.Empty,0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_1",0.16f,"SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_1",0.16f,"Weapon Trail Toggle","active");
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_1",0.33f,"Weapon Trail Toggle","inactive");
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_1",1.3666667f,"Wound");

			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_2",0.16f,"PlayVoice",string.Empty,0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_2",0.16f,"SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_2",0.16f,"Weapon Trail Toggle","active");
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_2",0.36f,"Weapon Trail Toggle","inactive");
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_2",0.53333336f,"Wound");

			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_3",0.23f,"PlayVoice",string.Empty,0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_3",0.23f,"SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_3",0.4f,"Weapon Trail Toggle","active");
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_3",0.53f,"Weapon Trail Toggle","inactive");
            AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_melee_attack_3",0.73333335f,"Wound");

			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_militia_collapse",0.1f,"PlayVoice",string.Empty,0.5f);
            
            // Set only after every event is added, so a second call does nothing whatever root it
            // is given.
            animationEventsInitialized = true;
        }
    }
	public override void Initialize ()
	{		
		CharacterManager.CharacterInitialize(this);
		
		// A collider 8 tall centred at y 4 spans y 0 to 8, which puts its bottom at the
		// character's origin; the ability labels rely on this height.
		characterCollider.height = 8.0f;
		characterCollider.center = new Vector3(0,4.0f,0);
		characterCollider.radius = 2.0f;
		
		base.Initialize ();
		
		CharacterManager.RecalculateCombatVectors(this);
		mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.MetalHeavy;
        // Assigned after RecalculateCombatVectors has run.
        combatVectorOffset = 1.0f;
		
		// get references to sound players
		sounds["battlecry"] = SoundManager.groups["Militia Battlecry"];
		sounds["command"] = SoundManager.groups["Militia Command"];
		sounds["death"] = SoundManager.groups["Militia Death"];
		sounds["exertion"] = SoundManager.groups["Militia Exertion"];
		sounds["idle"] = SoundManager.groups["Militia Idle"];
		sounds["selection"] = SoundManager.groups["Militia Selection"];
		sounds["victory"] = SoundManager.groups["Militia Victory"];
		sounds["wounded"] = SoundManager.groups["Militia Wounded"];
		sounds["impacts"] = SoundManager.groups["Impacts MetalHeavy"];
        
		// Seeded only when empty, so an existing list is kept. The first four entries must be the
		// melee abilities because Attack finds them by name.
		if(specialAbilities.Count == 0)
        {
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 3",true));
	            
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Shackle",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Fine",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Guilty",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Judge",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Intuition",true));
		}
        
        AddClassAnimationEvents(aiAnimation.animationRootObject);

        Helpers.GenerateCharacterName(this);
        
        allegience = CharacterBase.Allegience.ORDER;
        
        specialistResidenceClassificType = ClassificationManager.ClassificationType.BuildingHumanBarracks;
        
        // Slots 0 to 4 take Shackle, Fine, Guilty, Judge and Intuition from the seeded list. A
        // non-empty list with fewer than nine entries makes these lines fail with an index error.
        actionbarAbilities[0] = specialAbilities[4];
        actionbarAbilities[1] = specialAbilities[5];
        actionbarAbilities[2] = specialAbilities[6];
        actionbarAbilities[3] = specialAbilities[7];
        actionbarAbilities[4] = specialAbilities[8];
	}

	public override void GetNextTask (WorkPoint assignedWork)
	{
		bool hasTask = false;
		
		// Have we been assigned new work?
		if(assignedWork)
		{
			// Handle available work
			hasTask = true;
			reservedWorkPoint = assignedWork;
			reservedWorkPoint.Reserve(this);
			reservedWorkPoint.Finished += new Action<WorkPoint>(OnCharacterWorkCompleted);
			targetDestination = reservedWorkPoint.cachedTransform;
		}
		
		// With no work and not yet patrolling, the militia starts patrolling and returns. With no
		// work while already patrolling, control falls through to the check below, so a
		// targetDestination that is still set makes it walk there.
		if(!hasTask && currentState != State.STATE_PATROLLING)
		{
			Patrol(walkingSpeed);
			return;
		}

		// Walk to destination and begin new action
		if(targetDestination)
		{
			// Work animation still playing is faded out over 0.3 before walking.
			if(currentState == CharacterBase.State.STATE_WORKING)
				aiAnimation.StopAnimation(currentActionAnimationName,0.3f);
			SetState(State.STATE_WALKING);
			WalkToTargetDestination();
		}
	}
	public override void ResetComponents ()
	{
		aiAnimation.Initialize();
		
		portraitSpriteName = "Human/Human Militia";
		
		// Init variables
		isLootDropper = false;
		isObjectPooled = true;
		attributes.baseStrength = 5;
		attributes.baseAgility = 5;
		attributes.baseMind = 5;
		attributes.baseVitality = 10;
		attributes.baseResistenceFrost = 0;
		attributes.baseResistenceFire = 0;
		attributes.baseResistencePoison = 0;
		attributes.baseResistenceNature = 0;
		attributes.baseResistenceHoly = 0;
		attributes.baseResistenceShadow = 0;
		attributes.baseResistenceElectrical = 0;
		attributes.baseResistenceMovement = 0;
		attributes.level = 1;
		attributes.experienceValue = 20;
		
		defaultLayer = 13;
		// The militia walks faster than the knight (7.0 against 6.2) with the same running speed.
		// Unlike the knight, minimumRunSpeed is not assigned here.
		walkingSpeed = 7.0f;
		runningSpeed = 18.75f;
		maxScanDistance = 80.0f;
		classification.classificationType = ClassificationManager.ClassificationType.CharacterHumanMilitia;
		faction = AIFactionBias.Faction.Human;
		armourType = ClassificationManager.ArmorType.Chainmail;
		
		combatSoundsAttacks = new List<string> {
			"impact_shield_1",
			"impact_shield_2",
			"impact_sword01",
			"impact_sword02",
			"impact_sword03",
			"impact_sword04",
			"impact_sword05"
		};
		
        animationNamesIdle = new string[] { "human_militia_idle_0" };
        animationNamesIdleRandomOneshot = new string[] { "human_militia_idle_1", "human_militia_idle_2" };
		animationNamesWalking = new string[] { "human_militia_walking" };
		animationNamesRunning = new string[] { "human_militia_running" };
		animationNamesMelee = new string[] { "human_militia_melee_attack_0", "human_militia_melee_attack_1",
                "human_militia_melee_attack_2", "human_militia_melee_attack_3"};
		// An empty array, so code indexing the ranged names finds no entry at all.
		animationNamesRanged = new string[0];
        animationNamesMeleeIdle = new string[] { "human_militia_melee_idle" };
        animationNamesCollapse = new string[] { "human_militia_collapse" };
		animationNamesDazed = new string[] { "human_dazed_polearm" };
		animationNamesKnockdown = new string[] { "human_knockdown_polearm" };

		// note: combat animations are randomly chosen and played from the animationNamesMelee array
		aiAnimation.cachedAnimation.Stop();

		base.ResetComponents();
	}
	public override void Attack ()
	{
		int t = 0;
		int precheckCount = 0;
        if(currentEnemy)
		{
			if(!currentEnemy.cachedGameObject.activeInHierarchy || currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
			{
				SetCurrentEnemy(null);
				return;
			}
            // No attack is added while four or more abilities are already queued.
            if(queueSpecialAbilitiesToPerform.Count < 4)
            {
    			// precheck for valid ability to activate
    			do
    			{
    				precheckCount++;
    				// The upper bound 4 is exclusive, so indices 0 to 3 match the four "Melee
    				// Attack N" abilities. After five unready rolls the last roll is performed
    				// anyway.
    				t = UnityEngine.Random.Range(0, 4);
    				if(FindSpecialAbility("Melee Attack " + t).Ready())
    					break;
    			}
    			while(precheckCount < 5); // prevent infinite-looping
    			
    			PerformAbility("Melee Attack " + t, true);
            }
		}
	}
	public override bool SpecialMoves (string spellName)
	{
		// Returns the handler's result; an unmatched name logs an error and returns false.
		switch(spellName)
		{
			case "Fine":
				return Fine();
			case "Guilty":
				return Guilty();
			case "Judge":
				return Judge();
			case "Intuition":
				return Intuition();
			case "Shackle":
				return Shackle();
			default:
                Debug.LogError("CharacterHumanMilitia::SpecialMoves->Unknown spell " + spellName);
				return false;
		}
	}
	
	public bool Shackle()
	{
		spell = SpellbookManager.instance.Find("Shackle");
		// Both checks run before anything changes, so a failure leaves power, buffs and the
		// cooldown as they were.
		if(attributes.level < spell.characterLevel)
			return false;
		if(attributes.power < spell.powerCost) 
			return false;

		// A Shackle buff already on the militia is dispelled first, so casting again replaces it
		// with a fresh one instead of stacking a second.
		if(buffs.Contains("Shackle"))
		{
			// Dispel current buff, we'll recreate a fresh one
			SpellShackle existingShackle = buffs.GetBuff("Shackle") as SpellShackle;
			existingShackle.Dispel();
		}
		SpellShackle currentSpell = new SpellShackle();
		currentSpell.Init(spell);
		// Cast on the militia's own transform, and the cost is read back from the initialised
		// spell before power is spent.
		currentSpell.Cast(cachedTransform);

        ModifyPower(-currentSpell.powerCost);
		
		// The label starts at the character's position raised by the collider height plus 2: a
		// militia at (10, 0, 5) with height 8 gets its label at (10, 10, 5).
		announcePosition = cachedTransform.position;
		announcePosition.y += characterCollider.height + 2;
		announcePosition.z = cachedTransform.position.z;
		NGUI_WorldAnnouncement label = UserInterfaceManager.instance.CreateWorldAnnouncement(announcePosition, "Shackled",
                UserInterfaceManager.COLOR_YELLOW, 2, 2);
		// Passes this character to the label's IObjectRenderableClass property.
		label.IObjectRenderableClass = this;
		
		// Unlike the knight's abilities, no state change follows, so the militia keeps whatever it
		// was doing.
		FindSpecialAbility("Shackle").timestampLastActivated = Time.time;
		return true;
	}
		
	public bool Fine()
	{
		// Same flow as Shackle, but without checking for an existing buff before casting.
		spell = SpellbookManager.instance.Find("Fine");
		if(attributes.level < spell.characterLevel)
			return false;
		if(attributes.power < spell.powerCost) 
			return false;

		SpellFine currentSpell = new SpellFine();
		currentSpell.Init(spell);
		currentSpell.Cast(cachedTransform);
		
        ModifyPower(-currentSpell.powerCost);
		
		announcePosition = cachedTransform.position;
		announcePosition.y += characterCollider.height + 2;
		announcePosition.z = cachedTransform.position.z;
		NGUI_WorldAnnouncement label = UserInterfaceManager.instance.CreateWorldAnnouncement(announcePosition, "Fine",
                UserInterfaceManager.COLOR_YELLOW, 2, 2);
		label.IObjectRenderableClass = this;
		
		FindSpecialAbility("Fine").timestampLastActivated = Time.time;
		
		return true;
	}
	public bool Guilty()
	{
		// Same flow as Fine, with its own spell type and label text.
		spell = SpellbookManager.instance.Find("Guilty");
		if(attributes.level < spell.characterLevel)
			return false;
		if(attributes.power < spell.powerCost) 
			return false;
		
		SpellGuilty currentSpell = new SpellGuilty();
		currentSpell.Init(spell);
		currentSpell.Cast(cachedTransform);

        ModifyPower(-currentSpell.powerCost);
		
		announcePosition = cachedTransform.position;
		announcePosition.y += characterCollider.height + 2;
		announcePosition.z = cachedTransform.position.z;
		NGUI_WorldAnnouncement label = UserInterfaceManager.instance.CreateWorldAnnouncement(announcePosition, "Guilty",
                UserInterfaceManager.COLOR_YELLOW, 2, 2);
		label.IObjectRenderableClass = this;

		FindSpecialAbility("Guilty").timestampLastActivated = Time.time;
		return true;
	}
	public bool Judge()
	{
		// Same flow as Fine, with its own spell type and label text.
		spell = SpellbookManager.instance.Find("Judge");
		if(attributes.level < spell.characterLevel)
			return false;
		if(attributes.power < spell.powerCost) 
			return false;
		
		SpellJudge currentSpell = new SpellJudge();
		currentSpell.Init(spell);
		currentSpell.Cast(cachedTransform);

        ModifyPower(-currentSpell.powerCost);
		
		announcePosition = cachedTransform.position;
		announcePosition.y += characterCollider.height + 2;
		announcePosition.z = cachedTransform.position.z;
		NGUI_WorldAnnouncement label = UserInterfaceManager.instance.CreateWorldAnnouncement(announcePosition, "Judge",
                UserInterfaceManager.COLOR_YELLOW, 2, 2);
		label.IObjectRenderableClass = this;

		FindSpecialAbility("Judge").timestampLastActivated = Time.time;
		return true;
	}
	public bool Intuition()
	{
		// Same flow as Fine, with its own spell type and label text.
		spell = SpellbookManager.instance.Find("Intuition");
		if(attributes.level < spell.characterLevel)
			return false;
		if(attributes.power < spell.powerCost) 
			return false;
		
		SpellIntuition currentSpell = new SpellIntuition();
		currentSpell.Init(spell);
		currentSpell.Cast(cachedTransform);

        ModifyPower(-currentSpell.powerCost);
		
		announcePosition = cachedTransform.position;
		announcePosition.y += characterCollider.height + 2;
		announcePosition.z = cachedTransform.position.z;
		NGUI_WorldAnnouncement label = UserInterfaceManager.instance.CreateWorldAnnouncement(announcePosition, "Intuition",
                UserInterfaceManager.COLOR_YELLOW, 2, 2);
		label.IObjectRenderableClass = this;
		
		FindSpecialAbility("Intuition").timestampLastActivated = Time.time;
		return true;
	}
	public override void OnCharacterWorkCompleted (WorkPoint workPoint)
	{
		// Removes the Finished handler added in GetNextTask; a new delegate matches it because
		// delegates compare by target and method. Removing a Cancelled handler that was never
		// added does nothing.
		workPoint.Finished -= new Action<WorkPoint>(OnCharacterWorkCompleted);
		workPoint.Cancelled -= new Action(OnWorkPointCancelled);
		base.OnCharacterWorkCompleted(workPoint);
	}
}
