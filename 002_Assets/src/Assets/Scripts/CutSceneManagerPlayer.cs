#define DEBUG_LEVEL_LOG
#define DEBUG_LEVEL_WARN
#define DEBUG_LEVEL_ERROR

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The player half of the cut-scene manager: the cast, rigs and cameras of the level, the event queue built by
// SetScene and its playback, skipping, and the game state a cut-scene takes over and gives back.
public partial class CutSceneManager : MonoBehaviour
{
	#region enums

	public enum NormalizedViewportMode
	{
		Undefined,
		Default,
		Fullscreen
	}

	#endregion

	#region fields

	public static CutSceneManager instance;

	// cut-scenes shown as pre-rendered video: the cut-scene camera stays off and the video carries the voice-overs
	public static bool isFMV;

	// the event queue of the scene being played, in time order once the scene is built
	public List<CSEvent> eq;

	// the cast: every actor the level holds, updated by the CharacterManager while a cut-scene plays
	public List<Character> actors;

	public Character actorAdvisor;
	public Character actorBernard;
	public Character actorCamphryMageflower;
	public Character actorFarmer;
	public Character actorGoblinArcher1;
	public Character actorGoblinRaidCaptain;
	public Character actorGoblinRaidScout;
	public Character actorGoblinRaidSergeant;
	public Character actorGoblinSapper;
	public Character actorGoblinSlaveSpitRig;
	public Character actorGoblinWarrior1;
	public Character actorGolem;
	public Character actorHobbles;
	public Character actorKnight1;
	public Character actorKnight2;
	public Character actorMilitia;
	public Character actorMiner;
	public Character actorOgreBodyguard1;
	public Character actorOgreBodyguard2;
	public Character actorPeasantFemale1;
	public Character actorPeasantMale1;
	public Character actorSlavemasterUrzal;
	public Character actorStonecutter;
	public Character actorWoodcutter;

	// the level's own iron golem (not an actor): the golem scenes change its props
	public Character theIronGolem;

	public GameObject goRigStormAtSea;
	public GameObject goRigLeapOfFail;
	public GameObject goRigGrimDiscoveryBridge;
	public GameObject goRigBarbican;
	public GameObject goRigSlaveCage;
	public GameObject goBarbican;
	public GameObject goWorldEventBurningVillage;

	public CutSceneCameraController camControllerMain;
	public CutSceneCameraController camControllerCutScene;
	public CutSceneCameraController camControllerGameStart;

	// the camera path and slide events SetScene is putting together
	public CSEventCameraPath ePath;
	public CSEventCameraSlide eCameraSlide;

	public float cutSceneStartedAtTime;
	public bool gameCharactersHidden;
	public string lastVoiceOverStreamFilename = string.Empty;

	private bool mIsInitialized;
	private bool mIsPlaying;
	private bool mIsStateRecorded;
	private string mCutSceneName = string.Empty;

	// voice-over folder of the scene being played (set by SetScene)
	private string mFolder = string.Empty;

	// the scene's audio track, played from the start of the scene
	private AudioSource mAudioSource;

	// holds the camera paths ("<scene>/MovePath", "<scene>/LookPath"), the rigs ("Rigs") and the cast ("Actors")
	private Transform mCutScenesRoot;

	// where each actor of the cast stands when it is off stage
	private List<Transform> mActorParents;
	private List<Vector3> mActorPositions;
	private List<Quaternion> mActorRotations;

	// the game state recorded when a scene starts
	private Rect mCameraRect;
	private Vector3 mCameraHolderPosition;
	private Quaternion mCameraHolderRotation;
	private SoundManager.Mood mSoundtrackMood;

	#endregion

	#region mono

	public void Awake()
	{
		instance = this;
		useGUILayout = false;

		eq = new List<CSEvent>();
		actors = new List<Character>();

		mActorParents = new List<Transform>();
		mActorPositions = new List<Vector3>();
		mActorRotations = new List<Quaternion>();

		mAudioSource = GetComponent<AudioSource>();
		if(mAudioSource == null)
		{
			mAudioSource = gameObject.AddComponent<AudioSource>();
		}
		mAudioSource.loop = false;
	}

	public void Update()
	{
		if(!mIsPlaying)
			return;

		ProcessEventQueue(Time.time - cutSceneStartedAtTime, false);
	}

	#endregion

	#region initialization

