/*
 * Defines a stonecutter worker that gathers stone from work points near its lodge and hauls it to
 * a drop-off. When the global stock holds at least five stones and the lodge machine is free, it
 * carves them into five stone blocks at the lodge. Animation events, registered once per run,
 * drive the work cycle by calling Work and PropChange at set clip times, which swap hand props and
 * lodge renderers. The outro's returntowarehouse event ends the carving. GetNextTask picks a work
 * point, OnCharacterWorkCompleted turns a finished point into carried goods and the next walk, and
 * the drop-off handler chooses between carving and leaving for the rally point.
 */
using UnityEngine;

using System.Collections.Generic;


[RequireComponent(typeof(FOWRevealer))]
[RequireComponent(typeof(Seeker))]
[RequireComponent(typeof(ObjectCulling))]
[RequireComponent(typeof(AIAnimation))]
[RequireComponent(typeof(SimpleSmoothModifier))]
public class CharacterHumanStonecutter : Character {
	/// <summary>
	/// Static, so it is shared by every stonecutter: once it is true, later instances skip event
	/// registration, and this class never resets it.
	/// </summary>
	public static bool animationEventsInitialized = false;

	// Inspector
	public Renderer callipers;
	/// <summary>
	/// These prop renderers are toggled by Work, PropChange and HideAllTools. Only HideAllTools
	/// checks them for null, so the other two need each renderer they touch assigned in the
	/// Inspector.
	/// </summary>
	public Renderer chisel;
	public Renderer hammer;
	public Renderer lantern;
	public Renderer sextantBase;
	public Renderer sextantSwing;
	public Renderer stone;
	public Renderer stoneBlock;

