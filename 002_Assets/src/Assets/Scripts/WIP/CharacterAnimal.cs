/*
 * Sets up a small wandering animal (classified as a chicken) that idles and strolls at random
 * around the spot where it started. Initialize sizes the collider, runs the shared initialization
 * and then calls GameCycle every 2 seconds through InvokeRepeating. ResetComponents fills in the
 * base stats and animation names before handing over to the base reset. GameCycle switches between
 * two states: a walker that has arrived goes idle, and an idler whose thinking interval has passed
 * picks a new random point near home and walks to it.
 */
using UnityEngine;

public class CharacterLivestock : Character
{
	public float walkRadius = 10.0f;
	
	public override void Initialize()
	{
		CharacterManager.CharacterInitialize(this);
		
        characterCollider.height = 0.5f;
        // The center is raised 0.5 so the shape sits on the pivot and does not sink below it.
        characterCollider.center = new UnityEngine.Vector3(x: 0, y: 0.5f, z: 0);
        characterCollider.radius = 0.5f;
		
		// The collider is sized before the base initialization runs, and combat vectors are
		// recalculated only after both are done.
		base.Initialize();
		
		CharacterManager.RecalculateCombatVectors(this);

		intervalGameCycle = 2.0f;
		// Pushes the first decision up to 10 seconds into the future, so animals spawned together
		// do not all start walking in the same cycle.
		lastThinkingTime = Time.time + Random.Range(0.0f, 10.0f);
		// The 0 delay fires the first cycle at once; later cycles follow every intervalGameCycle
		// seconds (2 here).
		InvokeRepeating("GameCycle", 0.0f, intervalGameCycle);
	}
	
	public override void ResetComponents()
	{
		if(aiAnimation.animationRootObject == null)
		{
			aiAnimation.animationRootObject = transform;
		}
		aiAnimation.Initialize();
		
		isLootDropper = false;
		isObjectPooled = true;
		
		attributes.baseStrength = 5;
		attributes.baseAgility = 5;
		attributes.baseMind = 5;
		attributes.baseVitality = 5;
		
		attributes.basePowerMax = 10;
		attributes.basePower = attributes.basePowerMax;
		
		attributes.baseHealthMax = 10;
		attributes.baseHealth = attributes.baseHealthMax;
		
		attributes.baseArmour = 1;
		attributes.baseDamageMelee = 1;
		attributes.baseDamageRanged = 0;
		attributes.baseDamageMagical = 0;
		attributes.baseCriticalHitChance = 0;
		attributes.baseEvade = 5;
		attributes.baseMovementSpeed = 1;
		attributes.baseRechargeRatePower = 1;
		attributes.baseRechargeRateHealth = 1;
		
		attributes.baseResistenceFrost = 0;
		attributes.baseResistenceFire = 0;
		attributes.baseResistencePoison = 0;
		attributes.baseResistenceNature = 0;
		attributes.baseResistenceHoly = 0;
		attributes.baseResistenceShadow = 0;
		attributes.baseResistenceElectrical = 0;
		attributes.baseResistenceMovement = 0;
		
		attributes.level = 1;
		attributes.experienceValue = 5;
		
		defaultLayer = 13;
		
		walkingSpeed = 7;
		runningSpeed = 14;
		
		classification.classificationType = ClassificationManager.ClassificationType.CharacterAnimalChicken;
		
		maxScanDistance = 20;
		
		armourType = ClassificationManager.ArmorType.None;
		
		//Initial Animations
		animationNamesIdle = new string[]{"idle"};
		animationNamesWalking = new string[]{"walking"};
		animationNamesRunning = new string[]{"running"};
		
		//Placeholders until a melee/ranged animation can be created and set for this character
		animationNamesMelee = new string[]{""};
		animationNamesRanged = new string[]{""};							
		animationNamesMeleeIdle = new string[]{""};
		animationNamesCollapse = new string[]{""};
		
		// The base reset runs last, after every value above is in place.
		base.ResetComponents();
	}
	
	public override void GameCycle()
	{
		//If we're walking and have reached our destination, idle
		if(currentState == CharacterBase.State.STATE_WALKING
			|| currentState == CharacterBase.State.STATE_RUNNING)
		{
			// Being at the destination is the only thing that ends a walk or run here; the animal
			// then idles until the thinking interval passes again.
			if(isAtDestination)
			{
				Idle();
			}
		}
		else if(currentState == CharacterBase.State.STATE_IDLE
					&& Time.time - lastThinkingTime > thinkingInterval)
		{	
			// Up to five tries to find a usable point; if every try lands within 5 m, nothing
			// happens this cycle and the next cycle tries again, because lastThinkingTime is left
			// unchanged.
			for(int i = 0; i < 5; i++)
			{
				// Points come from a square, not a circle: with walkRadius 10 and a home x of 50,
				// randx falls between 40 and 60.
				float randx = UnityEngine.Random.Range(initialWorldCoordinates.x - walkRadius, initialWorldCoordinates.x + walkRadius);
				float randz = UnityEngine.Random.Range(initialWorldCoordinates.z - walkRadius, initialWorldCoordinates.z + walkRadius);
				
				// The height comes from the terrain at the sampled x and z, so the point lies on
				// the ground and not at the home height.
				float randy = Helpers.GetTerrainAltitudeAboveSeaLevel(randx, randz, 400.0f);
				
				v3 = new Vector3(randx, randy, randz);
				
				//Random destination needs to be at least 5 metres away, any less and there is no way we're getting there without collision
				if(Vector3.Distance(v3, cachedTransform.position) > 5.0f)
				{
					// Adds up to 10 random seconds on top of thinkingInterval before the next
					// wander, so the animals do not move in step.
					lastThinkingTime = Time.time + Random.Range(0.0f, 10.0f);
					
					WalkToPoint(v3, walkingSpeed, false, true, true);
					break;
				}
			}
		}
	}
}