	public IEnumerator Initialize()
	{
		if(mIsInitialized)
			yield break;

		DebugManager.Log(DebugManager.DebugMode.High, "CutSceneManager->Initialize()");

		// cameras: the game camera, the cut-scene camera and the main menu camera
		camControllerMain = GetCameraController(CameraManager.cam);
		camControllerCutScene = GetCameraController(CameraManager.camCutscene);
		camControllerGameStart = GetCameraController(CameraManager.camGameStart);

		GameObject goCutScenes = GameObject.Find("CutScenes");
		if(goCutScenes != null)
		{
			mCutScenesRoot = goCutScenes.transform;
		}
		else
		{
			DebugManager.Error("CutSceneManager->Initialize() the level has no CutScenes object");
		}

		// rigs (kept inactive until a scene shows them, so they are looked up under the cut-scene root)
		goRigStormAtSea = FindCutsceneRig("Rig_StormAtSea");
		goRigLeapOfFail = FindCutsceneRig("Rig_LeapOfFail");
		goRigBarbican = FindCutsceneRig("Rig_Barbican");
		goRigSlaveCage = FindCutsceneRig("Rig_SlaveCage");

		// world objects the scenes play with
		goBarbican = GameObject.Find("Goblin Barbican_Prefab");
		if(goBarbican == null)
		{
			DebugManager.Error("CutSceneManager->Initialize() Goblin Barbican_Prefab not found");
		}

		GameObject goIronGolem = GameObject.Find("The Iron Golem");
		if(goIronGolem != null)
		{
			theIronGolem = goIronGolem.GetComponent<Character>();
		}
		else
		{
			DebugManager.Error("CutSceneManager->Initialize() The Iron Golem not found");
		}

		// the cast
		actorAdvisor = FindCutsceneActor("Actor Advisor");
		actorBernard = FindCutsceneActor("Actor Bernard");
		actorCamphryMageflower = FindCutsceneActor("Actor Camphry Mageflower");
		actorFarmer = FindCutsceneActor("Actor Farmer");
		actorGoblinArcher1 = FindCutsceneActor("Actor Goblin Archer 1");
		actorGoblinRaidCaptain = FindCutsceneActor("Actor Goblin Raid Captain");
		actorGoblinRaidScout = FindCutsceneActor("Actor Goblin Raid Scout");
		actorGoblinRaidSergeant = FindCutsceneActor("Actor Goblin Raid Sergeant");
		actorGoblinSapper = FindCutsceneActor("Actor Goblin Sapper");
		actorGoblinSlaveSpitRig = FindCutsceneActor("Actor Goblin Slave Spit Rig");
		actorGoblinWarrior1 = FindCutsceneActor("Actor Goblin Warrior 1");
		actorGolem = FindCutsceneActor("Actor Golem");
		actorHobbles = FindCutsceneActor("Actor Hobbles");
		actorKnight1 = FindCutsceneActor("Actor Knight 1");
		actorKnight2 = FindCutsceneActor("Actor Knight 2");
		actorMilitia = FindCutsceneActor("Actor Militia");
		actorMiner = FindCutsceneActor("Actor Miner");
		actorOgreBodyguard1 = FindCutsceneActor("Actor Ogre Bodyguard 1");
		actorOgreBodyguard2 = FindCutsceneActor("Actor Ogre Bodyguard 2");
		actorPeasantFemale1 = FindCutsceneActor("Actor Peasant Female 1");
		actorPeasantMale1 = FindCutsceneActor("Actor Peasant Male 1");
		actorSlavemasterUrzal = FindCutsceneActor("Actor Slavemaster Urzal");
		actorStonecutter = FindCutsceneActor("Actor Stonecutter");
		actorWoodcutter = FindCutsceneActor("Actor Woodcutter");

		// bring each actor up once, remember its place off stage and send it off stage
		Character actor;
		int count = actors.Count;
		for(int i = 0; i < count; i++)
		{
			actor = actors[i];
			actor.isActing = true;

			actor.gameObject.SetActive(true);

			if(!actor.isInitialized)
			{
				actor.Initialize();
			}

			mActorParents.Add(actor.cachedTransform.parent);
			mActorPositions.Add(actor.cachedTransform.localPosition);
			mActorRotations.Add(actor.cachedTransform.localRotation);

			actor.cachedGameObject.SetActive(false);

			yield return null;
		}

		mIsInitialized = true;

		DebugManager.Log(DebugManager.DebugMode.High, "CutSceneManager->Initialize() {0} actors ready", count);
	}