	/// <summary>
	/// Attaches events to named clips under the given root, at the time given as the third
	/// argument. Because of the static flag, only the first stonecutter to initialize does this.
	/// </summary>
	static void AddClassAnimationEvents(Transform rootAnimationObject) {
		if (!animationEventsInitialized) {
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_chiselling", 0.5f, "PlaySFX", string.Empty);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_chiselling", 0.8333333f, "PlaySFX", string.Empty);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_chiselling", 1.1666666f, "PlaySFX", string.Empty);
			// Work progress advances once per chiselling cycle, at the same time as the first
			// strike sound.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_chiselling", 0.5f, "WorkPointAdvance");

			// Intro: the held stone shows at the start and hides at 1, when the lodge workstation
			// shows its stone. Near the end, the clip hands over to the carving loop and brings
			// out chisel and hammer.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_intro", 0.033333335f, "PropChange", "stone", 1f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_intro", 1f, "PropChange", "stone", 0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_intro", 1f, "Work", "workstation_showstone");			
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_intro", 4.9333334f, "PropChange", "chisel", 1f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_intro", 4.9333334f, "PropChange", "hammer", 1f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_intro", 4.6666665f, "Work", "work_stonecarving_loop", 1f);

			// Loop: three strike sounds, with one work advance on the last strike.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_loop", 0.5f, "PlaySFX", string.Empty);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_loop", 0.8333333f, "PlaySFX", string.Empty);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_loop", 1.1666666f, "PlaySFX", string.Empty);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_loop", 1.1666666f, "WorkPointAdvance");

			// Outro: the workstation switches to the finished block, the chisel and hammer give
			// way to callipers at 1, and the workstation resets at 2.7.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_outro", 0.033333335f, "Work", "workstation_showblock");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_outro", 0.033333335f, "PropChange", "chisel", 1f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_outro", 0.033333335f, "PropChange", "hammer", 1f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_outro", 1f, "PropChange", "chisel", 0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_outro", 1f, "PropChange", "hammer", 0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_outro", 1f, "PropChange", "callipers", 1f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_outro", 2.7f, "PropChange", "callipers", 1f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_outro", 2.7f, "PropChange", "stoneBlock", 1f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_outro", 2.7f, "Work", "workstation_reset");
			// returntowarehouse makes Work finish the reserved work point, which for the carving
			// point produces the stone blocks.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_stonecarving_outro", 4.6666665f, "Work", "returntowarehouse", 1f);

			// While carrying, the character shows the stone block and the callipers.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking_carrybucket", 0.033333335f, "PropChange", "stoneBlock", 1f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking_carrybucket", 0.033333335f, "PropChange", "callipers", 1f);

			CharacterHumanStonecutter.animationEventsInitialized = true;
		}
	}

	#region IDamageable

	// * Initialize
	public override void Initialize() {
		// Registers with CharacterManager and sizes the collider before base.Initialize, then
		// recomputes combat vectors once the base setup has run. With height 8 and center 4.12,
		// the capsule spans 0.12 to 8.12.
		CharacterManager.CharacterInitialize(this);
		base.characterCollider.height=8f;
		base.characterCollider.center=new Vector3(0f,4.12f,0f);
		base.characterCollider.radius=2f;



		base.Initialize ();
		CharacterManager.RecalculateCombatVectors(this);
		mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.Fists;
		
		// Maps role keys to stonecutter SoundManager groups. Impacts uses the fists group,
		// matching mPrimaryWeaponImpactType.
		sounds["battlecry"] = SoundManager.groups["Stonecutter Battlecry"];
		sounds["command"] = SoundManager.groups["Stonecutter Command"];
		sounds["death"] = SoundManager.groups["Stonecutter Death"];
		sounds["idle"] = SoundManager.groups["Stonecutter Idle"];
		sounds["exertion"] = SoundManager.groups["Stonecutter Exertion"];
		sounds["selection"] = SoundManager.groups["Stonecutter Selection"];
		sounds["victory"] = SoundManager.groups["Stonecutter Victory"];
		sounds["wounded"] = SoundManager.groups["Stonecutter Wounded"];		
		sounds["impacts"] = SoundManager.groups["Impacts Fists"];

		// Filled only when empty, so a pooled character that is initialized again keeps one copy
		// of each ability. Entries 0 to 3 are the melee attacks that Attack picks by name.
		if (specialAbilities.Count==0) {
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 3",true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Survey",true));
		}

		Helpers.GenerateCharacterName(this);

		allegience=CharacterBase.Allegience.ORDER;
		specialistResidenceClassificType=ClassificationManager.ClassificationType.BuildingHumanStonecutterLodge;
		
		// Called on every Initialize, but registration happens only once.
		CharacterHumanStonecutter.AddClassAnimationEvents(aiAnimation.animationRootObject);

		// Removing before adding keeps a single subscription when a reused character runs
		// Initialize again.
		base.CharacterDroppedOffResource-=OnCharacterDroppedOffResource;
		base.CharacterDroppedOffResource+=OnCharacterDroppedOffResource;
	}
	
	// * Reset Components
	public override void ResetComponents() {
		// Falls back to this transform so aiAnimation has a root object before it initializes.
		if (aiAnimation.animationRootObject == null) aiAnimation.animationRootObject = transform;
		aiAnimation.Initialize();

		portraitSpriteName="Human/Human Miner";
		
		isLootDropper=false;
		isObjectPooled=true;

		// * Attributes
		// ** Base Values
		attributes.baseStrength=5;
		attributes.baseAgility=5;
		attributes.baseMind=5;
		attributes.baseVitality=5;
		
		// ** Resistences
		attributes.baseResistenceFrost=0;
		attributes.baseResistenceFire=0;
		attributes.baseResistencePoison=0;
		attributes.baseResistenceNature=0;
		attributes.baseResistenceHoly=0;
		attributes.baseResistenceShadow=0;
		attributes.baseResistenceElectrical=0;
		attributes.baseResistenceMovement=0;

		// ** General
		attributes.level=1;
		attributes.experienceValue=20;

		// ** AI
		defaultLayer=13;
		// minimumRunSpeed of 12 sits between the walking speed of 9 and the running speed of 20.
		walkingSpeed=9f;
		runningSpeed=20f;
		minimumRunSpeed=12f;
		maxScanDistance=20f;
		
		// ** Categorization
		classification.classificationType=ClassificationManager.ClassificationType.CharacterHumanStonecutter;
		faction=AIFactionBias.Faction.Human;
		armourType=ClassificationManager.ArmorType.None;
		
		// ** Animation
		animationNamesIdle=new string[]{"idle_0"};
		animationNamesWalking=new string[]{"walking_unarmed_male"};
		animationNamesRunning=new string[]{"running_unarmed_male"};
		// Four melee clips, matching the four Melee Attack abilities added in Initialize. The
		// ranged list is empty.
		animationNamesMelee=new string[]{"melee_unarmed_attack_0","melee_unarmed_attack_1","melee_unarmed_attack_2","melee_unarmed_attack_3"};
		animationNamesRanged=new string[]{};
		animationNamesMeleeIdle=new string[]{"melee_unarmed_idle"};
		animationNamesCollapse=new string[]{"collapse_unarmed"};
		aiAnimation.cachedAnimation.Stop();

		// Radius passed to FindNearestUnreservedByTag in GetNextTask.
		maxResourceSearchRange=500f;

		// The base reset runs last, after every stonecutter value above is set.
		base.ResetComponents ();
	}

	#endregion

	#region ICharacterCombat

	public override void GetNextTask(WorkPoint assignedWork) {
		bool foundTarget;
		int i;
		
		foundTarget=false;
		
		// Drops any current work point before a new one is chosen.
		WorkPointCancel();
		
		// Without a residence there is no search origin, so the method returns with no task.
		if (permanentResidence==null) return;
		
		// An assigned work point takes priority, and on this path it is also subscribed to
		// OnCharacterWorkCompleted through Finished.
		if (assignedWork) {
			reservedWorkPoint=assignedWork;
			reservedWorkPoint.Reserve(this);
			reservedWorkPoint.Finished+=OnCharacterWorkCompleted;
			targetDestination=reservedWorkPoint.cachedTransform;
			foundTarget=true;
		}
		
		i=0;
		// Makes up to five searches for the nearest unreserved Stone point within
		// maxResourceSearchRange of the residence, stopping at the first hit.
		while(!foundTarget && i < 5) {
			reservedWorkPoint=WorkPointManager.instance.FindNearestUnreservedByTag(permanentResidence,"Stone",maxResourceSearchRange);
			if (reservedWorkPoint) {
				reservedWorkPoint.Reserve(this);
				targetDestination=reservedWorkPoint.cachedTransform;
				foundTarget=true;
			}
			++i;
		}
		
		// Stops the working clip with a 0.3 blend before switching to walking.
		if (targetDestination) {
			if (currentState==State.STATE_WORKING) aiAnimation.StopAnimation(currentActionAnimationName,0.3f);
			SetState(State.STATE_WALKING);
			WalkToTargetDestination();
		}
	}

	public override void Work(string animationName,bool isStarting=true) {
		// An empty name does nothing, so no tools are hidden either.
		if (string.IsNullOrEmpty(animationName)) return;

		// Each call starts with every prop hidden, and each case then shows only what its clip
		// needs. Work events fired by animations therefore also clear props shown earlier by
		// PropChange.
		HideAllTools();

		switch(animationName) {
			// Fired by the carving outro, this finishes the reserved work point as if it had
			// completed.
			case "returntowarehouse": {
				if (reservedWorkPoint) OnCharacterWorkCompleted(reservedWorkPoint);
				break;
			}
			case "walking_carryfront": {
				stone.enabled=true;
				break;
			}
			case "work_chiselling": {
				chisel.enabled=true;
				hammer.enabled=true;
				base.Work(animationName,true);
				break;
			}
			case "work_stonecarving_intro": {
				stone.enabled=true;
				base.Work(animationName,true);
				break;	
			}
			case "work_stonecarving_loop": {
				chisel.enabled=true;
				hammer.enabled=true;			
				base.Work(animationName,true);
				break;
			}
			case "work_stonecarving_outro": {
				chisel.enabled=true;
				hammer.enabled=true;
				base.Work(animationName,true);
				break;	
			}
			// The workstation cases assume permanentResidence is a BuildingStonecutterLodge,
			// because the cast gives null for any other building. They only toggle the lodge's
			// stone and block renderers.
			case "workstation_reset": {
				(permanentResidence as BuildingStonecutterLodge).carvingStone.enabled=false;
				(permanentResidence as BuildingStonecutterLodge).carvingBlock.enabled=false;
				break;
			}
			case "workstation_showstone": {
				(permanentResidence as BuildingStonecutterLodge).carvingStone.enabled=true;
				(permanentResidence as BuildingStonecutterLodge).carvingBlock.enabled=false;
				break;
			}
			case "workstation_showblock": {
				(permanentResidence as BuildingStonecutterLodge).carvingStone.enabled=false;
				(permanentResidence as BuildingStonecutterLodge).carvingBlock.enabled=true;
				break;
			}
			// Any other name goes to the base handling.
			default: {
				base.Work(animationName,true);
				break;
			}
		}
	}

	/// <summary>
	/// The null checks let a model that lacks some of these renderers still hide the rest.
	/// </summary>
	public override void HideAllTools() {
		if (callipers) callipers.enabled=false;
		if (chisel) chisel.enabled=false;
		if (hammer) hammer.enabled=false;
		if (lantern) lantern.enabled=false;
		if (sextantBase) sextantBase.enabled=false;
		if (sextantSwing) sextantSwing.enabled=false;
		if (stone) stone.enabled=false;
		if (stoneBlock) stoneBlock.enabled=false;
	}

	/// <summary>
	/// Only these five names are handled, and any other name does nothing.
	/// </summary>
	public override void PropChange(string propName,bool show) {
		switch(propName) {
			case "callipers": {
				callipers.enabled=show;
				break;
			}
			case "chisel": {
				chisel.enabled=show;
				break;
			}
			case "hammer": {
				hammer.enabled=show;
				break;
			}
			case "lantern": {
				lantern.enabled=show;
				break;
			}
			case "stoneBlock": {
				stoneBlock.enabled=show;
				break;
			}
		}
	}

	public override void Attack() {
		int rand;
		int i;

		if (currentEnemy) {
			// An enemy that is inactive or collapsed is dropped instead of attacked.
			if (!currentEnemy.cachedGameObject.activeInHierarchy || currentEnemy.currentState==CharacterBase.State.STATE_COLLAPSED) {
				SetCurrentEnemy(null);
				return;
			}

			// Acts only while fewer than four abilities are queued. It picks a random attack from
			// 0 to 3 (Range excludes 4) up to five times, stopping at the first one that is ready.
			// If none is ready, the last pick is performed anyway: picks 2, 0, 3, 1, 2 with none
			// ready perform Melee Attack 2.
			if (queueSpecialAbilitiesToPerform.Count<4) {
				i=0;
				do {
					i++;
					rand=UnityEngine.Random.Range(0,4);
					if (FindSpecialAbility("Melee Attack "+rand).Ready()) break;
				} while (i<5);
				PerformAbility("Melee Attack "+rand,true);
			}
		}
	}

	#endregion

	#region ICharacterUpdate
	/// <summary>
	/// Runs after a drop-off and decides whether to start a carving or leave for the rally point.
	/// </summary>
	void OnCharacterDroppedOffResource(ClassificationManager.ClassificationType type) {
		if (permanentResidence==null) return;
		
		switch(type) {
			case ClassificationManager.ClassificationType.ItemStone: {
				// A check of >4 means at least five stones, exactly the five moved into this
				// character's inventory for one carving. For example, a stock of 5 drops to 0 and
				// the character holds 5.
				if (InventoryManager.instance.globalInventory.StockCheck(ClassificationManager.ClassificationType.ItemStone)>4 && permanentResidence is BuildingStonecutterLodge && (permanentResidence as BuildingStonecutterLodge).MachineAvailable()) {
					InventoryManager.instance.globalInventory.Remove(ClassificationManager.ClassificationType.ItemStone,5);
					inventory.Add(ClassificationManager.ClassificationType.ItemStone,5);
					(permanentResidence as BuildingStonecutterLodge).workPointStonecarving.Reserve(this);
					targetDestination=(permanentResidence as BuildingStonecutterLodge).workPointStonecarving.cachedTransform;
					WalkToTargetDestination();
					break;				
				}
				// Too little stock, a busy machine or another residence type falls through to
				// leaving for the rally point.
				goto default;
			}
			default: {
				permanentResidence.ExitToRallyPoint(this);
				break;
			}
		}
	}
	#endregion

	#region ICharacterWorker

	public override void OnCharacterWorkCompleted(WorkPoint workPoint) {
		// Unsubscribes both handlers first, so a reused work point does not call back into this
		// character.
		workPoint.Finished-=OnCharacterWorkCompleted;
		workPoint.Cancelled-=OnWorkPointCancelled;
		
		switch(workPoint.resourceType) {
			case WorkPointManager.ResourceType.DropOffPoint: {
				DropOffResources();
				break;
			}
			case WorkPointManager.ResourceType.Stone: {
				// Gathering yields one stone per completed point. If the inventory is full, the
				// method only logs and keeps the reservation.
				if (CarryResource(ClassificationManager.ClassificationType.ItemStone,1)) {
					Work(workPoint.deliveryAnimation);
					WorkPointUnreserve();
					SoundManager.instance.Play(SoundManager.instance.sfxClips["foley/resources/resource_stone_gather"] as AudioClip,cachedTransform.position);
					targetDestination=WorkPointManager.instance.GetDropOffBuilding(workPoint,this);
					WalkToNextWorkPoint();
				}
				else DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full",cachedName,"stone"));
				break;
			}
			case WorkPointManager.ResourceType.Stonecarving: {
				(permanentResidence as IMachine).MachineReset();
				inventory.Remove(ClassificationManager.ClassificationType.ItemStone,5);
				if (CarryResource(ClassificationManager.ClassificationType.ItemStoneBlock,5)) {
					Work(workPoint.deliveryAnimation);
					WorkPointUnreserve();
					targetDestination=WorkPointManager.instance.GetDropOffBuilding(workPoint,this);
					WalkToNextWorkPoint();
				}
				else {
					DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full",cachedName,"stone block"));
					inventory.Add(ClassificationManager.ClassificationType.ItemStone,5);
				}
				break;
			}
			default: {
				base.OnCharacterWorkCompleted(workPoint);
				break;
			}
		}
	}
	#endregion

	/// <summary>
	/// Empty override, so inventory changes trigger nothing for a stonecutter.
	/// </summary>
	public override void OnInventoryChanged(ClassificationManager.ClassificationType type,Inventory.Direction direction,int quantity) {
		
	}
}
