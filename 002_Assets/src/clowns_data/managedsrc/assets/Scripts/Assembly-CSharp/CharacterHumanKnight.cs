/*
 * Sets up and drives a pooled, ORDER-aligned melee character in plate armour. ResetComponents
 * restores base stats, speeds and animation name lists. Initialize sizes the collider, binds sound
 * groups, seeds nine default abilities when the list is empty and maps entries 4 to 8 onto the
 * action bar. Attack rolls among the four melee abilities, and SpecialMoves routes the other named
 * abilities to methods that check level and power, spend power, stamp the cooldown and enter the
 * ability state. Animation events, registered once per class, call Taunt and CreateShieldBash at
 * fixed points of their clips, and GetNextTask pairs with OnCharacterWorkCompleted to subscribe to
 * and release a reserved work point.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
[RequireComponent(typeof(CharacterAttributes))]
[RequireComponent(typeof(CharacterLootGenerator))]
[AddComponentMenu("Character/Human Knight")]
public class CharacterHumanKnight : Character {
	/// <summary>
	/// Static, so it is shared by every knight: the first Initialize registers the clip events and
	/// every later knight skips registration.
	/// </summary>
	public static bool animationEventsInitialized = false;
	List<string> tauntSounds = null;
	string lastTauntSoundPlayed = null;
	/// <summary>
	/// Holds the spell definition fetched by whichever ability method ran last; each of those
	/// methods overwrites it, so it never carries state from one ability to the next.
	/// </summary>
	Spell mFormula = null;
	public CharacterHumanKnight() {
	}
	/// <summary>
	/// Adds timed events to the knight clips through AIAnimation.CreateAnimationEvent; the times
	/// and extra arguments are passed through unchanged. Each melee clip gets one SwingAttack
	/// followed by one or more Wound events, so damage lands partway through the swing rather than
	/// when it starts.
	/// </summary>
	static void AddClassAnimationEvents(Transform rootAnimationObject)
	{
		if(!animationEventsInitialized)
		{
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_walking",0.06f,"Steps");
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_walking",0.76f,"Steps");
			
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_running",0.06f,"Steps");
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_running",0.56f,"Steps");
			
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_melee_attack_0",0.23f,"SwingAttack");
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_melee_attack_0",0.5f,"Wound",string.Empty,0.3f);
            
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_melee_attack_1",0.16f,"SwingAttack");
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_melee_attack_1",0.33333334f,"Wound",string.Empty,0.3f);
			// This clip gets a second Wound event, so one play of melee attack 1 can wound twice.
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_melee_attack_1",0.96666664f,"Wound",string.Empty,0.3f);

			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_melee_attack_2",0.16f,"SwingAttack");
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_melee_attack_2",0.8333333f,"Wound",string.Empty,0.3f);

			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_melee_attack_3",0.23f,"SwingAttack");
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_melee_attack_3",0.53f,"Wound",string.Empty,0.3f);
			
			
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_collapse",0.1f,"PlayVoice",string.Empty,0.5f);

			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_special_shieldbash",0.2f,"PlayVoice");
			// The shield bash effect is applied only when the clip reaches this event, which calls
			// CreateShieldBash by name; ShieldBash itself only pays the cost and starts the
			// ability state.
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_special_shieldbash",1.2666667f,"InvokeMethod","CreateShieldBash");
			
			// All three taunt clips call the same Taunt method at the same point, so whichever
			// clip is chosen has the same effect.
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_special_taunt_0",0.1f,"InvokeMethod","Taunt");
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_special_taunt_1",0.1f,"InvokeMethod","Taunt");
			AIAnimation.CreateAnimationEvent(rootAnimationObject,"human_knight_special_taunt_2",0.1f,"InvokeMethod","Taunt");

			// Set only after every event is added; any later call does nothing, whatever root
			// object it is given.
			animationEventsInitialized = true;
		}
	}
	public override void Initialize ()
	{	
		CharacterManager.CharacterInitialize(this);

		// A collider 8 tall centred at y 4 spans y 0 to 8, so its bottom sits at the character's
		// origin.
		characterCollider.height = 8.0f;
		characterCollider.center = new Vector3(0,4.0f,0);
		characterCollider.radius = 2.0f;

		// The collider is sized before base.Initialize runs, and combat vectors are recalculated
		// after it.
		base.Initialize ();
		
		CharacterManager.RecalculateCombatVectors(this);
		mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.MetalLight;
		
		// get references to sound players
		sounds["battlecry"] = SoundManager.groups["Knight Battlecry"];
		sounds["command"] = SoundManager.groups["Knight Command"];
		sounds["death"] = SoundManager.groups["Knight Death"];
		sounds["selection"] = SoundManager.groups["Knight Selection"];
		sounds["victory"] = SoundManager.groups["Knight Victory"];
		sounds["taunt"] = SoundManager.groups["Knight Taunt"];
		sounds["shieldbash"] = SoundManager.groups["Knight Shield Bash"];
		sounds["impacts"] = SoundManager.groups["Impacts MetalLight"];
		sounds["idle"] = SoundManager.groups["Knight Idle"];
        
		// The list is seeded only when it is empty, so a list that is already filled is kept as it
		// is. The first four entries must be the melee abilities, because Attack looks them up by
		// the name "Melee Attack " plus an index.
		if(specialAbilities.Count == 0)
        {
	        // let the character builder know these are the default special abilities
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 3",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Taunt",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Shield Bash",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Rally",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Heroism",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Hold The Line",true));
		}

		AddClassAnimationEvents(aiAnimation.animationRootObject);
		Helpers.GenerateCharacterName(this);
		
		allegience = CharacterBase.Allegience.ORDER;
		
		specialistResidenceClassificType = ClassificationManager.ClassificationType.BuildingHumanTavern;
		
		// Slots 0 to 4 take list entries 4 to 8, which with the seeded list are Taunt, Shield
		// Bash, Rally, Heroism and Hold The Line. A list that is not empty but has fewer than nine
		// entries makes these lines fail with an index error.
		actionbarAbilities[0] = specialAbilities[4];
		actionbarAbilities[1] = specialAbilities[5];
		actionbarAbilities[2] = specialAbilities[6];
		actionbarAbilities[3] = specialAbilities[7];
		actionbarAbilities[4] = specialAbilities[8];
	}
	public override void ResetComponents ()
	{
		// The animation component is initialised first, and the current animation is stopped just
		// before base.ResetComponents, which runs last after every field below is set.
		aiAnimation.Initialize();
		
		portraitSpriteName = "Human/Human Knight";
		
		// Init variables
		isLootDropper = false;
		isObjectPooled = true;
		attributes.baseStrength = 5;
		attributes.baseAgility = 5;
		attributes.baseMind = 5;
		attributes.baseVitality = 15;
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
		walkingSpeed = 6.2f;
		runningSpeed = 18.75f;
        minimumRunSpeed = 10.0f; // minimum speed to play running animation
		maxScanDistance = 80.0f;
		classification.classificationType = ClassificationManager.ClassificationType.CharacterHumanKnight;
		faction = AIFactionBias.Faction.Human;
		armourType = ClassificationManager.ArmorType.Plate;
		
		combatSoundsAttacks = new List<string> {
			"impact_shield_1",
			"impact_shield_2",
			"impact_sword01",
			"impact_sword02",
			"impact_sword03",
			"impact_sword04",
			"impact_sword05"
		};
		
		victorySounds = Helpers.SequenceStringList(8,"knight-victory-");

		animationNamesIdle = new string[] { "human_knight_idle_0" };
		animationNamesIdleRandomOneshot = new string[] { "human_knight_idle_1", "human_knight_idle_2", "human_knight_idle_3"};
		animationNamesWalking = new string[] { "human_knight_walking" };
		animationNamesRunning = new string[] { "human_knight_running" };
		// Attack draws a random index from zero up to this array's length, so the array needs one
		// entry per "Melee Attack N" ability.
		animationNamesMelee = new string[] { "human_knight_melee_attack_0", "human_knight_melee_attack_1", "human_knight_melee_attack_2", "human_knight_melee_attack_3"};
		animationNamesRanged = new string[] { "" };
        animationNamesMeleeIdle = new string[] { "human_knight_melee_idle" };
        animationNamesCollapse = new string[] { "human_knight_collapse" };
		animationNamesDazed = new string[] { "human_knight_dazed" };
		animationNamesKnockdown = new string[] { "human_knight_knockdown" };

		// note: combat animations are randomly chosen and played from the animationNamesMelee array
		aiAnimation.cachedAnimation.Stop();
        
		base.ResetComponents();
	}
	public override bool SpecialMoves (string specialMoveName)
	{
		// Returns the result of the matching handler; a name with no case logs an error and
		// returns false, so the caller sees the ability as not performed.
		switch(specialMoveName)
        {
			case "Shield Bash":
				return ShieldBash();
			case "Rally":
				return Rally();
			case "Heroism":
				return Heroism();
			case "Hold The Line":
				return HoldTheLine();
			default:
                Debug.LogError("CharacterHumanKnight::SpecialMoves->Unknown special move " + specialMoveName);
				return false;
		}
	}
	public override void Attack ()
	{
		int t = 0;
		int precheckCount = 0;
        // A target that is inactive or collapsed is dropped and no attack is queued this call.
        if(currentEnemy)
		{
			if(!currentEnemy.cachedGameObject.activeInHierarchy || currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
			{
				SetCurrentEnemy(null);
				return;
			}
            // Once four abilities are already queued, no new attack is added.
            if(queueSpecialAbilitiesToPerform.Count < 4)
            {
    			// precheck for valid ability to activate
    			do
    			{
    				precheckCount++;
    				// Tries at most five random indices and stops at the first ready one. If none
    				// is ready, the last roll is still performed: for example rolls 2, 0, 3, 3, 1
    				// that are all unready end in "Melee Attack 1".
    				t = UnityEngine.Random.Range(0, animationNamesMelee.Length);
    				if(FindSpecialAbility("Melee Attack " + t).Ready())
    					break;
    			}
    			while(precheckCount < 5); // prevent infinite-looping
    			
    			PerformAbility("Melee Attack " + t, true);
            }
		}
	}
    public void Taunt()
    {
		// The taunt sound plays even when there is no enemy; threat is changed only when there is
		// one.
		if(sounds.ContainsKey("taunt"))
			sounds["taunt"].Play(string.Empty, cachedTransform.position, string.Empty, 128);
		if(currentEnemy == null)
			return;
		// Adds 100 threat to this knight's entry in the enemy's aggressor list, which is looked up
		// by this object's instance ID.
		AIAggressor aggressor = currentEnemy.FindAggressor(cachedGameObject.GetInstanceID());
		if(aggressor)
			aggressor.agroLevel += 100;
		if(currentEnemy.currentEnemy == null)
			return;
		// If the enemy is targeting someone else, the knight is set as its next enemy and the
		// update flag is raised, so the enemy switches to the knight instead of only gaining
		// threat.
		if(currentEnemy.currentEnemy.cachedGameObject.GetInstanceID() != cachedGameObject.GetInstanceID())
		{
			currentEnemy.nextEnemy = this;
			currentEnemy.updateAggressor = true;
		}
    }
    public bool ShieldBash()
    {
		mFormula = SpellbookManager.instance.Find("Shield Bash");
		// The level and power checks run before anything is spent, so a failed check leaves power,
		// the cooldown and the state untouched.
		if(attributes.level < mFormula.characterLevel)
			return false;
		if(attributes.power < mFormula.powerCost) 
			return false;

		// The spell object is built here only to read its initialised powerCost; the debuff on the
		// enemy is created later in CreateShieldBash.
		SpellShieldBash spell = new SpellShieldBash();
		spell.Init (mFormula);
		
		ModifyPower(-spell.powerCost);
		
		FindSpecialAbility("Shield Bash").timestampLastActivated = Time.time;
		SetState(State.STATE_PERFORMINGABILITY);

		return true;
    }
    
    // Called from animation
    public bool CreateShieldBash()
    {
        // Acts only while the knight is performing an ability or fighting and has an enemy; in any
        // other case it does nothing. It returns true in every case.
        if(currentState == CharacterBase.State.STATE_PERFORMINGABILITY ||
                currentState == CharacterBase.State.STATE_FIGHTING)
        {
            if(currentEnemy)
            {
    		    mFormula = SpellbookManager.instance.Find("Shield Bash");
    		    // An existing Shield Bash buff only has its timestamp refreshed, so no second copy
    		    // is stacked. A new buff is cast on the enemy, added to its buffs and clears the
    		    // enemy's queued abilities.
    		    if(currentEnemy.buffs.Contains("Shield Bash"))
    		    {
    			    // Refresh current buff
    			    SpellShieldBash shieldBash = currentEnemy.buffs.GetBuff("Shield Bash") as SpellShieldBash;
                    shieldBash.timestampLastActivated = Time.time;
    		    }
    		    else
    		    {
                    // Create new buff
                    SpellShieldBash shieldBash = new SpellShieldBash();
                    shieldBash.Init(mFormula);
                    shieldBash.Cast(currentEnemy.cachedTransform);
                    currentEnemy.buffs.AddBuff(shieldBash);
					currentEnemy.QueueSpecialAbilitiesClear();
    		    }
                
				if(sounds.ContainsKey("shieldbash"))
					sounds["shieldbash"].Play(string.Empty, cachedTransform.position, string.Empty, 128);
            }
        }
        return true;
    }
    
	public bool Rally()
    {
		mFormula = SpellbookManager.instance.Find("Rally");
		if(attributes.level < mFormula.characterLevel)
			return false;
		if(attributes.power < mFormula.powerCost) 
			return false;
		
		// Same checks, cost and state change as ShieldBash; the SpellRally instance is used here
		// only for its powerCost.
		SpellRally spell = new SpellRally();
		spell.Init (mFormula);
		
		ModifyPower(-spell.powerCost);
		
		FindSpecialAbility("Rally").timestampLastActivated = Time.time;
		SetState(State.STATE_PERFORMINGABILITY);
		
		return true;
    }
	public bool Heroism()
    {
		mFormula = SpellbookManager.instance.Find("Heroism");
		if(attributes.level < mFormula.characterLevel)
			return false;
		if(attributes.power < mFormula.powerCost) 
			return false;
		
		// Same pattern as Rally, here reading the cost from a SpellHeroism instance.
		SpellHeroism spell = new SpellHeroism();
		spell.Init (mFormula);
		
		ModifyPower(-spell.powerCost);
		
		FindSpecialAbility("Heroism").timestampLastActivated = Time.time;
		SetState(State.STATE_PERFORMINGABILITY);
		
		return true;
    }
	public bool HoldTheLine()
    {
		mFormula = SpellbookManager.instance.Find("Hold The Line");
		if(attributes.level < mFormula.characterLevel)
			return false;
		if(attributes.power < mFormula.powerCost) 
			return false;
		
		// Same pattern as Rally, here reading the cost from a SpellHoldTheLine instance.
		SpellHoldTheLine spell = new SpellHoldTheLine();
		spell.Init (mFormula);
		
		ModifyPower(-spell.powerCost);
		
		FindSpecialAbility("Hold The Line").timestampLastActivated = Time.time;
		SetState(State.STATE_PERFORMINGABILITY);
		
		return true;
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
		
		if(!hasTask)
		{
			// With no work the knight patrols at walking speed, and a knight that is already
			// patrolling is left alone.
			if(currentState != State.STATE_PATROLLING)
			{
				Patrol(walkingSpeed);
			}
		}
		else
		{
			// Walk to destination and begin new action
			if(targetDestination)
			{
				// An animation still playing from earlier work is faded out over 0.3 before the
				// knight walks to the new point.
				if(currentState == CharacterBase.State.STATE_WORKING)
					aiAnimation.StopAnimation(currentActionAnimationName,0.3f);
				SetState(State.STATE_WALKING);
				WalkToTargetDestination();
			}
		}
	}
	public override void Work(string animationName, bool isStarting = true)
	{
		// A null or empty name returns before tools are hidden and before base.Work runs.
		if(string.IsNullOrEmpty(animationName))
			return;
		HideAllTools();
		// Both branches fall through, so the animation name does not change anything before
		// base.Work runs.
		switch(animationName)
		{
			case "emote_pray":
				break;
			default:
                break;
		};
		
		base.Work(animationName, isStarting);
	}
	public override void OnCharacterWorkCompleted(WorkPoint workPoint)
	{
		// A freshly created delegate still removes the handler added in GetNextTask, because
		// delegates compare equal by target and method. Removing the Cancelled handler when it was
		// never added does nothing.
		workPoint.Finished -= new Action<WorkPoint>(OnCharacterWorkCompleted);
		workPoint.Cancelled -= new Action(OnWorkPointCancelled);
		base.OnCharacterWorkCompleted(workPoint);
	}
}