	private CutSceneCameraController GetCameraController(Camera cam)
	{
		if(cam == null)
		{
			DebugManager.Error("CutSceneManager->GetCameraController() missing camera");
			return null;
		}

		CutSceneCameraController controller = cam.GetComponent<CutSceneCameraController>();
		if(controller == null)
		{
			controller = cam.gameObject.AddComponent<CutSceneCameraController>();
		}

		if(!controller.isInitialised)
		{
			controller.Initialize(true);
		}

		return controller;
	}

	public GameObject FindCutsceneRig(string name)
	{
		if(mCutScenesRoot == null)
		{
			DebugManager.Error("CutSceneManager->FindCutsceneRig() no CutScenes object to look for {0} in", name);
			return null;
		}

		Transform rig = mCutScenesRoot.FindChild("Rigs/" + name);
		if(rig == null)
		{
			DebugManager.Error("CutSceneManager->FindCutsceneRig() rig {0} not found", name);
			return null;
		}

		return rig.gameObject;
	}

	private Character FindCutsceneActor(string name)
	{
		if(mCutScenesRoot == null)
			return null;

		Transform t = mCutScenesRoot.FindChild("Actors/" + name);
		Character actor = (t != null) ? t.GetComponent<Character>() : null;
		if(actor == null)
		{
			DebugManager.Error("CutSceneManager->FindCutsceneActor() actor {0} not found", name);
			return null;
		}

		actors.Add(actor);
		return actor;
	}

	#endregion

	#region playback

	public void PlayCutScene(string cutsceneName)
	{
		PlayCutScene(cutsceneName, null, false);
	}

	// audioClip: the scene's audio track (or null); replay: play it even if it has been watched already
	public void PlayCutScene(string cutsceneName, AudioClip audioClip, bool replay)
	{
		StartCoroutine(PlayCutSceneProcess(cutsceneName, audioClip, replay));
	}

	private IEnumerator PlayCutSceneProcess(string cutsceneName, AudioClip audioClip, bool replay)
	{
		// the level asks for its intro while Initialize is still running, and a scene asked for during another one
		// waits for that one to end
		while(!mIsInitialized || mIsPlaying)
		{
			yield return null;
		}

		if(!replay && IsWatched(cutsceneName))
		{
			DebugManager.Log(DebugManager.DebugMode.Low, "CutSceneManager->PlayCutScene() {0} has been watched already", cutsceneName);
			yield break;
		}

		eq.Clear();
		ePath = null;
		eCameraSlide = null;
		lastVoiceOverStreamFilename = string.Empty;

		mAudioSource.Stop();
		mAudioSource.clip = audioClip;

		SetScene(cutsceneName);

		if(eq.Count == 0)
		{
			DebugManager.Error("CutSceneManager->PlayCutScene() unknown cut-scene {0}", cutsceneName);
			StateRestore();
			yield break;
		}

		SortEventQueue();

		DebugManager.Log(DebugManager.DebugMode.High, "CutSceneManager->PlayCutScene() {0}: {1} events, voice-overs in {2}", cutsceneName, eq.Count, mFolder);

		mCutSceneName = cutsceneName;
		mIsPlaying = true;

		// what the scene does at its very start happens in this frame
		ProcessEventQueue(Time.time - cutSceneStartedAtTime, false);
	}

	public void Skip()
	{
		if(!mIsPlaying)
			return;

		DebugManager.Log(DebugManager.DebugMode.High, "CutSceneManager->Skip() {0}", mCutSceneName);

		if(mAudioSource.isPlaying)
		{
			mAudioSource.Stop();
		}

		if(!string.IsNullOrEmpty(lastVoiceOverStreamFilename))
		{
			SoundManager.instance.StopSound(lastVoiceOverStreamFilename);
			lastVoiceOverStreamFilename = string.Empty;
		}

		// the rest of the scene happens now, without its sounds, so that the world ends up as the scene leaves it
		ProcessEventQueue(float.MaxValue, true);
	}

	private void ProcessEventQueue(float elapsed, bool isSkipping)
	{
		CSEvent e;
		while(mIsPlaying && eq.Count > 0 && eq[0].TimeStamp <= elapsed)
		{
			e = eq[0];
			eq.RemoveAt(0);

			if(!isSkipping || !IsMediaEvent(e))
			{
				e.Process();
			}

			e.OnDestroy();
		}

		if(mIsPlaying && eq.Count == 0)
		{
			FinishCutScene();
		}
	}

