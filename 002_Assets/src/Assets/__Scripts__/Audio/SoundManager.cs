/*
 * Loads and plays all audio from one persistent singleton: cached sound effects, named voice and
 * foley groups, streamed or bundled clips, and a two-mood soundtrack. Initialize runs as a
 * coroutine. It caches every listed clip in sfxClips under its lowercased name, then builds the
 * groups, and only at the very end sets the flag that Play and GetAudioClip require. Play takes a
 * pooled ObjectPoolSoundEffect and scales its volume by the sfx preference. Streamed clips play on
 * a caller's AudioSource and are tracked in streamingSounds for StopSound and OnDestroy.
 * ResetMixingDesk must run before ChangeTrack or ChangeSoundtrackTheme take effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

/// <summary>
/// A MonoBehaviour, so its coroutines and the AudioListener child share one lifetime with the
/// manager object. So do the SoundGroup, Track and MixerChannel components it adds to its own
/// GameObject. Much of the state is static, however, and outlives any single instance.
/// </summary>
public class SoundManager : MonoBehaviour {
	/// <summary>
	/// Static, so subscribers need no instance. Both streaming coroutines raise it once the loaded
	/// clip is non-null and ready to play, before its volume is set and playback starts. It is not
	/// raised when loading yields no usable clip.
	/// </summary>
	public static event Action StreamingAudioReady;
	/// <summary>
	/// Raised with the bundle file name only the first time PlayAudioFromAssetBundle opens a bundle
	/// from disk and adds it to the AssetBundleManager cache. Later calls that find the bundle
	/// already cached do not raise it.
	/// </summary>
	public event Action<string> OnAssetBundleLoaded;

	/// <summary>
	/// Selects which setting SetMasterVolume reacts to: Soundtrack and Mute share one branch there,
	/// and Sfx changes nothing inside this class.
	/// </summary>
	public enum MasterVolume: int {
		Soundtrack, Sfx, Mute
	}

	/// <summary>
	/// The integer values double as channel indices. ChangeSoundtrackTheme and ChangeTrack cast a
	/// Mood straight to Track.activeChannel, and ResetMixingDesk adds each track's neutral channel
	/// first (index 0) and its battle channel second (index 1). A new mood therefore needs a
	/// matching channel in the same position on every track.
	/// </summary>
	public enum Mood: int {
		Neutral, Battle
	}
    /// <summary>
    /// Named SoundGroup components built by BuildSoundGroups, keyed by display strings such as
    /// "Farmer Death". The field is null until Initialize reaches BuildSoundGroups, and that method
    /// replaces it with a new dictionary each time it runs.
    /// </summary>
    public static Dictionary<string, SoundGroup> groups;
    /// <summary>
    /// Hard-coded clip lengths in seconds for the tutorial voice lines. Initialize fills it, keyed
    /// by the same nineteen names that the "Human Advisor Quests" group lists.
    /// </summary>
    public static Dictionary<string, float> clipDurations;
    /// <summary>
    /// Index into tracks of the track ChangeTrack last started. It starts at 0, which matches
    /// ResetMixingDesk making tracks[0] current. ChangeTrack compares it with the requested index
    /// to choose between fading the old track out and replaying with playSilence false.
    /// </summary>
    public static int currentSoundtrackIndex = 0;
    /// <summary>
    /// Child transform of the manager that carries the AudioListener. Initialize creates it at
    /// local position zero, so the listening point follows the manager object wherever that object
    /// is moved.
    /// </summary>
    public static Transform audioListenerHolder;
    
    /// <summary>
    /// Mood used when ChangeTrack starts a track. It is static and holds the enum default Neutral
    /// (0) until it is assigned elsewhere. ChangeSoundtrackTheme does not store the mood it is
    /// given.
    /// </summary>
    public static Mood currentMood;


    /// <summary>
    /// Pool container copied from ObjectPoolManager at the start of Initialize, so
    /// ObjectPoolManager must be reachable before Initialize runs.
    /// </summary>
    protected static GameObject containerObject;

	/// <summary>
	/// Backing field for instance. It is filled lazily, either with a SoundManager already present
	/// in the scene or with a newly created one.
	/// </summary>
	private static SoundManager mInstance = null;
    /// <summary>
    /// Set only as the last step of Initialize, after every clip is cached and the groups are
    /// built. isInitialized therefore stays false through all the frames that Initialize yields.
    /// </summary>
    private static bool mIsInitialized = false;
    
	/// <summary>
	/// Maps a clip name to a runtime copy of its AudioClip. Initialize stores the keys lowercased
	/// for both shared effects and localized voice lines, so Play(string, ...) and GetAudioClip
	/// must be given the lowercase form. A Hashtable returns null for a missing key instead of
	/// throwing.
	/// </summary>
	public Hashtable sfxClips;
	public Hashtable localizedClips;
	/// <summary>
	/// Soundtrack tracks in the order ResetMixingDesk adds them. ChangeTrack indexes into this
	/// list, so that order defines which track each index selects.
	/// </summary>
	public List<Track> tracks;
	/// <summary>
	/// The track whose channels are currently audible. It is null until ResetMixingDesk runs, and
	/// every soundtrack method returns early while it is null.
	/// </summary>
	public Track currentTrack;
	
	private AudioSource cachedAudioSource;
	
	private List<string> sfxNames;
	private List<string> mixInstruments;
	private List<string> localizedNames;
	/// <summary>
	/// Names of clips started through Play, one entry per play, so the same name can appear many
	/// times. The monophonic Play overload refuses to start a clip whose name is already listed
	/// here.
	/// </summary>
	internal List<string> soundsCurrentlyPlaying;
	
	/// <summary>
	/// Effects started by the two streaming coroutines. StopSound fades entries by clip name, and
	/// OnDestroy releases their downloads. The field is static, but Initialize replaces it with a
	/// fresh list.
	/// </summary>
	public static List<ObjectPoolSoundEffect> streamingSounds;
    
    private WWW www;

    /// <summary>
    /// Real time of the last frame yield inside Initialize. Both loading loops share it, so the
    /// second loop's time budget continues from the first loop's last yield.
    /// </summary>
    private float timestampLastYield;
    /// <summary>
    /// Holds PlayAudioFromAssetBundle's pending bundle load between the yield and the moment the
    /// asset is read.
    /// </summary>
    private AssetBundleRequest mAssetBundleRequest;
    private ObjectPoolSoundEffect[] soundeffects;
    private GameObject goSoundEffect;
    /// <summary>
    /// Reused by the main Play overload for each pooled effect it takes. Each call returns whatever
    /// this field holds at that moment.
    /// </summary>
    private ObjectPoolSoundEffect soundEffect;
    /// <summary>
    /// AmbientSFX objects added through RegisterAmbientSFX, kept in registration order.
    /// PlayAmbientSFX initializes each of them, and an object registered twice is initialized
    /// twice.
    /// </summary>
    private List<AmbientSFX> ambientSFXs = new List<AmbientSFX>();
    private AudioSource source;

	/// <summary>
	/// Lazy singleton accessor, and reading it can create objects. If no SoundManager exists in the
	/// loaded scenes, it builds a "SoundManager" GameObject, parents it under a root "Managers"
	/// object (creating that too when absent) and marks it to survive scene loads. It never starts
	/// Initialize, so callers still have to run that coroutine themselves.
	/// </summary>
	public static SoundManager instance {
		get {
			// If there's no instance, create one and keep it in the root.
			if (mInstance == null) {
				// FindObjectOfType searches the active loaded objects, so a manager already placed
				// in a scene is reused rather than duplicated.
				mInstance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
				
				if( mInstance == null ) {
					// The leading slash limits the search to a root-level object named Managers. A
					// Managers object nested under another parent is not found, and a new root one
					// is created instead.
					GameObject go = GameObject.Find("/Managers");
					
					if( go == null ) {
						go = new GameObject("Managers");
					}
					
					// mInstance takes its value straight from AddComponent, before parenting and
					// DontDestroyOnLoad. The next read of instance therefore returns this object
					// without another scene search.
					GameObject singleton = new GameObject ("SoundManager");
					
					mInstance = singleton.AddComponent<SoundManager>();
					
					// Assign the new instance to the singleton
				  	singleton.transform.parent = go.transform;
				 	DontDestroyOnLoad(singleton);
				}
			}
				
			// Always return the instance.
			return mInstance;
		}
	}
		
	/// <summary>
	/// Read-only view of mIsInitialized. The main Play overload and GetAudioClip both return null
	/// while it is false.
	/// </summary>
	public static bool isInitialized {
		get {
			return mIsInitialized;
		}
	}	
	
	/// <summary>
	/// Coroutine that prepares all audio and must be started with StartCoroutine. It returns at
	/// once if an earlier run has completed, but the flag is set only at the end, so a second run
	/// must not be started while the first is still yielding. The order matters: the listener, name
	/// lists and clip cache come first, BuildSoundGroups runs once the cache is full, and the
	/// initialized flag comes last.
	/// </summary>
	public IEnumerator Initialize() {
		if( mIsInitialized ) {
			yield break;
		}
        
        // Shared counter for both clip-loading loops below.
        int i = 0;
        // Main Play later takes effects from this same ObjectPoolManager, requesting them by the
        // type name "ObjectPoolSoundEffect".
        containerObject = ObjectPoolManager.instance.containerObject;

		DontDestroyOnLoad(this.gameObject);
        
        // The listener sits on its own child object, not on the manager, and is reachable
        // afterwards through audioListenerHolder.
        audioListenerHolder = new GameObject("AudioListenerHolder").transform;
        audioListenerHolder.gameObject.AddComponent<AudioListener>();
        audioListenerHolder.parent = transform;
        audioListenerHolder.localPosition = Vector3.zero;

		// Pre-sized to 100 entries. The list grows past that as Play keeps adding names.
		soundsCurrentlyPlaying = new List<string>(100);

		// Paths under Resources/Audio/Shared/SFX of every shared effect to cache. The asset is
		// loaded using the path with its original case, but the key stored in sfxClips is the
		// lowercased path. A name listed twice is loaded twice, and the second copy overwrites the
		// first under the same key. The 300 is only the initial capacity.
		sfxNames = new List<string>(300){"weapon_Fist01","weapon_Fist02","weapon_Fist03","impact_sword01","impact_sword02","impact_sword03","impact_sword04","impact_sword05","impact_club","impact_Bow","spell_primevalgoo","spell_primevalgoo_throw","spell_primevalgoo_impact","spell_impact2","voice_impact01","voice_impact02","voice_impact03","voice_impact_female_1","voice_impact_female_2","voice_impact_female_3","voice_Death01","voice_Death02","voice_Death03","monster_Death01","monster_Death02","monster_Death03","monster_Death04","monster_Death05","monster_attack01","monster_attack02","monster_attack03","monster_impact01","monster_impact02","monster_impact03","monster_impact04","monster_impact05","0014_monster_giant_movement_l","0014_monster_giant_movement_r","0014_monster_giant_attack_a","0014_monster_giant_attack_b","0014_monster_giant_death","therecordist_lumberjack","weapon_Bow_pull","weapon_Bow_shot","jump_down","cinematic_impact_05","chest_open","chest_locked","keys_drop01","potion_make","potion_mana","event_quest_finish","event_quest_receive","weapon_Swordswing01","weapon_Swordswing02","weapon_Swordswing03","weapon_Swordswing04","weapon_Swordswing05","0012_foley_jump_b","0012_foley_fs_wood_a","task_unlock_metalcage","church_bells",
			"ambient/animal/amb_bees_buzz",
			"ambient/animal/amb_bees_prod",
			"ambient/animal/amb_chicken_01",
			"ambient/animal/amb_chicken_02",
			"ambient/animal/amb_chicken_03",
			"ambient/animal/amb_cows_01",
			"ambient/animal/amb_cows_02",
			"ambient/animal/amb_cows_03",
			"ambient/blacksmith/amb_blacksmith_anvil_01",
			"ambient/blacksmith/amb_blacksmith_anvil_02",
			"ambient/blacksmith/amb_blacksmith_anvil_03",
			"ambient/blacksmith/amb_blacksmith_anvil_04",
			"ambient/blacksmith/amb_blacksmith_anvil_05",
			"ambient/blacksmith/amb_blacksmith_sizzle",
			"ambient/fire/amb_bucket_onto_fire",
			"ambient/fire/amb_building_fire",
			"ambient/environment/amb_blizzard",
			"ambient/environment/amb_general_day",
			"ambient/environment/amb_general_night",
			"ambient/environment/amb_river",
			"ambient/environment/amb_shore",
			"ambient/environment/amb_swamp",
			"ambient/environment/amb_town",
			"ambient/environment/amb_volcano",
			"ambient/environment/amb_waterfall",
			"ambient/spot/amb_campfire",
			"ambient/spot/amb_ship_creak",
			"ambient/spot/amb_signpost",
			"ambient/spot/amb_sparks",
			"ambient/spot/amb_tavern_walla",
			"ambient/spot/amb_torch",
			"ambient/spot/amb_windmill_grindstone",
			"ambient/spot/amb_windmill_sails",
			"ambient/well/amb_fall_into_well",
			"ambient/well/amb_well_bucket_empty",
			"ambient/well/amb_well_winch_edited",
			"foley/impacts/shield/impact shield",
			"foley/impacts/arrow/Impacts-arrow-chainmail-0",
			"foley/impacts/arrow/Impacts-arrow-chainmail-1",
			"foley/impacts/arrow/Impacts-arrow-chainmail-2",
			"foley/impacts/arrow/Impacts-arrow-chainmail-3",
			"foley/impacts/arrow/Impacts-arrow-chainmail-4",
			"foley/impacts/arrow/Impacts-arrow-chainmail-5",
			"foley/impacts/arrow/Impacts-arrow-clothing-0",
			"foley/impacts/arrow/Impacts-arrow-clothing-1",
			"foley/impacts/arrow/Impacts-arrow-clothing-2",
			"foley/impacts/arrow/Impacts-arrow-clothing-3",
			"foley/impacts/arrow/Impacts-arrow-clothing-4",
			"foley/impacts/arrow/Impacts-arrow-clothing-5",
			"foley/impacts/arrow/Impacts-arrow-leather-0",
			"foley/impacts/arrow/Impacts-arrow-leather-1",
			"foley/impacts/arrow/Impacts-arrow-leather-2",
			"foley/impacts/arrow/Impacts-arrow-leather-3",
			"foley/impacts/arrow/Impacts-arrow-leather-4",
			"foley/impacts/arrow/Impacts-arrow-leather-5",
			"foley/impacts/arrow/Impacts-arrow-none-0",
			"foley/impacts/arrow/Impacts-arrow-none-1",
			"foley/impacts/arrow/Impacts-arrow-none-2",
			"foley/impacts/arrow/Impacts-arrow-none-3",
			"foley/impacts/arrow/Impacts-arrow-none-4",
			"foley/impacts/arrow/Impacts-arrow-none-5",
			"foley/impacts/arrow/Impacts-arrow-plate-0",
			"foley/impacts/arrow/Impacts-arrow-plate-1",
			"foley/impacts/arrow/Impacts-arrow-plate-2",
			"foley/impacts/arrow/Impacts-arrow-plate-3",
			"foley/impacts/arrow/Impacts-arrow-plate-4",
			"foley/impacts/arrow/Impacts-arrow-plate-5",
			"foley/impacts/fists/Impacts-fists-chainmail-0",
			"foley/impacts/fists/Impacts-fists-chainmail-1",
			"foley/impacts/fists/Impacts-fists-chainmail-2",
			"foley/impacts/fists/Impacts-fists-chainmail-3",
			"foley/impacts/fists/Impacts-fists-chainmail-4",
			"foley/impacts/fists/Impacts-fists-chainmail-5",
			"foley/impacts/fists/Impacts-fists-clothing-0",
			"foley/impacts/fists/Impacts-fists-clothing-1",
			"foley/impacts/fists/Impacts-fists-clothing-2",
			"foley/impacts/fists/Impacts-fists-clothing-3",
			"foley/impacts/fists/Impacts-fists-clothing-4",
			"foley/impacts/fists/Impacts-fists-clothing-5",
			"foley/impacts/fists/Impacts-fists-leather-0",
			"foley/impacts/fists/Impacts-fists-leather-1",
			"foley/impacts/fists/Impacts-fists-leather-2",
			"foley/impacts/fists/Impacts-fists-leather-3",
			"foley/impacts/fists/Impacts-fists-leather-4",
			"foley/impacts/fists/Impacts-fists-leather-5",
			"foley/impacts/fists/Impacts-fists-none-0",
			"foley/impacts/fists/Impacts-fists-none-1",
			"foley/impacts/fists/Impacts-fists-none-2",
			"foley/impacts/fists/Impacts-fists-none-3",
			"foley/impacts/fists/Impacts-fists-none-4",
			"foley/impacts/fists/Impacts-fists-none-5",
			"foley/impacts/fists/Impacts-fists-plate-0",
			"foley/impacts/fists/Impacts-fists-plate-1",
			"foley/impacts/fists/Impacts-fists-plate-2",
			"foley/impacts/fists/Impacts-fists-plate-3",
			"foley/impacts/fists/Impacts-fists-plate-4",
			"foley/impacts/fists/Impacts-fists-plate-5",
			"foley/impacts/metallight/Impacts-metallight-chainmail-0",
			"foley/impacts/metallight/Impacts-metallight-chainmail-1",
			"foley/impacts/metallight/Impacts-metallight-chainmail-2",
			"foley/impacts/metallight/Impacts-metallight-chainmail-3",
			"foley/impacts/metallight/Impacts-metallight-chainmail-4",
			"foley/impacts/metallight/Impacts-metallight-chainmail-5",
			"foley/impacts/metallight/Impacts-metallight-clothing-0",
			"foley/impacts/metallight/Impacts-metallight-clothing-1",
			"foley/impacts/metallight/Impacts-metallight-clothing-2",
			"foley/impacts/metallight/Impacts-metallight-clothing-3",
			"foley/impacts/metallight/Impacts-metallight-clothing-4",
			"foley/impacts/metallight/Impacts-metallight-clothing-5",
			"foley/impacts/metallight/Impacts-metallight-leather-0",
			"foley/impacts/metallight/Impacts-metallight-leather-1",
			"foley/impacts/metallight/Impacts-metallight-leather-2",
			"foley/impacts/metallight/Impacts-metallight-leather-3",
			"foley/impacts/metallight/Impacts-metallight-leather-4",
			"foley/impacts/metallight/Impacts-metallight-leather-5",
			"foley/impacts/metallight/Impacts-metallight-none-0",
			"foley/impacts/metallight/Impacts-metallight-none-1",
			"foley/impacts/metallight/Impacts-metallight-none-2",
			"foley/impacts/metallight/Impacts-metallight-none-3",
			"foley/impacts/metallight/Impacts-metallight-none-4",
			"foley/impacts/metallight/Impacts-metallight-none-5",
			"foley/impacts/metallight/Impacts-metallight-plate-0",
			"foley/impacts/metallight/Impacts-metallight-plate-1",
			"foley/impacts/metallight/Impacts-metallight-plate-2",
			"foley/impacts/metallight/Impacts-metallight-plate-3",
			"foley/impacts/metallight/Impacts-metallight-plate-4",
			"foley/impacts/metallight/Impacts-metallight-plate-5",
			"foley/impacts/metalheavy/impacts-metalheavy-chainmail-0",
			"foley/impacts/metalheavy/impacts-metalheavy-chainmail-1",
			"foley/impacts/metalheavy/impacts-metalheavy-chainmail-2",
			"foley/impacts/metalheavy/impacts-metalheavy-chainmail-3",
			"foley/impacts/metalheavy/impacts-metalheavy-chainmail-4",
			"foley/impacts/metalheavy/impacts-metalheavy-chainmail-5",
			"foley/impacts/metalheavy/impacts-metalheavy-clothing-0",
			"foley/impacts/metalheavy/impacts-metalheavy-clothing-1",
			"foley/impacts/metalheavy/impacts-metalheavy-clothing-2",
			"foley/impacts/metalheavy/impacts-metalheavy-clothing-3",
			"foley/impacts/metalheavy/impacts-metalheavy-clothing-4",
			"foley/impacts/metalheavy/impacts-metalheavy-clothing-5",
			"foley/impacts/metalheavy/impacts-metalheavy-leather-0",
			"foley/impacts/metalheavy/impacts-metalheavy-leather-1",
			"foley/impacts/metalheavy/impacts-metalheavy-leather-2",
			"foley/impacts/metalheavy/impacts-metalheavy-leather-3",
			"foley/impacts/metalheavy/impacts-metalheavy-leather-4",
			"foley/impacts/metalheavy/impacts-metalheavy-leather-5",
			"foley/impacts/metalheavy/impacts-metalheavy-none-0",
			"foley/impacts/metalheavy/impacts-metalheavy-none-1",
			"foley/impacts/metalheavy/impacts-metalheavy-none-2",
			"foley/impacts/metalheavy/impacts-metalheavy-none-3",
			"foley/impacts/metalheavy/impacts-metalheavy-none-4",
			"foley/impacts/metalheavy/impacts-metalheavy-none-5",
			"foley/impacts/metalheavy/impacts-metalheavy-plate-0",
			"foley/impacts/metalheavy/impacts-metalheavy-plate-1",
			"foley/impacts/metalheavy/impacts-metalheavy-plate-2",
			"foley/impacts/metalheavy/impacts-metalheavy-plate-3",
			"foley/impacts/metalheavy/impacts-metalheavy-plate-4",
			"foley/impacts/metalheavy/impacts-metalheavy-plate-5",
			"foley/impacts/woodheavy/impacts-woodheavy-chainmail-0",
			"foley/impacts/woodheavy/impacts-woodheavy-chainmail-1",
			"foley/impacts/woodheavy/impacts-woodheavy-chainmail-2",
			"foley/impacts/woodheavy/impacts-woodheavy-chainmail-3",
			"foley/impacts/woodheavy/impacts-woodheavy-chainmail-4",
			"foley/impacts/woodheavy/impacts-woodheavy-chainmail-5",
			"foley/impacts/woodheavy/impacts-woodheavy-clothing-0",
			"foley/impacts/woodheavy/impacts-woodheavy-clothing-1",
			"foley/impacts/woodheavy/impacts-woodheavy-clothing-2",
			"foley/impacts/woodheavy/impacts-woodheavy-clothing-3",
			"foley/impacts/woodheavy/impacts-woodheavy-clothing-4",
			"foley/impacts/woodheavy/impacts-woodheavy-clothing-5",
			"foley/impacts/woodheavy/impacts-woodheavy-leather-0",
			"foley/impacts/woodheavy/impacts-woodheavy-leather-1",
			"foley/impacts/woodheavy/impacts-woodheavy-leather-2",
			"foley/impacts/woodheavy/impacts-woodheavy-leather-3",
			"foley/impacts/woodheavy/impacts-woodheavy-leather-4",
			"foley/impacts/woodheavy/impacts-woodheavy-leather-5",
			"foley/impacts/woodheavy/impacts-woodheavy-none-0",
			"foley/impacts/woodheavy/impacts-woodheavy-none-1",
			"foley/impacts/woodheavy/impacts-woodheavy-none-2",
			"foley/impacts/woodheavy/impacts-woodheavy-none-3",
			"foley/impacts/woodheavy/impacts-woodheavy-none-4",
			"foley/impacts/woodheavy/impacts-woodheavy-none-5",
			"foley/impacts/woodheavy/impacts-woodheavy-plate-0",
			"foley/impacts/woodheavy/impacts-woodheavy-plate-1",
			"foley/impacts/woodheavy/impacts-woodheavy-plate-2",
			"foley/impacts/woodheavy/impacts-woodheavy-plate-3",
			"foley/impacts/woodheavy/impacts-woodheavy-plate-4",
			"foley/impacts/woodheavy/impacts-woodheavy-plate-5",
			"foley/resources/resource_consume_drink",
			"foley/resources/resource_consume_food",
			"foley/resources/resource_iron_deliver",
			"foley/resources/resource_iron_gather",
			"foley/resources/resource_special_felling",
			"foley/resources/resource_stone_deliver",
			"foley/resources/resource_stone_gather",
			"foley/resources/resource_wheat_deliver",
			"foley/resources/resource_wheat_gather",
			"foley/resources/resource_wood_deliver",
			"foley/resources/resource_wood_gather",
			"foley/steps/steps_dirt_01",
			"foley/steps/steps_dirt_02",
			"foley/steps/steps_dirt_03",
			"foley/steps/steps_dirt_04",
			"foley/steps/steps_dirt_05",
			"foley/steps/steps_dirt_06",
			"foley/steps/steps_dirt_07",
			"foley/steps/steps_dirt_08",
			"foley/steps/steps_water_01",
			"foley/steps/steps_water_02",
			"foley/steps/steps_water_03",
			"foley/steps/steps_water_04",
			"foley/tasks/task_chiselling_01",
			"foley/tasks/task_chiselling_02",
			"foley/tasks/task_chiselling_03",
			"foley/tasks/task_chiselling_04",
			"foley/tasks/task_chiselling_05",
			"foley/tasks/task_chiselling_06",
			"foley/tasks/task_chiselling_07",
			"foley/tasks/task_chiselling_08",
			"foley/tasks/task_chopping_01",
			"foley/tasks/task_chopping_02",
			"foley/tasks/task_chopping_03",
			"foley/tasks/task_hammering_01",
			"foley/tasks/task_hammering_02",
			"foley/tasks/task_hammering_03",
			"foley/tasks/task_milking_01",
			"foley/tasks/task_milking_02",
			"foley/tasks/task_milking_03",
			"foley/tasks/task_milking_04",
			"foley/tasks/task_mining_01",
			"foley/tasks/task_mining_02",
			"foley/tasks/task_mining_03",
			"foley/tasks/task_mining_04",
			"foley/tasks/task_reaping_01",
			"foley/tasks/task_reaping_02",
			"foley/tasks/task_reaping_03",
			"foley/tasks/task_sawing_a_01",
			"foley/tasks/task_sawing_a_02",
			"foley/tasks/task_sawing_a_03",
			"foley/tasks/task_sawing_b_01",
			"foley/tasks/task_sawing_b_02",
			"foley/tasks/task_sawing_b_03",
			"foley/tasks/task_sawing_a_01",
			"foley/tasks/task_sawing_a_02",
			"foley/tasks/task_scattering_01",
			"foley/tasks/task_scattering_02",
			"foley/tasks/task_scattering_03",
			"foley/tasks/task_tilling_01",
			"foley/tasks/task_tilling_02",
			"foley/tasks/task_tilling_03",
			"foley/tasks/task_demolish_01",
			"movers/door_metal/door_metal_close",			
			"movers/door_metal/door_metal_open",
			"movers/door_wood/door_wood_close",
			"movers/door_wood/door_wood_open",
			"movers/ship/ship_bell",
			"movers/gem/pickup_gemofrebooting",
			"npc/eagle/eagle_screech",
			"npc/ghost/ghost_attack_01",
			"npc/ghost/ghost_attack_02",
			"npc/ghost/ghost_attack_03",
			"npc/ghost/ghost_attack_04",
			"npc/ghost/ghost_movement",
			"npc/ghost/ghost_collapse",
			"npc/giant rat/rat_attack_01",
			"npc/giant rat/rat_attack_02",
			"npc/giant rat/rat_attack_03",
			"npc/giant rat/rat_attack_04",
			"npc/giant rat/death",
			"npc/giant rat/movement",
			"npc/golem iron/golem_iron_creak_01",
			"npc/golem iron/golem_iron_creak_02",
			"npc/golem iron/golem_iron_creak_03",
			"npc/golem iron/golem_iron_creak_04",
			"npc/golem iron/golem_iron_creak_05",
			"npc/golem iron/golem_iron_creak_06",
			"npc/golem iron/golem_iron_creak_07",
			"npc/golem iron/golem_iron_creak_08",
			"npc/golem iron/golem_iron_step_01",
			"npc/golem iron/golem_iron_step_02",
			"npc/golem iron/golem_iron_step_03",
			"npc/golem iron/golem_iron_step_04",
			"npc/golem iron/golem_iron_step_05",
			"npc/golem iron/golem_iron_step_06",
			"npc/golem iron/golem_iron_step_07",
			"npc/golem iron/golem_iron_step_08",
			"npc/ogre/ogre_attack_01",
			"npc/ogre/ogre_attack_02",
			"npc/ogre/ogre_attack_03",
			"npc/ogre/ogre_attack_whoosh_01",
			"npc/ogre/ogre_attack_whoosh_02",
			"npc/ogre/ogre_bodyfall_01",
			"npc/ogre/ogre_bodyfall_02",
			"npc/ogre/ogre_death_01",
			"npc/ogre/ogre_death_02",
			"npc/ogre/ogre_idle_01",
			"npc/ogre/ogre_idle_02",
			"npc/ogre/ogre_idle_03",
			"npc/ogre/ogre_idle_04",
			"npc/ogre/ogre_pain_01",
			"npc/ogre/ogre_pain_02",
			"npc/ogre/ogre_pain_03",
			"npc/ogre/ogre_step_01",
			"npc/ogre/ogre_step_02",
			"npc/ogre/ogre_step_03",
			"npc/ogre/ogre_step_04",
			"npc/urzal/urzal_goo_impact_01",
			"npc/urzal/urzal_goo_impact_02",
			"npc/urzal/urzal_goo_shoot",
			"npc/urzal/urzal_vine_grow",
			"npc/urzal/urzal_vine_recede",
			"npc/urzal/urzal_vine_squeeze_01",
			"npc/urzal/urzal_vine_squeeze_02",
			"npc/urzal/urzal_vine_squeeze_03",
			"npc/werewolf/werewolf_attack_01",
			"npc/werewolf/werewolf_attack_02",
			"npc/werewolf/werewolf_attack_03",
			"npc/werewolf/werewolf_attack_04",
			"npc/werewolf/werewolf_claw_01",
			"npc/werewolf/werewolf_claw_02",
			"npc/werewolf/werewolf_claw_03",
			"npc/werewolf/werewolf_death_01",
			"npc/werewolf/werewolf_death_02",
			"npc/werewolf/werewolf_growl_01",
			"npc/werewolf/werewolf_growl_02",
			"npc/werewolf/werewolf_growl_03",
			"npc/werewolf/werewolf_growl_04",
			"npc/werewolf/werewolf_growl_05",
			"npc/werewolf/werewolf_howl_01",
			"npc/werewolf/werewolf_howl_02",
			"npc/werewolf/werewolf_roar",
			"spells/fireball/spell_fireball_casting",
			"spells/fireball/spell_fireball_impact",
			"spells/fireball/spell_fireball_throw",
			"spells/freeze/spell_freeze_casting",
			"spells/freeze/spell_freeze_grow",
			"spells/freeze/spell_freeze_shatter",
			"spells/freeze/spell_freeze_attack",
			"spells/shield/spell_shield",
			"spells/shield/spell_shield_off",
			"spells/traps/spell_detect_trap_casting",
			"spells/traps/spell_detect_trap_reveal",
			"spells/searing light/spell_searinglight_impact",
			"spells/searing light/spell_searinglight_throw",
			"ui/common/event_choose_building",
			"ui/common/event_level_up",
			"ui/common/event_place_building",
			"ui/common/event_building_construct",
			"ui/common/event_select",
			"ui/common/event_treasury_in",
			"ui/common/event_treasury_out",
			"ui/common/freesfx/event_bag_close",
			"ui/common/freesfx/event_bubble_0",
			"ui/common/freesfx/event_button_click_0",
			"ui/common/freesfx/event_button_click_1",
			"ui/common/freesfx/event_button_click_2",
			"ui/common/freesfx/event_button_click_3",
			"ui/common/freesfx/event_button_click_4",
			"ui/common/freesfx/event_dialog_open",
			"ui/common/freesfx/event_dialog_close",
			"ui/common/freesfx/event_not_allowed",
			"ui/common/freesfx/event_inventory_transfer",
			"ui/special_events/event_slate_button",
			"ui/common/inventory/inventory_bucketwater",
			"ui/common/inventory/inventory_food",
			"ui/common/inventory/inventory_gold",
			"ui/common/inventory/inventory_iron",
			"ui/common/inventory/inventory_keys",
			"ui/common/inventory/inventory_milk",
			"ui/common/inventory/inventory_potion",
			"ui/common/inventory/inventory_seeds",
			"ui/common/inventory/inventory_squishything",
			"ui/common/inventory/inventory_stone",
			"ui/common/inventory/inventory_wheat",
			"ui/common/inventory/inventory_wood" };
		
		// Voice-line names loaded from the current language's folder, Audio/<ISOLanguageCode>/
		// under Resources, and stored lowercased. The prefixes of these numbered series, such as
		// "human-farmer-idle-", are the same prefixes that BuildSoundGroups passes to
		// Helpers.SequenceStringList.
		localizedNames = new List<string>() {
			"ghost-battlecry-0",
			"ghost-death-0",
			"ghost-death-1",
			"ghost-death-2",
			"ghost-death-3",
			"ghost-death-4",
			"ghost-idle-0",
			"ghost-idle-1",
			"ghost-idle-2",
			"ghost-idle-3",
			"ghost-idle-4",
			"goblin-male-battlecry-0",
			"goblin-male-battlecry-1",
			"goblin-male-battlecry-2",
			"goblin-male-battlecry-3",
			"goblin-male-battlecry-4",
			"goblin-male-battlecry-5",
			"goblin-male-battlecry-6",
			"goblin-male-battlecry-7",
			"goblin-male-battlecry-8",
			"goblin-male-battlecry-9",
			"goblin-male-death-0",
			"goblin-male-death-1",
			"goblin-male-death-2",
			"goblin-male-death-3",
			"goblin-male-death-4",
			"goblin-male-death-5",
			"goblin-male-death-6",
			"goblin-male-exertion-0",
			"goblin-male-exertion-1",
			"goblin-male-exertion-2",
			"goblin-male-exertion-3",
			"goblin-male-exertion-4",
			"goblin-male-exertion-5",
			"goblin-male-exertion-6",
			"goblin-male-idle-0",
			"goblin-male-idle-1",
			"goblin-male-idle-2",
			"goblin-male-idle-3",
			"goblin-male-idle-4",
			"goblin-male-idle-5",
			"goblin-male-idle-6",
			"goblin-male-idle-7",
			"goblin-male-victory-0",
			"goblin-male-victory-1",
			"goblin-male-victory-2",
			"goblin-male-victory-3",
			"goblin-male-victory-4",
			"goblin-male-victory-5",
			"goblin-male-victory-6",
			"goblin-male-victory-7",
			"goblin-male-victory-8",
			"goblin-male-victory-9",
			"goblin-male-wounded-0",
			"goblin-male-wounded-1",
			"goblin-male-wounded-2",
			"goblin-male-wounded-3",
			"goblin-male-wounded-4",
			"human-advisor-achievemore",
			"human-advisor-badcommand",
			"human-advisor-building-captured-0",
			"human-advisor-building-captured-1",
			"human-advisor-building-destroyed-0",
			"human-advisor-building-destroyed-1",
			"human-advisor-building-fire-burntdown-0",
			"human-advisor-building-fire-burntdown-1",
			"human-advisor-building-fire-ignited-0",
			"human-advisor-building-fire-ignited-1",
			"human-advisor-building-fire-ignited-2",
			"human-advisor-building-full-0",
			"human-advisor-building-newoptions-0",
			"human-advisor-building-requires-barracks-0",
			"human-advisor-building-requires-ironsmelt-0",
			"human-advisor-building-requires-monastery-0",
			"human-advisor-building-requires-stonecutterhut-0",
			"human-advisor-building-requires-tavern-0",
			"human-advisor-building-requires-windmill-0",
			"human-advisor-building-requires-woodcutterlodge-0",
			"human-advisor-building-secured-0",
			"human-advisor-building-secured-1",
			"human-advisor-cannottravel-0",
			"human-advisor-discovery-0",
			"human-advisor-discovery-1",
			"human-advisor-hero-dead-0",
			"human-advisor-hero-dead-1",
			"human-advisor-hero-dead-2",
			"human-advisor-hero-new-0",
			"human-advisor-hero-new-1",
			"human-advisor-hero-new-2",
			"human-advisor-hero-new-3",
			"human-advisor-hero-new-4",
			"human-advisor-item-discovered-keysunlockchests",
			"human-advisor-item-discovered-wizardsdrinkpowerpotions",
			"human-advisor-item-required-key-bronze",
			"human-advisor-item-required-key-silver",
			"human-advisor-item-required-key-gold",
			"human-advisor-item-required-key-slavers",
			"human-advisor-nomoreguardpoints",
			"human-advisor-notenough-food",
			"human-advisor-notenough-gold",
			"human-advisor-notenough-iron",
			"human-advisor-notenough-stone",
			"human-advisor-notenough-wood",
			"human-advisor-party-full",
			"human-advisor-population-arrived-0",
			"human-advisor-population-leaving-0",
			"human-advisor-population-leaving-1",
			"human-advisor-population-leaving-2",
			"human-advisor-resource-captured-0",
			"human-advisor-resource-captured-1",
			"human-advisor-resource-lost-0",
			"human-advisor-resource-lost-1",
			"human-advisor-resource-lost-2",
			"human-advisor-resource-lost-3",
			"human-advisor-resource-underattack-ironmine",
			"human-advisor-resource-underattack-loggingcamp",
			"human-advisor-resource-underattack-stonequarry",
			"human-advisor-storehouse-full-0",
			"human-advisor-storehouse-full-1",
			"human-advisor-storehouse-full-2",
			"human-advisor-underattack-0",
			"human-advisor-underattack-1",
			"human-advisor-underattack-2",
			"human-advisor-underattack-3",
			"human-camphry-battlecry-0",
			"human-camphry-battlecry-1",
			"human-camphry-battlecry-2",
			"human-camphry-battlecry-3",
			"human-camphry-battlecry-4",
			"human-camphry-battlecry-5",
			"human-camphry-battlecry-6",
			"human-camphry-battlecry-7",
			"human-camphry-battlecry-8",
			"human-camphry-battlecry-9",
			"human-camphry-command-0",
			"human-camphry-command-1",
			"human-camphry-command-2",
			"human-camphry-command-3",
			"human-camphry-command-4",
			"human-camphry-command-5",
			"human-camphry-death-0",
			"human-camphry-death-1",
			"human-camphry-death-2",
			"human-camphry-death-3",
			"human-camphry-death-4",
			"human-camphry-death-5",
			"human-camphry-death-6",
			"human-camphry-death-7",
			"human-camphry-death-8",
			"human-camphry-death-9",
			"human-camphry-death-10",
			"human-camphry-exertion-0",
			"human-camphry-exertion-1",
			"human-camphry-exertion-2",
			"human-camphry-exertion-3",
			"human-camphry-exertion-4",
			"human-camphry-idle-0",
			"human-camphry-idle-1",
			"human-camphry-idle-2",
			"human-camphry-idle-3",
			"human-camphry-idle-4",
			"human-camphry-idle-5",
			"human-camphry-idle-6",
			"human-camphry-idle-7",
			"human-camphry-idle-8",
			"human-camphry-idle-9",
			"human-camphry-idle-10",
			"human-camphry-idle-11",
			"human-camphry-idle-12",
			"human-camphry-idle-13",
			"human-camphry-outofpower-0",
			"human-camphry-outofpower-1",
			"human-camphry-outofpower-2",
			"human-camphry-selection-0",
			"human-camphry-selection-1",
			"human-camphry-selection-2",
			"human-camphry-selection-3",
			"human-camphry-selection-4",
			"human-camphry-selection-5",
			"human-camphry-selection-6",
			"human-camphry-sense-0",
			"human-camphry-sense-1",
			"human-camphry-sense-2",
			"human-camphry-sense-3",
			"human-camphry-skillnotready-0",
			"human-camphry-victory-0",
			"human-camphry-victory-1",
			"human-camphry-victory-2",
			"human-camphry-victory-3",
			"human-camphry-victory-4",
			"human-camphry-victory-5",
			"human-camphry-victory-6",
			"human-camphry-victory-7",
			"human-camphry-victory-8",
			"human-camphry-victory-9",
			"human-camphry-victory-10",
			"human-camphry-wounded-0",
			"human-camphry-wounded-1",
			"human-camphry-wounded-2",
			"human-camphry-wounded-3",
			"human-camphry-wounded-4",
			"human-camphry-wounded-5",
			"human-camphry-wounded-6",
			"human-camphry-wounded-7",
			"human-camphry-wounded-8",
			"human-farmer-command-0",
			"human-farmer-command-1",
			"human-farmer-command-2",
			"human-farmer-command-3",
			"human-farmer-death-0",
			"human-farmer-death-1",
			"human-farmer-death-2",
			"human-farmer-death-3",
			"human-farmer-death-4",
			"human-farmer-death-5",
			"human-farmer-exertion-0",
			"human-farmer-exertion-1",
			"human-farmer-exertion-2",
			"human-farmer-idle-0",
			"human-farmer-idle-1",
			"human-farmer-idle-2",
			"human-farmer-idle-3",
			"human-farmer-idle-4",
			"human-farmer-idle-5",
			"human-farmer-selection-0",
			"human-farmer-selection-1",
			"human-farmer-selection-2",
			"human-farmer-selection-3",
			"human-farmer-victory-0",
			"human-farmer-victory-1",
			"human-farmer-victory-2",
			"human-farmer-victory-3",
			"human-farmer-victory-4",
			"human-farmer-victory-5",
			"human-farmer-wounded-0",
			"human-farmer-wounded-1",
			"human-farmer-wounded-2",
			"human-farmer-wounded-3",
			"human-farmer-wounded-4",
			"human-farmer-wounded-5",
			"human-farmer-wounded-6",
			"human-farmer-wounded-7",
			"human-farmer-wounded-8",
			"human-farmer-wounded-9",
			"human-innkeeper-female-battlecry-0",
			"human-innkeeper-female-battlecry-1",
			"human-innkeeper-female-battlecry-2",
			"human-innkeeper-female-battlecry-3",
			"human-innkeeper-female-battlecry-4",
			"human-innkeeper-female-battlecry-5",
			"human-innkeeper-female-battlecry-6",
			"human-innkeeper-female-battlecry-7",
			"human-innkeeper-female-battlecry-8",
			"human-innkeeper-female-command-0",
			"human-innkeeper-female-command-1",
			"human-innkeeper-female-command-2",
			"human-innkeeper-female-command-3",
			"human-innkeeper-female-command-4",
			"human-innkeeper-female-command-5",
			"human-innkeeper-female-command-6",
			"human-innkeeper-female-command-7",
			"human-innkeeper-female-command-8",
			"human-innkeeper-female-command-9",
			"human-innkeeper-female-death-0",
			"human-innkeeper-female-death-1",
			"human-innkeeper-female-death-2",
			"human-innkeeper-female-death-3",
			"human-innkeeper-female-death-4",
			"human-innkeeper-female-death-5",
			"human-innkeeper-female-death-6",
			"human-innkeeper-female-exertion-0",
			"human-innkeeper-female-exertion-1",
			"human-innkeeper-female-exertion-2",
			"human-innkeeper-female-idle-0",
			"human-innkeeper-female-idle-1",
			"human-innkeeper-female-idle-2",
			"human-innkeeper-female-idle-3",
			"human-innkeeper-female-idle-4",
			"human-innkeeper-female-idle-5",
			"human-innkeeper-female-idle-6",
			"human-innkeeper-female-idle-7",
			"human-innkeeper-female-idle-8",
			"human-innkeeper-female-idle-9",
			"human-innkeeper-female-idle-10",
			"human-innkeeper-female-idle-11",
			"human-innkeeper-female-idle-12",
			"human-innkeeper-female-idle-13",
			"human-innkeeper-female-idle-14",
			"human-innkeeper-female-selection-0",
			"human-innkeeper-female-selection-1",
			"human-innkeeper-female-selection-2",
			"human-innkeeper-female-selection-3",
			"human-innkeeper-female-selection-4",
			"human-innkeeper-female-selection-5",
			"human-innkeeper-female-selection-6",
			"human-innkeeper-female-selection-7",
			"human-innkeeper-female-selection-8",
			"human-innkeeper-female-selection-9",
			"human-innkeeper-female-victory-0",
			"human-innkeeper-female-victory-1",
			"human-innkeeper-female-victory-2",
			"human-innkeeper-female-victory-3",
			"human-innkeeper-female-victory-4",
			"human-innkeeper-female-victory-5",
			"human-innkeeper-female-victory-6",
			"human-innkeeper-female-victory-7",
			"human-innkeeper-female-victory-8",
			"human-innkeeper-female-wounded-0",
			"human-innkeeper-female-wounded-1",
			"human-innkeeper-female-wounded-2",
			"human-innkeeper-female-wounded-3",
			"human-innkeeper-female-wounded-4",
			"human-innkeeper-female-wounded-5",
			"human-innkeeper-female-wounded-6",
			"human-militia-battlecry-0",
			"human-militia-battlecry-1",
			"human-militia-battlecry-2",
			"human-militia-battlecry-3",
			"human-militia-battlecry-4",
			"human-militia-battlecry-5",
			"human-militia-battlecry-6",
			"human-militia-battlecry-7",
			"human-militia-battlecry-8",
			"human-militia-command-0",
			"human-militia-command-1",
			"human-militia-command-2",
			"human-militia-command-3",
			"human-militia-command-4",
			"human-militia-command-5",
			"human-militia-command-6",
			"human-militia-command-7",
			"human-militia-command-8",
			"human-militia-command-9",
			"human-militia-command-10",
			"human-militia-death-0",
			"human-militia-death-1",
			"human-militia-death-2",
			"human-militia-death-3",
			"human-militia-death-4",
			"human-militia-death-5",
			"human-militia-death-6",
			"human-militia-death-7",
			"human-militia-death-8",
			"human-militia-exertion-0",
			"human-militia-exertion-1",
			"human-militia-exertion-2",
			"human-militia-exertion-3",
			"human-militia-exertion-4",
			"human-militia-exertion-5",
			"human-militia-exertion-6",
			"human-militia-idle-0",
			"human-militia-idle-1",
			"human-militia-idle-2",
			"human-militia-idle-3",
			"human-militia-idle-4",
			"human-militia-idle-5",
			"human-militia-idle-6",
			"human-militia-idle-7",
			"human-militia-idle-8",
			"human-militia-idle-9",
			"human-militia-idle-10",
			"human-militia-idle-11",
			"human-militia-idle-12",
			"human-militia-idle-13",
			"human-militia-idle-14",
			"human-militia-idle-15",
			"human-militia-idle-16",
			"human-militia-idle-17",
			"human-militia-idle-18",
			"human-militia-selection-0",
			"human-militia-selection-1",
			"human-militia-selection-2",
			"human-militia-selection-3",
			"human-militia-selection-4",
			"human-militia-selection-5",
			"human-militia-selection-6",
			"human-militia-selection-7",
			"human-militia-selection-8",
			"human-militia-selection-9",
			"human-militia-selection-10",
			"human-militia-selection-11",
			"human-militia-selection-12",
			"human-militia-selection-13",
			"human-militia-selection-14",
			"human-militia-selection-15",
			"human-militia-selection-16",
			"human-militia-selection-17",
			"human-militia-selection-18",
			"human-militia-selection-19",
			"human-militia-victory-0",
			"human-militia-victory-1",
			"human-militia-victory-2",
			"human-militia-victory-3",
			"human-militia-victory-4",
			"human-militia-victory-5",
			"human-militia-victory-6",
			"human-militia-victory-7",
			"human-militia-victory-8",
			"human-militia-victory-9",
			"human-militia-victory-10",
			"human-militia-wounded-0",
			"human-militia-wounded-1",
			"human-militia-wounded-2",
			"human-militia-wounded-3",
			"human-militia-wounded-4",
			"human-militia-wounded-5",
			"human-militia-wounded-6",
			"human-militia-wounded-7",
			"human-militia-wounded-8",
			"human-miner-battlecry-0",
			"human-miner-battlecry-1",
			"human-miner-battlecry-2",
			"human-miner-battlecry-3",
			"human-miner-battlecry-4",
			"human-miner-battlecry-5",
			"human-miner-battlecry-6",
			"human-miner-battlecry-7",
			"human-miner-battlecry-8",
			"human-miner-command-0",
			"human-miner-command-1",
			"human-miner-command-2",
			"human-miner-command-3",
			"human-miner-command-4",
			"human-miner-command-5",
			"human-miner-death-0",
			"human-miner-death-1",
			"human-miner-death-2",
			"human-miner-death-3",
			"human-miner-death-4",
			"human-miner-exertion-0",
			"human-miner-exertion-1",
			"human-miner-exertion-2",
			"human-miner-exertion-3",
			"human-miner-exertion-4",
			"human-miner-idle-0",
			"human-miner-idle-1",
			"human-miner-idle-2",
			"human-miner-idle-3",
			"human-miner-idle-4",
			"human-miner-idle-5",
			"human-miner-idle-6",
			"human-miner-idle-7",
			"human-miner-idle-8",
			"human-miner-selection-0",
			"human-miner-selection-1",
			"human-miner-selection-2",
			"human-miner-selection-3",
			"human-miner-victory-0",
			"human-miner-victory-1",
			"human-miner-victory-2",
			"human-miner-victory-3",
			"human-miner-victory-4",
			"human-miner-victory-5",
			"human-miner-victory-6",
			"human-miner-victory-7",
			"human-miner-wounded-0",
			"human-miner-wounded-1",
			"human-miner-wounded-2",
			"human-miner-wounded-3",
			"human-miner-wounded-4",
			"human-miner-wounded-5",
			"human-miner-wounded-6",
			"human-miner-wounded-7",
			"human-miner-wounded-8",
			"human-miner-wounded-9",
			"human-miner-wounded-10",
			"human-monk-battlecry-0",
			"human-monk-battlecry-1",
			"human-monk-battlecry-2",
			"human-monk-battlecry-3",
			"human-monk-battlecry-4",
			"human-monk-battlecry-5",
			"human-monk-battlecry-6",
			"human-monk-battlecry-7",
			"human-monk-battlecry-8",
			"human-monk-battlecry-9",
			"human-monk-command-0",
			"human-monk-command-1",
			"human-monk-command-2",
			"human-monk-command-3",
			"human-monk-command-4",
			"human-monk-command-5",
			"human-monk-command-6",
			"human-monk-command-7",
			"human-monk-command-8",
			"human-monk-command-9",
			"human-monk-death-0",
			"human-monk-death-1",
			"human-monk-death-2",
			"human-monk-death-3",
			"human-monk-death-4",
			"human-monk-death-5",
			"human-monk-death-6",
			"human-monk-death-7",
			"human-monk-death-8",
			"human-monk-death-9",
			"human-monk-exertion-0",
			"human-monk-exertion-1",
			"human-monk-exertion-2",
			"human-monk-exertion-3",
			"human-monk-exertion-4",
			"human-monk-exertion-5",
			"human-monk-exertion-6",
			"human-monk-exertion-7",
			"human-monk-exertion-8",
			"human-monk-idle-0",
			"human-monk-idle-1",
			"human-monk-idle-2",
			"human-monk-idle-3",
			"human-monk-idle-4",
			"human-monk-idle-5",
			"human-monk-idle-6",
			"human-monk-idle-7",
			"human-monk-idle-8",
			"human-monk-idle-9",
			"human-monk-outofpower-0",
			"human-monk-outofpower-1",
			"human-monk-outofpower-2",
			"human-monk-outofpower-3",
			"human-monk-outofpower-4",
			"human-monk-selection-0",
			"human-monk-selection-1",
			"human-monk-selection-2",
			"human-monk-selection-3",
			"human-monk-selection-4",
			"human-monk-selection-5",
			"human-monk-victory-0",
			"human-monk-victory-1",
			"human-monk-victory-2",
			"human-monk-victory-3",
			"human-monk-victory-4",
			"human-monk-victory-5",
			"human-monk-victory-6",
			"human-monk-victory-7",
			"human-monk-victory-8",
			"human-monk-victory-9",
			"human-monk-victory-10",
			"human-monk-victory-11",
			"human-monk-victory-12",
			"human-monk-victory-13",
			"human-monk-wounded-0",
			"human-monk-wounded-1",
			"human-monk-wounded-2",
			"human-monk-wounded-3",
			"human-monk-wounded-4",
			"human-monk-wounded-5",
			"human-monk-wounded-6",
			"human-monk-wounded-7",
			"human-monk-wounded-8",
			"human-peasant-female-battlecry-0",
			"human-peasant-female-battlecry-1",
			"human-peasant-female-battlecry-2",
			"human-peasant-female-battlecry-3",
			"human-peasant-female-battlecry-4",
			"human-peasant-female-battlecry-5",
			"human-peasant-female-battlecry-6",
			"human-peasant-female-battlecry-7",
			"human-peasant-female-battlecry-8",
			"human-peasant-female-battlecry-9",
			"human-peasant-female-battlecry-10",
			"human-peasant-female-command-0",
			"human-peasant-female-command-1",
			"human-peasant-female-command-2",
			"human-peasant-female-command-3",
			"human-peasant-female-command-4",
			"human-peasant-female-command-5",
			"human-peasant-female-death-0",
			"human-peasant-female-death-1",
			"human-peasant-female-death-2",
			"human-peasant-female-death-3",
			"human-peasant-female-death-4",
			"human-peasant-female-death-5",
			"human-peasant-female-death-6",
			"human-peasant-female-exertion-0",
			"human-peasant-female-exertion-1",
			"human-peasant-female-exertion-2",
			"human-peasant-female-exertion-3",
			"human-peasant-female-idle-0",
			"human-peasant-female-idle-1",
			"human-peasant-female-idle-2",
			"human-peasant-female-idle-3",
			"human-peasant-female-idle-4",
			"human-peasant-female-idle-5",
			"human-peasant-female-idle-6",
			"human-peasant-female-idle-7",
			"human-peasant-female-idle-8",
			"human-peasant-female-idle-9",
			"human-peasant-female-idle-10",
			"human-peasant-female-idle-11",
			"human-peasant-female-idle-12",
			"human-peasant-female-idle-13",
			"human-peasant-female-idle-14",
			"human-peasant-female-idle-15",
			"human-peasant-female-selection-0",
			"human-peasant-female-selection-1",
			"human-peasant-female-selection-2",
			"human-peasant-female-selection-3",
			"human-peasant-female-selection-4",
			"human-peasant-female-victory-0",
			"human-peasant-female-victory-1",
			"human-peasant-female-victory-2",
			"human-peasant-female-victory-3",
			"human-peasant-female-victory-4",
			"human-peasant-female-victory-5",
			"human-peasant-female-victory-6",
			"human-peasant-female-victory-7",
			"human-peasant-female-wounded-0",
			"human-peasant-female-wounded-1",
			"human-peasant-female-wounded-2",
			"human-peasant-female-wounded-3",
			"human-peasant-female-wounded-4",
			"human-stonecutter-battlecry-0",
			"human-stonecutter-battlecry-1",
			"human-stonecutter-battlecry-2",
			"human-stonecutter-battlecry-3",
			"human-stonecutter-battlecry-4",
			"human-stonecutter-command-0",
			"human-stonecutter-command-1",
			"human-stonecutter-command-2",
			"human-stonecutter-command-3",
			"human-stonecutter-command-4",
			"human-stonecutter-command-5",
			"human-stonecutter-death-0",
			"human-stonecutter-death-1",
			"human-stonecutter-death-2",
			"human-stonecutter-death-3",
			"human-stonecutter-death-4",
			"human-stonecutter-death-5",
			"human-stonecutter-death-6",
			"human-stonecutter-death-7",
			"human-stonecutter-exertion-0",
			"human-stonecutter-exertion-1",
			"human-stonecutter-exertion-2",
			"human-stonecutter-idle-0",
			"human-stonecutter-idle-1",
			"human-stonecutter-idle-2",
			"human-stonecutter-idle-3",
			"human-stonecutter-idle-4",
			"human-stonecutter-idle-5",
			"human-stonecutter-idle-6",
			"human-stonecutter-idle-7",
			"human-stonecutter-idle-8",
			"human-stonecutter-idle-9",
			"human-stonecutter-idle-10",
			"human-stonecutter-idle-11",
			"human-stonecutter-selection-0",
			"human-stonecutter-selection-1",
			"human-stonecutter-selection-2",
			"human-stonecutter-selection-3",
			"human-stonecutter-selection-4",
			"human-stonecutter-selection-5",
			"human-stonecutter-selection-6",
			"human-stonecutter-selection-7",
			"human-stonecutter-victory-0",
			"human-stonecutter-victory-1",
			"human-stonecutter-victory-2",
			"human-stonecutter-victory-3",
			"human-stonecutter-victory-4",
			"human-stonecutter-victory-5",
			"human-stonecutter-wounded-0",
			"human-stonecutter-wounded-1",
			"human-stonecutter-wounded-2",
			"human-stonecutter-wounded-3",
			"human-stonecutter-wounded-4",
			"human-stonecutter-wounded-5",
			"human-stonecutter-wounded-6",
			"human-stonecutter-wounded-7",
			"human-stonecutter-wounded-8",
			"human-stonecutter-wounded-9",
			"human-stonecutter-wounded-10",
			"human-woodcutter-battlecry-0",
			"human-woodcutter-battlecry-1",
			"human-woodcutter-battlecry-2",
			"human-woodcutter-battlecry-3",
			"human-woodcutter-battlecry-4",
			"human-woodcutter-battlecry-5",
			"human-woodcutter-command-0",
			"human-woodcutter-command-1",
			"human-woodcutter-command-2",
			"human-woodcutter-command-3",
			"human-woodcutter-command-4",
			"human-woodcutter-command-5",
			"human-woodcutter-command-6",
			"human-woodcutter-death-0",
			"human-woodcutter-death-1",
			"human-woodcutter-death-2",
			"human-woodcutter-death-3",
			"human-woodcutter-death-4",
			"human-woodcutter-death-5",
			"human-woodcutter-death-6",
			"human-woodcutter-death-7",
			"human-woodcutter-exertion-0",
			"human-woodcutter-exertion-1",
			"human-woodcutter-exertion-2",
			"human-woodcutter-exertion-3",
			"human-woodcutter-exertion-4",
			"human-woodcutter-idle-0",
			"human-woodcutter-idle-1",
			"human-woodcutter-idle-2",
			"human-woodcutter-idle-3",
			"human-woodcutter-idle-4",
			"human-woodcutter-idle-5",
			"human-woodcutter-idle-6",
			"human-woodcutter-idle-7",
			"human-woodcutter-idle-8",
			"human-woodcutter-selection-0",
			"human-woodcutter-selection-1",
			"human-woodcutter-selection-2",
			"human-woodcutter-selection-3",
			"human-woodcutter-selection-4",
			"human-woodcutter-selection-5",
			"human-woodcutter-selection-6",
			"human-woodcutter-victory-0",
			"human-woodcutter-victory-1",
			"human-woodcutter-victory-2",
			"human-woodcutter-victory-3",
			"human-woodcutter-victory-4",
			"human-woodcutter-wounded-0",
			"human-woodcutter-wounded-1",
			"human-woodcutter-wounded-2",
			"human-woodcutter-wounded-3",
			"human-woodcutter-wounded-4",
			"human-woodcutter-wounded-5",
			"human-woodcutter-wounded-6",
			"knight-battlecry-0",
			"knight-battlecry-1",
			"knight-battlecry-2",
			"knight-battlecry-3",
			"knight-battlecry-4",
			"knight-battlecry-5",
			"knight-battlecry-6",
			"knight-battlecry-7",
			"knight-battlecry-8",
			"knight-battlecry-9",
			"knight-battlecry-10",
			"knight-battlecry-11",
			"knight-battlecry-12",
			"knight-command-0",
			"knight-command-1",
			"knight-command-2",
			"knight-command-3",
			"knight-command-4",
			"knight-command-5",
			"knight-command-6",
			"knight-command-7",
			"knight-command-8",
			"knight-command-9",
			"knight-death-0",
			"knight-idle-0",
			"knight-idle-1",
			"knight-idle-2",
			"knight-idle-3",
			"knight-idle-4",
			"knight-idle-5",
			"knight-idle-6",
			"knight-idle-7",
			"knight-idle-8",
			"knight-idle-9",
			"knight-idle-10",
			"knight-idle-11",
			"knight-idle-12",
			"knight-idle-13",
			"knight-idle-14",
			"knight-idle-15",
			"knight-idle-16",
			"knight-idle-17",
			"knight-selection-0",
			"knight-selection-1",
			"knight-selection-2",
			"knight-selection-3",
			"knight-selection-4",
			"knight-selection-5",
			"knight-selection-6",
			"knight-selection-7",
			"knight-selection-8",
			"knight-selection-9",
			"knight-selection-10",
			"knight-selection-11",
			"knight-selection-12",
			"knight-selection-13",
			"knight-selection-14",
			"knight-selection-15",
			"knight-selection-16",
			"knight-selection-17",
			"knight-selection-18",
			"knight-selection-19",
			"knight-taunt-0",
			"knight-taunt-1",
			"knight-taunt-2",
			"knight-taunt-3",
			"knight-taunt-4",
			"knight-taunt-5",
			"knight-taunt-6",
			"knight-taunt-7",
			"knight-taunt-8",
			"knight-taunt-9",
			"knight-taunt-10",
			"knight-taunt-11",
			"knight-taunt-12",
			"knight-taunt-13",
			"knight-taunt-14",
			"knight-taunt-15",
			"knight-taunt-16",
			"knight-taunt-17",
			"knight-taunt-18",
			"knight-taunt-19",
			"knight-taunt-20",
			"knight-taunt-21",
			"knight-taunt-22",
			"knight-taunt-23",
			"knight-taunt-24",
			"knight-taunt-25",
			"knight-taunt-26",
			"knight-taunt-27",
			"knight-taunt-28",
			"knight-taunt-29",
			"knight-taunt-30",
			"knight-taunt-31",
			"knight-taunt-32",
			"knight-taunt-33",
			"knight-taunt-34",
			"knight-taunt-35",
			"knight-taunt-36",
			"knight-taunt-37",
			"knight-taunt-38",
			"knight-taunt-39",
			"knight-taunt-40",
			"knight-victory-0",
			"knight-victory-1",
			"knight-victory-2",
			"knight-victory-3",
			"knight-victory-4",
			"knight-victory-5",
			"knight-victory-6",
			"knight-victory-7",
			"knight-victory-8",
			"knight-victory-9",
			"knight-victory-10",
			"knight-victory-11",
			"peasant-male-selection-0",
			"peasant-male-selection-1",
			"peasant-male-selection-2",
			"peasant-male-selection-3",
			"peasant-male-command-0",
			"peasant-male-command-1",
			"peasant-male-command-2",
			"peasant-male-command-3",
			"peasant-male-command-4",
			"ogre-battlecry-0",
			"ogre-battlecry-1",
			"ogre-battlecry-2",
			"ogre-battlecry-3",
			"ogre-battlecry-4",
			"ogre-battlecry-5",
			"ogre-battlecry-6",
			"ogre-battlecry-7",
			"ogre-battlecry-8",
			"ogre-battlecry-9",
			"ogre-battlecry-10",
			"ogre-death-0",
			"ogre-death-1",
			"ogre-death-2",
			"ogre-death-3",
			"ogre-exertion-0",
			"ogre-exertion-1",
			"ogre-exertion-2",
			"ogre-idle-0",
			"ogre-idle-1",
			"ogre-idle-2",
			"ogre-idle-3",
			"ogre-idle-4",
			"ogre-idle-5",
			"ogre-idle-6",
			"ogre-idle-7",
			"ogre-idle-8",
			"ogre-idle-9",
			"ogre-idle-10",
			"ogre-idle-11",
			"ogre-idle-12",
			"ogre-idle-13",
			"ogre-idle-14",
			"ogre-idle-15",
			"ogre-idle-16",
			"ogre-victory-0",
			"ogre-victory-1",
			"ogre-victory-2",
			"ogre-victory-3",
			"ogre-victory-4",
			"ogre-victory-5",
			"ogre-victory-6",
			"ogre-victory-7",
			"ogre-wounded-0",
			"ogre-wounded-1",
			"ogre-wounded-2",
			"ogre-wounded-3",
			"ogre-wounded-4",
			"ogre-wounded-5",
			"ogre-wounded-6"
		};
	
		// Both lists are replaced rather than cleared. Because streamingSounds is static, any
		// effects an earlier manager tracked are dropped from it at this point.
		tracks = new List<Track>();
		streamingSounds = new List<ObjectPoolSoundEffect>();
		
		// Durations in seconds for the nineteen tutorial lines. Dictionary.Add throws on a
		// duplicate key, so each name may appear only once.
		clipDurations = new Dictionary<string, float>();
		clipDurations.Add("tutorial-1-introduction", 41.51f);
		clipDurations.Add("tutorial-2-windmill", 13.06f);
		clipDurations.Add("tutorial-3-wheat", 16.62f);
		clipDurations.Add("tutorial-4-farmer", 6.8f);
		clipDurations.Add("tutorial-5-woodcutter-lodge", 23.52f);
		clipDurations.Add("tutorial-6-train-woodcutter", 5.4f);
		clipDurations.Add("tutorial-7-smelt-and-miner", 13.42f);
		clipDurations.Add("tutorial-8-kill-rats-claim-mine", 14.09f);
		clipDurations.Add("tutorial-9-faction-flag", 13.23f);
		clipDurations.Add("tutorial-10-stonecutter-and-lodge", 6.85f);
		clipDurations.Add("tutorial-11-cottages", 7.48f);
		clipDurations.Add("tutorial-12-cow-pasture-chicken-coup", 16.52f);
		clipDurations.Add("tutorial-13-monastery", 8.41f);
		clipDurations.Add("tutorial-14-bee-yard", 6.6f);
		clipDurations.Add("tutorial-15-tavern", 8.27f);
		clipDurations.Add("tutorial-16-heroes", 6.97f);
		clipDurations.Add("tutorial-17-barracks", 8.69f);
		clipDurations.Add("tutorial-18-militia-combat-training", 13.69f);
		clipDurations.Add("tutorial-19-explore", 7.76f);
		


		// Created empty before the loops. Both loops write into it through the indexer, which adds
		// new keys and overwrites existing ones instead of throwing.
		sfxClips = new Hashtable();
		

        // Loads the shared effects one at a time. Whenever the time budget below is used up, it
        // yields a frame so other per-frame work can run between clips.
        for (i = 0; i < sfxNames.Count; i++) {
            bool loadRawData = false;
            if( loadRawData && Directory.Exists(Application.streamingAssetsPath + "/shared/sfx/")) {
				string filePath = "file:///"+Application.streamingAssetsPath + "/shared/sfx/"+sfxNames[i]+".wav";
				WWW www = new WWW( filePath );

				yield return www;
                sfxClips[ sfxNames[i] ] = www.audioClip;
				www.Dispose();
				www = null;
            }
            else {
                // Advances LevelManager's progress with a message naming the clip, before the clip
                // itself is loaded.
                LevelManager.instance.IncrementProgress( string.Format("Caching audio {0}", sfxNames[i].ToLower()) );
                // Loads the asset by its original-case path and stores an instantiated copy under
                // the lowercased name. For example, "foley/impacts/arrow/Impacts-arrow-plate-0"
                // becomes the key "foley/impacts/arrow/impacts-arrow-plate-0". If Resources.Load
                // finds nothing, Instantiate receives null and throws, and the coroutine ends
                // before mIsInitialized is set.
                sfxClips[ sfxNames[i].ToLower() ] = Instantiate( Resources.Load("Audio/Shared/SFX/" + sfxNames[i]) ) as AudioClip;
            }

            // Time-slices the loop. After each clip, if at least 0.0167 s of real time has passed
            // since the last yield, it records the time and waits one frame. timestampLastYield
            // starts at 0, so the first clip normally yields. After that, three clips taking 6 ms
            // each reach 18 ms and trigger a yield after the third.
            if (Time.realtimeSinceStartup - timestampLastYield >= 0.0167f) {
                timestampLastYield = Time.realtimeSinceStartup;
                yield return null;
            }
		}
		
		// Localized voice lines load after the shared effects, from the folder for
		// LocalizationManager.ISOLanguageCode, again keyed by the lowercased name. This loop does
		// not report progress to LevelManager.
		for( i = 0; i < localizedNames.Count; i++ ) {
            sfxClips[localizedNames[i].ToLower()] = Instantiate( Resources.Load("Audio/" + LocalizationManager.ISOLanguageCode +  "/" + localizedNames[i] ) ) as AudioClip;

            // A looser budget than the first loop. It yields only once more than 0.1 s has passed,
            // and the comparison is strict, so exactly 0.1 s does not yet yield.
            if (Time.realtimeSinceStartup - timestampLastYield > 0.1f) {
                timestampLastYield = Time.realtimeSinceStartup;
                yield return null;
            }
		}
      
		// Groups are built only after both caches are full and before the flag is set. No caller
		// can therefore see isInitialized true while groups is still null.
		BuildSoundGroups();

        mIsInitialized = true;
	}

    /// <summary>
    /// Calls Initialize on every registered ambient effect, in registration order. The count is
    /// read once, so effects registered during this loop are not initialized in this pass.
    /// </summary>
    public void PlayAmbientSFX() {
        for(int i = 0, length = ambientSFXs.Count; i < length; i++) {
            ambientSFXs[i].Initialize();
        }
    }

    /// <summary>
    /// Only records the object; nothing plays until PlayAmbientSFX runs. That call initializes
    /// every registered effect again, including those registered earlier.
    /// </summary>
    public void RegisterAmbientSFX(AmbientSFX ambientSFX) {
        ambientSFXs.Add(ambientSFX);
    }

	/// <summary>
	/// Shortcut for full volume and normal pitch, not looping, passing -1 and 200 explicitly as the
	/// main overload's defaults do.
	/// </summary>
	public ObjectPoolSoundEffect Play( AudioClip clip, Vector3 point ) {
		return Play( clip, point, 1.0f, 1.0f, false, -1, 200 );
	}

	/// <summary>
	/// Same as above but with a caller volume, which the main overload multiplies by the player's
	/// sfx setting.
	/// </summary>
	public ObjectPoolSoundEffect Play( AudioClip clip, Vector3 point, float volume ) {
		return Play( clip, point, volume, 1.0f, false, -1, 200 );
	}

    /// <summary>
    /// When monophonic is true, it returns null without playing if soundsCurrentlyPlaying already
    /// holds the clip's name. At most one play per name is started while that name stays listed.
    /// With monophonic false it behaves exactly like the volume-only overload.
    /// </summary>
    public ObjectPoolSoundEffect Play(AudioClip clip, Vector3 point, float volume, bool monophonic) {
        if (monophonic && soundsCurrentlyPlaying.Contains(clip.name)) {
            return null;
        }
        return Play (clip, point, volume, 1.0f, false, -1, 200);
    }
   

	/// <summary>
	/// Plays a clip at a world point through a pooled effect and returns that effect. It returns
	/// null when the manager is not initialized or the clip is null. Volume is the caller value
	/// times the sfx preference, or zero when audio is muted. Pitch, loop, max distance and
	/// priority go straight to the AudioSource.
	/// </summary>
	public ObjectPoolSoundEffect Play( AudioClip clip, Vector3 point, float volume, float pitch, bool looping = false, float destroyInSeconds = -1, float maxDist = 200, bool purgeFromMemory = false, int priority = 128 ) {
		// Checked before the clip, so a call made before initialization returns null silently,
		// without the clip-is-null error log.
		if( !isInitialized ) {
			return null;
		}
		
		// A null clip logs an error and returns before any object is taken from the pool.
		if( clip == null ) {
			DebugManager.Error(string.Format("clip is null"));
			return null;
		}

    	// GetComponent on the pooled object assumes it carries an ObjectPoolSoundEffect.
    	soundEffect = ObjectPoolManager.instance.GetObjectForType("ObjectPoolSoundEffect", false).GetComponent<ObjectPoolSoundEffect>();
		soundEffect.cachedTransform.position = point;
        // Recorded before the AudioSource check, so the leftover-download warning just below can
        // name the clip.
        soundEffect.lastClipName = clip.name;

		// A pooled effect is expected to come back without a download attached. If one is still
		// there, it is logged and released before the effect is reused.
		if(soundEffect.www != null) {
			DebugManager.Warn("{0} still has www set when it should have been cleaned up during recycling", soundEffect.lastClipName);
			soundEffect.DestroyWWW();
		}
            
        // Unity's overloaded null check is also true for a destroyed AudioSource, which is the
        // case the log message below describes.
        if( soundEffect.audioSource != null) {
            // Mute overrides the slider. For example, volume 0.5 with audioSfxVolume 0.8 gives
            // 0.4, but with audioMute set the result is 0 whatever the slider says. The preference
            // is read at the moment Play is called.
            float masterVolumeModifier = PreferenceManager.instance.audioMute ? 0 : PreferenceManager.instance.audioSfxVolume;
            
            soundEffect.audioSource.clip = clip;
            soundEffect.audioSource.volume = volume * masterVolumeModifier;
            soundEffect.audioSource.pitch = pitch;
            soundEffect.audioSource.loop = looping;
            soundEffect.audioSource.maxDistance = maxDist;
            // AudioSource priorities run from 0 (most important) to 256. The string overload never
            // passes a value, so sounds played by name always use 128.
            soundEffect.audioSource.priority = priority;
            soundEffect.Play();
            
            // The name is read back from the AudioSource clip just assigned, and it is what the
            // monophonic overload looks for.
            soundsCurrentlyPlaying.Add(soundEffect.audioSource.clip.name);
            
        }
        else {
            // Debug.Break pauses play mode in the editor at the end of the frame. The effect is
            // still returned to the caller.
            Debug.Log("The object of type 'AudioSource' has been destroyed but you are still trying to access it.");
            Debug.Break();
        }

		// Returned even when no AudioSource was found, so a non-null result does not prove that
		// anything is playing.
		return soundEffect;
	}
	
	/// <summary>
	/// Looks up a cached clip by name and forwards it to the main overload. The name must match the
	/// lowercased key Initialize stored; a mixed-case name fails the lookup and returns null after
	/// logging. Priority and purgeFromMemory take the main overload's defaults.
	/// </summary>
	public ObjectPoolSoundEffect Play( string sfxName, Vector3 point, float volume, float pitch, bool looping = false, float destroyInSeconds = -1, float maxDist = 200) {
		if( !sfxClips.ContainsKey( sfxName ) ) {
			DebugManager.Error(string.Format("sfxClips does not contain key {0}", sfxName));
			return null;
		}	
		
		// Kept separate from the key check because a key can exist with a null value, for example
		// when the as cast in Initialize produced null.
		if( sfxClips[sfxName] == null ) {
			DebugManager.Error(string.Format("sfxClips[{0}] is null", sfxName));
			return null;
		}	
		
		// The as cast yields null for a stored value that is not an AudioClip. The main overload
		// then rejects it with its own error log.
		return Play( sfxClips[sfxName] as AudioClip, point, volume, pitch, looping, destroyInSeconds, maxDist );
	}

    /// <summary>
    /// Coroutine that loads one AudioClip by name from an asset bundle file and plays it on the
    /// caller's AudioSource. The bundle is opened from disk only the first time; it is then kept in
    /// AssetBundleManager's cache under its file name, and later calls load straight from it. A
    /// null or not-ready clip ends the coroutine without playing anything or raising
    /// StreamingAudioReady.
    /// </summary>
    public IEnumerator PlayAudioFromAssetBundle(string sfxBundleFilename, string sfxName, AudioSource audioSource, bool looping, float volume = 1.0f, Action<ObjectPoolSoundEffect> pPlayedDelegate = null) {
        string filePath = string.Empty;
        // Builds a file URL for each player platform. iOS reads from the app's Raw folder, the
        // macOS player from Data/StreamingAssets, and any other platform from StreamingAssets
        // under dataPath.
        if( Application.platform == RuntimePlatform.IPhonePlayer ) {
            filePath = "file:///" + Application.dataPath + "/Raw/" + sfxBundleFilename;
        }
        else if( Application.platform == RuntimePlatform.OSXPlayer ) {
            filePath = "file:///" + Application.dataPath + "/Data/StreamingAssets/" + sfxBundleFilename; 
        }
        else {
            filePath = "file:///" + Application.dataPath + "/StreamingAssets/" + sfxBundleFilename; 
        }

        // Cache miss: read the file, request the clip asynchronously, then add the bundle to the
        // cache. The bundle is cached only after the clip request has completed.
        if( !AssetBundleManager.instance.cache.ContainsKey(sfxBundleFilename) ) {
            WWW www = new WWW( filePath );
            
            yield return www;
            
            if( www.error != null ) {
                Debug.Log( www.error );
            }

            // LoadAsync returns an AssetBundleRequest whose asset is read after the yield. Asking
            // for type AudioClip means an asset of another type with the same name does not match.
            mAssetBundleRequest = www.assetBundle.LoadAsync( sfxName, typeof(AudioClip) );
            yield return mAssetBundleRequest;
            
            AssetBundleManager.instance.cache.Add(sfxBundleFilename, www.assetBundle);
            www = null;
            // Raised only on this first-load path and after the bundle is cached, so listeners can
            // rely on the cache holding it.
            if( OnAssetBundleLoaded != null ) {
                OnAssetBundleLoaded(sfxBundleFilename);
            }
        }
        else {
            // Cache hit: no file access, only an asynchronous load of the named clip from the
            // already open bundle.
            mAssetBundleRequest = AssetBundleManager.instance.cache[sfxBundleFilename].LoadAsync( sfxName, typeof(AudioClip) );
            yield return mAssetBundleRequest;
        }
        // Assigned even when the asset is null, which replaces whatever clip the source held
        // before.
        audioSource.clip = mAssetBundleRequest.asset as AudioClip;
        

        // Both checks are needed: a missing asset gives null, and a clip that is not yet decoded
        // reports isReadyToPlay as false. In either case nothing below runs.
        if( audioSource.clip != null && audioSource.clip.isReadyToPlay ) {
            // The ready event fires before the source is activated or started, so listeners run
            // while the source is still silent.
            if( StreamingAudioReady != null ) {
                StreamingAudioReady();
            }
            // Falls back to 1, so the caller's volume is used unscaled when PreferenceManager has
            // no instance. With an instance, mute gives 0 and otherwise the sfx slider scales the
            // volume.
            float masterVolumeModifier = 1;

            if( PreferenceManager.instance != null ) {
                masterVolumeModifier = PreferenceManager.instance.audioMute ? 0 : PreferenceManager.instance.audioSfxVolume;
            }

            // The source's GameObject is activated first because an AudioSource on an inactive
            // object does not play.
            audioSource.gameObject.SetActive(true);
            audioSource.loop = looping;
            audioSource.pitch = 1.0f;
            audioSource.volume = volume * masterVolumeModifier;
            
            // If the source carries an ObjectPoolSoundEffect, playback goes through it, so the
            // clip name, soundtrack flag and Played delegate are wired up and the effect is
            // tracked. Otherwise the source plays directly, and the delegate is never attached.
            ObjectPoolSoundEffect soundEffect = audioSource.GetComponent<ObjectPoolSoundEffect>();
            if( soundEffect != null) {
                soundEffect.lastClipName = sfxName;
                // Only the bundle named exactly "shared/soundtrack.unity3d" marks the effect as
                // soundtrack, and the string comparison is case-sensitive.
                soundEffect.isSoundtrack = sfxBundleFilename == "shared/soundtrack.unity3d";
                // Subscribed with +=, so calling this repeatedly on the same source adds the
                // handler once per call.
                soundEffect.Played += pPlayedDelegate;
                soundEffect.Play();

                // This should be the AudioSource GameObject only, not the Clone - but hook up to delegate
                streamingSounds.Add(audioSource.GetComponent<ObjectPoolSoundEffect>());
            }
            else {
                // Without an ObjectPoolSoundEffect, the clip plays but is not added to
                // streamingSounds, so StopSound and OnDestroy never see it.
                audioSource.Play();
            }
            
            // isPlaying is checked straight after starting only to choose which debug line to log.
            if (audioSource.isPlaying) {
        DebugManager.Log(DebugManager.DebugMode.Medium, "SoundManager.PlayStreamedAudio->Streamed audio is playing: {0}", sfxBundleFilename);
            }
            else {
        DebugManager.Log(DebugManager.DebugMode.Medium, "{0} loading progress: {1}", sfxBundleFilename, this.www.progress);
            }
        }
    }

    public IEnumerator PlayStreamedAudio(string junk, string oggFilename, AudioSource audioSource, bool looping, float volume = 1.0f, Action<ObjectPoolSoundEffect> pPlayedDelegate = null) {
        yield return null;
    }

    /// <summary>
    /// Coroutine that loads an Ogg Vorbis file from StreamingAssets through WWW and plays it on the
    /// caller's AudioSource. When the source has an ObjectPoolSoundEffect, that effect receives the
    /// WWW, the given duration and the looping flag. As in the bundle version, a null or not-ready
    /// clip ends the coroutine without playing or raising StreamingAudioReady.
    /// </summary>
    public IEnumerator PlayStreamedAudio( string oggFilename, float duration, AudioSource audioSource, bool looping, float volume = 1.0f, Action<ObjectPoolSoundEffect> pPlayedDelegate = null, bool isStreaming = false) {
        string filePath = string.Empty;
        if( Application.platform == RuntimePlatform.IPhonePlayer ) {
            filePath = "file:///" + Application.dataPath + "/Raw/";
        }
        else if( Application.platform == RuntimePlatform.OSXPlayer ) {
            filePath = "file:///" + Application.dataPath + "/Data/StreamingAssets/";
        }
        else {
            filePath = "file:///" + Application.dataPath + "/StreamingAssets/"; 
        }


        // The URL actually loaded is streamingAssetsPath followed by the file name exactly as the
        // caller gave it.
        filePath = "file:///"+Application.streamingAssetsPath+"/"+oggFilename;

        // Yielding on the WWW waits until the download finishes or fails.
        WWW www = new WWW( filePath );
        yield return www;

        if( www.error != null ) {
            Debug.Log( www.error );
        }

        // Creates a 2D clip (threeD false), streamed when isStreaming is true and decoded as Ogg
        // Vorbis.
        audioSource.clip = www.GetAudioClip(false, isStreaming, AudioType.OGGVORBIS);

        // Same readiness rule as the bundle version: a null clip or one not ready to play skips
        // everything below.
        if( audioSource.clip != null && audioSource.clip.isReadyToPlay ) {
            if( StreamingAudioReady != null ) {
                StreamingAudioReady();
            }
            float masterVolumeModifier = 1;

            if( PreferenceManager.instance != null ) {
                masterVolumeModifier = PreferenceManager.instance.audioMute ? 0 : PreferenceManager.instance.audioSfxVolume;
            }
            
            // Activated before any settings are applied, because a source on an inactive object
            // does not play.
            audioSource.gameObject.SetActive(true);
            
            audioSource.loop = looping;
            audioSource.pitch = 1.0f;
            audioSource.volume = volume * masterVolumeModifier;
            // Set to 128 here, then overridden below whenever an ObjectPoolSoundEffect is present.
            audioSource.priority = 128;
            
            ObjectPoolSoundEffect soundEffect = audioSource.GetComponent<ObjectPoolSoundEffect>();
            if( soundEffect != null) {
                // Releases any download the effect still holds from a previous play, before it
                // takes ownership of the new one below.
                soundEffect.DestroyWWW();

                soundEffect.lastClipName = oggFilename;
                // Everything played through this method is flagged as soundtrack. The bundle
                // version flags only the soundtrack bundle.
                soundEffect.isSoundtrack = true;
                soundEffect.isLooping = looping;
                soundEffect.Played += pPlayedDelegate;
                // The effect keeps this WWW, so the download stays alive while the clip plays. It
                // is released by DestroyWWW on the effect, which runs when the effect is reused
                // here and for every tracked effect in OnDestroy.
                soundEffect.www = www;
                // Duration is the caller's number, not the clip's own length, and nothing here
                // checks one against the other.
                soundEffect.duration = duration;
                // Looping streams get priority 0, the most important, and one-shots get 64.
                // Looping sources are therefore the last to lose their voice when more sources
                // play than the mixer allows.
                soundEffect.audioSource.priority = looping ? 0 : 64;
                soundEffect.Play();

                // This should be the AudioSource GameObject only, not the Clone - but hook up to delegate
                streamingSounds.Add(soundEffect);
            }
            else {
                // Without an ObjectPoolSoundEffect, the source plays directly; the delegate and
                // the WWW are not attached, and nothing is tracked.
                audioSource.Play();
            }
            
            if (audioSource.isPlaying) {
        DebugManager.Log(DebugManager.DebugMode.Medium, "SoundManager.PlayStreamedAudio->Streamed audio is playing: {0}", oggFilename);
            }
            else {
        DebugManager.Log(DebugManager.DebugMode.Medium, "{0} loading progress: {1}", oggFilename, www.progress);
            }
        }
    }

    /// <summary>
    /// Picks a random name from the list that differs from the last one played. An empty list gives
    /// an empty string, and a one-item list returns that item even if it equals the last name.
    /// Otherwise it makes at most five draws and returns an empty string if every draw hits the
    /// last name.
    /// </summary>
    public static string GetRandomSoundName(List<string> soundsNames, string lastSoundNamePlayed) {
        // Reading instance here can create a manager if none exists yet.
        if(instance == null) {
            return string.Empty;
        }
        string result = string.Empty;
		
		int iterations = 0;
		
        // Checked before drawing: with an empty list, Random.Range(0, 0) returns 0 and indexing
        // would throw.
        if(soundsNames.Count == 0) {
            return string.Empty;
        }
        
        if(soundsNames.Count == 1) {
            return soundsNames[0];
        }

		// Example: names {"a","b"} with last "a". Each draw returns "b" with probability 1/2, so
		// all five draws land on "a" with probability 1/32, and the result is empty. Random.Range
		// with int arguments excludes its upper bound, so the index stays within 0..Count-1.
		while( result == string.Empty && iterations < 5 ) {
			string soundName = soundsNames[UnityEngine.Random.Range(0, soundsNames.Count)];
			
			if( soundName != lastSoundNamePlayed ) {
				result = soundName;
			}
			
			iterations++;
		}
		
		return result;
	}
	
	/// <summary>
	/// Waits delay seconds, then resets the ObjectPoolSoundEffect on the given object. The object
	/// must still exist and carry that component when the wait ends.
	/// </summary>
	public IEnumerator DestroySound( GameObject go, float delay, bool purgeFromMemory ) {
		yield return new WaitForSeconds( delay );
        
        go.GetComponent<ObjectPoolSoundEffect>().Reset();
	}
	
	/// <summary>
	/// Same wait-then-reset, but it takes the effect itself and skips the reset if the effect was
	/// destroyed during the delay, relying on Unity's null check for destroyed objects.
	/// </summary>
	public IEnumerator DestroySound(ObjectPoolSoundEffect soundEffect, float delay, bool purgeFromMemory) {
        yield return new WaitForSeconds(delay);
        if (soundEffect != null) {
            soundEffect.Reset();
        }
    }
    
    /// <summary>
    /// Builds every named SoundGroup in one pass. Each group is a new SoundGroup component added to
    /// the manager's GameObject, initialized in the same expression, and stored under its display
    /// name. Assignment through the indexer means a repeated key keeps only the later group in the
    /// dictionary.
    /// </summary>
    private void BuildSoundGroups() {
        groups = new Dictionary<string, SoundGroup>();

        // Unit voice groups follow one template: localized in-memory loading and immutable
        // round-robin shuffle, then the literal 1, a float per category and a name list built from
        // a prefix. Range.One, Range.One, Range.OneHundred, false and Priority.Medium complete it.
        // In the farmer set, battlecry, command and selection pass 1f, while death, exertion,
        // idle, victory and wounded pass 5f.
        groups["Farmer Battlecry"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(13, "human-farmer-battlecry-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Farmer Command"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(4, "human-farmer-command-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Farmer Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(6, "human-farmer-death-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Farmer Exertion"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(3, "human-farmer-exertion-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Farmer Idle"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(6, "human-farmer-idle-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Farmer Selection"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(4, "human-farmer-selection-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Farmer Victory"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(6, "human-farmer-victory-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Farmer Wounded"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(10, "human-farmer-wounded-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);

        // Innkeeper groups use the same template. The counts passed match the numbered innkeeper
        // entries in localizedNames, for example 15 idle lines numbered 0 to 14.
        groups["Innkeeper Female Battlecry"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(9, "human-innkeeper-female-battlecry-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Innkeeper Female Command"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(10, "human-innkeeper-female-command-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Innkeeper Female Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(7, "human-innkeeper-female-death-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Innkeeper Female Exertion"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(3, "human-innkeeper-female-exertion-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Innkeeper Female Idle"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(15, "human-innkeeper-female-idle-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Innkeeper Female Selection"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(10, "human-innkeeper-female-selection-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Innkeeper Female Victory"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(9, "human-innkeeper-female-victory-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Innkeeper Female Wounded"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(7, "human-innkeeper-female-wounded-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);

        // Miner counts likewise match localizedNames, for example 11 wounded lines numbered 0 to
        // 10 and 9 idle lines numbered 0 to 8.
        groups["Miner Battlecry"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(9, "human-miner-battlecry-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Miner Command"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(6, "human-miner-command-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Miner Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(5, "human-miner-death-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Miner Exertion"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(5, "human-miner-exertion-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Miner Idle"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(9, "human-miner-idle-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Miner Selection"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(4, "human-miner-selection-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Miner Victory"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(8, "human-miner-victory-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Miner Wounded"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(11, "human-miner-wounded-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);

        // Militia selection passes 20 and idle passes 19, the two largest militia series in
        // localizedNames (selection 0 to 19, idle 0 to 18).
        groups["Militia Battlecry"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(9, "human-militia-battlecry-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Militia Command"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(11, "human-militia-command-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Militia Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(9, "human-militia-death-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Militia Exertion"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(7, "human-militia-exertion-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Militia Idle"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(19, "human-militia-idle-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Militia Selection"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(20, "human-militia-selection-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Militia Victory"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(11, "human-militia-victory-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Militia Wounded"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(9, "human-militia-wounded-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);

        groups["Peasant Male Battlecry"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(13, "peasant-male-battlecry-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Peasant Male Command"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(5, "peasant-male-command-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Peasant Male Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(10, "peasant-male-death-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        // Peasant male idle passes 20f instead of 5f, as the peasant female, goblin, ogre and
        // knight idle groups also do.
        groups["Peasant Male Idle"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 20f, Helpers.SequenceStringList(5, "human-peasant-male-idle-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Peasant Male Selection"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(4, "peasant-male-selection-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Peasant Male Victory"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(12, "peasant-male-victory-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Peasant Male Wounded"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(5, "human-peasant-male-wounded-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);

        // Peasant female groups use the "human-peasant-female-" prefix. Idle passes 16, matching
        // idle-0 through idle-15 in localizedNames.
        groups["Peasant Female Battlecry"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(11, "human-peasant-female-battlecry-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Peasant Female Command"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(6, "human-peasant-female-command-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Peasant Female Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(7, "human-peasant-female-death-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Peasant Female Exertion"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(4, "human-peasant-female-exertion-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Peasant Female Idle"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 20f, Helpers.SequenceStringList(16, "human-peasant-female-idle-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Peasant Female Selection"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(5, "human-peasant-female-selection-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Peasant Female Victory"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(8, "human-peasant-female-victory-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Peasant Female Wounded"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(5, "human-peasant-female-wounded-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);

        // The monk set adds an "Out Of Power" group of 5, matching outofpower-0 to -4, and has a
        // victory group of 14, matching victory-0 to -13.
        groups["Monk Battlecry"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(10, "human-monk-battlecry-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Monk Command"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(10, "human-monk-command-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Monk Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(10, "human-monk-death-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Monk Exertion"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(9, "human-monk-exertion-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Monk Idle"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(10, "human-monk-idle-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Monk Out Of Power"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(5, "human-monk-outofpower-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Monk Selection"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(6, "human-monk-selection-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Monk Victory"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(14, "human-monk-victory-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Monk Wounded"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(9, "human-monk-wounded-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);

        // Stonecutter idle passes 12 and wounded passes 11, matching idle-0 to -11 and wounded-0
        // to -10 in localizedNames.
        groups["Stonecutter Battlecry"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(5, "human-stonecutter-battlecry-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Stonecutter Command"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(6, "human-stonecutter-command-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Stonecutter Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(8, "human-stonecutter-death-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Stonecutter Exertion"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(3, "human-stonecutter-exertion-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Stonecutter Idle"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(12, "human-stonecutter-idle-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Stonecutter Selection"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(8, "human-stonecutter-selection-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Stonecutter Victory"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(6, "human-stonecutter-victory-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Stonecutter Wounded"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(11, "human-stonecutter-wounded-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);

        // Each woodcutter count equals the number of matching woodcutter entries in
        // localizedNames, for example 9 idle lines numbered 0 to 8 and 7 selection lines numbered
        // 0 to 6.
        groups["Woodcutter Battlecry"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(6, "human-woodcutter-battlecry-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Woodcutter Command"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(7, "human-woodcutter-command-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Woodcutter Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(8, "human-woodcutter-death-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Woodcutter Exertion"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(5, "human-woodcutter-exertion-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Woodcutter Idle"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(9, "human-woodcutter-idle-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Woodcutter Selection"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(7, "human-woodcutter-selection-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Woodcutter Victory"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(5, "human-woodcutter-victory-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Woodcutter Wounded"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(7, "human-woodcutter-wounded-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);

        // Ghost voice groups use the bare "ghost-" prefix, with no "human-" part, under display
        // names that begin "Dwarven Ghost".
        groups["Dwarven Ghost Battlecry"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(1, "ghost-battlecry-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Dwarven Ghost Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(4, "ghost-death-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Dwarven Ghost Idle"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(4, "ghost-idle-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        // Unlike the other ghost groups, this one uses the non-localized load type and lists
        // npc/ghost paths directly instead of a prefix and count.
        groups["Dwarven Ghost Wounded"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, new List<string>{"npc/ghost/ghost-wounded-0", "npc/ghost/ghost-wounded-1"}, SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);

        // Goblin counts match the goblin-male series in localizedNames, for example 10 battlecries
        // numbered 0 to 9. The idle group passes 20f.
        groups["Goblin Male Battlecry"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(10, "goblin-male-battlecry-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Goblin Male Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(7, "goblin-male-death-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Goblin Male Exertion"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(7, "goblin-male-exertion-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Goblin Male Idle"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 20f, Helpers.SequenceStringList(8, "goblin-male-idle-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Goblin Male Victory"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(10, "goblin-male-victory-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Goblin Male Wounded"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(5, "goblin-male-wounded-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);

        // Ogre idle passes 17 and 20f, matching ogre-idle-0 to -16. Battlecry passes 11, matching
        // ogre-battlecry-0 to -10.
        groups["Ogre Battlecry"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(11, "ogre-battlecry-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Ogre Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(4, "ogre-death-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Ogre Exertion"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(3, "ogre-exertion-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Ogre Idle"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 20f, Helpers.SequenceStringList(17, "ogre-idle-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Ogre Victory"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(8, "ogre-victory-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Ogre Wounded"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(7, "ogre-wounded-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);

        // Werewolf groups keep the localized load type but list fixed npc/werewolf paths that
        // Initialize cached from sfxNames. Those paths are already lowercase, so they equal their
        // cache keys. Idle passes 10f and victory passes 20f.
        groups["Werewolf Battlecry"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, new List<string> {"npc/werewolf/werewolf_roar"}, SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Werewolf Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, new List<string> {"npc/werewolf/werewolf_death_01", "npc/werewolf/werewolf_death_02"}, SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Werewolf Idle"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 10f, new List<string> {"npc/werewolf/werewolf_growl_01", "npc/werewolf/werewolf_growl_02", "npc/werewolf/werewolf_growl_03", "npc/werewolf/werewolf_growl_04", "npc/werewolf/werewolf_growl_05"}, SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Werewolf Victory"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 20f, new List<string> {"npc/werewolf/werewolf_howl_01", "npc/werewolf/werewolf_howl_02"}, SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        // Claw and bite attacks switch to RoundRobinShuffle and pass 2 and .1f. They give explicit
        // ranges instead of the presets, for example Range(.5f, .7f), Range(.9f, 1.1f) and
        // Range(150, 200), with Priority.Low.
        groups["Claw Swipes"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinShuffle, 2, .1f, new List<string> {"npc/werewolf/werewolf_claw_01", "npc/werewolf/werewolf_claw_02", "npc/werewolf/werewolf_claw_03"}, new SoundGroup.Range(.5f, .7f), new SoundGroup.Range(.9f, 1.1f), new SoundGroup.Range(150, 200), false, SoundGroup.Priority.Low);
        groups["Bite Attacks"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinShuffle, 2, .1f, new List<string> {"npc/werewolf/werewolf_attack_01", "npc/werewolf/werewolf_attack_02", "npc/werewolf/werewolf_attack_03", "npc/werewolf/werewolf_attack_04"}, new SoundGroup.Range(.3f, .5f), new SoundGroup.Range(.9f, 1.1f), new SoundGroup.Range(150, 200), false, SoundGroup.Priority.Low);
        // Giant rat groups use the short argument list, so the remaining settings come from
        // SoundGroup.Initialize's own defaults or a shorter overload.
        groups["Giant Rat Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(1, "giantrat-death-"));
        groups["Giant Rat Impacts"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(4, "giantrat-attack-"));
		
		
		// Combat impacts share one shape: non-localized, RoundRobinShuffle, 2 and .1f, explicit
		// ranges and Priority.Low. The sword group's first range is .2f to .4f, against .5f to .8f
		// for the giant and ghost impacts.
		groups["Impacts Sword"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinShuffle, 2, .1f, new List<string>{"impact_shield_1","impact_shield_2","impact_sword01","impact_sword02","impact_sword03","impact_sword04","impact_sword05"}, new SoundGroup.Range(.2f,.4f), new SoundGroup.Range(.9f,1.1f), new SoundGroup.Range(150,200), false, SoundGroup.Priority.Low);
		groups["Impacts Giant Crushing"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinShuffle, 2, .1f, new List<string>{"0014_monster_giant_movement_l","0014_monster_giant_movement_r"}, new SoundGroup.Range(.5f,.8f), new SoundGroup.Range(.9f,1.1f), new SoundGroup.Range(150,200), false, SoundGroup.Priority.Low);
		groups["Impacts Ghost"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinShuffle, 2, .1f, new List<string>{"npc/ghost/ghost_attack_01","npc/ghost/ghost_attack_02","npc/ghost/ghost_attack_03","npc/ghost/ghost_attack_04"}, new SoundGroup.Range(.5f,.8f), new SoundGroup.Range(.9f,1.1f), new SoundGroup.Range(150,200), false, SoundGroup.Priority.Low);
		// Footstep groups pass 8 and 0f with ranges (.35, .5) and (.8, 1.2), and (50, 60) in place
		// of the (150, 200) that the impacts use.
		groups["Steps"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 8, 0f, new List<string>{"foley/steps/steps_dirt_01","foley/steps/steps_dirt_02","foley/steps/steps_dirt_03","foley/steps/steps_dirt_04","foley/steps/steps_dirt_05","foley/steps/steps_dirt_06","foley/steps/steps_dirt_07","foley/steps/steps_dirt_08"}, new SoundGroup.Range(.35f,.5f), new SoundGroup.Range(.8f,1.2f), new SoundGroup.Range(50,60), false, SoundGroup.Priority.Low);
		groups["Steps Golem Iron"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 8, 0f, new List<string>{"npc/golem iron/golem_iron_step_01","npc/golem iron/golem_iron_step_02","npc/golem iron/golem_iron_step_03","npc/golem iron/golem_iron_step_04","npc/golem iron/golem_iron_step_05","npc/golem iron/golem_iron_step_06","npc/golem iron/golem_iron_step_07","npc/golem iron/golem_iron_step_08"}, new SoundGroup.Range(.35f,.5f), new SoundGroup.Range(.8f,1.2f), new SoundGroup.Range(50,60), false, SoundGroup.Priority.Low);
		groups["PreSteps Golem Iron"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 8, 0f, new List<string>{"npc/golem iron/golem_iron_creak_01","npc/golem iron/golem_iron_creak_02","npc/golem iron/golem_iron_creak_03","npc/golem iron/golem_iron_creak_04","npc/golem iron/golem_iron_creak_05","npc/golem iron/golem_iron_creak_06","npc/golem iron/golem_iron_creak_07","npc/golem iron/golem_iron_creak_08"}, new SoundGroup.Range(.35f,.5f), new SoundGroup.Range(.8f,1.2f), new SoundGroup.Range(50,60), false, SoundGroup.Priority.Low);
		// The five material impact groups list their paths in lowercase, such as
		// "impacts-fists-chainmail-0", which equals the lowercased keys Initialize stored for the
		// mixed-case sfxNames entries. Each group covers six variants for each of five surfaces,
		// 30 names, and uses a second range of .7f to .9f.
		groups["Impacts Fists"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinShuffle, 2, .1f, new List<string>{"foley/impacts/fists/impacts-fists-chainmail-0","foley/impacts/fists/impacts-fists-chainmail-1","foley/impacts/fists/impacts-fists-chainmail-2","foley/impacts/fists/impacts-fists-chainmail-3","foley/impacts/fists/impacts-fists-chainmail-4","foley/impacts/fists/impacts-fists-chainmail-5","foley/impacts/fists/impacts-fists-clothing-0","foley/impacts/fists/impacts-fists-clothing-1","foley/impacts/fists/impacts-fists-clothing-2","foley/impacts/fists/impacts-fists-clothing-3","foley/impacts/fists/impacts-fists-clothing-4","foley/impacts/fists/impacts-fists-clothing-5","foley/impacts/fists/impacts-fists-leather-0","foley/impacts/fists/impacts-fists-leather-1","foley/impacts/fists/impacts-fists-leather-2","foley/impacts/fists/impacts-fists-leather-3","foley/impacts/fists/impacts-fists-leather-4","foley/impacts/fists/impacts-fists-leather-5","foley/impacts/fists/impacts-fists-none-0","foley/impacts/fists/impacts-fists-none-1","foley/impacts/fists/impacts-fists-none-2","foley/impacts/fists/impacts-fists-none-3","foley/impacts/fists/impacts-fists-none-4","foley/impacts/fists/impacts-fists-none-5","foley/impacts/fists/impacts-fists-plate-0","foley/impacts/fists/impacts-fists-plate-1","foley/impacts/fists/impacts-fists-plate-2","foley/impacts/fists/impacts-fists-plate-3","foley/impacts/fists/impacts-fists-plate-4","foley/impacts/fists/impacts-fists-plate-5"}, new SoundGroup.Range(.5f,.8f), new SoundGroup.Range(.7f,.9f), new SoundGroup.Range(150,200), false, SoundGroup.Priority.Low);
		groups["Impacts Arrow"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinShuffle, 2, .1f, new List<string>{"foley/impacts/arrow/impacts-arrow-chainmail-0","foley/impacts/arrow/impacts-arrow-chainmail-1","foley/impacts/arrow/impacts-arrow-chainmail-2","foley/impacts/arrow/impacts-arrow-chainmail-3","foley/impacts/arrow/impacts-arrow-chainmail-4","foley/impacts/arrow/impacts-arrow-chainmail-5","foley/impacts/arrow/impacts-arrow-clothing-0","foley/impacts/arrow/impacts-arrow-clothing-1","foley/impacts/arrow/impacts-arrow-clothing-2","foley/impacts/arrow/impacts-arrow-clothing-3","foley/impacts/arrow/impacts-arrow-clothing-4","foley/impacts/arrow/impacts-arrow-clothing-5","foley/impacts/arrow/impacts-arrow-leather-0","foley/impacts/arrow/impacts-arrow-leather-1","foley/impacts/arrow/impacts-arrow-leather-2","foley/impacts/arrow/impacts-arrow-leather-3","foley/impacts/arrow/impacts-arrow-leather-4","foley/impacts/arrow/impacts-arrow-leather-5","foley/impacts/arrow/impacts-arrow-none-0","foley/impacts/arrow/impacts-arrow-none-1","foley/impacts/arrow/impacts-arrow-none-2","foley/impacts/arrow/impacts-arrow-none-3","foley/impacts/arrow/impacts-arrow-none-4","foley/impacts/arrow/impacts-arrow-none-5","foley/impacts/arrow/impacts-arrow-plate-0","foley/impacts/arrow/impacts-arrow-plate-1","foley/impacts/arrow/impacts-arrow-plate-2","foley/impacts/arrow/impacts-arrow-plate-3","foley/impacts/arrow/impacts-arrow-plate-4","foley/impacts/arrow/impacts-arrow-plate-5"}, new SoundGroup.Range(.5f,.8f), new SoundGroup.Range(.7f,.9f), new SoundGroup.Range(150,200), false, SoundGroup.Priority.Low);
		groups["Impacts MetalLight"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinShuffle, 2, .1f, new List<string>{"foley/impacts/metallight/impacts-metallight-chainmail-0","foley/impacts/metallight/impacts-metallight-chainmail-1","foley/impacts/metallight/impacts-metallight-chainmail-2","foley/impacts/metallight/impacts-metallight-chainmail-3","foley/impacts/metallight/impacts-metallight-chainmail-4","foley/impacts/metallight/impacts-metallight-chainmail-5","foley/impacts/metallight/impacts-metallight-clothing-0","foley/impacts/metallight/impacts-metallight-clothing-1","foley/impacts/metallight/impacts-metallight-clothing-2","foley/impacts/metallight/impacts-metallight-clothing-3","foley/impacts/metallight/impacts-metallight-clothing-4","foley/impacts/metallight/impacts-metallight-clothing-5","foley/impacts/metallight/impacts-metallight-leather-0","foley/impacts/metallight/impacts-metallight-leather-1","foley/impacts/metallight/impacts-metallight-leather-2","foley/impacts/metallight/impacts-metallight-leather-3","foley/impacts/metallight/impacts-metallight-leather-4","foley/impacts/metallight/impacts-metallight-leather-5","foley/impacts/metallight/impacts-metallight-none-0","foley/impacts/metallight/impacts-metallight-none-1","foley/impacts/metallight/impacts-metallight-none-2","foley/impacts/metallight/impacts-metallight-none-3","foley/impacts/metallight/impacts-metallight-none-4","foley/impacts/metallight/impacts-metallight-none-5","foley/impacts/metallight/impacts-metallight-plate-0","foley/impacts/metallight/impacts-metallight-plate-1","foley/impacts/metallight/impacts-metallight-plate-2","foley/impacts/metallight/impacts-metallight-plate-3","foley/impacts/metallight/impacts-metallight-plate-4","foley/impacts/metallight/impacts-metallight-plate-5"}, new SoundGroup.Range(.5f,.8f), new SoundGroup.Range(.7f,.9f), new SoundGroup.Range(150,200), false, SoundGroup.Priority.Low);
		groups["Impacts MetalHeavy"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinShuffle, 2, .1f, new List<string>{"foley/impacts/metalheavy/impacts-metalheavy-chainmail-0","foley/impacts/metalheavy/impacts-metalheavy-chainmail-1","foley/impacts/metalheavy/impacts-metalheavy-chainmail-2","foley/impacts/metalheavy/impacts-metalheavy-chainmail-3","foley/impacts/metalheavy/impacts-metalheavy-chainmail-4","foley/impacts/metalheavy/impacts-metalheavy-chainmail-5","foley/impacts/metalheavy/impacts-metalheavy-clothing-0","foley/impacts/metalheavy/impacts-metalheavy-clothing-1","foley/impacts/metalheavy/impacts-metalheavy-clothing-2","foley/impacts/metalheavy/impacts-metalheavy-clothing-3","foley/impacts/metalheavy/impacts-metalheavy-clothing-4","foley/impacts/metalheavy/impacts-metalheavy-clothing-5","foley/impacts/metalheavy/impacts-metalheavy-leather-0","foley/impacts/metalheavy/impacts-metalheavy-leather-1","foley/impacts/metalheavy/impacts-metalheavy-leather-2","foley/impacts/metalheavy/impacts-metalheavy-leather-3","foley/impacts/metalheavy/impacts-metalheavy-leather-4","foley/impacts/metalheavy/impacts-metalheavy-leather-5","foley/impacts/metalheavy/impacts-metalheavy-none-0","foley/impacts/metalheavy/impacts-metalheavy-none-1","foley/impacts/metalheavy/impacts-metalheavy-none-2","foley/impacts/metalheavy/impacts-metalheavy-none-3","foley/impacts/metalheavy/impacts-metalheavy-none-4","foley/impacts/metalheavy/impacts-metalheavy-none-5","foley/impacts/metalheavy/impacts-metalheavy-plate-0","foley/impacts/metalheavy/impacts-metalheavy-plate-1","foley/impacts/metalheavy/impacts-metalheavy-plate-2","foley/impacts/metalheavy/impacts-metalheavy-plate-3","foley/impacts/metalheavy/impacts-metalheavy-plate-4","foley/impacts/metalheavy/impacts-metalheavy-plate-5"}, new SoundGroup.Range(.5f,.8f), new SoundGroup.Range(.7f,.9f), new SoundGroup.Range(150,200), false, SoundGroup.Priority.Low);
		groups["Impacts WoodHeavy"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.RoundRobinShuffle, 2, .1f, new List<string>{"foley/impacts/woodheavy/impacts-woodheavy-chainmail-0","foley/impacts/woodheavy/impacts-woodheavy-chainmail-1","foley/impacts/woodheavy/impacts-woodheavy-chainmail-2","foley/impacts/woodheavy/impacts-woodheavy-chainmail-3","foley/impacts/woodheavy/impacts-woodheavy-chainmail-4","foley/impacts/woodheavy/impacts-woodheavy-chainmail-5","foley/impacts/woodheavy/impacts-woodheavy-clothing-0","foley/impacts/woodheavy/impacts-woodheavy-clothing-1","foley/impacts/woodheavy/impacts-woodheavy-clothing-2","foley/impacts/woodheavy/impacts-woodheavy-clothing-3","foley/impacts/woodheavy/impacts-woodheavy-clothing-4","foley/impacts/woodheavy/impacts-woodheavy-clothing-5","foley/impacts/woodheavy/impacts-woodheavy-leather-0","foley/impacts/woodheavy/impacts-woodheavy-leather-1","foley/impacts/woodheavy/impacts-woodheavy-leather-2","foley/impacts/woodheavy/impacts-woodheavy-leather-3","foley/impacts/woodheavy/impacts-woodheavy-leather-4","foley/impacts/woodheavy/impacts-woodheavy-leather-5","foley/impacts/woodheavy/impacts-woodheavy-none-0","foley/impacts/woodheavy/impacts-woodheavy-none-1","foley/impacts/woodheavy/impacts-woodheavy-none-2","foley/impacts/woodheavy/impacts-woodheavy-none-3","foley/impacts/woodheavy/impacts-woodheavy-none-4","foley/impacts/woodheavy/impacts-woodheavy-none-5","foley/impacts/woodheavy/impacts-woodheavy-plate-0","foley/impacts/woodheavy/impacts-woodheavy-plate-1","foley/impacts/woodheavy/impacts-woodheavy-plate-2","foley/impacts/woodheavy/impacts-woodheavy-plate-3","foley/impacts/woodheavy/impacts-woodheavy-plate-4","foley/impacts/woodheavy/impacts-woodheavy-plate-5"}, new SoundGroup.Range(.5f,.8f), new SoundGroup.Range(.7f,.9f), new SoundGroup.Range(150,200), false, SoundGroup.Priority.Low);

        // Most hero Camphry groups use the short argument list; only exertion passes the full
        // template. Counts match localizedNames, for example 14 idle lines numbered 0 to 13 and 11
        // deaths numbered 0 to 10.
        groups["Hero Camphry Battlecry"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(10, "human-camphry-battlecry-"));
        groups["Hero Camphry Command"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(6, "human-camphry-command-"));
        groups["Hero Camphry Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(11, "human-camphry-death-"));
        groups["Hero Camphry Idle"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(14, "human-camphry-idle-"));
        groups["Hero Camphry Exertion"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(5, "human-camphry-exertion-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Hero Camphry Selection"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(7, "human-camphry-selection-"));
        groups["Hero Camphry Out Of Power"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 2f, Helpers.SequenceStringList(3, "human-camphry-outofpower-"));
        groups["Hero Camphry Sense"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 2f, Helpers.SequenceStringList(4, "human-camphry-sense-"));
        groups["Hero Camphry Victory"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(11, "human-camphry-victory-"));
        groups["Hero Camphry Wounded"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(9, "human-camphry-wounded-"));

        // Knight taunt passes 41 and 2f, matching knight-taunt-0 to -40. Knight idle passes 18 and
        // 20f, matching knight-idle-0 to -17.
        groups["Knight Battlecry"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(13, "knight-battlecry-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Knight Command"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(10, "knight-command-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Knight Death"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(1, "knight-death-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Knight Idle"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 20f, Helpers.SequenceStringList(18, "knight-idle-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Knight Selection"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(20, "knight-selection-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Knight Taunt"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 2f, Helpers.SequenceStringList(41, "knight-taunt-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Knight Victory"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(12, "knight-victory-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        groups["Knight Wounded"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 5f, Helpers.SequenceStringList(5, "knight-wounded-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);
        // The shield bash lists a shared foley path that contains a space. Its lowercased form is
        // the same string, so it matches its cache key as written.
        groups["Knight Shield Bash"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 2f, new List<string>{"foley/impacts/shield/impact shield"}, SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Medium);

        // Advisor groups differ from unit voices in two arguments: the third range is Range.One
        // instead of Range.OneHundred, and the priority is High. Every advisor group passes 1f.
        groups["Human Advisor Building Captured"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(2, "human-advisor-building-captured-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        groups["Human Advisor Building Destroyed"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(2, "human-advisor-building-destroyed-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        groups["Human Advisor Building Fire Burnt Down"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(2, "human-advisor-building-fire-burntdown-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        groups["Human Advisor Building Fire Ignited"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(3, "human-advisor-building-fire-ignited-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        groups["Human Advisor Building Full"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(1, "human-advisor-building-full-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        groups["Human Advisor Building New Options"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(1, "human-advisor-building-newoptions-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        // Groups with a single fixed line list the exact name instead of a prefix and count.
        groups["Human Advisor Cannot Travel"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, new List<string>{"human-advisor-cannottravel-0"}, SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        groups["Human Advisor Not Enough Food"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, new List<string>{"human-advisor-notenough-food"}, SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        groups["Human Advisor Not Enough Gold"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, new List<string>{"human-advisor-notenough-gold"}, SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        groups["Human Advisor Not Enough Iron"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, new List<string>{"human-advisor-notenough-iron"}, SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        groups["Human Advisor Not Enough Stone"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, new List<string>{"human-advisor-notenough-stone"}, SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        groups["Human Advisor Not Enough Wood"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, new List<string>{"human-advisor-notenough-wood"}, SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        groups["Human Advisor Population Arrived"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(1, "human-advisor-population-arrived-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        groups["Human Advisor Population Leaving"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(3, "human-advisor-population-leaving-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        groups["Human Advisor Resource Captured"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(2, "human-advisor-resource-captured-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        groups["Human Advisor Resource Lost"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemoryLocalized, SoundGroup.PlayMode.RoundRobinImmutableShuffle, 1, 1f, Helpers.SequenceStringList(4, "human-advisor-resource-lost-"), SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);
        // The only group that uses the AssetBundle load type. It plays its 19 names in Sequence
        // mode, and those names are the keys of clipDurations filled in Initialize.
        groups["Human Advisor Quests"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.AssetBundle, SoundGroup.PlayMode.Sequence, 1, 1f, 
            new List<string>{
                "tutorial-1-introduction",
                "tutorial-2-windmill",
                "tutorial-3-wheat",
                "tutorial-4-farmer",
                "tutorial-5-woodcutter-lodge",
                "tutorial-6-train-woodcutter",
                "tutorial-7-smelt-and-miner",
                "tutorial-8-kill-rats-claim-mine",
                "tutorial-9-faction-flag",
                "tutorial-10-stonecutter-and-lodge",
                "tutorial-11-cottages",
                "tutorial-12-cow-pasture-chicken-coup",
                "tutorial-13-monastery",
                "tutorial-14-bee-yard",
                "tutorial-15-tavern",
                "tutorial-16-heroes",
                "tutorial-17-barracks",
                "tutorial-18-militia-combat-training",
                "tutorial-19-explore"
            }, 
            SoundGroup.Range.One, SoundGroup.Range.One, SoundGroup.Range.One, false, SoundGroup.Priority.High);


        // The only group whose bool argument is true. It also passes 5 and 0f, and starts from
        // Range.Quarter with Priority.Low.
        groups["Human Beeyard"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.Sequence, 5, 0f, new List<string>{"ambient/animal/amb_bees_buzz"}, SoundGroup.Range.Quarter, SoundGroup.Range.One, SoundGroup.Range.OneHundred, true, SoundGroup.Priority.Low);
        
		// Level Up uses the beeyard's ranges but passes 1 and false, on a UI clip cached from
		// sfxNames.
		groups["Level Up"] = gameObject.AddComponent<SoundGroup>().Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.Sequence, 1, 0f, new List<string>{"ui/common/event_level_up"}, SoundGroup.Range.Quarter, SoundGroup.Range.One, SoundGroup.Range.OneHundred, false, SoundGroup.Priority.Low);
    }
    
    /// <summary>
    /// Builds the six soundtrack tracks and makes the first one current. Each Track and
    /// MixerChannel is a component added to the manager's GameObject, and each track gets its
    /// channels in Mood order, neutral then battle. tracks is appended to rather than cleared, so a
    /// second call adds six more entries after the first six and still selects tracks[0].
    /// </summary>
    public void ResetMixingDesk() {
        MixerChannel channel;

        Track track = gameObject.AddComponent<Track>();
        track.name = "Human";
        track.Initialize();
        
        // Every channel starts at .0001f, near silent. Durations are hard-coded seconds per file,
        // for example 135.6 for "Soundtrack_Human_Neutral".
        channel = gameObject.AddComponent<MixerChannel>();
            channel.oggFilename = "Soundtrack_Human_Neutral";
            channel.duration = 135.6f;
            channel.volume = .0001f;
        track.channels.Add(channel);
        
        channel = gameObject.AddComponent<MixerChannel>();
            channel.oggFilename = "Soundtrack_Human_Battle";
            channel.duration = 170;
            channel.volume = .0001f;
        track.channels.Add(channel);
        
        tracks.Add(track);
        
        track = gameObject.AddComponent<Track>();
        track.name = "Goblin";
        track.Initialize();
        
        // Goblin and Snow Mountains reuse "Soundtrack_Human_Battle" as their battle channel, so a
        // Battle mood on those tracks plays the same file as on the human track.
        channel = gameObject.AddComponent<MixerChannel>();
            channel.oggFilename = "Soundtrack_Goblin_Neutral";
            channel.duration = 149.126f;
            channel.volume = .0001f;
        track.channels.Add(channel);
        
        channel = gameObject.AddComponent<MixerChannel>();
            channel.oggFilename = "Soundtrack_Human_Battle";
            channel.duration = 170;
            channel.volume = .0001f;
        track.channels.Add(channel);

        tracks.Add(track);
        
        track = gameObject.AddComponent<Track>();
        track.name = "Lava";
        track.Initialize();
        
        channel = gameObject.AddComponent<MixerChannel>();
            channel.oggFilename = "Soundtrack_Lava_Neutral";
            channel.duration = 153.6f;
            channel.volume = .0001f;
        track.channels.Add(channel);
        
        channel = gameObject.AddComponent<MixerChannel>();
            channel.oggFilename = "Soundtrack_Lava_Battle";
            channel.duration = 86.4f;
            channel.volume = .0001f;
        track.channels.Add(channel);

        tracks.Add(track);
        
        track = gameObject.AddComponent<Track>();
        track.name = "Snow Mountains";
        track.Initialize();
        
        channel = gameObject.AddComponent<MixerChannel>();
            channel.oggFilename = "Soundtrack_Monastery_Neutral";
            channel.duration = 174.545f;
            channel.volume = .0001f;
        track.channels.Add(channel);
        
        channel = gameObject.AddComponent<MixerChannel>();
            channel.oggFilename = "Soundtrack_Human_Battle";
            channel.duration = 170;
            channel.volume = .0001f;
        track.channels.Add(channel);
        
        tracks.Add(track);
        
        track = gameObject.AddComponent<Track>();
        track.name = "Tavern";
        track.Initialize();
        
        // Tavern and Monastery put the same ambient file on both channels, so switching between
        // Neutral and Battle leaves the same file on the active channel.
        channel = gameObject.AddComponent<MixerChannel>();
            channel.oggFilename = "Soundtrack_Ambient_Tavern";
            channel.duration = 26.714f;
            channel.volume = .0001f;
        track.channels.Add(channel);
        
        channel = gameObject.AddComponent<MixerChannel>();
            channel.oggFilename = "Soundtrack_Ambient_Tavern";
            channel.duration = 26.714f;
            channel.volume = .0001f;
        track.channels.Add(channel);

        tracks.Add(track);
        
        track = gameObject.AddComponent<Track>();
        track.name = "Monastery";
        track.Initialize();
        
        channel = gameObject.AddComponent<MixerChannel>();
            channel.oggFilename = "Soundtrack_Ambient_Monastery";
            channel.duration = 21.952f;
            channel.volume = .0001f;
        track.channels.Add(channel);
        
        channel = gameObject.AddComponent<MixerChannel>();
            channel.oggFilename = "Soundtrack_Ambient_Monastery";
            channel.duration = 21.952f;
            channel.volume = .0001f;
        track.channels.Add(channel);

        tracks.Add(track);
        
		// currentSoundtrackIndex starts at 0, so after this call the current track and the stored
		// index agree.
		currentTrack = tracks[0];
		// -1 lies outside the channel indices 0 and 1, so no mood channel is selected until
		// ChangeSoundtrackTheme or ChangeTrack assigns one.
		currentTrack.activeChannel = -1;
    }
    
    /// <summary>
    /// Selects the channel for a mood on the current track and asks it to fade over duration
    /// seconds, 2 by default. It does not update currentMood, so the next ChangeTrack still starts
    /// tracks in the stored mood. Nothing happens before ResetMixingDesk has run.
    /// </summary>
    public void ChangeSoundtrackTheme(Mood mood, float duration = 2) {
        if(currentTrack == null) {
            return;
        }

        currentTrack.activeChannel = (int)mood;
		currentTrack.FadeToMood(duration);
    }

    /// <summary>
    /// Switches the soundtrack to tracks[index], so index must lie in 0..tracks.Count-1. The switch
    /// happens only when restart is true or the target track's name differs from the current one's;
    /// otherwise nothing changes.
    /// </summary>
    public void ChangeTrack(int index, bool restart = false) {
        if(currentTrack == null) {
            return;
        }

		// An empty list returns here, before tracks[index] would throw.
		if( tracks.Count == 0 ) {
			return;
		}
		
        bool playSilence = true;
		if( restart || currentTrack.name != tracks[index].name ) {
			Track track = tracks[index];
			// The target track is put on the stored mood's channel before it plays.
			track.activeChannel = (int)currentMood;
			// Example: with current index 0 and index 2, track 0 fades out over 2 s and track 2
			// plays with playSilence true. With the same index and restart true, there is no
			// fade-out and the track plays with playSilence false.
			if( currentSoundtrackIndex != index ) {
				currentTrack.FadeOut(2f);
			}
			else {
                playSilence = false;
			}
			
			// currentTrack is replaced after the old track's fade-out starts and before Play, so
			// the theme change below acts on the new track.
			currentTrack = tracks[index];
            currentTrack.Play(playSilence);
            currentSoundtrackIndex = index;
            // Finishes by fading to currentMood over 5 s, longer than the 2 s default, selecting
            // the same channel that was set just above.
            ChangeSoundtrackTheme(currentMood, 5);
		}
    }
    
    /// <summary>
    /// Fades out every tracked streaming effect whose lastClipName equals clipName exactly. Each
    /// fade runs as a coroutine on this manager, so fades stop if the manager's coroutines are
    /// stopped. The list itself is not changed here.
    /// </summary>
    public void StopSound(string clipName) {
        DebugManager.Warn(string.Format("Stopping sound {0}", clipName));
        for (int i = 0, length = streamingSounds.Count; i < length; i++) {
            if (streamingSounds[i].lastClipName == clipName) {
                StartCoroutine(streamingSounds[i].FadeOut());
            }
        }
    }

    /// <summary>
    /// When the soundtrack volume or mute setting changes, the current track refades to its mood
    /// over 0.2 s. Sfx volume is not applied here; sound effects read the preference when they
    /// start playing.
    /// </summary>
    public void SetMasterVolume(MasterVolume masterVolume, object param) {
        switch(masterVolume) {
            case MasterVolume.Soundtrack:
            // NOTE purposeful flow thru
            case MasterVolume.Mute:
                // Skipped before ResetMixingDesk, while there is no current track.
                if (currentTrack != null) {
                    currentTrack.FadeToMood(0.2f);
                }
                break;
            case MasterVolume.Sfx:
                // Can't modify sound volume here, since it needs to be tracked separately from the soundtrack
                break;
        }
    }

    private void ModifyAmbienceSFXVolumes() {
        if(ambientSFXs == null) {
            return;
        }

        int length = ambientSFXs.Count;
        float masterVolumeModifier = PreferenceManager.instance.audioMute ? 0 : PreferenceManager.instance.audioSfxVolume;
        for(int i = 0; i < length; i++) {
            if(ambientSFXs[i].audioSource != null) {
                ambientSFXs[i].audioSource.volume = ambientSFXs[i].volume * masterVolumeModifier;
            }
        }
    }

    /// <summary>
    /// On destruction, releases the download held by every tracked streaming effect, newest first,
    /// and sets each slot to null while keeping the list length. The static list keeps those null
    /// slots until Initialize replaces it. Returns early if the list was never created.
    /// </summary>
    public void OnDestroy() {
        Debug.Log("SoundManager.OnDestroy");

        if(streamingSounds == null) {
            return;
        }

        int count = streamingSounds.Count;
        
        for (int i = count - 1; i > -1; i--) {
            // A slot can already be null from an earlier pass, or hold an effect Unity has
            // destroyed, which the overloaded comparison also treats as null.
            if(streamingSounds[i] == null) {
                continue;
            }
            streamingSounds[i].DestroyWWW();
            streamingSounds[i] = null;
        }
        
        // Stops coroutines started on this component, such as StopSound's fades, after the
        // downloads have been released.
        StopAllCoroutines();
	}
	
    /// <summary>
    /// Returns the cached clip for a name. It returns null before Initialize finishes or when the
    /// key is absent. Keys are lowercased when cached, so "ui/common/event_level_up" finds its
    /// clip, while the original mixed-case form of a path such as
    /// "foley/impacts/fists/Impacts-fists-none-0" returns null.
    /// </summary>
    public static AudioClip GetAudioClip(string name) {
        if (!mIsInitialized) {
            return null;
        }

        // The as cast also yields null if something other than an AudioClip is stored under the
        // name.
        return instance.sfxClips[name] as AudioClip;
    }
}
