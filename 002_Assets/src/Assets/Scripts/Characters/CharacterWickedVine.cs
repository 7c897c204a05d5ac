/*
 * Runs a rooted vine that grows in place and squeezes an enemy it is already holding. It never
 * scans for targets or takes tasks. GameCycle reschedules itself with Invoke and calls Combat each
 * time. Combat attacks while the enemy stands and is active; otherwise it clears the enemy and
 * collapses. Collapse releases a still-held enemy by clearing isImmobilized, and Victory credits
 * the caster, if set, with the vine's experience value before collapsing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CharacterWickedVine : Character
{
    /// <summary>
    /// Receives the experience value in Victory; when null, Victory skips the credit and still
    /// collapses.
    /// </summary>
    public CharacterGoblinWitchdoctor caster;

    public static bool animationEventsInitialized = false;
    
    /// <summary>
    /// Attaches the grow, attack and collapse sound events once for the whole class, guarded by the
    /// static flag.
    /// </summary>
    private static void AddClassAnimationEvents(Transform rootAnimationObject)
    {
        if(animationEventsInitialized == false) {
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "growing", 0.01f, "PlaySFX", "npc/urzal/urzal_vine_grow", 0.3f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_attack_0", 0.01f, "PlaySFX", "", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "collapse", 0.5f, "PlaySFX", "spell_ensnare_collapse", 0.3f);
            
            animationEventsInitialized = true;
        }
    }
    
    public override void Initialize()
    {

        CharacterManager.CharacterInitialize(this);
        
        characterCollider.height = 6;
        characterCollider.center = new Vector3(0, 3, 0);
        characterCollider.radius = 2;

        base.Initialize();
        CharacterManager.RecalculateCombatVectors(this);

        // Slows the growing clip to 0.6 of its normal rate. Attack will not start the squeeze
        // until growing has stopped playing.
        aiAnimation.cachedAnimation["growing"].speed = 0.6f;

        AddClassAnimationEvents(aiAnimation.animationRootObject);
        allegience = CharacterBase.Allegience.CHAOS;
        characterName = "Wicked Vine";
        
        // Starting growing is the last step, so the clip plays after the events above have been
        // attached.
        aiAnimation.SetAnimation("growing", 0.1f, PlayMode.StopSameLayer);
    }
    
	/// <summary>
	/// Empty, so the vine takes no tasks.
	/// </summary>
	public override void GetNextTask(WorkPoint assignedWork)
    {
    }

    public override void ResetComponents()
    {
        // Transform.Find returns null when no child named Spell_Ensnare exists; the root is
        // assigned before aiAnimation.Initialize runs.
        aiAnimation.animationRootObject = cachedTransform.Find("Spell_Ensnare");
        aiAnimation.Initialize();

        isLootDropper = false;
        isObjectPooled = true;
        // The vine is flagged as already at its destination, cannot have its aggressor switched
        // and is not targetable. Its walking and running speeds below are zero.
        isAtDestination = true;
        isAggressorSwitchable = false;
        isTargetable = false;
        attributes.baseStrength = 5;
        attributes.baseAgility = 5;
        attributes.baseMind = 5;
        attributes.baseVitality = 5;

        attributes.baseResistenceFrost = 0;
        attributes.baseResistenceFire = 0;
        attributes.baseResistencePoison = 0;
        attributes.baseResistenceNature = 0;
        attributes.baseResistenceHoly = 0;
        attributes.baseResistenceShadow = 0;
        attributes.baseResistenceElectrical = 0;
        attributes.baseResistenceMovement = 0;
        attributes.level=1;
        attributes.experienceValue = 0;
        walkingSpeed = 0.0f;
        runningSpeed = 0.0f; 
        maxScanDistance = 10.0f;
        defaultLayer = 12;
        classification.classificationType = ClassificationManager.ClassificationType.CharacterSpellWickedVine;
        armourType = ClassificationManager.ArmorType.None;

        combatSoundsAttacks = new List<string>() {
                    "npc/urzal/urzal_vine_squeeze_01",
                    "npc/urzal/urzal_vine_squeeze_02",
                    "npc/urzal/urzal_vine_squeeze_03",
                };

            combatSoundsCollapse = new List<string>() {
                    "npc/urzal/urzal_vine_recede",
                };

            combatSoundsWounded = new List<string>() {
                    "monster_impact01",
                    "monster_impact02",
                    "monster_impact03",
                    "monster_impact04",
                    "monster_impact05",
                };

        animationNamesIdle =    new string[] {
                                "idle"
                            };
        animationNamesWalking = new string[] {
                                ""
                            };
        animationNamesRunning = new string[] {
                                    ""
                                };
        animationNamesMelee = new string[]{
                                    "melee_attack_0"
                                };
        animationNamesRanged = new string[]{
                                    ""
                               };
        animationNamesMeleeIdle = new string[]{
                                "idle"
                                };
        animationNamesCollapse = new string[]{
                            "collapse"
                            };
        
        base.ResetComponents();
    }

    /// <summary>
    /// While the enemy is standing and active, each cycle resets the interval to 1 second, switches
    /// to melee and attacks.
    /// </summary>
    protected override void Combat() {
        
        if(currentEnemy != null) {

            if(currentEnemy.currentState != CharacterBase.State.STATE_COLLAPSED && currentEnemy.cachedGameObject.activeInHierarchy) {
                intervalGameCycle = 1.0f;
                SwapCombatMode(CombatMode.MELEE);
                Attack();
            }
            else
            {
                currentEnemy = null;
                Collapse();
            }

        }
    }

    public override void Collapse() {
        if(currentEnemy != null) {
            currentEnemy.isImmobilized = false;
        }
        
        base.Collapse();
    }
    
    /// <summary>
    /// Clears the enemy, stops continuous searching, resets the queued abilities and then
    /// collapses.
    /// </summary>
    public override void Victory(Character attacker)
    {
        if(caster != null) {
            caster.ModifyXP(attributes.experienceValue);
        }

        SetCurrentEnemy(null);
        continuousTargetSearch = false;
        lastThinkingTime = Time.time - 5.0f; // the time between a combat and a "high alert" that allows fighters to continue
        intervalGameCycle = 1.0f;
        QueueSpecialAbilitiesClear(true, SpecialAbility.Type.None);
        Collapse();
    }
    
    /// <summary>
    /// Stores the squared distance to the camera, which avoids a square root, so it must be
    /// compared with squared distances. It then runs Combat and schedules itself again after
    /// intervalGameCycle seconds through MonoBehaviour.Invoke.
    /// </summary>
    public override void GameCycle() {

        distanceFromCameraSqr = (cachedTransform.position - CameraManager.camTransform.position).sqrMagnitude;
        Combat();
        
        Invoke("GameCycle", intervalGameCycle);
    }
    
    /// <summary>
    /// Empty, so the vine never picks an enemy itself. Combat and Attack act only on a currentEnemy
    /// that is already set.
    /// </summary>
    public override void ScanForEnemy() {
    }

    /// <summary>
    /// Collapses the vine when its enemy is inactive or collapsed. Otherwise it hides tools and
    /// keeps the squeeze clip going.
    /// </summary>
    public override void Attack()
    {
        if(currentEnemy != null)
        {
            if(currentEnemy.cachedGameObject.activeInHierarchy == false || currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED) {
                Collapse();
                return;
            }

            HideAllTools();

            // Starts melee_attack_0 only when neither it nor growing is playing. This means a
            // squeeze is never restarted mid-play and the growing clip is never cut short.
            if(!(aiAnimation.IsPlaying("melee_attack_0") || aiAnimation.IsPlaying("growing"))) {
                aiAnimation.SetAnimation("melee_attack_0", 0.3f, PlayMode.StopSameLayer);
            }
        }
    }
}