	// events that only play sound or shake the picture: a skipped scene leaves them out
	private bool IsMediaEvent(CSEvent e)
	{
		switch(e.EventType)
		{
			case CSEvent.Type.VOICEOVER:
			case CSEvent.Type.VOICEOVERSTREAMED:
			case CSEvent.Type.SOUNDEFFECT:
			case CSEvent.Type.CAMERASHAKE:
				return true;
		}
		return false;
	}

	// stable: events sharing a time stamp keep the order in which the scene added them
	private void SortEventQueue()
	{
		CSEvent e;
		int k;
		int count = eq.Count;
		for(int i = 1; i < count; i++)
		{
			e = eq[i];
			k = i - 1;
			while(k >= 0 && eq[k].TimeStamp > e.TimeStamp)
			{
				eq[k + 1] = eq[k];
				k--;
			}
			eq[k + 1] = e;
		}
	}

	private void FinishCutScene()
	{
		mIsPlaying = false;

		DebugManager.Log(DebugManager.DebugMode.High, "CutSceneManager->FinishCutScene() {0} after {1} s", mCutSceneName, Time.time - cutSceneStartedAtTime);

		// a scene must not leave the game's characters hidden, the letterbox shown (all but the intro close with
		// CSEventUIShutters(true)), nor the game in cut-scene mode
		UserInterfaceManager.instance.cutscene.SetVisibility(false);

		if(gameCharactersHidden)
		{
			new CSEventActorTogglePauseAll(0f, false, true).Process();
		}

		if(mIsStateRecorded)
		{
			StateRestore();
		}

		StatisticsManager.instance.ModifyStatistic(ClassificationManager.ClassificationType.Cutscene, StatisticsManager.GameEvent.CutSceneWatched, mCutSceneName, 1, true);
	}

	private bool IsWatched(string cutsceneName)
	{
		Statistic statistic = StatisticsManager.instance.FindStatistic(ClassificationManager.ClassificationType.Cutscene, StatisticsManager.GameEvent.CutSceneWatched, cutsceneName);
		return statistic != null && statistic.counter > 0;
	}

	#endregion

	#region state

	// what the game looks like when a scene takes over (SetScene has switched the game to cut-scene mode already)
	public void StateRecord()
	{
		DebugManager.Log(DebugManager.DebugMode.High, "CutSceneManager->StateRecord()");

		mCameraRect = CameraManager.cam.rect;
		mCameraHolderPosition = CameraManager.instance.cachedTransform.position;
		mCameraHolderRotation = CameraManager.instance.cachedTransform.rotation;

		mSoundtrackMood = SoundManager.currentMood;

		mIsStateRecorded = true;
	}

	// gives the game back: the game camera full screen where it was, the cast off stage, the music, free play
	public void StateRestore()
	{
		if(!mIsStateRecorded)
			return;

		DebugManager.Log(DebugManager.DebugMode.High, "CutSceneManager->StateRestore()");

		CameraManager.cam.rect = mCameraRect;
		CameraManager.instance.FixAfterCutscene(mCameraHolderRotation, mCameraHolderPosition);

		ResetActors(false);

		SoundManager.instance.ChangeSoundtrackTheme(mSoundtrackMood, 2f);

		MouseManager.instance.ChangeGameMode(MouseManager.GameMode.FREEPLAY);

		mIsStateRecorded = false;
	}

	#endregion

	#region actors

	// puts every actor back in its place off stage, shown or hidden
	public void ResetActors(bool active)
	{
		Character actor;
		int count = actors.Count;
		for(int i = 0; i < count; i++)
		{
			actor = actors[i];

			actor.cachedTransform.parent = mActorParents[i];
			actor.cachedTransform.localPosition = mActorPositions[i];
			actor.cachedTransform.localRotation = mActorRotations[i];

			SetActorActive(actor, active);
		}
	}

	public void SetActorActive(Character actor, bool active)
	{
		if(actor == null)
		{
			DebugManager.Warn("CutSceneManager->SetActorActive() the scene names an actor the level does not have");
			return;
		}

		actor.cachedGameObject.SetActive(active);

		if(active)
		{
			actor.PrepareForCutscene(true);
		}
	}

	#endregion
}
