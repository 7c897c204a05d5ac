/*
 * Drives a character's legacy Unity Animation component and its facial morphs. Initialize assigns
 * wrap modes and layers to every known clip name, and SetSpeed turns a movement speed plus the
 * Character's state into a run, walk, carry or idle clip. The other methods play, queue, blend,
 * stop or pause clips on the same component, which cachedAnimation finds lazily from
 * animationRootObject. The Character's currentActionAnimationName is shared state: the play
 * methods set it, SetSpeed compares against it to avoid restarting a clip, and StopAnimation
 * clears it. Initialize must run before Pause and MorphToExpression, because it creates the speed
 * table and the expression table they read.
 */
#define DEBUG_LEVEL_ERROR
#define DEBUG_LEVEL_WARN

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AIAnimation : MonoBehaviour {

	string lastAnimationTimelineKey;
	/// <summary>
	/// Defaults to this component's own transform in Initialize; cachedAnimation reads the
	/// Animation component from this object, so clips must live on it.
	/// </summary>
	public Transform animationRootObject; // character mesh
	/// <summary>
	/// Whatever is assigned here is replaced in Initialize by a component newly added to the
	/// animation root.
	/// </summary>
	public AnimationSoundTrigger soundTrigger;
	/// <summary>
	/// Blinking exits at once when this is null, but MorphToExpression calls it without a null
	/// check.
	/// </summary>
	public MegaMorph megaMorph;
	
	/// <summary>
	/// Set at the end of Initialize so that later calls return before adding a second sound trigger
	/// or starting a second blink coroutine.
	/// </summary>
	public bool isInitialized;
	/// <summary>
	/// Read once in Initialize to decide whether to start Blinking, and again on every loop of that
	/// coroutine so blinking can be switched off and on while it runs.
	/// </summary>
	public bool isEyeBlinking;

	/// <summary>
	/// Created empty in Initialize when unassigned, so TrailStop can loop over it without a null
	/// list.
	/// </summary>
	public List<WeaponTrail> trails;
	/// <summary>
	/// The speed passed to the last SetSpeed call that got past the early returns. A value of 0
	/// means the character was standing, which selects the shorter crossfades when it starts
	/// moving.
	/// </summary>
	public float currentSpeed;

    private int instanceID;
    private Character c;
	/// <summary>
	/// Maps clip name to its playback speed for every state whose speed was not 1 when Pause(true)
	/// ran; Pause(false) reads it back as boxed floats.
	/// </summary>
	Hashtable customPlaybackSpeeds;
	float morphInterval = 0.1f;
	bool isMorphing;
    /// <summary>
    /// Expression name to per-channel morph percentages, filled in Initialize; the array index is
    /// the MegaMorph channel.
    /// </summary>
    Dictionary<string, float[]> morphExpressions;
    MorphTarget facialExpressionCurrent = null;
    MorphTarget facialExpressionDesired = null;   

    /// <summary>
    /// Pairs a morph channel index with a percentage value.
    /// </summary>
    public class MorphTarget
    {
        public int channel;
        public float percent;
        public MorphTarget(int pChannel, float pPercent)
        {
            this.channel = pChannel;
            this.percent = pPercent;
        }
    }

	/// <summary>
	/// Runs once per component. It configures every listed clip the Animation component actually
	/// has, then builds the expression table and starts the optional blink loop. Names with no
	/// matching clip are skipped silently by SetAnimationParameters, so one list can serve every
	/// character type.
	/// </summary>
	public void Initialize() {
		
		// Set before the guard, so this runs on every call, including repeated ones.
		useGUILayout = false;
	                
		// do not re-initialize
		if (isInitialized == true) return;
		
        // create the root if required
		if (animationRootObject == null) {
			// Without an explicit root the Animation component is looked for on this object.
			animationRootObject = transform;
		}
		
        // May be null; SetSpeed returns early in that case, but several other methods use c
        // without checking it.
        c = gameObject.GetComponent<Character>();
		if (c != null) {
            instanceID = c.cachedGameObject.GetInstanceID();
        }


		// Adds a fresh component on the root; the guard above keeps it to a single one.
		soundTrigger = animationRootObject.gameObject.AddComponent<AnimationSoundTrigger>();
		
		// build the animation lookup initially
		customPlaybackSpeeds = new Hashtable();

		// IDLE additive
		SetAnimationParameters("idle", WrapMode.Loop, -1); 
		// Layer -1 sits below the action clips on layer 0, so a once-mode action on layer 0 takes
		// weight first and the looping idle or walk shows again when it ends.
		SetAnimationParameters("idle_melee", WrapMode.Loop, -1); 
		SetAnimationParameters("melee_idle_0", WrapMode.Loop, -1); 
		SetAnimationParameters("idle_0", WrapMode.Loop, -1);

        SetAnimationParameters("idle_bucket", WrapMode.Loop, -1);
		SetAnimationParameters("idle_polearm_0", WrapMode.Loop, -1);            
		
        SetAnimationParameters("melee_scythe_idle", WrapMode.Loop, -1);
        SetAnimationParameters("melee_staff_idle", WrapMode.Loop, -1);
        SetAnimationParameters("melee_unarmed_idle", WrapMode.Loop, -1); 
        SetAnimationParameters("melee_ogreclub_idle", WrapMode.Loop, -1);
        SetAnimationParameters("melee_golemfist_idle", WrapMode.Loop, -1);
        SetAnimationParameters("melee_onehanded_generic_idle", WrapMode.Loop, -1);
            
            
        SetAnimationParameters("idle_ranged", WrapMode.Loop, -1);
        SetAnimationParameters("ranged_idle", WrapMode.Loop, -1);

		SetAnimationParameters("walking", WrapMode.Loop, -1);
		SetAnimationParameters("walking_angry", WrapMode.Loop, -1);
		SetAnimationParameters("walking_cheerful", WrapMode.Loop, -1);
        SetAnimationParameters("walking_carrybucket", WrapMode.Loop, -1); 

        SetAnimationParameters("walking_unarmed_female", WrapMode.Loop, -1);
        SetAnimationParameters("walking_unarmed_male", WrapMode.Loop, -1);
        SetAnimationParameters("walking_unarmed_waving", WrapMode.Loop, -1);
        SetAnimationParameters("walking_carryshoulder_log", WrapMode.Loop, -1);
        SetAnimationParameters("walking_carryshoulder_sack", WrapMode.Loop, -1);
        SetAnimationParameters("walking_carryfront", WrapMode.Loop, -1);
        SetAnimationParameters("walking_carryfront_hotbar", WrapMode.Loop, -1); // hot steel ingot
        SetAnimationParameters("walking_carrytankardcluster", WrapMode.Loop, -1);

        SetAnimationParameters("human_knight_idle_0", WrapMode.Loop, -1);
        SetAnimationParameters("human_knight_melee_idle", WrapMode.Loop, -1);
        SetAnimationParameters("human_knight_walking", WrapMode.Loop, -1);
        SetAnimationParameters("human_knight_running", WrapMode.Loop, -1);

        SetAnimationParameters("human_militia_idle_0", WrapMode.Loop, -1);
        SetAnimationParameters("human_militia_melee_idle", WrapMode.Loop, -1);
        SetAnimationParameters("human_militia_walking", WrapMode.Loop, -1);
        SetAnimationParameters("human_militia_running", WrapMode.Loop, -1);

        SetAnimationParameters("human_wizard_idle_0", WrapMode.Loop, -1);
        SetAnimationParameters("human_wizard_melee_staff_idle", WrapMode.Loop, -1);
        SetAnimationParameters("human_wizard_walking", WrapMode.Loop, -1);
        SetAnimationParameters("human_wizard_running", WrapMode.Loop, -1);

        SetAnimationParameters("golem_idle_0", WrapMode.Loop, -1);
        SetAnimationParameters("golem_melee_idle", WrapMode.Loop, -1);
        SetAnimationParameters("golem_walking", WrapMode.Loop, -1);
        SetAnimationParameters("golem_running", WrapMode.Loop, -1);

        SetAnimationParameters("goblin_idle_0", WrapMode.Loop, -1);
        SetAnimationParameters("goblin_melee_idle", WrapMode.Loop, -1);
        SetAnimationParameters("goblin_walking", WrapMode.Loop, -1);
        SetAnimationParameters("goblin_walking_carryfront", WrapMode.Loop, -1);
        SetAnimationParameters("goblin_walking_carryshoulder_log", WrapMode.Loop, -1);
        SetAnimationParameters("goblin_running", WrapMode.Loop, -1);
        
        		
        SetAnimationParameters("kobold_idle_0", WrapMode.Loop, -1);
        SetAnimationParameters("kobold_melee_idle", WrapMode.Loop, -1);
        SetAnimationParameters("kobold_walking", WrapMode.Loop, -1);
        SetAnimationParameters("kobold_running", WrapMode.Loop, -1);
        
        SetAnimationParameters("ogre_idle_0", WrapMode.Loop, -1);
        SetAnimationParameters("ogre_melee_idle", WrapMode.Loop, -1);
        SetAnimationParameters("ogre_walking", WrapMode.Loop, -1);
        SetAnimationParameters("ogre_running", WrapMode.Loop, -1);
        
        SetAnimationParameters("werewolf_idle_0", WrapMode.Loop, -1);
        SetAnimationParameters("werewolf_melee_idle", WrapMode.Loop, -1);
        SetAnimationParameters("werewolf_walking", WrapMode.Loop, -1);
        SetAnimationParameters("werewolf_running", WrapMode.Loop, -1);		         
        
		// RUN
		SetAnimationParameters("running", WrapMode.Loop, -1);
        SetAnimationParameters("running_bucket", WrapMode.Loop, -1);

        SetAnimationParameters("running_unarmed_female", WrapMode.Loop, -1);
        SetAnimationParameters("running_unarmed_male", WrapMode.Loop, -1);
        SetAnimationParameters("running_unarmed_panic", WrapMode.Loop, -1);

		// CONVERSATION
		SetAnimationParameters("conversation", WrapMode.Loop, -1);
		// The first conversation clip shares layer 0 with actions, while the other two sit on
		// layer 1, above every action clip.
		SetAnimationParameters("conversation_0", WrapMode.Loop, 0);
        SetAnimationParameters("conversation_1", WrapMode.Loop, 1);
        SetAnimationParameters("conversation_2", WrapMode.Loop, 1);

		// OVERRIDE			
		SetAnimationParameters("shock", WrapMode.Loop, -1);
			
		// ACTION
		SetAnimationParameters("idle_polearm_1", WrapMode.Once, 0);
		// Action clips play once on layer 0; after the last frame a Once clip stops and no longer
		// contributes weight.
		SetAnimationParameters("comedy_kickstart", WrapMode.Once, 0);
		SetAnimationParameters("collapse", WrapMode.Once, 0);
        SetAnimationParameters("collapse_onehanded_generic", WrapMode.Once, 0);
		SetAnimationParameters("collapse_scythe", WrapMode.Once, 0);
		SetAnimationParameters("collapse_unarmed", WrapMode.Once, 0);

        SetAnimationParameters("human_knight_collapse", WrapMode.Once, 0);
        SetAnimationParameters("human_knight_idle_1", WrapMode.Once, 0);
        SetAnimationParameters("human_knight_idle_2", WrapMode.Once, 0);
        SetAnimationParameters("human_knight_idle_3", WrapMode.Once, 0);
        SetAnimationParameters("human_knight_melee_attack_0", WrapMode.Once, 0);
        SetAnimationParameters("human_knight_melee_attack_1", WrapMode.Once, 0);
        SetAnimationParameters("human_knight_melee_attack_2", WrapMode.Once, 0);
        SetAnimationParameters("human_knight_melee_attack_3", WrapMode.Once, 0);    
        SetAnimationParameters("human_knight_special_shieldbash", WrapMode.Once, 0); 
        SetAnimationParameters("human_knight_special_taunt_0", WrapMode.Once, 0);
        SetAnimationParameters("human_knight_special_taunt_1", WrapMode.Once, 0);
        SetAnimationParameters("human_knight_special_taunt_2", WrapMode.Once, 0);

        SetAnimationParameters("human_militia_collapse", WrapMode.Once, 0);
        SetAnimationParameters("human_militia_idle_1", WrapMode.Once, 0);
        SetAnimationParameters("human_militia_idle_2", WrapMode.Once, 0);
        SetAnimationParameters("human_militia_idle_3", WrapMode.Once, 0);
        SetAnimationParameters("human_militia_melee_attack_0", WrapMode.Once, 0);
        SetAnimationParameters("human_militia_melee_attack_1", WrapMode.Once, 0);
        SetAnimationParameters("human_militia_melee_attack_2", WrapMode.Once, 0);
        SetAnimationParameters("human_militia_melee_attack_3", WrapMode.Once, 0);
        
        SetAnimationParameters("human_wizard_collapse", WrapMode.Once, 0);
        SetAnimationParameters("human_wizard_drink_potion", WrapMode.Once, 0);
        SetAnimationParameters("human_wizard_idle_1", WrapMode.Once, 0);
        SetAnimationParameters("human_wizard_melee_staff_attack_0", WrapMode.Once, 0);
        SetAnimationParameters("human_wizard_melee_staff_attack_1", WrapMode.Once, 0);
        SetAnimationParameters("human_wizard_melee_staff_attack_2", WrapMode.Once, 0);
        SetAnimationParameters("human_wizard_melee_staff_attack_3", WrapMode.Once, 0);       
        SetAnimationParameters("human_wizard_ranged_magic_attack_0", WrapMode.Once, 0);       
        SetAnimationParameters("human_wizard_ranged_magic_attack_1", WrapMode.Once, 0);       
        SetAnimationParameters("human_wizard_ranged_magic_attack_2", WrapMode.Once, 0);       
        SetAnimationParameters("human_wizard_ranged_magic_attack_3", WrapMode.Once, 0);       
        SetAnimationParameters("human_wizard_sense", WrapMode.Once, 0);       
        SetAnimationParameters("human_wizard_spell_detecttraps", WrapMode.Once, 0);        
        SetAnimationParameters("human_wizard_spell_fireball", WrapMode.Once, 0);        
        SetAnimationParameters("human_wizard_spell_freeze", WrapMode.Once, 0);        
        SetAnimationParameters("human_wizard_spell_mageshield", WrapMode.Once, 0);        
        
        SetAnimationParameters("goblin_collapse", WrapMode.Once, 0);
        SetAnimationParameters("goblin_idle_1", WrapMode.Once, 0);
        SetAnimationParameters("goblin_idle_2", WrapMode.Once, 0);
        SetAnimationParameters("goblin_knockdown", WrapMode.Once, 0);
        // The dazed clips loop on layer 0 even though they are grouped with the once-mode
        // reactions, so they keep playing until stopped.
        SetAnimationParameters("goblin_dazed", WrapMode.Loop, 0);
        SetAnimationParameters("goblin_magic_attack_0", WrapMode.Once, 0);
        SetAnimationParameters("goblin_melee_attack_0", WrapMode.Once, 0);
        SetAnimationParameters("goblin_melee_attack_1", WrapMode.Once, 0);
        SetAnimationParameters("goblin_melee_attack_2", WrapMode.Once, 0);
        SetAnimationParameters("goblin_melee_attack_3", WrapMode.Once, 0);
        SetAnimationParameters("goblin_ranged_attack_0", WrapMode.Once, 0);
        // Work clips loop so the character keeps repeating the motion for as long as the task
        // lasts.
        SetAnimationParameters("goblin_work_chiselling", WrapMode.Loop, 0);
		SetAnimationParameters("goblin_work_chopping", WrapMode.Loop, 0);
        SetAnimationParameters("goblin_work_forgng_anvilstrike", WrapMode.Loop, 0);
        SetAnimationParameters("goblin_work_mining", WrapMode.Loop, 0);  
        SetAnimationParameters("goblin_work_scout", WrapMode.Once, 0);
        
        
        SetAnimationParameters("golem_collapse", WrapMode.Once, 0);
        SetAnimationParameters("golem_idle_1", WrapMode.Once, 0);
        SetAnimationParameters("golem_melee_attack_0", WrapMode.Once, 0);
        SetAnimationParameters("golem_melee_attack_1", WrapMode.Once, 0);
        SetAnimationParameters("golem_melee_attack_2", WrapMode.Once, 0);
        SetAnimationParameters("golem_melee_attack_3", WrapMode.Once, 0);
        SetAnimationParameters("golem_shutdown", WrapMode.Once, 0);
        SetAnimationParameters("golem_special_poundground", WrapMode.Once, 0);
        SetAnimationParameters("golem_special_shock", WrapMode.Once, 0);
        
        SetAnimationParameters("kobold_collapse", WrapMode.Once, 0);
        SetAnimationParameters("kobold_idle_1", WrapMode.Once, 0);
        SetAnimationParameters("kobold_idle_2", WrapMode.Once, 0);
        SetAnimationParameters("kobold_knockdown", WrapMode.Once, 0);
        SetAnimationParameters("kobold_dazed", WrapMode.Loop, 0);
        SetAnimationParameters("kobold_melee_attack_0", WrapMode.Once, 0);
        SetAnimationParameters("kobold_melee_attack_1", WrapMode.Once, 0);
        SetAnimationParameters("kobold_melee_attack_2", WrapMode.Once, 0);
        SetAnimationParameters("kobold_melee_attack_3", WrapMode.Once, 0);
        
        SetAnimationParameters("ogre_collapse", WrapMode.Once, 0);
        SetAnimationParameters("ogre_idle_1", WrapMode.Once, 0);
        SetAnimationParameters("ogre_idle_2", WrapMode.Once, 0);
        SetAnimationParameters("ogre_idle_3", WrapMode.Once, 0);
        SetAnimationParameters("ogre_melee_attack_0", WrapMode.Once, 0);
        SetAnimationParameters("ogre_melee_attack_1", WrapMode.Once, 0);
        SetAnimationParameters("ogre_melee_attack_2", WrapMode.Once, 0);
        SetAnimationParameters("ogre_melee_attack_3", WrapMode.Once, 0);
        SetAnimationParameters("ogre_ranged_attack_0", WrapMode.Once, 0);

        SetAnimationParameters("werewolf_collapse", WrapMode.Once, 0);
        SetAnimationParameters("werewolf_idle_1", WrapMode.Once, 0);
        SetAnimationParameters("werewolf_idle_2", WrapMode.Once, 0);
        SetAnimationParameters("werewolf_knockdown", WrapMode.Once, 0);
        SetAnimationParameters("werewolf_dazed", WrapMode.Loop, 0);
        SetAnimationParameters("werewolf_melee_attack_0", WrapMode.Once, 0);
        SetAnimationParameters("werewolf_melee_attack_1", WrapMode.Once, 0);
        SetAnimationParameters("werewolf_melee_attack_2", WrapMode.Once, 0);
        SetAnimationParameters("werewolf_melee_attack_3", WrapMode.Once, 0);
        SetAnimationParameters("werewolf_melee_attack_4", WrapMode.Once, 0);
        SetAnimationParameters("werewolf_melee_attack_5", WrapMode.Once, 0);
        SetAnimationParameters("werewolf_special_howl", WrapMode.Once, 0);
        SetAnimationParameters("werewolf_special_roar", WrapMode.Once, 0);
        
        
        
		SetAnimationParameters("conversation_chop", WrapMode.Once, 0);//additive
		SetAnimationParameters("disarm", WrapMode.Once, 0);
		SetAnimationParameters("idle_1", WrapMode.Once, 0);
		SetAnimationParameters("idle_2", WrapMode.Once, 0);
		SetAnimationParameters("idle_3", WrapMode.Once, 0);
		SetAnimationParameters("idle2", WrapMode.Once, 0);
		SetAnimationParameters("emote_asscollapse", WrapMode.Once, 0);
		SetAnimationParameters("emote_cheer", WrapMode.Once, 0);
		SetAnimationParameters("emote_clapping", WrapMode.Once, 0);
		SetAnimationParameters("emote_facepalm", WrapMode.Once, 0);
		SetAnimationParameters("emote_headscratch", WrapMode.Once, 0);
		SetAnimationParameters("emote_hopping", WrapMode.Once, 0);
		SetAnimationParameters("emote_idea", WrapMode.Once, 0);
		SetAnimationParameters("emote_laugh", WrapMode.Once, 0);
		SetAnimationParameters("emote_question", WrapMode.Once, 0);
		SetAnimationParameters("emote_shrug", WrapMode.Once, 0);
		SetAnimationParameters("emote_think", WrapMode.Once, 0);
		SetAnimationParameters("emote_wave", WrapMode.Once, 0);
		SetAnimationParameters("emote_feelfaint", WrapMode.Once, 0);		
		SetAnimationParameters("emote_penetratingpartnership", WrapMode.Once, 0);
		SetAnimationParameters("emote_thumbpoint", WrapMode.Once, 0);
		SetAnimationParameters("emote_twohandtalking", WrapMode.Once, 0);
		SetAnimationParameters("growing", WrapMode.Once, 0); //boss leader
		SetAnimationParameters("look_left", WrapMode.Once, 0);//additive
		SetAnimationParameters("look_right", WrapMode.Once, 0);//additive
		SetAnimationParameters("lobbing", WrapMode.Once, 0);
        SetAnimationParameters("melee_attack_0", WrapMode.Once, 0);
        SetAnimationParameters("melee_attack_1", WrapMode.Once, 0);
        SetAnimationParameters("melee_attack_2", WrapMode.Once, 0);
        SetAnimationParameters("melee_attack_3", WrapMode.Once, 0);
        SetAnimationParameters("melee_onehanded_generic_attack_0", WrapMode.Once, 0);
        SetAnimationParameters("melee_onehanded_generic_attack_1", WrapMode.Once, 0);
        SetAnimationParameters("melee_onehanded_generic_attack_2", WrapMode.Once, 0);
        SetAnimationParameters("melee_onehanded_generic_attack_3", WrapMode.Once, 0);
        SetAnimationParameters("melee_scythe_attack_0", WrapMode.Once, 0);
        SetAnimationParameters("melee_scythe_attack_1", WrapMode.Once, 0);
        SetAnimationParameters("melee_scythe_attack_2", WrapMode.Once, 0);
        SetAnimationParameters("melee_scythe_attack_3", WrapMode.Once, 0);
        SetAnimationParameters("melee_staff_attack_0", WrapMode.Once, 0);
        SetAnimationParameters("melee_staff_attack_1", WrapMode.Once, 0);
        SetAnimationParameters("melee_staff_attack_2", WrapMode.Once, 0);
        SetAnimationParameters("melee_staff_attack_3", WrapMode.Once, 0);
        SetAnimationParameters("melee_unarmed_attack_0", WrapMode.Once, 0);
        SetAnimationParameters("melee_unarmed_attack_1", WrapMode.Once, 0);
        SetAnimationParameters("melee_unarmed_attack_2", WrapMode.Once, 0);
        SetAnimationParameters("melee_unarmed_attack_3", WrapMode.Once, 0);
        SetAnimationParameters("melee_golemfist_attack_0", WrapMode.Once, 0);
        SetAnimationParameters("melee_golemfist_attack_1", WrapMode.Once, 0);
        SetAnimationParameters("melee_golemfist_attack_2", WrapMode.Once, 0);
        SetAnimationParameters("melee_golemfist_attack_3", WrapMode.Once, 0);
        
		SetAnimationParameters("ranged_attack_0", WrapMode.Once, 0);
		SetAnimationParameters("shrug", WrapMode.Once, 0);
		SetAnimationParameters("spell_healing_full", WrapMode.Once, 0);
		SetAnimationParameters("push", WrapMode.Once, 0);
		SetAnimationParameters("work_circularsaw", WrapMode.Once, 0);
		SetAnimationParameters("modified_spell_fireball", WrapMode.Once, 0);				
		SetAnimationParameters("work_sleeping_laydown", WrapMode.Once, 0);
		// The breathing clip loops between the once-mode laydown and wakeup clips.
		SetAnimationParameters("work_sleeping_breathing", WrapMode.Loop, 0);
		SetAnimationParameters("work_sleeping_wakeup", WrapMode.Once, 0);
		SetAnimationParameters("work_bucketdowse", WrapMode.Once, 0);
		SetAnimationParameters("work_cooking", WrapMode.Loop, 0);
		SetAnimationParameters("work_chiselling", WrapMode.Loop, 0);
		SetAnimationParameters("work_chopping", WrapMode.Loop, 0);
		SetAnimationParameters("work_forging_anvilstrike", WrapMode.Loop, 0);
		SetAnimationParameters("work_forging_smelting", WrapMode.Once, 0);
		SetAnimationParameters("work_forging_waterdunk", WrapMode.Once, 0);
		SetAnimationParameters("work_hammering", WrapMode.Loop, 0);
		SetAnimationParameters("work_harvestinghoney", WrapMode.Loop, 0);
		SetAnimationParameters("work_milking", WrapMode.Loop, 0);
		SetAnimationParameters("work_mining", WrapMode.Loop, 0);
		SetAnimationParameters("work_reaping", WrapMode.Loop, 0);
		SetAnimationParameters("work_sawing", WrapMode.Loop, 0);
		SetAnimationParameters("work_scattering", WrapMode.Loop, 0);
		SetAnimationParameters("work_sitting_chillin", WrapMode.Loop, 0);
		SetAnimationParameters("work_sitting_cold", WrapMode.Loop, 0);
		SetAnimationParameters("work_sitting_lounging", WrapMode.Loop, 0);
		SetAnimationParameters("work_sitting_sitdown", WrapMode.Once, 0); // play forward
		SetAnimationParameters("work_sitting_standup", WrapMode.Once, 0); // play in reverse
		SetAnimationParameters("work_sitting_thinker", WrapMode.Loop, 0);
		SetAnimationParameters("work_tilling", WrapMode.Loop, 0);
		SetAnimationParameters("work_well_handlecrank", WrapMode.Loop, 0);

		// cutscene only
		SetAnimationParameters("cutscene_breachingthebarbican_golemgatecrasher", WrapMode.Once, 0);
		SetAnimationParameters("cutscene_irongolemfrankenstein_shutdown", WrapMode.Once, 0);
		SetAnimationParameters("cutscene_irongolemfrankenstein_poweron", WrapMode.Once, 0);
		SetAnimationParameters("cutscene_irongolemfrankenstein_powerpulse", WrapMode.Once, 0);
		SetAnimationParameters("cutscene_irongolemgem_shutdown", WrapMode.Once, 0);
        
        // unsorted
        SetAnimationParameters("face_angrymumble", WrapMode.Loop, 1);        
        // Face clips go on layer 1 and loop, so they can run on top of body animations on lower
        // layers.
        SetAnimationParameters("face_sosad", WrapMode.Loop, 1);        
        SetAnimationParameters("goblin_talking_01", WrapMode.Loop, 1);
		
		// build the facial expressions
		morphExpressions = new Dictionary<string, float[]>();
		// Each expression sets three channels. Blink drives channel 0 to 100, which is the same
		// channel the Blinking coroutine moves.
		morphExpressions.Add("blank", new float[]{0,0,0});
		morphExpressions.Add("blink", new float[]{100,0,0});
		morphExpressions.Add("smirk", new float[]{0,100,0});
		morphExpressions.Add("scared", new float[]{0,0,100});       
		
		if (isEyeBlinking == true) {
			// Started by name, which lets StopCoroutine with the same string stop it.
			StartCoroutine("Blinking");
		}		
		
		if (trails == null) {
			trails = new List<WeaponTrail>();
		}
		// Reached only when the guard passed, so every step above runs once.
		isInitialized = true;
	}
	
	/// <summary>
	/// Uses the backing field rather than cachedAnimation, so nothing changes until the property
	/// has been read once; Initialize does that through SetAnimationParameters. Culling is also
	/// left alone while the character is acting.
	/// </summary>
	public void SetCulling(AnimationCullingType cullingType) {
	  if (mCachedAnimation != null && c.isActing == false) {
        mCachedAnimation.cullingType = cullingType;
      }
	}
	
	/// <summary>
	/// Chooses the clip from speed. Above c.minimumRunSpeed it plays a run clip, above 0.1 a walk
	/// or carry clip (only in the movement states listed below), and otherwise an idle clip. A clip
	/// is only crossfaded when its name differs from c.currentActionAnimationName, unless force is
	/// set in the idle branch. For example, speed 0.05 plays an idle clip, and a later call with
	/// 0.05 does nothing because the name already matches.
	/// </summary>
	public void SetSpeed(float speed, bool force = false)	{
		if (c == null) {
			return;
		}
		// Returning here also skips the update of currentSpeed at the end, so the next call still
		// compares against the speed from before the collapse.
		if (c.currentState == CharacterBase.State.STATE_COLLAPSED) {
			return;
		}
		
		if (animationRootObject != null && cachedAnimation != null) {
			// The run branch needs no particular state; only the collapsed state has been excluded
			// above.
			if (speed > c.minimumRunSpeed) {                
				// A panicked character always uses the panic clip, otherwise the first entry of
				// the character's running list.
				string runAnimationName = c.isPanicked ? "running_unarmed_panic" : c.animationNamesRunning[0];
				if (c.currentActionAnimationName != runAnimationName) {
					if (cachedAnimation[runAnimationName] != null) {
						if (speed != currentSpeed) {							
							// Starting at a random point keeps several characters that start
							// running together from moving in lockstep.
							cachedAnimation[runAnimationName].time = UnityEngine.Random.Range(0, cachedAnimation[runAnimationName].length);
	                        // Starting from a standstill (currentSpeed 0) uses a quick 0.1 second
	                        // fade, while switching from walking uses 0.4 seconds. StopAll ends
	                        // clips on every layer.
	                        cachedAnimation.CrossFade(runAnimationName, currentSpeed == 0 ? 0.1f : 0.4f, PlayMode.StopAll);
						} else {
							cachedAnimation.CrossFade(runAnimationName, currentSpeed == 0 ? 0.1f : 0.4f, PlayMode.StopAll);
						}
					} else {
						// If the run clip is missing, the first walking clip plays instead, with
						// 0.2 or 0.5 second fades.
						if (cachedAnimation[c.animationNamesWalking[0]] != null) {
							cachedAnimation.CrossFade(c.animationNamesWalking[0], currentSpeed == 0 ? 0.2f : 0.5f, PlayMode.StopAll);
						}
					}
					
					// The run name is recorded even when the walk fallback played, so later calls
					// at run speed do not crossfade again.
					c.currentActionAnimationName = runAnimationName;
				}
			} else if (speed > 0.1f) {
				// Walking speed only changes the clip in these movement states; in any other state
				// the current clip is left as it is.
				if (c.currentState == CharacterBase.State.STATE_IDLE || c.currentState == CharacterBase.State.STATE_WALKING ||
					c.currentState == CharacterBase.State.STATE_CARRYING || c.currentState == CharacterBase.State.STATE_PATROLLING ||
                    c.currentState == CharacterBase.State.STATE_STALKING) {
					    
					// Default walk clip, replaced below when the character is carrying a resource
					// that has its own clip.
					string walkAnimationName = c.animationNamesWalking[0];
					
					// The carried resource's classification picks the carry clip, and most names
					// pass through GetFactionAnimationName. Types not listed keep the default
					// walk.
					if (c.inventory != null && c.currentState == CharacterBase.State.STATE_CARRYING) {
						ClassificationManager.ClassificationType classificationType = c.inventory.GetResourceBeingCarried().classification.classificationType;
						
						switch (classificationType) {
							// stone items                                               
							case ClassificationManager.ClassificationType.ItemMilk:
							case ClassificationManager.ClassificationType.ItemStone:
								// For example, a Goblin or Dwarven character carrying stone gets
								// "goblin_walking_carryfront", while any other faction gets
								// "walking_carryfront".
								walkAnimationName = GetFactionAnimationName("walking_carryfront");
								break;  
							case ClassificationManager.ClassificationType.ItemStoneBlock:
                                walkAnimationName = GetFactionAnimationName("walking_carrybucket"); 
							
								break;				

							// resource items
							case ClassificationManager.ClassificationType.ItemPlank:								
								walkAnimationName = GetFactionAnimationName("walking_carryfront_planks");
																
								break;
							case ClassificationManager.ClassificationType.ItemHoneycomb:
								// actually just use normal walk for now
								walkAnimationName = GetFactionAnimationName("walking");
								break;

							// iron items
							case ClassificationManager.ClassificationType.ItemIronOre:
							case ClassificationManager.ClassificationType.ItemIronIngot:
								// Humans carrying iron use the male unarmed walk; other factions
								// use the plain walk, with the goblin prefix for Goblin and
								// Dwarven.
								walkAnimationName = (c.faction == AIFactionBias.Faction.Human)  ? "walking_unarmed_male" : "walking";
								walkAnimationName = GetFactionAnimationName(walkAnimationName);
								break;

							// drink water
							case ClassificationManager.ClassificationType.ItemDrinkingWater:
                                walkAnimationName = GetFactionAnimationName("walking_carrybucket");								
								break;
							case ClassificationManager.ClassificationType.ItemTankardEmpty:
                                walkAnimationName = GetFactionAnimationName("walking_carrytankardcluster");
																
								break;

							case ClassificationManager.ClassificationType.ItemIronIngotHammered:
							case ClassificationManager.ClassificationType.ItemIronIngotSmelted:
								walkAnimationName = GetFactionAnimationName("walking_carryfront_hotbar");								    
								break;
								
							// log delivery
							case ClassificationManager.ClassificationType.ItemLog:
                                walkAnimationName = GetFactionAnimationName("walking_carryshoulder_log");								
								break;
								
							case ClassificationManager.ClassificationType.ItemFlour:
                                walkAnimationName = GetFactionAnimationName("walking_carryshoulder_sack");
								break;

							case ClassificationManager.ClassificationType.ItemWheat:
                                walkAnimationName = GetFactionAnimationName("walking_carryshoulder_wheat");
								break;
						}						
					}
					
					// Carry clips are only started on a change of name, so switching the carried
					// resource type while walking does trigger a new crossfade.
					if (walkAnimationName != c.currentActionAnimationName) {
						if (cachedAnimation[walkAnimationName] != null) {
							cachedAnimation[walkAnimationName].time = UnityEngine.Random.Range(0, cachedAnimation[walkAnimationName].length);
							// PlayNow starts the queued crossfade immediately instead of waiting
							// for the current clips to end.
							cachedAnimation.CrossFadeQueued(walkAnimationName, currentSpeed == 0 ? 0.1f : 0.5f, QueueMode.PlayNow, PlayMode.StopAll);
							
							c.currentActionAnimationName = walkAnimationName;
							c.Work(walkAnimationName, true);
						} else {
							// A missing walk or carry clip is logged, and Debug.Break pauses the
							// editor so the missing clip can be inspected; nothing new is played.
							Debug.Log("ERROR->" + gameObject.name + " does not have animation named " + walkAnimationName);
							Debug.Break();
						}
					}
				}
			} else {
				// Default idle clip, refined below by combat mode, enemy presence and the carried
				// resource.
				string animationAboutToPlay = c.animationNamesIdle[0];

				if (c != null) {
					// Enemies within range switch a character in idle combat mode to its melee
					// idle. An empty name list yields string.Empty, which has no clip and falls
					// through to "idle_0" below.
					if (c.currentCombatMode == CharacterBase.CombatMode.IDLE && c.enemiesWithinRangeValidTargets.Count == 0) {
						animationAboutToPlay = c.animationNamesIdle.Length > 0 ? c.animationNamesIdle[0] : string.Empty;						   
					} else if (c.currentCombatMode == CharacterBase.CombatMode.IDLE && c.enemiesWithinRangeValidTargets.Count > 0) {
						animationAboutToPlay = c.animationNamesMeleeIdle.Length > 0 ? c.animationNamesMeleeIdle[0] : string.Empty;
					} else if (c.currentCombatMode == CharacterBase.CombatMode.MELEE) {
						animationAboutToPlay = c.animationNamesMeleeIdle.Length > 0 ? c.animationNamesMeleeIdle[0] : string.Empty;
					} else if (c.currentCombatMode == CharacterBase.CombatMode.RANGED) {
						animationAboutToPlay = c.animationNamesRangedIdle.Length > 0 ? c.animationNamesRangedIdle[0] : string.Empty;
					}
				
					// "idle_0" is the common fallback for any idle choice that has no clip on this
					// character.
					if (cachedAnimation[animationAboutToPlay] == null) {
						animationAboutToPlay = "idle_0";
					}

					// Carrying drinking water replaces every other choice with the bucket idle.
					// This happens after the fallback, so it is only checked by the existence test
					// below.
					if (c.inventory != null && c.inventory.isCarryingResource) {
						ClassificationManager.ClassificationType classificationType = c.inventory.GetResourceBeingCarried().classification.classificationType;
						switch (classificationType) {
						case ClassificationManager.ClassificationType.ItemDrinkingWater:
                            animationAboutToPlay = "idle_bucket";
							break;
						}
					}
				}

				if (cachedAnimation[animationAboutToPlay] != null) {
					// prevents breathing anim triggering during the middle of talking animation
					if (c.currentActionAnimationName != animationAboutToPlay || force == true) {						
						// Random start time, as with running, so idle loops of nearby characters
						// do not line up.
						cachedAnimation[animationAboutToPlay].time = UnityEngine.Random.Range(0, cachedAnimation[animationAboutToPlay].length);
						cachedAnimation.CrossFade(animationAboutToPlay, 0.5f, PlayMode.StopAll);
	                    c.currentActionAnimationName = animationAboutToPlay;
					}
				}
			}
		}
		
		// Stored last so that the fade choices above compare against the previous speed, not the
		// new one.
		currentSpeed = speed;
	}
	
	/// <summary>
	/// Dwarven and Goblin characters share the goblin clip set. For example, "walking" becomes
	/// "goblin_walking" for both, and stays "walking" for every other faction.
	/// </summary>
	string GetFactionAnimationName(string baseAnimationName) {
		switch (c.faction) {
        case AIFactionBias.Faction.Dwarven:
        case AIFactionBias.Faction.Goblin:
            return "goblin_" + baseAnimationName;
		default:
			return baseAnimationName;
		}
	}
	
	/// <summary>
	/// Plays a clip from its start. A clip missing on this character is added from
	/// AnimationManager.cache under the same name before playing, and null is returned when there
	/// is no root, no Animation component or no cached clip. Unlike QueueAnimation, this does not
	/// update c.currentActionAnimationName.
	/// </summary>
	public AnimationState SetAnimation(string animationName, float fadeLength = 0.6f, PlayMode playMode = PlayMode.StopAll) {
		if (animationRootObject == null) {
			return null;
		}
		
		if (cachedAnimation == null) {
			return null;
		}
		
		// After AddClip, later calls find the clip directly and skip the cache lookup.
		if (cachedAnimation[animationName] == null) {
		   if (AnimationManager.cache.ContainsKey(animationName)) {
 		     cachedAnimation.AddClip(AnimationManager.cache[animationName], animationName);
          } else {
            return null;
          }
		}
		
		// Rewinding first makes a clip that was already playing restart from time 0 rather than
		// continue.
		cachedAnimation.Rewind(animationName);
		cachedAnimation.CrossFadeQueued(animationName, fadeLength, QueueMode.PlayNow, playMode);

		return cachedAnimation[animationName];
	}
	
	/// <summary>
	/// Defaults to StopSameLayer, so clips on other layers keep playing, such as a looping walk
	/// under an action. It records the name as the current action before queuing, and returns the
	/// state created by CrossFadeQueued, or null with a warning when the clip is missing.
	/// </summary>
	public AnimationState QueueAnimation(string animationName, float fadeLength = 0.3f, QueueMode queueMode = QueueMode.PlayNow, PlayMode playMode = PlayMode.StopSameLayer) {
		if (cachedAnimation[animationName] != null) {
			c.currentActionAnimationName = animationName;
			return cachedAnimation.CrossFadeQueued(animationName, fadeLength, queueMode, playMode);
		}
		DebugManager.Warn(string.Format("AIAnimation.QueueAnimation->{0} {1} unknown", c.cachedName, animationName));
		return null;
	}
	
	/// <summary>
	/// Fades the clip's weight toward targetWeight over fadeLength seconds without stopping other
	/// clips. With the default target of 0 it fades the clip out, yet the name is still recorded as
	/// the current action.
	/// </summary>
	public void BlendAnimation(string animationName, float fadeLength = 0.3f, float targetWeight = 0) {
		if (cachedAnimation[animationName] != null) {
			c.currentActionAnimationName = animationName;
			cachedAnimation.Blend(animationName, targetWeight, fadeLength);
		} else {
			Debug.Log("AIAnimation.BlendAnimation->" + animationName + " unknown");
			
		}
	}
	
	/// <summary>
	/// Returns null for a name the Animation component does not know.
	/// </summary>
	public AnimationState GetAnimationState(string animationName) {
		if (cachedAnimation[animationName] != null) {
			return cachedAnimation[animationName];
		}
		return null;
	}
	
	/// <summary>
	/// Returns true only while normalizedTime lies strictly between 0 and 1. A clip that has not
	/// advanced yet reads false, and so does a looping clip past its first cycle; for example, a
	/// loop at normalizedTime 2.3 reports false.
	/// </summary>
	public bool IsPlaying(string animationName) {
		if (animationRootObject == null) {
			return false;
		}
		
		if (cachedAnimation == null) {
			return false;
		}		
		
		if (cachedAnimation[animationName] == null) {
			return false;
		}
		
		// normalizedTime is elapsed time divided by clip length.
		return (cachedAnimation[animationName].normalizedTime > 0 && cachedAnimation[animationName].normalizedTime < 1);
	}
	
	/// <summary>
	/// Fades the clip out over duration seconds and then stops it, for any non-empty name that
	/// exists on an active character.
	/// </summary>
	public void StopAnimation(string animationName, float duration = 0.3f) {
		
		if (string.IsNullOrEmpty(animationName)) {
			return;
		}
		
		if (animationRootObject == null) {
			return;
		}
		
		if (cachedAnimation == null) {
			return;
		}				
		
		// Unity does not run coroutines on an inactive GameObject, so the stop is skipped entirely
		// while the character is inactive.
		if (cachedAnimation[animationName] != null && c.cachedGameObject.activeInHierarchy) {
			// allows us to play another animation
			c.currentActionAnimationName = string.Empty;
			
			StartCoroutine(DelayedStop(animationName, duration));
		}
	}
	
	/// <summary>
	/// Fading the weight to 0 first avoids a visible pop. The hard Stop then resets the state after
	/// the fade has finished.
	/// </summary>
	public IEnumerator DelayedStop(string animationName, float duration) {
		cachedAnimation.Blend(animationName, 0, duration);
		yield return new WaitForSeconds(duration);		
		cachedAnimation.Stop(animationName);
	}
	
	/// <summary>
	/// Stops every clip on every layer at once, without a fade, and leaves
	/// c.currentActionAnimationName unchanged.
	/// </summary>
	public void Stop() {
		if (animationRootObject == null) {
			return;
		}
		
		if (cachedAnimation == null) {
			return;
		}

		cachedAnimation.Stop();
	}
	
	/// <summary>
	/// Stops each state on the given layer immediately.
	/// </summary>
	public void StopLayer(int layer, float duration = 0.3f) {
		if (animationRootObject == null) {
			return;
		}
		
		if (cachedAnimation == null) {
			return;
		}
		
		foreach(AnimationState animState in cachedAnimation) {
			if (animState.layer == layer) {
				cachedAnimation.Stop(animState.name);
			}
		}
	}
	
	/// <summary>
	/// Pause(true) saves every speed that is not 1 and then sets all speeds to 0; Pause(false)
	/// restores the saved speeds and sets every other clip back to 1. Calls must alternate: a
	/// second Pause(true) would record 0 for every clip, and the following unpause would restore
	/// those zeros.
	/// </summary>
	public void Pause(bool paused) {
		if (paused == true) {
			// Only the speeds from the latest pause are kept.
			customPlaybackSpeeds.Clear();
			
			foreach(AnimationState animState in cachedAnimation) {
				if (animState.speed != 1) {
					if (!customPlaybackSpeeds.Contains(animState.name)) {
						customPlaybackSpeeds.Add(animState.name, animState.speed);
					}
				}                       
				animState.speed = 0;
			}
		} else {			
			foreach(AnimationState animState in cachedAnimation) {				
				// Clips that had speed 1 when paused are absent from the table and go back to 1.
				// For example, a clip at 0.5 is saved, set to 0, and restored to 0.5.
				animState.speed = customPlaybackSpeeds.ContainsKey(animState.name) ? (float)customPlaybackSpeeds[animState.name] : 1;
			}					
		}
	}
	
	// morph targets for the facial expression	
	public void MorphToExpression(string expressionName, float duration) {
		// Names not built in Initialize are logged and ignored.
		if (morphExpressions.ContainsKey(expressionName) == false) {
			Debug.Log("AIAnimation:MorphToExpression->morphExpressions does not contain " + expressionName);
			return;
		}
		
		int channels;
		float[] expressionDesired = morphExpressions[expressionName];
		channels = expressionDesired.Length;		
		// Converts a duration into a percent-per-second rate for a full 0 to 100 change; a 0.5
		// second duration gives 200. A duration of 0 gives float infinity rather than an
		// exception.
		float speed = 100 / duration;

		for (int iChannel = 0; iChannel < channels; iChannel++) {
			// One call per channel, each with the expression's target percentage and the same
			// rate.
			megaMorph.SetPercent(iChannel, expressionDesired[iChannel], speed);
		}
	}	
	
	/// <summary>
	/// Clears the trail of every non-null entry in the list.
	/// </summary>
	public void TrailStop() {
		if (trails == null) {
			return;
		}	
		
		for (int i = 0, l = trails.Count; i < l; i++) {
			if (trails[i] != null) {
				trails[i].ClearTrail();
			}
		}
	}
	
	/// <summary>
	/// Applies a wrap mode and layer only when the clip exists, so names absent from this
	/// character's Animation component are skipped without error.
	/// </summary>
	void SetAnimationParameters(string animationName, WrapMode wrapMode, int layer) {
		if (cachedAnimation == null) {
			return;
		}
		
		if (cachedAnimation[animationName] != null) {
			cachedAnimation[animationName].wrapMode = wrapMode;
			cachedAnimation[animationName].layer = layer;
		}
	}
	
	void SnapshotPlaySpeeds() { 
		int clips = cachedAnimation.GetClipCount();        
		for (int i = 0; i < clips; i++) {
			foreach(AnimationState animState in cachedAnimation) {				
				if (animState.speed != 1) {					
					customPlaybackSpeeds.Add(animState.name, animState.speed);
				}
			}			
		}
	}
	
	/// <summary>
	/// Repeatedly sets channel 0 to 100 and then back to 0, 0.13333 seconds apart, then waits a
	/// random 0.2 to 5 seconds before the next blink. While the character is inactive or blinking
	/// is switched off, only the random wait runs, so the loop keeps going and resumes blinking on
	/// its own.
	/// </summary>
	IEnumerator Blinking() {
		if (megaMorph == null) {
			yield break;
		}
	
		while (true) {			
			if (gameObject.activeInHierarchy == true && isEyeBlinking == true) {
				// The morph rate is passed as the third argument, the same value for closing and
				// opening.
				megaMorph.SetPercent(0, 100, 750);
				yield return new WaitForSeconds(0.13333f);
				megaMorph.SetPercent(0, 0, 750);
				yield return new WaitForSeconds(0.13333f);
			}
			
			// The random wait keeps blinking irregular and keeps several characters from blinking
			// together.
			float delay = UnityEngine.Random.Range(0.2f, 5f);
			yield return new WaitForSeconds(delay);
		}
	}
	
	/// <summary>
	/// Adds an event that calls functionName at the given time within the named clip. It returns
	/// null when the root, its Animation component or the clip is absent.
	/// </summary>
	public static AnimationEvent CreateAnimationEvent(Transform rootAnimationObject, string animationName, float time, string functionName, string stringParameter, float floatParameter) {
		AnimationEvent e = null;
		
		if (rootAnimationObject == null) {
				return null;
		}
		
		if (rootAnimationObject.animation == null) {
				return null;
		}
		
		// The event is added to the clip itself, not to an AnimationState, and every call adds
		// another event, so calling this twice for the same time fires the function twice.
		if (rootAnimationObject.animation[animationName] != null) {
			e = new AnimationEvent();
			e.time = time;
			e.functionName = functionName;
			// The parameters are only set when they differ from string.Empty and 0, so those two
			// values mean "no parameter".
			if (stringParameter != string.Empty) {
				e.stringParameter = stringParameter;
			}
			if (floatParameter != 0) {
				e.floatParameter = floatParameter;
			
			}
			// With DontRequireReceiver, a clip reaching the event on an object that has no
			// matching method raises no error.
			e.messageOptions = SendMessageOptions.DontRequireReceiver;

			rootAnimationObject.animation[animationName].clip.AddEvent(e);
		}
		
		return e;
	}
		
	/// <summary>
	/// Same as the full overload with no float parameter.
	/// </summary>
	public static AnimationEvent CreateAnimationEvent(Transform rootAnimationObject, string animationName, float time, string functionName, string stringParameter) {		
		return CreateAnimationEvent(rootAnimationObject, animationName, time, functionName, stringParameter, 0);
	}
		
	/// <summary>
	/// Same as the full overload with neither a string nor a float parameter.
	/// </summary>
	public static AnimationEvent CreateAnimationEvent(Transform rootAnimationObject, string animationName, float time, string functionName) {
		return CreateAnimationEvent(rootAnimationObject, animationName, time, functionName, string.Empty, 0);
	}

    // Gets cached animation for the mesh attached to the NPC.
    public Animation mCachedAnimation;

    // Expose this public variable since NPC's mesh should have static animation component with all animations attached.
    public Animation cachedAnimation {
      // Reads the Animation component from the root on first access and reuses it after that. A
      // component swapped on the root later is not picked up, because the field is only refilled
      // while it is null.
      get {
        // All NPCs should have animation root object unless they are instantiated manually.
        if (animationRootObject == null) {
          // The message uses the parent's name, so it expects this object to have a parent
          // transform.
          DebugManager.Error (string.Format("{0} does not have an animationRootObject", transform.parent.name));
          return null;
        }
          
        // Initiailize cached animation.
        if (mCachedAnimation == null) {
          mCachedAnimation = animationRootObject.animation;
        }
        return mCachedAnimation;
      }
    }
}
