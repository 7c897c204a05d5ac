/*
 * Builds the timed script for one named story cutscene: SetScene switches the game into cutscene
 * mode, stops a running quest voice-over, calls StateRecord and resets the cutscene UI, then
 * matches the name against a fixed set of strings and appends that scene's events to the eq queue.
 * Each event carries its own time value, mostly written as the running cursor n plus an offset, so
 * changing n shifts every later beat written through it while literal times stay put. Most
 * branches follow the same arc: swap from the main camera to the cutscene camera, hide the GUI,
 * pause actors, play shots, subtitles, animations and post effects, then end the scene, swap the
 * cameras back and remove the cutscene animation clips. Lookups by name, rig child paths and a few
 * flag and allegiance changes run at once while the queue is built, not when their events fire.
 * Each branch finishes by starting mAudioSource when it has a clip.
 */
#define DEBUG_LEVEL_LOG

using UnityEngine;

public partial class CutSceneManager : MonoBehaviour
{
	#region functions

	/// <summary>
	/// Entry point that starts a cutscene by its display name. Shared setup runs first, then at
	/// most one if/else branch appends events. The comparisons are exact, case-sensitive string
	/// equality. A name that matches none of the twelve branches still changes the mouse mode,
	/// records state and resets the UI, but it queues nothing and starts no audio. This method only
	/// appends to eq and never removes anything from it.
	/// </summary>
	public void SetScene(string cutsceneName)
	{
		// Logs at the High level on entry, before any state changes, so the trace appears even
		// when the name matches no branch.
		DebugManager.Log(DebugManager.DebugMode.High, "CutSceneManager->SetScene()");

		// Stamps Time.time, Unity's scaled seconds since startup, before any event is built. It
		// therefore marks when SetScene was called, not when the first queued event runs.
		cutSceneStartedAtTime = Time.time;

		// Time cursor used to write groups of events relative to a shot's start. Each branch sets
		// it outright or advances it with +=. Several branches read it for their first soundtrack
		// event before assigning it, which gives time 0 only because it starts at zero here.
		float n = 0f;

		// The mode change happens immediately rather than through the queue. It is in effect even
		// before the first event fires, and it happens for unmatched names too.
		MouseManager.instance.ChangeGameMode(MouseManager.GameMode.CUTSCENE);

		// lastActivated is null when no quest has been activated, and the check skips the call in
		// that case. Only that one quest is touched; other quests are not stopped here.
		if(QuestManager.instance.lastActivated != null)
			QuestManager.instance.lastActivated.StopVoiceOver();		// don't continue a current quest that has a voice over, just in case the cut scene has voice overs ...

		// Runs after the mode switch and the voice-over stop, but before any branch changes actors
		// directly. Whatever it captures therefore predates the panicked flags and the wizard
		// allegiance change made at build time in later branches.
		StateRecord();

		// Clears the cutscene UI before any subtitle event is queued. This happens on every call,
		// whether or not a branch matches.
		UserInterfaceManager.instance.cutscene.Reset();

		// STORY -----------------------------------------------------------------------------------

		if(cutsceneName == "Story: Intro")
		{
			// folder for subtitles
			mFolder = "en/cut scenes/intro/";

			// set-up scene ----------------------------------------------------------------------------
			goRigLeapOfFail.SetActive(false);

			
			// Intro setup: the reset is queued first at time 0, ahead of the activations, camera
			// path and placement that share its time value. The leap rig was switched off directly
			// just above, at build time, and is only switched on again by an event at 51.
			eq.Add(new CSEventActorResetAll(0f));

			// Eight actors are enabled for the intro. All but the advisor are later parented,
			// animated, given props or placed by events in this branch, so an actor added to those
			// steps also needs an activation here.
			eq.Add(new CSEventActorSetActive(0f, actorAdvisor, true));
			eq.Add(new CSEventActorSetActive(0f, actorBernard, true));
			eq.Add(new CSEventActorSetActive(0f, actorCamphryMageflower, true));
			eq.Add(new CSEventActorSetActive(0f, actorFarmer, true));
			eq.Add(new CSEventActorSetActive(0f, actorMiner, true));
			eq.Add(new CSEventActorSetActive(0f, actorPeasantFemale1, true));
			eq.Add(new CSEventActorSetActive(0f, actorPeasantMale1, true));
			eq.Add(new CSEventActorSetActive(0f, actorStonecutter, true));

			// Node-name form of the camera path event. The folder plus the name arrays set below
			// select the nodes, and the two null arguments are filled only in the transform form
			// used for the galleon shots. Both move names here are the same node, so the path has
			// two entries but a single position.
			ePath = new CSEventCameraPath(0f, "CutScenes/Intro/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// The arrays are assigned after construction but before Add. ePath is a shared field,
			// so every later path first builds a new instance; changing the arrays of an instance
			// already added would change an event that is already queued.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_1", "Intro_MovePoint_1" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_1", "Intro_LookPoint_1" };
			eq.Add(ePath);

			
			// Bernard is placed at fixed world coordinates with zero rotation at time 0. He is
			// placed again at 42 (n + 3 with n = 39), so this spot holds him only through the
			// storm section.
			eq.Add(new CSEventActorPosition(0f, actorBernard, new Vector3(514.6433f, 22.05958f, 232.8174f), new Vector3(0f, 0f, 0f), true) );
			
			
			
			
			// start cutscene --------------------------------------------------------------------------
			// 0 swich to cutscene camera
			eq.Add(new CSEventCameraActivation(0f, camControllerMain.gameObject, false, NormalizedViewportMode.Undefined) );
			// The main camera is turned off and the cutscene camera on at the same time value,
			// main first. The end of the scene mirrors this pair in reverse order: cutscene off,
			// then main on.
			eq.Add(new CSEventCameraActivation(0f, camControllerCutScene.gameObject, true, NormalizedViewportMode.Undefined) );
				
			// 0 hide gui
			eq.Add(new CSEventGUIToggle(0f, false) );



			// The cursor is set to zero again although it has not moved yet. The effect and
			// animation setup that follows is written against time 0.
			n = 0f;

			// Only the intro switches off camControllerGameStart. The other branches swap just the
			// main and cutscene controllers.
			eq.Add(new CSEventCameraActivation(0f, camControllerGameStart.gameObject, false, NormalizedViewportMode.Undefined) );

			// Shutters go on at 0 and are switched off at 77 when the intro ends (n + 2 with n =
			// 75). Every other branch passes true at the end as well as at the start.
			eq.Add(new CSEventUIShutters(0f, true) );
			// The opening fade goes from 1 to 0 with 3.5 as its second argument. Later cuts pair a
			// 0-to-1 event with a 1-to-0 event that starts exactly the first one's second argument
			// later, and put the camera change at that joining time.
			eq.Add(new CSEventFadeFromBlack(0f, 3.5f, 1f, 0f, camControllerCutScene) );


			
			// Effect parameters travel as positional object arrays, so the compiler cannot check
			// their count or element types. The values must match what the event expects for each
			// component type. BleachBypass gets a single float.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BleachBypass, true, new System.Object[] { 0.4f }));
			// HueSaturationValue is switched off through the overload without a parameter array.
			// The climax turns it on again with three floats.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.HueSaturationValue, false));
			// PhotoFilter takes a colour and a float. The climax sends the same colour and 0.777
			// with the flag false, so that call switches the filter off while repeating the data.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.PhotoFilter, true, new System.Object[] { Helpers.GetColorFromRGBA(24, 65, 120, 255), 0.777f } ));
			// GlobalFog takes a mode, four floats and a colour. The octopus shot and the two after
			// it change the third and fourth floats to 36.8 and -20.8. Camera Shot 5 also changes
			// the first float to 30.2 and uses 80.87 and -5.3.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.GlobalFog, true, new System.Object[] { GlobalFog.FogMode.ExponentialSquared, 31.1f, 0.01f, 20f, 12.8f, Helpers.GetColorFromRGBA(24, 28, 40, 255) } ));
			// BrightnessContrastGamma takes six floats. Later storm shots vary only the fourth and
			// fifth (15 and 5, 10 and 5, 10 and 3, 15 and 4.4, 20 and 3.5). The climax lowers the
			// first to 0.5 and the last three to 0.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.5f, 0.5f, 5f, 3f, 0f } ));
			// BloomAndFlares gets four floats here. The climax repeats them with the flag false,
			// and other scenes pass a five-value array for the same component type.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BloomAndFlares, true, new System.Object[] { 1f, 0.4f, 14.7f, 0.31f } ));

			// 5 camera "pan"
			eq.Add(new CSEventCameraSlide(n, 1f, 12f) );



			// 5 toggle ambience day/night
			eq.Add(new CSEventAmbienceDayNight(n, false) );



			// 5 set the characters' parent
			eq.Add(new CSEventObjectSetParent(n, actorCamphryMageflower, goRigStormAtSea.transform.FindChild("Galleon/grp_Galleon_GlobalMove/grp_Galleon_Bones/bAux_Galleon_Root/bAux_Galleon_Sway/bAux_Galleon_loc_CabinWindow"), true) );
			// Like the wizard above, each crew actor is parented to its own locator under the
			// galleon's sway bone, so the actor moves with that bone. All six paths share one long
			// prefix, so renaming any bone in it changes every one of these lookups. If FindChild
			// finds nothing it returns null, and that null goes straight into the event without an
			// error here.
			eq.Add(new CSEventObjectSetParent(n, actorFarmer, goRigStormAtSea.transform.FindChild("Galleon/grp_Galleon_GlobalMove/grp_Galleon_Bones/bAux_Galleon_Root/bAux_Galleon_Sway/bAux_Galleon_loc_Crew_Shrouds"), true) );
			eq.Add(new CSEventObjectSetParent(n, actorMiner, goRigStormAtSea.transform.FindChild("Galleon/grp_Galleon_GlobalMove/grp_Galleon_Bones/bAux_Galleon_Root/bAux_Galleon_Sway/bAux_Galleon_loc_Pilot"), true) );
			eq.Add(new CSEventObjectSetParent(n, actorPeasantFemale1, goRigStormAtSea.transform.FindChild("Galleon/grp_Galleon_GlobalMove/grp_Galleon_Bones/bAux_Galleon_Root/bAux_Galleon_Sway/bAux_Galleon_loc_CrowsNest"), true) );
			eq.Add(new CSEventObjectSetParent(n, actorPeasantMale1, goRigStormAtSea.transform.FindChild("Galleon/grp_Galleon_GlobalMove/grp_Galleon_Bones/bAux_Galleon_Root/bAux_Galleon_Sway/bAux_Galleon_loc_Crew_MainDeck"), true) );
			eq.Add(new CSEventObjectSetParent(n, actorStonecutter, goRigStormAtSea.transform.FindChild("Galleon/grp_Galleon_GlobalMove/grp_Galleon_Bones/bAux_Galleon_Root/bAux_Galleon_Sway/bAux_Galleon_loc_Crew_ForeCastle"), true) );

			
			// 5 start cutscene animations
			eq.Add(new CSEventGameObjectActivate(n, goRigStormAtSea, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay) );

			// The rig root is started first, then its galleon, ocean and template children, each
			// naming its own clip. These FindChild calls dereference the result with .gameObject,
			// so a missing child throws while the queue is only partly built.
			eq.Add(new CSEventGameObjectActivate(n, goRigStormAtSea.transform.FindChild("Galleon").gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_highseas_galleon") );
			eq.Add(new CSEventGameObjectActivate(n, goRigStormAtSea.transform.FindChild("Ocean").gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_highseas_ocean") );
			eq.Add(new CSEventGameObjectActivate(n, goRigStormAtSea.transform.FindChild("HighSeas_Template").gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_highseas_rig") );
			
			// Each crew member's animation root plays a clip named after the locator it was
			// parented to, such as the wizard's cabinwindow clip for the CabinWindow locator. Each
			// of these six names is removed from its actor at 77.
			eq.Add(new CSEventGameObjectActivate(n, actorCamphryMageflower.aiAnimation.animationRootObject.gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_highseas_cabinwindow") );
			eq.Add(new CSEventGameObjectActivate(n, actorPeasantFemale1.aiAnimation.animationRootObject.gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_highseas_crowsnest") );
			eq.Add(new CSEventGameObjectActivate(n, actorStonecutter.aiAnimation.animationRootObject.gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_highseas_forecastle") );
			eq.Add(new CSEventGameObjectActivate(n, actorPeasantMale1.aiAnimation.animationRootObject.gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_highseas_maindeck") );
			eq.Add(new CSEventGameObjectActivate(n, actorMiner.aiAnimation.animationRootObject.gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_highseas_pilot") );
			eq.Add(new CSEventGameObjectActivate(n, actorFarmer.aiAnimation.animationRootObject.gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_highseas_shrouds") );


			// 5 HIDE ANY ATTACH PROP TOOLS
			eq.Add(new CSEventActorHideAllTools(n, actorFarmer) );
			eq.Add(new CSEventActorHideAllTools(n, actorMiner) );
			eq.Add(new CSEventActorHideAllTools(n, actorPeasantMale1) );
			eq.Add(new CSEventActorHideAllTools(n, actorPeasantFemale1) );
			eq.Add(new CSEventActorHideAllTools(n, actorStonecutter) );
			// Five crew members lose their tools at time 0, and the stonecutter's lantern is
			// switched on right after his own hide call. The wizard keeps his until 10.5 and loses
			// his staff at 23.
			eq.Add(new CSEventActorPropChange(n, actorStonecutter, "lantern", true));


			// 5 volume
			eq.Add(new CSEventSoundtrackVolume(n, 0f) );



			// 5 fog & dof
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorStonecutter.cachedTransform, 10f } ));



			// 6 1st section
			// 6 vo 1
			eq.Add(new CSEventSubtitles(1.5f, LocalizationManager.Get("CUTSCENE_INTRO_00"), null, NGUI_CutScene.PortraitLayout.Right) );



			// First cut: a 0-to-1 fade starts at 5.5. At 6 the camera is attached to Camera Shot 1
			// and a 1-to-0 fade begins, so the camera switch sits exactly where the two fades
			// meet.
			n = 5.5f;


			eq.Add(new CSEventFadeFromBlack(n, 0.5f, 0f, 1f, camControllerCutScene) );
			// Transform form of the camera path: empty folder, the cutscene controller, and a
			// locator under the galleon's sway bone in place of node names. The .transform after
			// FindChild throws at build time if the locator is renamed.
			eq.Add(new CSEventCameraPath(n + 0.5f, string.Empty, camControllerCutScene, goRigStormAtSea.transform.FindChild("Galleon/grp_Galleon_GlobalMove/grp_Galleon_Bones/bAux_Galleon_Root/bAux_Galleon_Sway/Camera Shot 1").transform, CutSceneCameraController.CameraMode.Smooth) );
			eq.Add(new CSEventFadeFromBlack(n + 0.5f, 0.5f, 1f, 0f, camControllerCutScene) );


			// The depth-of-field target is still the stonecutter's cached transform. Only its last
			// value changes, from 10 in the opening to 2 for this shot.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorStonecutter.cachedTransform, 2f } ));



			// Fourth and fifth values rise to 15 and 5 for this shot, from 5 and 3 in the opening
			// setup.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.5f, 0.5f, 15f, 5f, 0f } ));

			// 12 vo 2
			eq.Add(new CSEventSubtitles(n + 3f, LocalizationManager.Get("CUTSCENE_INTRO_01"), null, NGUI_CutScene.PortraitLayout.Right) );



			// The cursor is set outright to 10 instead of being advanced, so this shot starts at
			// 10 whatever happened to n before. The cut completes at 10.5.
			n = 10f;


			eq.Add(new CSEventFadeFromBlack(n, 0.5f, 0f, 1f, camControllerCutScene) );
			// This camera locator lives under the template rig's locator group rather than under
			// the galleon's sway bone.
			eq.Add(new CSEventCameraPath(n + 0.5f, string.Empty, camControllerCutScene, goRigStormAtSea.transform.FindChild("HighSeas_Template/grp_Locators/bAux_CamAttach_OctoCam/CameraPos").transform, CutSceneCameraController.CameraMode.Smooth) );


			// 17 octopus
			eq.Add(new CSEventGameObjectActivate(n + 0.5f, goRigStormAtSea.transform.FindChild("Galleon").gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_highseas_galleon") );
			// The galleon, ocean and template clips are rewound and played again at 10.5 together
			// with the octopus clip, so all four start from their beginning at this cut.
			eq.Add(new CSEventGameObjectActivate(n + 0.5f, goRigStormAtSea.transform.FindChild("Ocean").gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_highseas_ocean") );
			eq.Add(new CSEventGameObjectActivate(n + 0.5f, goRigStormAtSea.transform.FindChild("HighSeas_Template").gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_highseas_rig") );
			// The octopus is found by the same path four times in this branch: activation, depth
			// of field, and clip removal use separate lookups. Any rename must be applied to all
			// of them.
			eq.Add(new CSEventGameObjectActivate(n + 0.5f, goRigStormAtSea.transform.FindChild("HighSeas_Template/grp_Locators/bAux_HighSeas_loc_Octopus/Octopus").gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_highseas_octopus") );


			// 17 HIDE ANY ATTACH PROP TOOLS
			eq.Add(new CSEventActorHideAllTools(n + 0.5f, actorCamphryMageflower) );
			// At 10.5 all six actors, now including the wizard, have their tools hidden.
			eq.Add(new CSEventActorHideAllTools(n + 0.5f, actorFarmer) );
			eq.Add(new CSEventActorHideAllTools(n + 0.5f, actorMiner) );
			eq.Add(new CSEventActorHideAllTools(n + 0.5f, actorPeasantMale1) );
			eq.Add(new CSEventActorHideAllTools(n + 0.5f, actorPeasantFemale1) );
			eq.Add(new CSEventActorHideAllTools(n + 0.5f, actorStonecutter) );
			eq.Add(new CSEventActorPropChange(n, actorStonecutter, "lantern", true));

			// 17 fog & dof
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, goRigStormAtSea.transform.FindChild("HighSeas_Template/grp_Locators/bAux_HighSeas_loc_Octopus/Octopus"), 5f } ));
			// Fog for the octopus shot: same mode, first two floats and colour as the opening,
			// with 36.8 and -20.8 as the third and fourth values.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.GlobalFog, true, new System.Object[] { GlobalFog.FogMode.ExponentialSquared, 31.1f, 0.01f, 36.8f, -20.8f, Helpers.GetColorFromRGBA(24, 28, 40, 255) } ));
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.5f, 0.5f, 10f, 5f, 0f } ));


			// Fade back in at 10.5, the same time value as the camera change and the effect
			// updates above it.
			eq.Add(new CSEventFadeFromBlack(n + 0.5f, 0.5f, 1f, 0f, camControllerCutScene) );

			// 18 vo 3
			eq.Add(new CSEventSubtitles(n + 4f, LocalizationManager.Get("CUTSCENE_INTRO_02"), null, NGUI_CutScene.PortraitLayout.Right) );





			// The cursor moves from 10 to 17.5. The next cut starts fading at 17.5 and switches to
			// Camera Shot 2 at 18. The subtitle below is written as the absolute time 18.5 and
			// will not move if this increment changes.
			n += 7.5f;

			eq.Add(new CSEventFadeFromBlack(n, 0.5f, 0f, 1f, camControllerCutScene) );
			eq.Add(new CSEventCameraPath(n + 0.5f, string.Empty, camControllerCutScene, goRigStormAtSea.transform.FindChild("Galleon/grp_Galleon_GlobalMove/grp_Galleon_Bones/bAux_Galleon_Root/bAux_Galleon_Sway/Camera Shot 2").transform, CutSceneCameraController.CameraMode.Smooth) );

			
			// 25
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.GlobalFog, true, new System.Object[] { GlobalFog.FogMode.ExponentialSquared, 31.1f, 0.01f, 36.8f, -20.8f, Helpers.GetColorFromRGBA(24, 28, 40, 255) } ));
			// The fourth and fifth values drop to 10 and 3 for this shot.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.5f, 0.5f, 10f, 3f, 0f } ));
			// Focus moves to the miner, who is parented to the pilot locator, with 5 as the last
			// value.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorMiner.cachedTransform, 5f } ));


			// Fade in at 18, completing the cut started at 17.5.
			eq.Add(new CSEventFadeFromBlack(n + 0.5f, 0.5f, 1f, 0f, camControllerCutScene) );

			// 25
			eq.Add(new CSEventSubtitles(18.5f, LocalizationManager.Get("CUTSCENE_INTRO_03"), null, NGUI_CutScene.PortraitLayout.Right) );





			// The cursor moves from 17.5 to 23. Camera Shot 3 appears at 23.5, and the absolute
			// subtitle at 24.5 lands 1.5 after the cursor.
			n += 5.5f;

			eq.Add(new CSEventFadeFromBlack(n, 0.5f, 0f, 1f, camControllerCutScene) );
			
			// The wizard's tools are hidden and his staff set false at 23, when the fade-out
			// starts, half a unit before the shot that focuses on him.
			eq.Add(new CSEventActorHideAllTools(n, actorCamphryMageflower));
			eq.Add(new CSEventActorPropChange(n, actorCamphryMageflower, "staff", false));

			// Camera Shot 3 hangs under the same sway bone as the other galleon shots.
			eq.Add(new CSEventCameraPath(n + 0.5f, string.Empty, camControllerCutScene, goRigStormAtSea.transform.FindChild("Galleon/grp_Galleon_GlobalMove/grp_Galleon_Bones/bAux_Galleon_Root/bAux_Galleon_Sway/Camera Shot 3").transform, CutSceneCameraController.CameraMode.Smooth) );

			// 33
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.GlobalFog, true, new System.Object[] { GlobalFog.FogMode.ExponentialSquared, 31.1f, 0.01f, 36.8f, -20.8f, Helpers.GetColorFromRGBA(24, 28, 40, 255) } ));
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.5f, 0.5f, 10f, 3f, 0f } ));
			// Focus on the wizard with last value 2.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorCamphryMageflower.cachedTransform, 2f } ));


			eq.Add(new CSEventFadeFromBlack(n + 0.5f, 0.5f, 1f, 0f, camControllerCutScene) );

			// 33
			eq.Add(new CSEventSubtitles(24.5f, LocalizationManager.Get("CUTSCENE_INTRO_04"), null, NGUI_CutScene.PortraitLayout.Right) );





			// The cursor moves from 23 to 28.5. Camera Shot 4 appears at 29, and its absolute
			// subtitle at 31 sits 2.5 after the cursor.
			n += 5.5f;

			eq.Add(new CSEventFadeFromBlack(n, 0.5f, 0f, 1f, camControllerCutScene) );
			eq.Add(new CSEventCameraPath(n + 0.5f, string.Empty, camControllerCutScene, goRigStormAtSea.transform.FindChild("Galleon/grp_Galleon_GlobalMove/grp_Galleon_Bones/bAux_Galleon_Root/bAux_Galleon_Sway/Camera Shot 4").transform, CutSceneCameraController.CameraMode.Smooth) );

			// 40
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.GlobalFog, true, new System.Object[] { GlobalFog.FogMode.ExponentialSquared, 31.1f, 0.01f, 36.8f, -20.8f, Helpers.GetColorFromRGBA(24, 28, 40, 255) } ));
			// Fourth and fifth values are 15 and 4.4 for this shot.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.5f, 0.5f, 15f, 4.4f, 0f } ));
			// Focus on the female peasant, who is parented to the crow's nest locator.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorPeasantFemale1.cachedTransform, 2f } ));


			eq.Add(new CSEventFadeFromBlack(n + 0.5f, 0.5f, 1f, 0f, camControllerCutScene) );

			// 40
			eq.Add(new CSEventSubtitles(31f, LocalizationManager.Get("CUTSCENE_INTRO_05"), null, NGUI_CutScene.PortraitLayout.Right) );





			// The cursor moves from 28.5 to 34.5, and Camera Shot 5 appears at 35.
			n += 6f;

			eq.Add(new CSEventFadeFromBlack(n, 0.5f, 0f, 1f, camControllerCutScene) );
			eq.Add(new CSEventCameraPath(n + 0.5f, string.Empty, camControllerCutScene, goRigStormAtSea.transform.FindChild("Galleon/grp_Galleon_GlobalMove/grp_Galleon_Bones/bAux_Galleon_Root/bAux_Galleon_Sway/Camera Shot 5").transform, CutSceneCameraController.CameraMode.Smooth) );

			// 48
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.GlobalFog, true, new System.Object[] { GlobalFog.FogMode.ExponentialSquared, 30.2f, 0.01f, 80.87f, -5.3f, Helpers.GetColorFromRGBA(24, 28, 40, 255) } ));
			// Fourth and fifth values are 20 and 3.5, the largest fourth value in the storm
			// sequence.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.5f, 0.5f, 20f, 3.5f, 0f } ));
			
			// Fade in at 35, with the camera change and the fog and gamma updates sharing that
			// time.
			eq.Add(new CSEventFadeFromBlack(n + 0.5f, 0.5f, 1f, 0f, camControllerCutScene) );
		

			// Focus on the male peasant on the main deck at 35. Unlike the earlier shots, it is
			// queued after the fade event rather than before it.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorPeasantMale1.cachedTransform, 2f } ));




			// 8 climax
			n += 4.5f;

			// The cursor is now 39. The fade-out starts here, and every n + 0.5 event below lands
			// at 39.5. There the storm look is replaced: HSV on, photo filter, fog and bloom off,
			// BrightnessContrastGamma lowered.
			eq.Add(new CSEventFadeFromBlack(n, 0.5f, 0f, 1f, camControllerCutScene) );

			// HSV is enabled with three floats, 0, 6 and 0. The reunion branch enables it with the
			// same values.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.HueSaturationValue, true, new System.Object[] { 0.0f, 6.0f, 0.0f } ));
			// These disabling calls still carry full parameter arrays copied from the opening.
			// With the flag false the values are passed, but the component is being turned off.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.PhotoFilter, false, new System.Object[] { Helpers.GetColorFromRGBA(24, 65, 120, 255), 0.777f } ));
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.GlobalFog, false, new System.Object[] { GlobalFog.FogMode.ExponentialSquared, 31.1f, 0.01f, 20f, 12.8f, Helpers.GetColorFromRGBA(24, 28, 40, 255) } ));
			// The first value drops from 1 to 0.5 and the last three to 0.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 0.5f, 0.5f, 0.5f, 0f, 0f, 0f } ));
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.BloomAndFlares, false, new System.Object[] { 1f, 0.4f, 14.7f, 0.31f } ));
			// Day/night ambience is flipped to true at 39.5; the opening set it to false at time
			// 0.
			eq.Add(new CSEventAmbienceDayNight(n + 0.5f, true) );

			// The move path runs from node 3 to node 4, and the look path repeats node 3 twice, so
			// only the camera position travels.
			ePath = new CSEventCameraPath(n + 0.5f, "CutScenes/Intro/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_3", "Intro_MovePoint_4" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_3", "Intro_LookPoint_3" };
			eq.Add(ePath);

			// 40
			eq.Add(new CSEventFadeFromBlack(n + 0.5f, 2.5f, 1f, 0f, camControllerCutScene) );


			// 44
			eCameraSlide = new CSEventCameraSlide(n + 0.5f, 1f, 20f);
			eq.Add(eCameraSlide );


			// Absolute time 38.2, which is 0.8 before the climax fade starts at 39.
			eq.Add(new CSEventSubtitles(38.2f, LocalizationManager.Get("CUTSCENE_INTRO_06"), null, NGUI_CutScene.PortraitLayout.Right) );

			// At 42 (n + 3) Bernard is snapped to a new spot with -93 degrees about Y and then
			// sent walking at his own walkingSpeed. The placement is queued before the move at the
			// same time value.
			eq.Add(new CSEventActorPosition(n + 3f, actorBernard, new Vector3(150.7f, 5.56f, 310.7f), new Vector3(0f, -93f, 0f), true));
			eq.Add(new CSEventActorMove(n + 3f, actorBernard, new Vector3(120f, 5.25f, 376.6f), actorBernard.walkingSpeed));

			// Fade out at 43.5. Half a unit later, at 44, a new path from nodes 5 to 6 starts with
			// the fade back in.
			eq.Add(new CSEventFadeFromBlack(n + 4.5f, 0.5f, 0f, 1f, camControllerCutScene) );

			ePath = new CSEventCameraPath(n + 5f, "CutScenes/Intro/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_5", "Intro_MovePoint_6" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_5", "Intro_LookPoint_6" };
			// Move and look paths both have two distinct nodes here, so position and view change
			// together during the 25-unit slide.
			eq.Add(ePath);

			// 44
			eq.Add(new CSEventCameraSlide(n + 5f, 1f, 25f) );
			// 44
			eq.Add(new CSEventCameraComponent(n + 5f, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 0.5f, 0.5f, 0.5f, 5f, 0f, 0f } ));

			// Fade in at 44, completing the cut.
			eq.Add(new CSEventFadeFromBlack(n + 5f, 0.5f, 1f, 0f, camControllerCutScene) );



			// Absolute 45.5, which is n + 6.5 with n = 39.
			eq.Add(new CSEventSubtitles(45.5f, LocalizationManager.Get("CUTSCENE_INTRO_07"), null, NGUI_CutScene.PortraitLayout.Right) );

			// Bernard switches to the waving walk clip at 47.5 and back to the plain walk at 49,
			// with 0.3 as the last argument both times. The waving clip is removed at 77; the
			// plain walking clip is not.
			eq.Add(new CSEventActorAnimation(n + 8.5f, actorBernard, "walking_unarmed_waving", true, 0.3f));
			eq.Add(new CSEventSubtitles(47.2f, LocalizationManager.Get("CUTSCENE_INTRO_08"), null, NGUI_CutScene.PortraitLayout.Right) );

			eq.Add(new CSEventActorAnimation(n + 10f, actorBernard, "walking_unarmed_male", true, 0.3f));
			// This line alone uses the Left layout. All other spoken intro lines use Right, and
			// only the closing blank subtitle also uses Left.
			eq.Add(new CSEventSubtitles(48.6f, LocalizationManager.Get("CUTSCENE_INTRO_09"), null, NGUI_CutScene.PortraitLayout.Left) );






			// A quicker cut: a 0.25 fade out at 50.75 and a 0.25 fade in at 51, half the length of
			// the earlier 0.5 pairs.
			eq.Add(new CSEventFadeFromBlack(n + 11.75f, 0.25f, 0f, 1f, camControllerCutScene) );
			eq.Add(new CSEventFadeFromBlack(n + 12f, 0.25f, 1f, 0f, camControllerCutScene) );

			// 50
			// new leap
			ePath = new CSEventCameraPath(n + 12f, "CutScenes/Intro/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_7a", "Intro_MovePoint_7b" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_7a", "Intro_LookPoint_7b" };
			// New path at 51 with distinct a and b nodes for both move and look, paired with a
			// short 4-unit slide.
			eq.Add(ePath);

			// 50
			eq.Add(new CSEventCameraSlide(n + 12f, 1f, 4f) );

			// The jumper locator's position and euler rotation are read now, while the queue is
			// built, and copied into the event as plain vectors. The leap rig was deactivated at
			// the start of this branch, but Transform.FindChild still finds inactive children and
			// reports their transforms.
			eq.Add(new CSEventActorPosition(n + 12f, actorBernard, goRigLeapOfFail.transform.FindChild("loc_LOF_Jumper").position, goRigLeapOfFail.transform.FindChild("loc_LOF_Jumper").rotation.eulerAngles, true));
			// Bernard's LOD group is given a zero vector and 0 at 51, the same treatment the other
			// scenes give their close-up actors.
			eq.Add(new CSEventGameObjectLODGroup(n + 12f, actorBernard.lodGroup, Vector3.zero, 0));
			eq.Add(new CSEventActorHideAllTools(n + 12f, actorBernard));
			// The rig switched off directly at build time is turned on here at 51 with
			// RewindAndPlay. The mesh child uses NotImportant as its mode, while the hand cart
			// plays a named clip.
			eq.Add(new CSEventGameObjectActivate(n + 12f, goRigLeapOfFail, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay) );
			eq.Add(new CSEventGameObjectActivate(n + 12f, goRigLeapOfFail.transform.FindChild("msh_Barracks_LOF_Append").gameObject, true, CSEventGameObjectActivate.AnimationMode.NotImportant) );
			// The hand cart and Bernard's animation root both play the clip named
			// cutscene_intro_leapoffail at 51, so the two animations start at the same time value.
			eq.Add(new CSEventGameObjectActivate(n + 12f, goRigLeapOfFail.transform.FindChild("loc_LOF_HandCart/Cart Hand Pulled").gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_intro_leapoffail") );
			
			// This clip name is one of the two removed from Bernard at 77.
			eq.Add(new CSEventGameObjectActivate(n + 12f, actorBernard.aiAnimation.animationRootObject.gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_intro_leapoffail") );
			eq.Add(new CSEventActorHideAllTools(n + 12f, actorBernard) );



			// 52 vo 07
			eq.Add(new CSEventSubtitles(49.9f, LocalizationManager.Get("CUTSCENE_INTRO_10"), null, NGUI_CutScene.PortraitLayout.Right) );



			// 58 vo 08 // to 1 before transition
			ePath = new CSEventCameraPath(n + 18f, "CutScenes/Intro/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Path at 57 (n + 18) with repeated nodes, a fixed shot held under the subtitle at the
			// absolute time 56.1.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_8", "Intro_MovePoint_8" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_8", "Intro_LookPoint_8" };
			eq.Add(ePath);

			// 59
			eq.Add(new CSEventCameraSlide(n + 18f, 1f, 1f) );
			// Absolute 56.1, which is 0.9 before the path change at 57.
			eq.Add(new CSEventSubtitles(56.1f, LocalizationManager.Get("CUTSCENE_INTRO_11"), null, NGUI_CutScene.PortraitLayout.Right) );


			// The cursor jumps by 23.2 from 39 to 62.2. The fades below run at 62.45 and 62.7, and
			// the barbican path starts at 62.7.
			n += 23.2f;

			// 59 barbican



			eq.Add(new CSEventFadeFromBlack(n + 0.25f, 0.25f, 0f, 1f, camControllerCutScene) );
			// Fade in at 62.7, a quarter unit after the 0.25 fade-out that started at 62.45.
			eq.Add(new CSEventFadeFromBlack(n + 0.5f, 0.25f, 1f, 0f, camControllerCutScene) );
			ePath = new CSEventCameraPath(n + 0.5f, "CutScenes/Intro/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Five move nodes are paired with two identical look nodes, so the camera position
			// travels while the look path stays on a single node.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_9a", "Intro_MovePoint_9b", "Intro_MovePoint_9c", "Intro_MovePoint_9d", "Intro_MovePoint_9e" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_9", "Intro_LookPoint_9" };
			// The path is queued at 62.7, the same time as the fade-in above.
			eq.Add(ePath);

			// 59
			eq.Add(new CSEventCameraSlide(n + 0.5f, 1f, 7f) );

			// 65 vo 09
			eq.Add(new CSEventSubtitles(63.4f, LocalizationManager.Get("CUTSCENE_INTRO_12"), null, NGUI_CutScene.PortraitLayout.Right) );
			// The cursor moves from 62.2 to 67.2, so the final path starts at 67.7. The absolute
			// subtitle at 70.4 is n + 3.2.
			n += 5f;

			// final camera move
			ePath = new CSEventCameraPath(n + 0.5f, "CutScenes/Intro/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Three move nodes with a fixed look node, played over a 5-unit slide.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_10a", "Intro_MovePoint_10b", "Intro_MovePoint_10d" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_10", "Intro_LookPoint_10" };
			// The path is queued at 67.7, with its slide and depth of field at the same time
			// value.
			eq.Add(ePath);

			// 65
			eq.Add(new CSEventCameraSlide(n + 0.5f, 1f, 5f) );

			// Focus returns to Bernard for the final shot, with last value 2.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 2f } ));

			// 67 vo 10
			eq.Add(new CSEventSubtitles(70.4f, LocalizationManager.Get("CUTSCENE_INTRO_13"), null, NGUI_CutScene.PortraitLayout.Right) );


			// The end is pinned at 75 instead of derived from n, so shifting earlier beats does
			// not move the ending. The blank subtitle and a 2-unit fade start at 75, and the real
			// end events follow at 77.
			n = 75f;

			// blank sub to give vo time to finish, ensures vo won't overlap gsm events
			eq.Add(new CSEventSubtitles(n, string.Empty, null, NGUI_CutScene.PortraitLayout.Left) );


			// 73
			eq.Add(new CSEventFadeFromBlack(n, 2f, 0f, 1f, camControllerCutScene) );

			// real end
			eq.Add(new CSEventEndScene(n + 2f) );
			// Ending sequence at 77: end event, shutters, camera swap back to main, GUI on, and a
			// fade on the main controller, all at the same time value.
			eq.Add(new CSEventUIShutters(n + 2f, false) );
			// The cutscene camera is switched off before the main camera is switched on, the
			// reverse of the opening pair.
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerCutScene.gameObject, false, NormalizedViewportMode.Undefined) );
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerMain.gameObject, true, NormalizedViewportMode.Undefined) );
			// The GUI comes back at 77; it was hidden at time 0.
			eq.Add(new CSEventGUIToggle(n + 2f, true) );


			// This fade runs on camControllerMain, the camera switched on in the same tick, rather
			// than on the cutscene controller used for every earlier fade.
			eq.Add(new CSEventFadeFromBlack(n + 2f, 1f, 1f, 0f, camControllerMain) );



			// 77 stop
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorCamphryMageflower, "cutscene_highseas_cabinwindow") );
			// Each clip name matches the one started on that actor's animation root at time 0, and
			// all six are removed at 77.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorPeasantFemale1, "cutscene_highseas_crowsnest") );
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorStonecutter, "cutscene_highseas_forecastle") );
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorPeasantMale1, "cutscene_highseas_maindeck") );
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorMiner, "cutscene_highseas_pilot") );
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorFarmer, "cutscene_highseas_shrouds") );
			
			// Bernard's waving and leap clips are removed at 77.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorBernard, "walking_unarmed_waving") );
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorBernard, "cutscene_intro_leapoffail") );
			
			// Rig clips are removed through each child's legacy animation property, looked up
			// again by path. A child without an Animation component would hand null to the event.
			eq.Add(new CSEventGameObjectAnimationRemove(n + 2f, goRigStormAtSea.transform.FindChild("Galleon").animation, "cutscene_highseas_galleon") );
			eq.Add(new CSEventGameObjectAnimationRemove(n + 2f, goRigStormAtSea.transform.FindChild("Ocean").animation, "cutscene_highseas_ocean") );
			eq.Add(new CSEventGameObjectAnimationRemove(n + 2f, goRigStormAtSea.transform.FindChild("HighSeas_Template").animation, "cutscene_highseas_rig") );
			eq.Add(new CSEventGameObjectAnimationRemove(n + 2f, goRigStormAtSea.transform.FindChild("HighSeas_Template/grp_Locators/bAux_HighSeas_loc_Octopus/Octopus").animation, "cutscene_highseas_octopus") );
			
			// The storm rig is switched off at 77 with RewindAndPlay as its mode, and the leap rig
			// with NotImportant.
			eq.Add(new CSEventGameObjectActivate(n + 2f, goRigStormAtSea, false, CSEventGameObjectActivate.AnimationMode.RewindAndPlay) );
			eq.Add(new CSEventGameObjectActivate(n + 2f, goRigLeapOfFail, false, CSEventGameObjectActivate.AnimationMode.NotImportant) );


			// The tutorial quest starts at 79, two units after the end events and the latest time
			// value in the intro.
			eq.Add(new CSEventQuest(n + 4f, "Tutorial 1: Navigation"));



			// end scene and set normal camera mode ----------------------------------------------------
			// 0 play eq on timer
			if(mAudioSource.clip != null) mAudioSource.Play();


		} else if(cutsceneName == "Story: Grim Discovery") { 
			
			// folder for subtitles
			mFolder = "en/cut scenes/grim discovery/";

			// characters
			goWorldEventBurningVillage = GameObject.Find("WorldEvents/Burning Village");	// turn on burning village event
			// The burning village and the bridge rig are looked up at build time. GameObject.Find
			// returns null for missing or inactive objects, and the village's GetComponent call
			// later in this branch would then throw while the queue is being built.
			goRigGrimDiscoveryBridge = FindCutsceneRig("Rig_GrimDiscoveryBridge");

			// set peasants to have panicked behaviour for this cutscene
			actorPeasantMale1.isPanicked = true;
			// Both peasants get their panicked flag immediately rather than through an event. The
			// flags are set after StateRecord has already run.
			actorPeasantFemale1.isPanicked = true;
			
			
			// audio
			eq.Add(new CSEventSoundtrackVolume(n, 0f));


			// fade out from controls cinematic
			eq.Add(new CSEventFadeFromBlack(0f, 0.5f, 0f, 1f, camControllerMain) );



			// n is still 0 from the top of the method when the soundtrack event above reads it. It
			// is set to zero explicitly here before the effect setup.
			n = 0f;


			// Bleach bypass and HSV are switched off at time 0, undoing the intro's look if it is
			// still in place.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BleachBypass, false, new System.Object[] { 0.4f }));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.HueSaturationValue, false, new System.Object[] { 0f, 0f, 0f }));
			// BrightnessContrastGamma values are 1, 0.75, 0.5, 20, 1, 0, a different second value
			// from the intro's 0.5.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.75f, 0.5f, 20f, 1f, 0f } ));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BloomAndFlares, true, new System.Object[] { 1f, 0.4f, 14.7f, 0.31f } ));
				


			// The GUI is hidden at 0, half a unit before the shutters, the actor pause and the
			// camera swap at 0.5.
			eq.Add(new CSEventGUIToggle(0f, false) );

			eq.Add(new CSEventUIShutters(0.5f, true) );
			// All actors are paused at 0.5 with two true flags and released at 153.2 with false,
			// true.
			eq.Add(new CSEventActorTogglePauseAll(0.5f, true, true));
		
			// The barbican portal is looked up now and toggled false at 0.5. A second lookup
			// toggles it true at 150.2 (n + 79 with n = 71.2), shortly before the end.
			eq.Add(new CSEventPortal(0.5f, GameObject.Find("Portals/Portal: Barbican").GetComponent<AIPortal>(), false));
			// Day/night ambience is set to false at 0.5, the value the intro set at its own start.
			eq.Add(new CSEventAmbienceDayNight(0.5f, false) );

			// Camera swap at 0.5, after the 0.5-unit fade on the main controller that starts at 0.
			eq.Add(new CSEventCameraActivation(0.5f, camControllerMain.gameObject, false, NormalizedViewportMode.Undefined) );
			eq.Add(new CSEventCameraActivation(0.5f, camControllerCutScene.gameObject, true, NormalizedViewportMode.Undefined) );
			// The cutscene camera fades from 1 to 0 over 4 starting at 0.5, the longest opening
			// fade of this branch.
			eq.Add(new CSEventFadeFromBlack(0.5f, 4f, 1f, 0f, camControllerCutScene) );


			// set-up scene ----------------------------------------------------------------------------
			eq.Add(new CSEventActorResetAll(0.5f));

			// Thirteen actors are enabled at 0.5, after the reset queued at the same time value.
			eq.Add(new CSEventActorSetActive(0.5f, actorAdvisor, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorBernard, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorGoblinRaidCaptain, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorGoblinRaidSergeant, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorGoblinRaidScout, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorGoblinSlaveSpitRig, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorGoblinWarrior1, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorGoblinArcher1, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorMiner, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorStonecutter, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorWoodcutter, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorPeasantMale1, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorPeasantFemale1, true));

			
			// The raid leaders and two warriors are placed at fixed coordinates with only a Y
			// rotation. They are placed again at 50.2 and 65.2 for later shots.
			eq.Add(new CSEventActorPosition(0.5f, actorGoblinRaidCaptain, new Vector3(258.8628f, 51.56711f, 584.3904f),	new Vector3(0f, 114.6282f, 0f), true));
			eq.Add(new CSEventActorPosition(0.5f, actorGoblinRaidSergeant, new Vector3(263.0533f, 51.29309f, 589.611f),		new Vector3(0f, 131.0223f, 0f), true));
			eq.Add(new CSEventActorPosition(0.5f, actorGoblinRaidScout, new Vector3(288.613f, 37.88f, 573.91f),				new Vector3(0f, 92.8482f, 0f), true));
			eq.Add(new CSEventActorPosition(0.5f, actorGoblinWarrior1, new Vector3(244.8436f, 52.01491f, 583.4186f),		new Vector3(0f, 47f, 0f), true));
			eq.Add(new CSEventActorPosition(0.5f, actorGoblinArcher1, new Vector3(246.4f, 52.18257f, 589.9f),				new Vector3(0f, 79.2f, 0f), true));

			// The spit-rig goblin is placed apart from the others and is used again only at 68.2.
			// It then moves to the fourth barbican waypoint at speed 14, twice the 7 given to the
			// other goblins.
			eq.Add(new CSEventActorPosition(0.5f, actorGoblinSlaveSpitRig, new Vector3(941.3303f, 5.693769f, 1254.867f), new Vector3(0f, 64.48672f, 0f), true));

			// The scout gets a spyglass and the captain loses his shield. Both changes are
			// repeated with the same values at 50.2.
			eq.Add(new CSEventActorPropChange(0.5f, actorGoblinRaidScout, "spyglass", true));			
			eq.Add(new CSEventActorPropChange(0.5f, actorGoblinRaidCaptain, "shield", false));





			ePath = new CSEventCameraPath(0.5f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Four move nodes with a look path fixed on node 3, played over a 6.5-unit slide from
			// 0.5.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_1", "Intro_MovePoint_2", "Intro_MovePoint_3", "Intro_MovePoint_4" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_3", "Intro_LookPoint_3" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(0.5f, 1f, 6.5f) );




			// The three goblin leaders start their scene clips at 1.9, with blend 0. Each of these
			// names is removed at 153.2.
			eq.Add(new CSEventActorAnimation(1.9f, actorGoblinRaidCaptain, "cutscene_grimdiscovery_goblincaptain", true, 0f));
			eq.Add(new CSEventActorAnimation(1.9f, actorGoblinRaidSergeant, "cutscene_grimdiscovery_goblinsergeant", true, 0f));
			eq.Add(new CSEventActorAnimation(1.9f, actorGoblinRaidScout, "cutscene_grimdiscovery_goblinscout", true, 0f));


			// 13
			n += 11.2f;

			// n is 11.2 here, so the sergeant's first line lands at 11.2. The next += 3 makes the
			// exchange below relative to 14.2.
			eq.Add(new CSEventSubtitles(n, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_00"), actorGoblinRaidSergeant, NGUI_CutScene.PortraitLayout.Right) );

			// 19 
			// cut new move
			n += 3f;


			// captain listens
			ePath = new CSEventCameraPath(n, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Captain and sergeant alternate on two fixed cameras. Each exchange queues a new path
			// with the same node pair, a one-unit slide and the speaker's subtitle at one time
			// value: captain at 14.2, sergeant at 19.9, captain at 22.7, and so on.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_5_Captain", "Intro_MovePoint_5_Captain" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_4_Captain", "Intro_LookPoint_4_Captain" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n, 1f, 1f) );
			eq.Add(new CSEventSubtitles(n, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_01"), actorGoblinRaidCaptain, NGUI_CutScene.PortraitLayout.Right) );

			// Focus is on the captain with 10 at 14.2. No later depth-of-field event appears until
			// the roll-out at 50.2, so this focus covers both cameras.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorGoblinRaidCaptain.cachedTransform, 10f } ));




			// Sergeant camera at 19.9 (n + 5.7).
			ePath = new CSEventCameraPath(n + 5.7f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_5_Sergeant", "Intro_MovePoint_5_Sergeant" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_4_Sergeant", "Intro_LookPoint_4_Sergeant" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 5.7f, 1f, 1f) );
			eq.Add(new CSEventSubtitles(n + 5.7f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_02"), actorGoblinRaidSergeant, NGUI_CutScene.PortraitLayout.Right) );




			// Captain camera again at 22.7.
			ePath = new CSEventCameraPath(n + 8.5f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_5_Captain", "Intro_MovePoint_5_Captain" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_4_Captain", "Intro_LookPoint_4_Captain" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 8.5f, 1f, 1f) );
			eq.Add(new CSEventSubtitles(n + 8.5f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_03"), actorGoblinRaidCaptain, NGUI_CutScene.PortraitLayout.Right) );


			// Sergeant at 28.2, with the captain answering at 29.5.
			ePath = new CSEventCameraPath(n + 14f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_5_Sergeant", "Intro_MovePoint_5_Sergeant" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_4_Sergeant", "Intro_LookPoint_4_Sergeant" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 14f, 1f, 1f) );
			eq.Add(new CSEventSubtitles(n + 14f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_04"), actorGoblinRaidSergeant, NGUI_CutScene.PortraitLayout.Right) );


			// Captain camera at 29.5.
			ePath = new CSEventCameraPath(n + 15.3f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_5_Captain", "Intro_MovePoint_5_Captain" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_4_Captain", "Intro_LookPoint_4_Captain" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 15.3f, 1f, 1f) );
			eq.Add(new CSEventSubtitles(n + 15.3f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_05"), actorGoblinRaidCaptain, NGUI_CutScene.PortraitLayout.Right) );


			// Sergeant at 34.2.
			ePath = new CSEventCameraPath(n + 20f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_5_Sergeant", "Intro_MovePoint_5_Sergeant" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_4_Sergeant", "Intro_LookPoint_4_Sergeant" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 20f, 1f, 1f) );
			eq.Add(new CSEventSubtitles(n + 20f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_06"), actorGoblinRaidSergeant, NGUI_CutScene.PortraitLayout.Right) );


			// Captain at 35.4. The two captain lines below at 35.4 and 40.2 share this camera.
			ePath = new CSEventCameraPath(n + 21.2f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_5_Captain", "Intro_MovePoint_5_Captain" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_4_Captain", "Intro_LookPoint_4_Captain" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 21.2f, 1f, 1f) );

			eq.Add(new CSEventSubtitles(n + 21.2f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_07"), actorGoblinRaidCaptain, NGUI_CutScene.PortraitLayout.Right) );
			// Second captain line at 40.2 with no new path, because the captain's camera is
			// already active.
			eq.Add(new CSEventSubtitles(n + 26f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_08"), actorGoblinRaidCaptain, NGUI_CutScene.PortraitLayout.Right) );


			// Sergeant at 42.4.
			ePath = new CSEventCameraPath(n + 28.2f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_5_Sergeant", "Intro_MovePoint_5_Sergeant" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_4_Sergeant", "Intro_LookPoint_4_Sergeant" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 28.2f, 1f, 1f) );
			eq.Add(new CSEventSubtitles(n + 28.2f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_09"), actorGoblinRaidSergeant, NGUI_CutScene.PortraitLayout.Right) );


			// Captain at 44.2.
			ePath = new CSEventCameraPath(n + 30f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_5_Captain", "Intro_MovePoint_5_Captain" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_4_Captain", "Intro_LookPoint_4_Captain" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 30f, 1f, 1f) );
			eq.Add(new CSEventSubtitles(n + 30f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_10"), actorGoblinRaidCaptain, NGUI_CutScene.PortraitLayout.Right) );


			// Sergeant at 46.4.
			ePath = new CSEventCameraPath(n + 32.2f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_5_Sergeant", "Intro_MovePoint_5_Sergeant" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_4_Sergeant", "Intro_LookPoint_4_Sergeant" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 32.2f, 1f, 1f) );
			eq.Add(new CSEventSubtitles(n + 32.2f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_11"), actorGoblinRaidSergeant, NGUI_CutScene.PortraitLayout.Right) );


			// The last exchange puts the captain on camera at 48.0, 1.2 before the fade starts.
			ePath = new CSEventCameraPath(n + 33.8f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_5_Captain", "Intro_MovePoint_5_Captain" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_4_Captain", "Intro_LookPoint_4_Captain" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 33.8f, 1f, 1f) );
			eq.Add(new CSEventSubtitles(n + 33.8f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_12"), actorGoblinRaidCaptain, NGUI_CutScene.PortraitLayout.Right) );




			// 48
			n += 35f;
			// The cursor moves to 49.2 (14.2 + 35). The fade starts here, and the next shot begins
			// one unit later at 50.2.
			eq.Add(new CSEventFadeFromBlack(n, 1f, 0f, 1f, camControllerCutScene) );


			// transition cut
			eq.Add(new CSEventFadeFromBlack(n + 1f, 1f, 1f, 0f, camControllerCutScene) );
			// A blank subtitle at 50.2 clears the captain's last line as the roll-out begins.
			eq.Add(new CSEventSubtitles(n + 1f, string.Empty, null, NGUI_CutScene.PortraitLayout.Left) );

			// 48 roll out
			ePath = new CSEventCameraPath(n + 1f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_6", "Intro_MovePoint_6" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_5", "Intro_LookPoint_5" };
			// Fixed roll-out camera at 50.2 with repeated move and look nodes, under a 6.5-unit
			// slide.
			eq.Add(ePath);

			// 48
			eq.Add(new CSEventCameraSlide(n + 1f, 1f, 6.5f) );
			// Focus returns to the captain at 50.2 with last value 10.
			eq.Add(new CSEventCameraComponent(n + 1f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorGoblinRaidCaptain.cachedTransform, 10f } ));

			// First value drops to 0.5 and the fourth and fifth become 10 and 1.
			eq.Add(new CSEventCameraComponent(n + 1f, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 0.5f, 0.5f, 0.5f, 10f, 1f, 0f } ));



			// characters outside
			eq.Add(new CSEventActorPropChange(n + 1f, actorGoblinRaidScout, "spyglass", true));
			// Same prop values as during setup, queued again at 50.2.
			eq.Add(new CSEventActorPropChange(n + 1f, actorGoblinRaidCaptain, "shield", false));

			

			// Captain and sergeant are relocated outside at 50.2. The sergeant then runs at his
			// runningSpeed to (629, 22, 166), the same target given to both peasants.
			eq.Add(new CSEventActorPosition(n + 1f, actorGoblinRaidCaptain, new Vector3(568.5665f, 3.36795f, 427.6061f),	new Vector3(0f, 274.0269f, 0f), true));
			eq.Add(new CSEventActorPosition(n + 1f, actorGoblinRaidSergeant, new Vector3(569.7693f, 3.086836f, 433.9593f),	new Vector3(0f, 144.1497f, 0f), true));
			// This move is queued after the sergeant's placement at the same time value.
			eq.Add(new CSEventActorMove(n + 1f, actorGoblinRaidSergeant, new Vector3(629f, 22f, 166f), actorGoblinRaidSergeant.runningSpeed));


			// The peasants are placed a few units from the goblins and, below, sent running to the
			// same point as the sergeant.
			eq.Add(new CSEventActorPosition(n + 1f, actorPeasantMale1, new Vector3(576f, 4f, 408.5f), new Vector3(0f, 171f, 0f), true));
			eq.Add(new CSEventActorPosition(n + 1f, actorPeasantFemale1, new Vector3(571f, 3.3f, 420f), new Vector3(0f, 185f, 0f), true));
			eq.Add(new CSEventActorMove(n + 1f, actorPeasantMale1, new Vector3(629f, 22f, 166f), actorPeasantMale1.runningSpeed));
			// Each peasant moves at its own runningSpeed, so arrival times may differ.
			eq.Add(new CSEventActorMove(n + 1f, actorPeasantFemale1, new Vector3(629f, 22f, 166f), actorPeasantFemale1.runningSpeed));

			// burning village
			eq.Add(new CSEventWorldEvent(n + 1f, goWorldEventBurningVillage.GetComponent<WorldEventBurningVillage>()));

			// 51
			n += 3f;

			// captain speech
			eq.Add(new CSEventActorAnimation(n, actorGoblinRaidCaptain, "cutscene_grimdiscovery_goblincaptain_listenup", true, 0.5f, QueueMode.PlayNow, PlayMode.StopSameLayer));
			// The cursor is 52.2. The talking clip is toggled on and off around each subtitle:
			// true at 52.5, false 56.5, true 56.9, false 59.0, true 59.3, false 62.0, true 62.6,
			// false at 64.5.
			eq.Add(new CSEventActorAnimation(n + 0.3f, actorGoblinRaidCaptain, "goblin_talking_01", true, 0f, QueueMode.PlayNow, PlayMode.StopSameLayer));
			// Captain's speech opens at 52.5 with the Left layout.
			eq.Add(new CSEventSubtitles(n + 0.3f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_13"), actorGoblinRaidCaptain, NGUI_CutScene.PortraitLayout.Left) );

			// Each toggle passes 0.1 as blend, with PlayNow and StopSameLayer.
			eq.Add(new CSEventActorAnimation(n + 4.3f, actorGoblinRaidCaptain, "goblin_talking_01", false, 0.1f, QueueMode.PlayNow, PlayMode.StopSameLayer));
			eq.Add(new CSEventActorAnimation(n + 4.7f, actorGoblinRaidCaptain, "goblin_talking_01", true, 0.1f, QueueMode.PlayNow, PlayMode.StopSameLayer));
			eq.Add(new CSEventActorAnimation(n + 6.8f, actorGoblinRaidCaptain, "goblin_talking_01", false, 0.1f, QueueMode.PlayNow, PlayMode.StopSameLayer));
			// Second speech line at 59.2.
			eq.Add(new CSEventSubtitles(n + 7f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_14"), actorGoblinRaidCaptain, NGUI_CutScene.PortraitLayout.Left) );

			eq.Add(new CSEventActorAnimation(n + 7.1f, actorGoblinRaidCaptain, "goblin_talking_01", true, 0.1f, QueueMode.PlayNow, PlayMode.StopSameLayer));
			eq.Add(new CSEventActorAnimation(n + 9.8f, actorGoblinRaidCaptain, "goblin_talking_01", false, 0.1f, QueueMode.PlayNow, PlayMode.StopSameLayer));
			// Third speech line at 62.2.
			eq.Add(new CSEventSubtitles(n + 10f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_15"), actorGoblinRaidCaptain, NGUI_CutScene.PortraitLayout.Left) );

			eq.Add(new CSEventActorAnimation(n + 10.4f, actorGoblinRaidCaptain, "goblin_talking_01", true, 0.1f, QueueMode.PlayNow, PlayMode.StopSameLayer));


			// Fade out at 64.2. The speech clips end at 64.5 and the fade back in starts at 65.2.
			eq.Add(new CSEventFadeFromBlack(n + 12f, 1f, 0f, 1f, camControllerCutScene) );

			// end speech
			eq.Add(new CSEventActorAnimation(n + 12.3f, actorGoblinRaidCaptain, "goblin_talking_01", false, 0.1f, QueueMode.PlayNow, PlayMode.StopSameLayer));
			// The listen-up clip is set false at 64.5 together with the talking clip.
			eq.Add(new CSEventActorAnimation(n + 12.3f, actorGoblinRaidCaptain, "cutscene_grim_discovery_listenup", false, 0.5f, QueueMode.PlayNow, PlayMode.StopSameLayer));




			// Fade in at 65.2, with a blank subtitle and the barbican path at the same time value.
			eq.Add(new CSEventFadeFromBlack(n + 13f, 1f, 1f, 0f, camControllerCutScene) );
			eq.Add(new CSEventSubtitles(n + 13f, string.Empty, null, NGUI_CutScene.PortraitLayout.Left) );


			// transition out of here into front of the barbican
			ePath = new CSEventCameraPath(n + 13f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Move path 7 to 8 and look path 6 to 7, so both position and view change during the
			// 4-unit slide.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_7", "Intro_MovePoint_8" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_6", "Intro_LookPoint_7" };
			eq.Add(ePath);

			// 51
			// slide after move paths to account for move
			eq.Add(new CSEventCameraSlide(n + 13f, 1f, 4f) );
			// Focus is set on the barbican object's transform rather than on an actor.
			eq.Add(new CSEventCameraComponent(n + 13f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, goBarbican.transform, 10f } ));

			// ambience
			eq.Add(new CSEventAmbienceManager(n + 13f, true));


			// Waypoints are found by name at build time and only their current positions are
			// captured. Vector3 is a value type, so moving a waypoint later does not change these
			// targets, and a missing waypoint throws here.
			eq.Add(new CSEventActorPosition(n + 13f, actorGoblinRaidCaptain, GameObject.Find("Waypoint Goblin Barbican 1").transform.position, new Vector3(0f, 48.41824f, 0f), true));
			eq.Add(new CSEventActorPosition(n + 13f, actorGoblinRaidSergeant, GameObject.Find("Waypoint Goblin Barbican 2").transform.position, new Vector3(0f, 48.41824f, 0f), true));
			eq.Add(new CSEventActorPosition(n + 13f, actorGoblinRaidScout, GameObject.Find("Waypoint Goblin Barbican 1").transform.position, new Vector3(0f, 48.41824f, 0f), true));

			// Goblin moves are staggered one unit apart: scout 65.2, sergeant 66.2, spit-rig
			// goblin 68.2, captain 68.2, all toward barbican waypoints.
			eq.Add(new CSEventActorMove(n + 13f, actorGoblinRaidScout, GameObject.Find("Waypoint Goblin Barbican 2").transform.position, 7f));
			eq.Add(new CSEventActorMove(n + 14f, actorGoblinRaidSergeant, GameObject.Find("Waypoint Goblin Barbican 3").transform.position, 7f));
			eq.Add(new CSEventActorMove(n + 15f, actorGoblinSlaveSpitRig, GameObject.Find("Waypoint Goblin Barbican 4").transform.position, 14f)); 
			// The captain heads for waypoint 2 at 68.2, the same time the spit-rig goblin starts
			// toward waypoint 4.
			eq.Add(new CSEventActorMove(n + 16f, actorGoblinRaidCaptain, GameObject.Find("Waypoint Goblin Barbican 2").transform.position, 7f));

			// gates open
			eq.Add(new CSEventGameObjectActivate(n + 17f, goBarbican, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "Barbican Doors Open" ));






			// 15
			// about 8 seconds from gates open
			// characters pre-occupy before transition
			eq.Add(new CSEventActorPosition(n + 19f, actorBernard, goRigGrimDiscoveryBridge.transform.FindChild("Extras/loc_Bernard").position, goRigGrimDiscoveryBridge.transform.FindChild("Extras/loc_Bernard").rotation.eulerAngles, true));
			// At 71.2 (n + 19) the four villagers are placed on locators of the bridge rig,
			// reading position and euler rotation at build time.
			eq.Add(new CSEventActorPosition(n + 19f, actorWoodcutter, goRigGrimDiscoveryBridge.transform.FindChild("Extras/loc_Lumberjack").position, goRigGrimDiscoveryBridge.transform.FindChild("Extras/loc_Lumberjack").rotation.eulerAngles, true));
			eq.Add(new CSEventActorPosition(n + 19f, actorStonecutter, goRigGrimDiscoveryBridge.transform.FindChild("Extras/loc_Mason").position, goRigGrimDiscoveryBridge.transform.FindChild("Extras/loc_Mason").rotation.eulerAngles, true));
			eq.Add(new CSEventActorPosition(n + 19f, actorMiner, goRigGrimDiscoveryBridge.transform.FindChild("Extras/loc_Miner").position, goRigGrimDiscoveryBridge.transform.FindChild("Extras/loc_Miner").rotation.eulerAngles, true));

			// Each villager's animation root plays its own grim discovery clip at 71.2. Each name
			// is removed at 153.2.
			eq.Add(new CSEventGameObjectActivate(n + 19f, actorBernard.aiAnimation.animationRootObject.gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_grimdiscovery_bernard") );
			eq.Add(new CSEventGameObjectActivate(n + 19f, actorWoodcutter.aiAnimation.animationRootObject.gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_grimdiscovery_woodcutter") );
			eq.Add(new CSEventGameObjectActivate(n + 19f, actorStonecutter.aiAnimation.animationRootObject.gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_grimdiscovery_stonecutter") );
			eq.Add(new CSEventGameObjectActivate(n + 19f, actorMiner.aiAnimation.animationRootObject.gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_grimdiscovery_miner") );

			// The miner's back pickaxe is hidden at 71.2. He gets a right-hand pickaxe at 83.2.
			eq.Add(new CSEventActorPropChange(n + 19f, actorMiner, "pickaxeBack", false));

			// The scout moves on to waypoint 3 at 71.2.
			eq.Add(new CSEventActorMove(n + 19f, actorGoblinRaidScout, GameObject.Find("Waypoint Goblin Barbican 3").transform.position, 7f));

			// 34
			n += 19f;


			// slaves talk 1
			eq.Add(new CSEventSubtitles(n, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_16"), actorWoodcutter, NGUI_CutScene.PortraitLayout.Right) );

			// 37
			// ogre group reacts, sergeant runs through towards door
			eq.Add(new CSEventActorMove(n + 1f, actorGoblinRaidSergeant, GameObject.Find("Waypoint Goblin Barbican 4").transform.position, 7f));
			// After n becomes 71.2, the sergeant moves at 72.2 and the captain at 73.2, each
			// stepping one waypoint further.
			eq.Add(new CSEventActorMove(n + 2f, actorGoblinRaidCaptain, GameObject.Find("Waypoint Goblin Barbican 3").transform.position, 7f));

			// Miner line at 74.1, between the goblin moves.
			eq.Add(new CSEventSubtitles(n + 2.9f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_17"), actorMiner, NGUI_CutScene.PortraitLayout.Left) );

			// Scout reaches for waypoint 4 at 74.2.
			eq.Add(new CSEventActorMove(n + 3f, actorGoblinRaidScout, GameObject.Find("Waypoint Goblin Barbican 4").transform.position, 7f));

			// Stonecutter line at 75.8.
			eq.Add(new CSEventSubtitles(n + 4.6f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_18"), actorStonecutter, NGUI_CutScene.PortraitLayout.Right) );

			// The captain heads for waypoint 4 at 76.2, the last goblin move.
			eq.Add(new CSEventActorMove(n + 5f, actorGoblinRaidCaptain, GameObject.Find("Waypoint Goblin Barbican 4").transform.position, 7f));

			// The doors close at 82.2, at the same time value as the fade-out below.
			eq.Add(new CSEventGameObjectActivate(n + 11f, goBarbican, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "Barbican Doors Close" ));


			// transition
			eq.Add(new CSEventFadeFromBlack(n + 11f, 1f, 0f, 1f, camControllerCutScene) );
			// Fade in at 83.2, with the new shot, props, LODs and gamma all at that time value.
			eq.Add(new CSEventFadeFromBlack(n + 12f, 1f, 1f, 0f, camControllerCutScene) );

			// new b & c & g
			eq.Add(new CSEventCameraComponent(n + 12f, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 0.5f, 0.5f, 1f, 20f, 1f, 0f } ));
			// Facial expression is set on the stonecutter at 83.2, with the new gamma values.
			eq.Add(new CSEventActorFacialAnimation(n + 12f, actorStonecutter, FacialAnimation.Expression.AngryMumble)); 

			// 36 
			ePath = new CSEventCameraPath(n + 12f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Path 9a to 9b with a fixed look node, played over a 3.5-unit slide from 83.2.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_9a", "Intro_MovePoint_9b" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_9", "Intro_LookPoint_9" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 12f, 1f, 3.5f) );

			// The ambience manager event is queued again at 83.2, as it was at 65.2.
			eq.Add(new CSEventAmbienceManager(n + 12f, true));



			// characters
			eq.Add(new CSEventActorPropChange(n + 12f, actorMiner, "pickaxeRight", true));
			// The miner and woodcutter get right-hand tools at 83.2.
			eq.Add(new CSEventActorPropChange(n + 12f, actorWoodcutter, "woodaxeRight", true));


			// LODs
			eq.Add(new CSEventGameObjectLODGroup(n + 12f, actorBernard.lodGroup, Vector3.zero, 0));
			// All four villagers get the zero-vector LOD setting at 83.2.
			eq.Add(new CSEventGameObjectLODGroup(n + 12f, actorMiner.lodGroup, Vector3.zero, 0));
			eq.Add(new CSEventGameObjectLODGroup(n + 12f, actorWoodcutter.lodGroup, Vector3.zero, 0));
			eq.Add(new CSEventGameObjectLODGroup(n + 12f, actorStonecutter.lodGroup, Vector3.zero, 0));


		

			// they talk
			eq.Add(new CSEventSubtitles(n + 12.4f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_19"), actorBernard, NGUI_CutScene.PortraitLayout.Left) );

			// 42 
			ePath = new CSEventCameraPath(n + 15.5f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Camera on shot 10 at 86.7, with the woodcutter's line and focus at the same time
			// value.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_10", "Intro_MovePoint_10" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_10", "Intro_LookPoint_10" };
			eq.Add(ePath);

			// 42
			eq.Add(new CSEventCameraSlide(n + 15.5f, 1f, 1f) );
			eq.Add(new CSEventSubtitles(n + 15.5f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_20"), actorWoodcutter, NGUI_CutScene.PortraitLayout.Left) );

			// Focus on the woodcutter with last value 10.
			eq.Add(new CSEventCameraComponent(n + 15.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorWoodcutter.cachedTransform, 10f } ));


			// Shots 11 to 18 each pair a path, a one-unit slide, a subtitle and a focus target for
			// the speaker. Shots repeat when a speaker talks again; shot 18 serves Bernard at
			// 125.0, 128.7, 130.7 and 133.6.
			ePath = new CSEventCameraPath(n + 21.6f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_11", "Intro_MovePoint_11" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_11", "Intro_LookPoint_11" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 21.6f, 1f, 1f) );
			// The stonecutter's focus uses 1 as its last value, while most other speakers here use
			// 10.
			eq.Add(new CSEventCameraComponent(n + 21.6f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorStonecutter.cachedTransform, 1f } ));


			// The stonecutter's line comes 0.3 after his shot, at 93.1.
			eq.Add(new CSEventSubtitles(n + 21.9f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_21"), actorStonecutter, NGUI_CutScene.PortraitLayout.Right) );


			ePath = new CSEventCameraPath(n + 28.4f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_12", "Intro_MovePoint_12" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_12", "Intro_LookPoint_12" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 28.4f, 1f, 1f) );
			// Miner on shot 12 at 99.6.
			eq.Add(new CSEventSubtitles(n + 28.4f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_22"), actorMiner, NGUI_CutScene.PortraitLayout.Left) );

			eq.Add(new CSEventCameraComponent(n + 28.4f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorMiner.cachedTransform, 10f } ));


			ePath = new CSEventCameraPath(n + 31.3f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_13", "Intro_MovePoint_13" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_13", "Intro_LookPoint_13" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 31.3f, 1f, 1f) );
			// Bernard on shot 13 at 102.5.
			eq.Add(new CSEventSubtitles(n + 31.3f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_23"), actorBernard, NGUI_CutScene.PortraitLayout.Left));

			eq.Add(new CSEventCameraComponent(n + 31.3f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 10f } ));


			ePath = new CSEventCameraPath(n + 35.6f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_14", "Intro_MovePoint_14" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_14", "Intro_LookPoint_14" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 35.6f, 1f, 1f) );
			// Stonecutter on shot 14 at 106.8.
			eq.Add(new CSEventSubtitles(n + 35.6f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_24"), actorStonecutter, NGUI_CutScene.PortraitLayout.Right) );

			eq.Add(new CSEventCameraComponent(n + 35.6f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorStonecutter.cachedTransform, 1f } ));


			ePath = new CSEventCameraPath(n + 40.8f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_15", "Intro_MovePoint_15" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_15", "Intro_LookPoint_15" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 40.8f, 1f, 1f) );
			// Woodcutter on shot 15 at 112.0.
			eq.Add(new CSEventSubtitles(n + 40.8f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_25"), actorWoodcutter, NGUI_CutScene.PortraitLayout.Left) );

			eq.Add(new CSEventCameraComponent(n + 40.8f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorWoodcutter.cachedTransform, 1f } ));


			ePath = new CSEventCameraPath(n + 46.3f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_16", "Intro_MovePoint_16" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_16", "Intro_LookPoint_16" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 46.3f, 1f, 1f) );
			// Miner on shot 16 at 117.5.
			eq.Add(new CSEventSubtitles(n + 46.3f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_26"), actorMiner, NGUI_CutScene.PortraitLayout.Left) );

			eq.Add(new CSEventCameraComponent(n + 46.3f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorMiner.cachedTransform, 10f } ));


			ePath = new CSEventCameraPath(n + 50.9f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_17", "Intro_MovePoint_17" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_17", "Intro_LookPoint_17" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 50.9f, 1f, 1f) );
			// Woodcutter on shot 17 at 122.1.
			eq.Add(new CSEventSubtitles(n + 50.9f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_27"), actorWoodcutter, NGUI_CutScene.PortraitLayout.Left) );

			eq.Add(new CSEventCameraComponent(n + 50.9f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorWoodcutter.cachedTransform, 10f } ));


			ePath = new CSEventCameraPath(n + 53.8f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_18", "Intro_MovePoint_18" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_18", "Intro_LookPoint_18" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 53.8f, 1f, 1f) );
			// Bernard on shot 18 at 125.0.
			eq.Add(new CSEventSubtitles(n + 53.8f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_28"), actorBernard, NGUI_CutScene.PortraitLayout.Left) );

			eq.Add(new CSEventCameraComponent(n + 53.8f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 10f } ));


			ePath = new CSEventCameraPath(n + 54.7f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_17", "Intro_MovePoint_17" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_17", "Intro_LookPoint_17" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 54.7f, 1f, 1f) );
			// The woodcutter's shot 17 returns at 125.9.
			eq.Add(new CSEventSubtitles(n + 54.7f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_29"), actorWoodcutter, NGUI_CutScene.PortraitLayout.Left) );

			eq.Add(new CSEventCameraComponent(n + 54.7f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorWoodcutter.cachedTransform, 10f } ));


			ePath = new CSEventCameraPath(n + 57.5f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_18", "Intro_MovePoint_18" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_18", "Intro_LookPoint_18" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 57.5f, 1f, 1f) );
			// Bernard's shot 18 returns at 128.7.
			eq.Add(new CSEventSubtitles(n + 57.5f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_30"), actorBernard, NGUI_CutScene.PortraitLayout.Left) );

			eq.Add(new CSEventCameraComponent(n + 57.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 10f } ));


			ePath = new CSEventCameraPath(n + 58.7f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_14", "Intro_MovePoint_14" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_14", "Intro_LookPoint_14" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 58.7f, 1f, 1f) );
			// The stonecutter's shot 14 returns at 129.9.
			eq.Add(new CSEventSubtitles(n + 58.7f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_31"), actorStonecutter, NGUI_CutScene.PortraitLayout.Right) );

			eq.Add(new CSEventCameraComponent(n + 58.7f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorStonecutter.cachedTransform, 10f } ));


			ePath = new CSEventCameraPath(n + 59.5f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_18", "Intro_MovePoint_18" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_18", "Intro_LookPoint_18" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 59.5f, 1f, 1f) );
			// Bernard's shot 18 returns at 130.7.
			eq.Add(new CSEventSubtitles(n + 59.5f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_32"), actorBernard, NGUI_CutScene.PortraitLayout.Left) );

			eq.Add(new CSEventCameraComponent(n + 59.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 10f } ));


			ePath = new CSEventCameraPath(n + 61.5f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_16", "Intro_MovePoint_16" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_16", "Intro_LookPoint_16" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 61.5f, 1f, 1f) );
			// The miner's shot 16 returns at 132.7.
			eq.Add(new CSEventSubtitles(n + 61.5f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_33"), actorMiner, NGUI_CutScene.PortraitLayout.Left) );

			eq.Add(new CSEventCameraComponent(n + 61.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorMiner.cachedTransform, 10f } ));


			ePath = new CSEventCameraPath(n + 62.4f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_18", "Intro_MovePoint_18" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_18", "Intro_LookPoint_18" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 62.4f, 1f, 1f) );
			// Bernard's shot 18 returns at 133.6.
			eq.Add(new CSEventSubtitles(n + 62.4f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_34"), actorBernard, NGUI_CutScene.PortraitLayout.Left) );

			eq.Add(new CSEventCameraComponent(n + 62.4f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 10f } ));

			// Four lines follow without camera changes, at 136.8, 137.9, 139.6 and 141.4, so they
			// play over Bernard's shot from 133.6.
			eq.Add(new CSEventSubtitles(n + 65.6f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_35"), actorWoodcutter, NGUI_CutScene.PortraitLayout.Right) );
			eq.Add(new CSEventSubtitles(n + 66.7f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_36"), actorBernard, NGUI_CutScene.PortraitLayout.Left) );
			eq.Add(new CSEventSubtitles(n + 68.4f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_37"), actorStonecutter, NGUI_CutScene.PortraitLayout.Right) );
			eq.Add(new CSEventSubtitles(n + 70.2f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_38"), actorBernard, NGUI_CutScene.PortraitLayout.Left) );


			// Final camera, shot 20, at 143.5, with no depth-of-field change.
			ePath = new CSEventCameraPath(n + 72.3f, "CutScenes/Grim Discovery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_20", "Intro_MovePoint_20" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_20", "Intro_LookPoint_20" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 72.3f, 1f, 1f) );
			eq.Add(new CSEventSubtitles(n + 72.3f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_39"), actorBernard, NGUI_CutScene.PortraitLayout.Left) );
			// The line at 146.4 passes null as the speaker, the only spoken line in this branch
			// without an actor.
			eq.Add(new CSEventSubtitles(n + 75.2f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_40"), null, NGUI_CutScene.PortraitLayout.Left) );
			eq.Add(new CSEventSubtitles(n + 77.2f, LocalizationManager.Get("CUTSCENE_GRIMDISCOVERY_41"), actorBernard, NGUI_CutScene.PortraitLayout.Left) );


			// The portal is toggled back to true at 150.2, one unit before the cursor moves to
			// 151.2.
			eq.Add(new CSEventPortal(n + 79f, GameObject.Find("Portals/Portal: Barbican").GetComponent<AIPortal>(), true));

			// blank sub to give vo time to finish, ensures vo won't overlap gsm events
			n += 80f;
			// The cursor is 151.2 (71.2 + 80). The blank subtitle and a 2-unit fade begin here,
			// and the end events run at 153.2.
			eq.Add(new CSEventSubtitles(n, string.Empty, null, NGUI_CutScene.PortraitLayout.Left) );



			// fade over
			eq.Add(new CSEventFadeFromBlack(n, 2f, 0f, 1f, camControllerCutScene) );

			// real end
			eq.Add(new CSEventEndScene(n + 2f) );
			// Shutters are passed true again at the end, unlike the intro.
			eq.Add(new CSEventUIShutters(n + 2f, true) );
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerCutScene.gameObject, false, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerMain.gameObject, true, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventGUIToggle(n + 2f, true) );
			// Actors are released with false, true at 153.2, after the pause queued at 0.5.
			eq.Add(new CSEventActorTogglePauseAll(n + 2f, false, true));
		
			// The main camera fades from 1 to 0 at 153.2, the time at which it is switched back
			// on.
			eq.Add(new CSEventFadeFromBlack(n + 2f, 1f, 1f, 0f, camControllerMain) );


			// 104 stop
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorPeasantMale1, "running_unarmed_panic") );
			// Removes the panic running clip from both peasants. No event in this branch plays it,
			// and their isPanicked flags are not reset in this method.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorPeasantFemale1, "running_unarmed_panic") );

			// Captain clip removals at 153.2 cover three names.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorGoblinRaidCaptain, "cutscene_grimdiscovery_goblincaptain_listenup") );
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorGoblinRaidCaptain, "cutscene_grimdiscovery_goblincaptain") );
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorGoblinRaidCaptain, "cutscene_grimdiscovery_goblincaptain_talking") );
			
			// The sergeant's and scout's scene clips are removed at 153.2.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorGoblinRaidSergeant, "cutscene_grimdiscovery_goblinsergeant") );
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorGoblinRaidScout, "cutscene_grimdiscovery_goblinscout") );
			

			// Each villager's grim discovery clip is removed by the same name its animation root
			// started at 71.2.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorBernard, "cutscene_grimdiscovery_bernard") );
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorMiner, "cutscene_grimdiscovery_miner") );
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorStonecutter, "cutscene_grimdiscovery_stonecutter") );
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorWoodcutter, "cutscene_grimdiscovery_woodcutter") );

			// The bridge rig is switched off at 153.2, with NotImportant as its mode.
			eq.Add(new CSEventGameObjectActivate(n + 2f, goRigGrimDiscoveryBridge, false, CSEventGameObjectActivate.AnimationMode.NotImportant) );


			// The barracks quest starts at 154.2, one unit after the end events.
			eq.Add(new CSEventQuest(n + 3f, "Tutorial 17: Barracks"));



			// end scene and set normal camera mode ----------------------------------------------------
			// 0 play eq on timer
			if(mAudioSource.clip != null) mAudioSource.Play();


		} else if(cutsceneName == "Story: Introducing Camphry Mageflower") {
			
			// folder for subtitles
			mFolder = "en/cut scenes/introducing camphry/";

			// audio
			eq.Add(new CSEventSoundtrackVolume(n, 0f));


			// fade out from controls cinematic
			eq.Add(new CSEventFadeFromBlack(0f, 0f, 0f, 1f, camControllerMain));
			
			
			// Opening shot on the sapper: a path at 0 from Sapper node 1 to 2, with a 4-unit
			// slide. The main camera has faded with a 0 duration just above.
			ePath = new CSEventCameraPath(0f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_Sapper_1", "Intro_MovePoint_Sapper_2" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_Sapper_1", "Intro_LookPoint_Sapper_2" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(0f, 1f, 4f) );

			
			
			n = 0f;


			// Bleach bypass off at 0; BrightnessContrastGamma uses 1, 0.75, 0.5 with the last
			// three at 0.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BleachBypass, false, new System.Object[] { 0.4f }));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.75f, 0.5f, 0f, 0f, 0f } ));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BloomAndFlares, true, new System.Object[] { 1f, 0.4f, 14.7f, 0.31f } ));
			// Focus on the sapper from time 0.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorGoblinSapper.cachedTransform, 10f } ));

			// Ambience manager event at 0, before the camera swap at 0.5.
			eq.Add(new CSEventAmbienceManager(n, true));


			// GUI off at 0, then shutters, pause and camera swap at 0.5.
			eq.Add(new CSEventGUIToggle(0f, false) );

			eq.Add(new CSEventUIShutters(0.5f, true) );
			eq.Add(new CSEventActorTogglePauseAll(0.5f, true, true));

			eq.Add(new CSEventCameraActivation(0.5f, camControllerMain.gameObject, false, NormalizedViewportMode.Undefined) );
			eq.Add(new CSEventCameraActivation(0.5f, camControllerCutScene.gameObject, true, NormalizedViewportMode.Undefined) );
			// The cutscene camera fades in over 4 from 0.5.
			eq.Add(new CSEventFadeFromBlack(0.5f, 4f, 1f, 0f, camControllerCutScene) );


			// set-up scene ----------------------------------------------------------------------------
			eq.Add(new CSEventActorResetAll(0.5f));

			// Nine actors are enabled at 0.5, after the reset at the same time value.
			eq.Add(new CSEventActorSetActive(0.5f, actorAdvisor, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorBernard, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorCamphryMageflower, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorMilitia, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorKnight2, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorGolem, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorGoblinSapper, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorGoblinRaidCaptain, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorGoblinRaidSergeant, true));


			
			// The wizard starts at these coordinates and rotation. Bernard is moved to exactly the
			// same position and rotation at 21 (n + 4 with n = 17).
			eq.Add(new CSEventActorPosition(0.5f, actorCamphryMageflower, new Vector3(943.5911f, 5.1059f, 1236.809f), new Vector3(0f, 33.04718f, 0f), true));
			// Bernard and the militia stand on the high ground at equal y and z, about 5.6 apart
			// on x. At 8.5 both walk to targets that keep that gap.
			eq.Add(new CSEventActorPosition(0.5f, actorBernard, new Vector3(913.284f, 67.2344f, 1041.6f), new Vector3(0f, 0f, 0f), true));
			eq.Add(new CSEventActorPosition(0.5f, actorMilitia, new Vector3(918.931f, 67.2344f, 1041.6f), new Vector3(0f, 0f, 0f), true));
			eq.Add(new CSEventActorPosition(0.5f, actorGolem, new Vector3(386.3537f, 16.961f, 1377.35f), new Vector3(0f, -143.5f, 0f), true));
			eq.Add(new CSEventActorPosition(0.5f, actorGoblinSapper, new Vector3(979.38f, 36.99f, 1342.74f), new Vector3(0f, 212.5f, 0f), true));
			eq.Add(new CSEventActorPosition(0.5f, actorGoblinRaidCaptain, new Vector3(1037.82f, 37.17f, 1282.19f), new Vector3(0f, 247f, 0f), true));
			eq.Add(new CSEventActorPosition(0.5f, actorGoblinRaidSergeant, new Vector3(1034.13f, 37.23f, 1285.17f), new Vector3(0f, 247f, 0f), true));


			// The raid captain's props are set false through the name "all"; the sergeant, golem
			// and sapper each lose one named prop.
			eq.Add(new CSEventActorPropChange(0.5f, actorGoblinRaidCaptain, "all", false));
			eq.Add(new CSEventActorPropChange(0.5f, actorGoblinRaidSergeant, "shortbow", false));
			eq.Add(new CSEventActorPropChange(0.5f, actorGolem, "gemOfRebooting", false));
			eq.Add(new CSEventActorPropChange(0.5f, actorGoblinSapper, "mattock", false));
			
			// The sapper's bomb clip starts at 3.5 with PlayNow, StopSameLayer, false and -1. The
			// bomb prop is shown half a unit later, at 4.
			eq.Add(new CSEventActorAnimation(3.5f, actorGoblinSapper, "cutscene_introducingcamphrymageflower_goblinsapper_bomb", true, 0.3f, QueueMode.PlayNow, PlayMode.StopSameLayer, false, -1 ));
			eq.Add(new CSEventActorPropChange(4f, actorGoblinSapper, "bomb", true));



			// Cursor set to 8 for Bernard's walk and the first cut.
			n = 8f;

			// Bernard's move uses the militia's walkingSpeed, so both actors travel at the same
			// rate.
			eq.Add(new CSEventActorMove(n + 0.5f, actorBernard, new Vector3(914.58f, 67.2344f, 1074.95f), actorMilitia.walkingSpeed) );
			eq.Add(new CSEventActorMove(n + 0.5f, actorMilitia, new Vector3(919.58f, 67.2344f, 1074.95f), actorMilitia.walkingSpeed) );



			// Fade out at 9 and back in at 10. The new path and its 8-unit slide start at 10.
			eq.Add(new CSEventFadeFromBlack(n + 1f, 1f, 0f, 1f, camControllerCutScene));
			eq.Add(new CSEventFadeFromBlack(n + 2f, 1f, 1f, 0f, camControllerCutScene));

			ePath = new CSEventCameraPath(n + 2f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_1", "Intro_MovePoint_2" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_1", "Intro_LookPoint_2" };
			eq.Add(ePath);
			// Slide from 10 over 8 units, while the shake and Bernard's reaction start at 13.
			eq.Add(new CSEventCameraSlide(n + 2f, 1f, 8f) );

			eq.Add(new CSEventCameraComponent(n + 2f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 10f } ));

			// Camera shake at 13 with 2.5, together with Bernard's emote. His line follows at
			// 13.5.
			eq.Add(new CSEventCameraShake(n + 5f, 2.5f));

			// This emote is one of Bernard's clips removed at 158.4.
			eq.Add(new CSEventActorAnimation(n + 5f, actorBernard, "emote_whatwasthat", true, 0.3f));

			// Bernard's line at 13.5.
			eq.Add(new CSEventSubtitles(n + 5.5f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_00"), actorBernard, NGUI_CutScene.PortraitLayout.Right));





			// run to goblin leader subtitles

			n = 17f;



			// n is 17, so the wizard's clip starts at 15.5, 1.5 before the shot that shows him. It
			// is the only negative offset in this branch, and it uses StopAll.
			eq.Add(new CSEventActorAnimation(n - 1.5f, actorCamphryMageflower, "cutscene_introducingcamphrymageflower_camphry", true, 0.3f, QueueMode.PlayNow, PlayMode.StopAll));


			ePath = new CSEventCameraPath(n, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_4", "Intro_MovePoint_4" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_4", "Intro_LookPoint_4" };
			eq.Add(ePath);
			// One-unit slide on a fixed shot at 17.
			eq.Add(new CSEventCameraSlide(n, 1f, 1f) );

			// Focus on the wizard at 17, with his line at 17.4.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorCamphryMageflower.cachedTransform, 10f } ));
			eq.Add(new CSEventSubtitles(n + 0.4f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_01"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));

			// The captain's taunting clip starts at 20.5, half a unit before the camera reaches
			// him at 21.
			eq.Add(new CSEventActorAnimation(n + 3.5f, actorGoblinRaidCaptain, "cutscene_introducingcamphrymageflower_frenchtaunting", true, 0.3f, QueueMode.PlayNow, PlayMode.StopAll));

			ePath = new CSEventCameraPath(n + 4f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_5_FrenchTaunting", "Intro_MovePoint_5_FrenchTaunting" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_5_FrenchTaunting", "Intro_LookPoint_5_FrenchTaunting" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 4f, 1f, 1f) );

			// Focus on the captain at 21.
			eq.Add(new CSEventCameraComponent(n + 4f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorGoblinRaidCaptain.cachedTransform, 10f } ));
			
			// The sergeant starts the same taunting clip at 21, half a unit after the captain.
			eq.Add(new CSEventActorAnimation(n + 4f, actorGoblinRaidSergeant, "cutscene_introducingcamphrymageflower_frenchtaunting", true, 0.3f, QueueMode.PlayNow, PlayMode.StopAll));
			// Bernard is moved to the wizard's starting spot at 21, and his scene clip starts at
			// the same time value.
			eq.Add(new CSEventActorPosition(n + 4f, actorBernard, new Vector3(943.5911f, 5.1059f, 1236.809f), new Vector3(0f, 33.04718f, 0f), true));

			eq.Add(new CSEventActorAnimation(n + 4f, actorBernard, "cutscene_introducingcamphrymageflower_bernard", true, 0.3f, QueueMode.PlayNow, PlayMode.StopAll));
			// The militia is placed at 21.267 (n + 4.267), slightly after Bernard.
			eq.Add(new CSEventActorPosition(n + 4.267f, actorMilitia, new Vector3(938.3774f, 5.249466f, 1245.278f), new Vector3(0f, 121.72f, 0f), true));



			// 53
			ePath = new CSEventCameraPath(n + 6.7f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Shot 6 at 23.7, with Bernard's line at 23.7 and the wizard's at 24.8.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_6", "Intro_MovePoint_6" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_6", "Intro_LookPoint_6" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 6.7f, 1f, 1f) );

			eq.Add(new CSEventCameraComponent(n + 6.7f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorCamphryMageflower.cachedTransform, 10f } ));

			// Bernard speaks at 23.7 while the focus is on the wizard.
			eq.Add(new CSEventSubtitles(n + 6.7f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_02"), actorBernard, NGUI_CutScene.PortraitLayout.Left));
			eq.Add(new CSEventSubtitles(n + 7.8f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_03"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));





			// 59 audience memes
			// 59
			ePath = new CSEventCameraPath(n + 10f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Rear taunting shot at 27, with focus back on the captain.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_7_FrenchTauntingRear", "Intro_MovePoint_7_FrenchTauntingRear" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_7_FrenchTauntingRear", "Intro_LookPoint_7_FrenchTauntingRear" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 10f, 1f, 1f) );
			eq.Add(new CSEventCameraComponent(n + 10f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorGoblinRaidCaptain.cachedTransform, 10f } ));



			// 60
			ePath = new CSEventCameraPath(n + 12f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Shot 8 at 29, with focus on the wizard. His line follows at 30.6.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_8", "Intro_MovePoint_8" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_8", "Intro_LookPoint_8" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 12f, 1f, 1f) );

			eq.Add(new CSEventCameraComponent(n + 12f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorCamphryMageflower.cachedTransform, 10f } ));



			// 61
			eq.Add(new CSEventSubtitles(n + 13.6f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_04"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));





			// 65
			ePath = new CSEventCameraPath(n + 17f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Shot 9 at 34.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_9", "Intro_MovePoint_9" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_9", "Intro_LookPoint_9" };
			eq.Add(ePath);

			// 65
			eq.Add(new CSEventCameraSlide(n + 17f, 1f, 1f) );

			// Focus on Bernard at 34.
			eq.Add(new CSEventCameraComponent(n + 17f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 10f } ));






			// 69
			eq.Add(new CSEventSubtitles(n + 21.1f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_05"), actorBernard, NGUI_CutScene.PortraitLayout.Left));





			// 72
			ePath = new CSEventCameraPath(n + 21.1f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Shot 11a at 38.1 with a half-unit slide, the same time value as Bernard's line and
			// the wizard's focus.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_11a", "Intro_MovePoint_11a" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_11a", "Intro_LookPoint_11a" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 21.1f, 1f, 0.5f) );






			// 75
			eq.Add(new CSEventCameraComponent(n + 21.1f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorCamphryMageflower.cachedTransform, 10f } ));
			// 78
			eq.Add(new CSEventSubtitles(n + 24.4f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_06"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));



			// 81
			ePath = new CSEventCameraPath(n + 27.5f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Path from 11a to 11b at 44.5 with a 4-unit slide. Bernard's and the wizard's lines
			// run from 49.8 to 56.7 over it.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_11a", "Intro_MovePoint_11b" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_11a", "Intro_LookPoint_11b" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 27.5f, 1f, 4f) );


			// 88 narbery muttering
			eq.Add(new CSEventSubtitles(n + 32.8f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_07"), actorBernard, NGUI_CutScene.PortraitLayout.Left));
			// 90
			eq.Add(new CSEventSubtitles(n + 34.6f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_08"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Left));
			// 93
			eq.Add(new CSEventSubtitles(n + 37.5f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_09"), actorBernard, NGUI_CutScene.PortraitLayout.Left));
			// 95
			eq.Add(new CSEventSubtitles(n + 39.7f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_10"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));






			// 99 leader referenced
			ePath = new CSEventCameraPath(n + 48f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// The taunting shot returns at 65, with focus on the captain and a wizard line at
			// 65.9.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_5_FrenchTaunting", "Intro_MovePoint_5_FrenchTaunting" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_5_FrenchTaunting", "Intro_LookPoint_5_FrenchTaunting" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 48f, 1f, 1f) );
			
			eq.Add(new CSEventCameraComponent(n + 48f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorGoblinRaidCaptain.cachedTransform, 10f } ));


			eq.Add(new CSEventSubtitles(n + 48.9f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_11"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));





			// 102
			ePath = new CSEventCameraPath(n + 49.5f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Shot 12 at 66.5, with focus on the wizard.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_12", "Intro_MovePoint_12" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_12", "Intro_LookPoint_12" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 49.5f, 1f, 1f) );

			eq.Add(new CSEventCameraComponent(n + 49.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorCamphryMageflower.cachedTransform, 10f } ));


			// 107
			ePath = new CSEventCameraPath(n + 54f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Shot 13 at 71, with Bernard's line.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_13", "Intro_MovePoint_13" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_13", "Intro_LookPoint_13" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 54f, 1f, 1f) );
			
			eq.Add(new CSEventSubtitles(n + 54f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_12"), actorBernard, NGUI_CutScene.PortraitLayout.Left));
			
			// The militia's shrug starts at 73.8, together with the wizard's line and shot 14.
			eq.Add(new CSEventActorAnimation(n + 56.8f, actorMilitia, "emote_shrug", true, 0.3f));
			eq.Add(new CSEventSubtitles(n + 56.8f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_13"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));



			// 113
			ePath = new CSEventCameraPath(n + 56.8f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Shot 14 at 73.8. The wizard's two lines follow at 80.4 and 83.6.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_14", "Intro_MovePoint_14" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_14", "Intro_LookPoint_14" };
			eq.Add(ePath);
			
			// 114
			eq.Add(new CSEventCameraSlide(n + 56.8f, 1f, 1f) );

			// 122
			eq.Add(new CSEventSubtitles(n + 63.4f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_14"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));
			
			// 123
			eq.Add(new CSEventSubtitles(n + 66.6f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_15"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));





			// 127
			ePath = new CSEventCameraPath(n + 71.2f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Shot 15 at 88.2 with focus on Bernard and his line at 88.5.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_15", "Intro_MovePoint_15" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_15", "Intro_LookPoint_15" };
			eq.Add(ePath);
			
			// 128
			eq.Add(new CSEventCameraSlide(n + 71.2f, 1f, 1f) );

			eq.Add(new CSEventCameraComponent(n + 71.2f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 10f } ));
			
			eq.Add(new CSEventSubtitles(n + 71.5f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_16"), actorBernard, NGUI_CutScene.PortraitLayout.Left));




			// 129
			ePath = new CSEventCameraPath(n + 73.1f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Shot 14 returns at 90.1, and the wizard speaks at 90.4.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_14", "Intro_MovePoint_14" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_14", "Intro_LookPoint_14" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 73.1f, 1f, 1f) );

			eq.Add(new CSEventCameraComponent(n + 73.1f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorCamphryMageflower.cachedTransform, 10f } ));
			
			eq.Add(new CSEventSubtitles(n + 73.4f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_17"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));




			// 138
			eq.Add(new CSEventSubtitles(n + 78f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_18"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));




			// 142
			ePath = new CSEventCameraPath(n + 78f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Shot 12 returns at 95, the same time value as the wizard's line.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_12", "Intro_MovePoint_12" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_12", "Intro_LookPoint_12" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 78f, 1f, 1f) );

			// Four wizard lines at 97.3, 100.8, 105 and 108.8 play without further camera changes.
			eq.Add(new CSEventSubtitles(n + 80.3f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_19"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));

			eq.Add(new CSEventSubtitles(n + 83.8f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_20"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));

			eq.Add(new CSEventSubtitles(n + 88f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_21"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));

			eq.Add(new CSEventSubtitles(n + 91.8f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_22"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));





			// Fade out at 109 and back in at 110 for the lava section.
			eq.Add(new CSEventFadeFromBlack(n + 92f, 1f, 0f, 1f, camControllerCutScene));
			eq.Add(new CSEventFadeFromBlack(n + 93f, 1f, 1f, 0f, camControllerCutScene));

			// The golem's idle clip starts at 110 with PlayNow, StopSameLayer, false and -1.
			eq.Add(new CSEventActorAnimation(n + 93f, actorGolem, "idle", true, 0.3f, QueueMode.PlayNow, PlayMode.StopSameLayer, false, -1));



			// Lava path at 110, two move nodes with a fixed look node, under a 12-unit slide.
			ePath = new CSEventCameraPath(n + 93f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_Lava_1a", "Intro_MovePoint_Lava_1b" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_Lava_1", "Intro_LookPoint_Lava_1" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 93f, 1f, 12f) );

			
			// ambience
			eq.Add(new CSEventAmbienceManager(n + 93f, true));


			// First value drops to 0.5 and the last three to 0 for the lava shots.
			eq.Add(new CSEventCameraComponent(n + 93f, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 0.5f, 0.5f, 0.5f, 0f, 0f, 0f } ));
			// Bloom takes a five-value array here, with different numbers from the four-value set
			// used earlier in this branch.
			eq.Add(new CSEventCameraComponent(n + 93f, CSEventCameraComponent.ComponentType.BloomAndFlares, true, new System.Object[] { 1.72f, 0.46f, 4f, 0.8f, 0.51f } ));
			// Focus on the golem at 110.
			eq.Add(new CSEventCameraComponent(n + 93f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorGolem.cachedTransform, 10f } ));



			// Wizard line at 113.9, before the next cut.
			eq.Add(new CSEventSubtitles(n + 96.9f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_23"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));




			// Fade out at 114.5 and back in at 115.
			eq.Add(new CSEventFadeFromBlack(n + 97.5f, 0.5f, 0f, 1f, camControllerCutScene));
			eq.Add(new CSEventFadeFromBlack(n + 98f, 0.5f, 1f, 0f, camControllerCutScene));



			// Four move nodes and three look nodes: the two arrays need not have the same length.
			ePath = new CSEventCameraPath(n + 98f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_Lava_2a", "Intro_MovePoint_Lava_2b", "Intro_MovePoint_Lava_2c", "Intro_MovePoint_Lava_2d" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_Lava_1", "Intro_LookPoint_Lava_2", "Intro_LookPoint_Lava_3" };
			eq.Add(ePath);
			// This slide overload also names the cutscene controller, Smooth mode and 0.1 as extra
			// arguments.
			eq.Add(new CSEventCameraSlide(n + 98f, 1f, 12f, camControllerCutScene, CutSceneCameraController.CameraMode.Smooth, 0.1f) );




			// 109
			eq.Add(new CSEventSubtitles(n + 101.7f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_24"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));
			// 110
			eq.Add(new CSEventSubtitles(n + 105.1f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_25"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));
			// 112
			eq.Add(new CSEventSubtitles(n + 110.8f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_26"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));
			// 113
			eq.Add(new CSEventSubtitles(n + 115.3f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_27"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));



			// new scene camera
			n += 116.3f;

			
			// The cursor moves from 17 to 133.3. The fade out starts here and the monastery path
			// begins at 133.8.
			eq.Add(new CSEventFadeFromBlack(n + 0f, 0.5f, 0f, 1f, camControllerCutScene));
			eq.Add(new CSEventFadeFromBlack(n + 0.5f, 1f, 1f, 0f, camControllerCutScene));

			ePath = new CSEventCameraPath(n + 0.5f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_Monastery_1a", "Intro_MovePoint_Monastery_1b" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_Monastery_1", "Intro_LookPoint_Monastery_1" };
			eq.Add(ePath);
			// Same extended slide overload with 0.1, for 12 units from 133.8.
			eq.Add(new CSEventCameraSlide(n + 0.5f, 1f, 12f, camControllerCutScene, CutSceneCameraController.CameraMode.Smooth, 0.1f) );

			// ambience
			eq.Add(new CSEventAmbienceManager(n + 0.5f, true));

			// Wizard lines at 136.6 and 142.6.
			eq.Add(new CSEventSubtitles(n + 3.3f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_28"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));
			eq.Add(new CSEventSubtitles(n + 9.3f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_29"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));

			// Second monastery path at 142.6, sharing its time with the wizard's line.
			ePath = new CSEventCameraPath(n + 9.3f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_Monastery_2a", "Intro_MovePoint_Monastery_2b" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_Monastery_2", "Intro_LookPoint_Monastery_2" };
			eq.Add(ePath);
			// The last argument of the slide is 0.2 here instead of 0.1.
			eq.Add(new CSEventCameraSlide(n + 9.3f, 1f, 8f, camControllerCutScene, CutSceneCameraController.CameraMode.Smooth, 0.2f) );

			// Wizard line at 144.5.
			eq.Add(new CSEventSubtitles(n + 11.2f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_30"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));



			// end scene and set normal camera mode ----------------------------------------------------
			// 113
			n += 15.1f;

			// The cursor is 148.4 (133.3 + 15.1), so this line lands at 148.9.
			eq.Add(new CSEventSubtitles(n + 0.5f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_31"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));

			// Fade out at 150.4 and in at 150.9.
			eq.Add(new CSEventFadeFromBlack(n + 2f, 0.5f, 0f, 1f, camControllerCutScene));
			eq.Add(new CSEventFadeFromBlack(n + 2.5f, 0.5f, 1f, 0f, camControllerCutScene));



			// 115
			ePath = new CSEventCameraPath(n + 2.5f, "CutScenes/Introducing Camphry Mageflower/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Shot 14 returns at 150.9 as the closing shot.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_14", "Intro_MovePoint_14" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_14", "Intro_LookPoint_14" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 2.5f, 1f, 1f) );

			// Ambience manager event again at 150.9.
			eq.Add(new CSEventAmbienceManager(n + 2.5f, true));


			eq.Add(new CSEventSubtitles(n + 4.8f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_32"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));

			// Bernard's closing line at 154.3 uses the Right layout, though his earlier lines in
			// this branch use Left.
			eq.Add(new CSEventSubtitles(n + 5.9f, LocalizationManager.Get("CUTSCENE_INTRODUCINGCAMPHRYMAGEFLOWER_33"), actorBernard, NGUI_CutScene.PortraitLayout.Right));





			// The cursor moves to 156.4. The blank subtitle and a 2-unit fade start here, and the
			// end events run at 158.4.
			n += 8f;

			// blank sub to give vo time to finish, ensures vo won't overlap gsm events
			eq.Add(new CSEventSubtitles(n, string.Empty, null, NGUI_CutScene.PortraitLayout.Left));





			// fade over
			eq.Add(new CSEventFadeFromBlack(n, 2f, 0f, 1f, camControllerCutScene) );

			// real end
			eq.Add(new CSEventEndScene(n + 2f) );
			// End events at 158.4 follow the same order as the grim discovery ending.
			eq.Add(new CSEventUIShutters(n + 2f, true) );
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerCutScene.gameObject, false, NormalizedViewportMode.Undefined) );
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerMain.gameObject, true, NormalizedViewportMode.Undefined) );
			eq.Add(new CSEventGUIToggle(n + 2f, true) );
			// Actors are released at 158.4.
			eq.Add(new CSEventActorTogglePauseAll(n + 2f, false, true));


			// The main camera fades from 1 to 0 at 158.4.
			eq.Add(new CSEventFadeFromBlack(n + 2f, 1f, 1f, 0f, camControllerMain) );





			// 125 stop

			// bernard
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorBernard, "cutscene_introducingcamphrymageflower_bernard"));
			// Bernard's, the wizard's, the militia's, the goblin leaders' and the sapper's clips
			// are removed by name at 158.4.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorBernard, "emote_whatwasthat"));
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorBernard, "emote_whisper"));
			// camphry
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorCamphryMageflower, "cutscene_introducingcamphrymageflower_camphry"));
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorCamphryMageflower, "emote_pacing"));
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorCamphryMageflower, "emote_hurrah"));
			// military
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorMilitia, "emote_shrug"));
			// goblin leader
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorGoblinRaidCaptain, "cutscene_introducingcamphrymageflower_frenchtaunting"));
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorGoblinRaidSergeant, "cutscene_introducingcamphrymageflower_frenchtaunting"));
			// bomb
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorGoblinSapper, "cutscene_introducingcamphrymageflower_goblinsapper_bomb"));

			// Records the hero-met statistic at 159.4, one unit after the end, with count 1 and
			// true.
			eq.Add(new CSEventStatistic(n + 3f, ClassificationManager.ClassificationType.CharacterHeroCamphryMageflower, StatisticsManager.GameEvent.HeroMet, string.Empty, 1, true));



			// end scene and set normal camera mode ----------------------------------------------------
			// 0 play eq on timer
			if(mAudioSource.clip != null) mAudioSource.Play();



		} else if(cutsceneName == "Story: The Monastery") {
			
			// folder for subtitles
			mFolder = "en/cut scenes/the monastery/";

			// audio
			eq.Add(new CSEventSoundtrackVolume(n, 0f));


			// fade out from controls cinematic
			eq.Add(new CSEventFadeFromBlack(0f, 0f, 0f, 1f, camControllerMain));

			// a little delay for cutscene start is sequenced in cutscene itself

			
			
			
			
			n = 0f;

			// Same opening effect values as the camphry branch: bleach off, gamma 1, 0.75, 0.5,
			// and four-value bloom.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BleachBypass, false, new System.Object[] { 0.4f }));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.75f, 0.5f, 0f, 0f, 0f } ));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BloomAndFlares, true, new System.Object[] { 1f, 0.4f, 14.7f, 0.31f } ));


			eq.Add(new CSEventGUIToggle(0f, false) );

			eq.Add(new CSEventUIShutters(0.5f, true) );
			// Actors are paused at 0.5 and released at 73.
			eq.Add(new CSEventActorTogglePauseAll(0.5f, true, true));

			eq.Add(new CSEventCameraActivation(0.5f, camControllerMain.gameObject, false, NormalizedViewportMode.Undefined) );
			eq.Add(new CSEventCameraActivation(0.5f, camControllerCutScene.gameObject, true, NormalizedViewportMode.Undefined) );
			// The cutscene camera fades in over 4 from 0.5.
			eq.Add(new CSEventFadeFromBlack(0.5f, 4f, 1f, 0f, camControllerCutScene) );


			// set-up scene ----------------------------------------------------------------------------
			eq.Add(new CSEventActorResetAll(0.5f));

			// Only the advisor is enabled, and every spoken line in this branch is the advisor's.
			eq.Add(new CSEventActorSetActive(0.5f, actorAdvisor, true));


			ePath = new CSEventCameraPath(0.5f, "CutScenes/The Monastery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "MovePoint_1", "MovePoint_2" };
			// Two-node move and look paths with a 20-unit slide from 0.5.
			ePath.LookPathNodeNames = new string[] { "LookPoint_1", "LookPoint_2" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(0.5f, 1f, 20f) );

			// Ambience manager event at 0.5.
			eq.Add(new CSEventAmbienceManager(0.5f, true));
			// Depth of field is switched off at 0.5 through the parameterless overload.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.DepthOfField, false));



			// start cutscene --------------------------------------------------------------------------
			// 2 7.3s A grim discovery
			n = 2f;

			// n is 2, so the first line lands at 3.5. The next three follow at 7.2, 10.3 and 16.9.
			eq.Add(new CSEventSubtitles(n + 1.5f, LocalizationManager.Get("CUTSCENE_MONASTERY_00"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

			// 9 0.4s identified - monastery of eastenden
			eq.Add(new CSEventSubtitles(n + 5.2f, LocalizationManager.Get("CUTSCENE_MONASTERY_01"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

			// 15 1.4s camphry is a good tutor
			eq.Add(new CSEventSubtitles(n + 8.3f, LocalizationManager.Get("CUTSCENE_MONASTERY_02"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

			// 23 3s from what you've said
			eq.Add(new CSEventSubtitles(n + 14.9f, LocalizationManager.Get("CUTSCENE_MONASTERY_03"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));



			// transition
			eq.Add(new CSEventFadeFromBlack(n + 17f, 1f, 0f, 1f, camControllerCutScene));
			// Fade out at 19 and in at 20. The three-node path starts at 20.
			eq.Add(new CSEventFadeFromBlack(n + 18f, 1f, 1f, 0f, camControllerCutScene));

			ePath = new CSEventCameraPath(n + 18f, "CutScenes/The Monastery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "MovePoint_3", "MovePoint_4", "MovePoint_5" };
			// Three move nodes and three matching look nodes over a 20-unit slide.
			ePath.LookPathNodeNames = new string[] { "LookPoint_3", "LookPoint_4", "LookPoint_5" };
			eq.Add(ePath);
			// The slide starts with the path at 20.
			eq.Add(new CSEventCameraSlide(n + 18f, 1f, 20f) );

			
			// 28
			eq.Add(new CSEventSubtitles(n + 21f, LocalizationManager.Get("CUTSCENE_MONASTERY_04"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

			// 33 1.1s legend - is how we know
			eq.Add(new CSEventSubtitles(n + 25.5f, LocalizationManager.Get("CUTSCENE_MONASTERY_05"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

			// 40 3s once there learn shape of the thing
			eq.Add(new CSEventSubtitles(n + 31f, LocalizationManager.Get("CUTSCENE_MONASTERY_06"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));



			// transition
			eq.Add(new CSEventFadeFromBlack(n + 37f, 1f, 0f, 1f, camControllerCutScene));
			// Fade out at 39 and in at 40, and the four-node path starts at 40.
			eq.Add(new CSEventFadeFromBlack(n + 38f, 1f, 1f, 0f, camControllerCutScene));

			ePath = new CSEventCameraPath(n + 38f, "CutScenes/The Monastery/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "MovePoint_6", "MovePoint_7", "MovePoint_8", "MovePoint_9" };
			// Four move and four look nodes over a 30-unit slide, the longest slide in this
			// branch.
			ePath.LookPathNodeNames = new string[] { "LookPoint_6", "LookPoint_7", "LookPoint_8", "LookPoint_9" };
			eq.Add(ePath);
			// Lines at 40.5, 48.2, 56.6 and 61.6 play over this single slide.
			eq.Add(new CSEventCameraSlide(n + 38f, 1f, 30f) );

			// 40 4s monastery of eastenden castle a ruin
			eq.Add(new CSEventSubtitles(n + 38.5f, LocalizationManager.Get("CUTSCENE_MONASTERY_07"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

			// 47 3s homunculus
			eq.Add(new CSEventSubtitles(n + 46.2f, LocalizationManager.Get("CUTSCENE_MONASTERY_08"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

			// 57 4s tsutsugami goblin shaman eldritch
			eq.Add(new CSEventSubtitles(n + 54.6f, LocalizationManager.Get("CUTSCENE_MONASTERY_09"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

			// 55 1.3s avoid
			eq.Add(new CSEventSubtitles(n + 59.6f, LocalizationManager.Get("CUTSCENE_MONASTERY_10"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));






			// blank sub to give vo time to finish
			n += 69f;
			// 71
			eq.Add(new CSEventSubtitles(n, string.Empty, null, NGUI_CutScene.PortraitLayout.Left) );

			// 71
			eq.Add(new CSEventFadeFromBlack(n, 2f, 0f, 1f, camControllerCutScene) );

			// real end
			eq.Add(new CSEventEndScene(n + 2f) );
			// The cursor is 71 (2 + 69), so the blank subtitle and fade start at 71 and these end
			// events run at 73.
			eq.Add(new CSEventUIShutters(n + 2f, true) );
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerCutScene.gameObject, false, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerMain.gameObject, true, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventGUIToggle(n + 2f, true) );
			// Actors are released at 73.
			eq.Add(new CSEventActorTogglePauseAll(n + 2f, false, true));


			// The main camera fades from 1 to 0 at 73.
			eq.Add(new CSEventFadeFromBlack(n + 2f, 1f, 1f, 0f, camControllerMain) );







			// end scene and set normal camera mode ----------------------------------------------------
			// 0 play eq on timer
			if(mAudioSource.clip != null) mAudioSource.Play();



		} else if(cutsceneName == "Story: Iron Golem Prelude") {
			
			// folder for subtitles
			mFolder = "en/cut scenes/iron golem prelude/";

			
			// audio
			eq.Add(new CSEventSoundtrackVolume(n, 0f));


			// fade out from controls cinematic
			eq.Add(new CSEventFadeFromBlack(0f, 0f, 0f, 1f, camControllerMain) );

			// a little delay for cutscene start is sequenced in cutscene itself

			
			
			
			
			n = 0f;

			// Opening effect values match the monastery and gem branches.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BleachBypass, false, new System.Object[] { 0.4f }));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.75f, 0.5f, 0f, 0f, 0f } ));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BloomAndFlares, true, new System.Object[] { 1f, 0.4f, 14.7f, 0.31f } ));


			eq.Add(new CSEventGUIToggle(0f, false) );

			eq.Add(new CSEventUIShutters(0.5f, true) );
			// Actors are paused at 0.5 and released at 36.
			eq.Add(new CSEventActorTogglePauseAll(0.5f, true, true));

			eq.Add(new CSEventCameraActivation(0.5f, camControllerMain.gameObject, false, NormalizedViewportMode.Undefined) );
			eq.Add(new CSEventCameraActivation(0.5f, camControllerCutScene.gameObject, true, NormalizedViewportMode.Undefined) );
			// The cutscene camera fades in over 4 from 0.5.
			eq.Add(new CSEventFadeFromBlack(0.5f, 4f, 1f, 0f, camControllerCutScene) );


			// set-up scene ----------------------------------------------------------------------------
			eq.Add(new CSEventActorResetAll(0.5f));

			// Five actors are enabled at 0.5.
			eq.Add(new CSEventActorSetActive(0.5f, actorAdvisor, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorBernard, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorKnight1, true));	// message received
			eq.Add(new CSEventActorSetActive(0.5f, actorKnight2, true));	// message received
			eq.Add(new CSEventActorSetActive(0.5f, actorGolem, true));		// iron golem


			// Two-node paths with an 11-unit slide from 0.5.
			ePath = new CSEventCameraPath(0.5f, "CutScenes/Iron Golem Prelude/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "MovePoint_1", "MovePoint_2" };
			ePath.LookPathNodeNames = new string[] { "LookPoint_1", "LookPoint_2" };
			eq.Add(ePath);
			// The slide runs from 0.5 to about the first transition at 12.3.
			eq.Add(new CSEventCameraSlide(0.5f, 1f, 11f) );

			
			// audio
			// "AmbienceObjA_01" and "AmbienceObjB_01"
			eq.Add(new CSEventAmbienceManager(0.5f, true));




			// iron golem preload
			eq.Add(new CSEventActorPosition(0.5f, actorGolem, new Vector3(386.3537f, 17.37736f, 1377.349f), new Vector3(0f, -143.5194f, 0f), true));
			// Prop changes here go to theIronGolem, while the placement above uses actorGolem. The
			// gem scene later changes props on both references.
			eq.Add(new CSEventActorPropChange(0.5f, theIronGolem, "gemOfRebooting", false));
			// The wires prop is switched on at 0.5; the gem scene switches it off at 6.7.
			eq.Add(new CSEventActorPropChange(0.5f, theIronGolem, "wires", true));
			
			// Lava-section values: first 0.5, last three 0, and five-value bloom, matching the
			// camphry lava shots.
			eq.Add(new CSEventCameraComponent(0.5f, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 0.5f, 0.5f, 0.5f, 0f, 0f, 0f } ));
			eq.Add(new CSEventCameraComponent(0.5f, CSEventCameraComponent.ComponentType.BloomAndFlares, true, new System.Object[] { 1.72f, 0.46f, 4f, 0.8f, 0.51f } ));
			// Focus on the golem from 0.5.
			eq.Add(new CSEventCameraComponent(0.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorGolem.cachedTransform, 10f } ));


			// start cutscene --------------------------------------------------------------------------
			// 2 advisor "it's huge and very it's complicated"
			n = 2f;

			// n is 2, so the advisor's lines land at 2, 6.9 and 9.9.
			eq.Add(new CSEventSubtitles(n, LocalizationManager.Get("CUTSCENE_GOLEMPRELUDE_00"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));
	
			// 7
			eq.Add(new CSEventSubtitles(n + 4.9f, LocalizationManager.Get("CUTSCENE_GOLEMPRELUDE_01"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

			// 10
			eq.Add(new CSEventSubtitles(n + 7.9f, LocalizationManager.Get("CUTSCENE_GOLEMPRELUDE_02"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

			// 12
			eq.Add(new CSEventSubtitles(n + 10.3f, string.Empty, null, NGUI_CutScene.PortraitLayout.Left));

			// 13
			eq.Add(new CSEventFadeFromBlack(n + 10.3f, 1f, 0f, 1f, camControllerCutScene));
			

			// transition
			eq.Add(new CSEventFadeFromBlack(n + 11.3f, 1f, 1f, 0f, camControllerCutScene));

			// new position for camera
			eq.Add(new CSEventActorPosition(n + 11.3f, actorBernard, new Vector3(511f, 17.312f, 1303.834f), new Vector3(0f, 78.4f, 0f), true));
			

			// After the cut at 13.3 (n + 11.3), focus moves to Bernard, who is placed at a new
			// spot at the same time value.
			eq.Add(new CSEventCameraComponent(n + 11.3f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 10f } ));
			// The first value rises to 0.85 for this shot.
			eq.Add(new CSEventCameraComponent(n + 11.3f, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 0.85f, 0.5f, 0.5f, 0f, 0f, 0f } ));

			// Fixed shot on node 7 with a 20-unit slide.
			ePath = new CSEventCameraPath(n + 11.3f, "CutScenes/Iron Golem Prelude/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "MovePoint_7", "MovePoint_7" };
			ePath.LookPathNodeNames = new string[] { "LookPoint_7", "LookPoint_7" };
			eq.Add(ePath);
			// The slide starts at 13.3, with the advisor's line at the same time value.
			eq.Add(new CSEventCameraSlide(n + 11.3f, 1f, 20f) );
		

			// 21
			eq.Add(new CSEventSubtitles(n + 11.3f, LocalizationManager.Get("CUTSCENE_GOLEMPRELUDE_03"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));



			// 24 me:"whole castle is full of these ?"
			eq.Add(new CSEventActorAnimation(n + 13.5f, actorBernard, "cutscene_irongolemprelude_bernard_onlygotswords", true, 0.5f, QueueMode.PlayNow, PlayMode.StopAll));
			// Bernard's clip starts at 15.5 with StopAll, 0.4 before the advisor's line at 15.9.
			eq.Add(new CSEventSubtitles(n + 13.9f, LocalizationManager.Get("CUTSCENE_GOLEMPRELUDE_04"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

			// 27 4.8s yes strange for them to be here
			eq.Add(new CSEventSubtitles(n + 17.3f, LocalizationManager.Get("CUTSCENE_GOLEMPRELUDE_05"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

			// 31 5.8s bannerman's approaching - possible golem activation
			eq.Add(new CSEventSubtitles(n + 23.1f, LocalizationManager.Get("CUTSCENE_GOLEMPRELUDE_06"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

			// 32 1.0s bernard help him
			eq.Add(new CSEventSubtitles(n + 24.1f, LocalizationManager.Get("CUTSCENE_GOLEMPRELUDE_07"), actorBernard, NGUI_CutScene.PortraitLayout.Right));

			// 36 8 those things that sweep you up are for measuring height ...
			eq.Add(new CSEventSubtitles(n + 28f, LocalizationManager.Get("CUTSCENE_GOLEMPRELUDE_08"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

			// 41 5s say can i be of assistance with that door
			eq.Add(new CSEventSubtitles(n + 32f, LocalizationManager.Get("CUTSCENE_GOLEMPRELUDE_09"), actorMilitia, NGUI_CutScene.PortraitLayout.Right));




			// end scene and set normal camera mode ----------------------------------------------------
			// 41
			n = 34f;



			// blank sub to give vo time to finish
			eq.Add(new CSEventSubtitles(n, string.Empty, null, NGUI_CutScene.PortraitLayout.Left));

			// fade over
			eq.Add(new CSEventFadeFromBlack(n, 2f, 0f, 1f, camControllerCutScene) );

			// real end
			eq.Add(new CSEventEndScene(n + 2f) );
			// The cursor is 34, so these end events run at 36.
			eq.Add(new CSEventUIShutters(n + 2f, true) );
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerCutScene.gameObject, false, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerMain.gameObject, true, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventGUIToggle(n + 2f, true) );
			// Actors are released at 36.
			eq.Add(new CSEventActorTogglePauseAll(n + 2f, false, true));


			// The main camera fades from 1 to 0 at 36.
			eq.Add(new CSEventFadeFromBlack(n + 2f, 1f, 1f, 0f, camControllerMain) );


			// Only Bernard's scene clip is removed at the end of this branch.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorBernard, "cutscene_irongolemprelude_bernard_onlygotswords"));



			// end scene and set normal camera mode ----------------------------------------------------
			// 0 play eq on timer
			if(mAudioSource.clip != null) mAudioSource.Play();


		} else if(cutsceneName == "Story: Iron Golem Inserting The Gem") {
			
			// folder for subtitles
			mFolder = "en/cut scenes/iron golem inserting the gem/";

			// audio
			eq.Add(new CSEventSoundtrackVolume(n, 0f));


			// fade out from controls cinematic
			eq.Add(new CSEventFadeFromBlack(0f, 0f, 0f, 1f, camControllerMain) );



			
			// Opening effect values match the prelude branch.
			n = 0f;

			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BleachBypass, false, new System.Object[] { 0.4f }));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.75f, 0.5f, 0f, 0f, 0f } ));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BloomAndFlares, true, new System.Object[] { 1f, 0.4f, 14.7f, 0.31f } ));


			eq.Add(new CSEventGUIToggle(0f, false) );

			eq.Add(new CSEventUIShutters(0.5f, true) );
			// Actors are paused at 0.5 and released at 31.
			eq.Add(new CSEventActorTogglePauseAll(0.5f, true, true));

			eq.Add(new CSEventCameraActivation(0.5f, camControllerMain.gameObject, false, NormalizedViewportMode.Undefined) );
			// Unlike most branches, no fade follows the camera swap here. The cutscene camera
			// fades in over only 0.5 from 0.5, after the actors are set up.
			eq.Add(new CSEventCameraActivation(0.5f, camControllerCutScene.gameObject, true, NormalizedViewportMode.Undefined) );
			


			// set-up scene ----------------------------------------------------------------------------
			eq.Add(new CSEventActorResetAll(0.5f));

			// Four actors are enabled at 0.5.
			eq.Add(new CSEventActorSetActive(0.5f, actorAdvisor, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorBernard, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorGolem, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorMilitia, true));


			
			// start cutscene --------------------------------------------------------------------------
			// 1
			n = 0.5f;


			// n is 0.5, so this path and the setup below start with the camera swap.
			ePath = new CSEventCameraPath(n, "CutScenes/Iron Golem Inserting The Gem/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "MovePoint_1", "MovePoint_2" };
			ePath.LookPathNodeNames = new string[] { "LookPoint_1", "LookPoint_2" };
			eq.Add(ePath);
			// The slide covers 5.5 units, until the next path at 5.5.
			eq.Add(new CSEventCameraSlide(n, 1f, 5.5f) );


			// audio
			eq.Add(new CSEventAmbienceManager(n, true));

			// fog & dof
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorGolem.cachedTransform, 10f } ));


			// Bernard and the militia face 45 degrees about Y and the golem -135, exactly 180
			// degrees apart.
			eq.Add(new CSEventActorPosition(n, actorBernard, new Vector3(385.96f, 17.43f, 1378.06f), new Vector3(0f, 45f, 0f), true));
			eq.Add(new CSEventActorPosition(n, actorMilitia, new Vector3(386.18f, 17.43f, 1377.55f), new Vector3(0f, 45f, 0f), true));
			// The golem is placed a few units from the two humans on x and z.
			eq.Add(new CSEventActorPosition(n, actorGolem, new Vector3(391.62f, 17.43f, 1383.72f), new Vector3(0f, -135f, 0f), true));
			
			
			// The two humans start their clips at 0.5 with blend 0.
			eq.Add(new CSEventActorAnimation(n, actorBernard, "cutscene_irongolemgem_peasant", true, 0f));
			eq.Add(new CSEventActorAnimation(n, actorMilitia, "cutscene_irongolemgem_militia", true, 0f));


			// 3 "he has a glowing green gem for a heart, im not quite sure how he began running"
			eq.Add(new CSEventActorAnimation(n, actorGolem, "cutscene_irongolemgem_shutdown", true, 0f));

			// The gem is hidden on both golem references and shown on Bernard at 0.5. It moves
			// back to the golem at 6.76.
			eq.Add(new CSEventActorPropChange(n, actorGolem, "gemOfRebooting", false));
			eq.Add(new CSEventActorPropChange(n, theIronGolem, "gemOfRebooting", false));
			eq.Add(new CSEventActorPropChange(n, actorBernard, "gemOfRebooting", true));
			
			
			// Short 0.5 fade from 1 to 0 at 0.5.
			eq.Add(new CSEventFadeFromBlack(n, 0.5f, 1f, 0f, camControllerCutScene) );
			
			

			// 9 5.4s the advisor told me
			n += 5f;

			// n is 5.5, the time of this fixed shot on node 3.
			ePath = new CSEventCameraPath(n, "CutScenes/Iron Golem Inserting The Gem/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "MovePoint_3", "MovePoint_3" };
			ePath.LookPathNodeNames = new string[] { "LookPoint_3", "LookPoint_3" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n, 1f, 5f) );

			// Focus stays on the golem at 5.5.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorGolem.cachedTransform, 10f } ));

			// Advisor line at 6.5.
			eq.Add(new CSEventSubtitles(n + 1f, LocalizationManager.Get("CUTSCENE_INSERTINGTHEGEM_00"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

			// The wires are removed from both golem references at 6.7. The gem swap follows 0.06
			// later at 6.76.
			eq.Add(new CSEventActorPropChange(n + 1.2f, actorGolem, "wires", false));
			eq.Add(new CSEventActorPropChange(n + 1.2f, theIronGolem, "wires", false));
			
			// Bernard loses the gem at 6.76, and both golem references show it at the same time
			// value.
			eq.Add(new CSEventActorPropChange(n + 1.26f, actorBernard, "gemOfRebooting", false));
			eq.Add(new CSEventActorPropChange(n + 1.26f, actorGolem, "gemOfRebooting", true));
			eq.Add(new CSEventActorPropChange(n + 1.26f, theIronGolem, "gemOfRebooting", true));


			// 14 2.8s advised me not to interfere with the powers
			n += 3.7f;

			// n is 9.2 (5.5 + 3.7). Bernard's line lands at 9.2 and the militia's at 11.3.
			ePath = new CSEventCameraPath(n, "CutScenes/Iron Golem Inserting The Gem/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "MovePoint_4", "MovePoint_4" };
			ePath.LookPathNodeNames = new string[] { "LookPoint_4", "LookPoint_4" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n, 1f, 5f) );

			// Focus on Bernard for shot 4.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 10f } ));
			eq.Add(new CSEventSubtitles(n, LocalizationManager.Get("CUTSCENE_INSERTINGTHEGEM_01"), actorBernard, NGUI_CutScene.PortraitLayout.Left));
			eq.Add(new CSEventSubtitles(n + 2.1f, LocalizationManager.Get("CUTSCENE_INSERTINGTHEGEM_02"), actorMilitia, NGUI_CutScene.PortraitLayout.Left));



			// 18 3s it's not our business why the pendant was left here
			n += 3.8f;

			// n is 13 (9.2 + 3.8). Lines at 13 and 15.5.
			ePath = new CSEventCameraPath(n, "CutScenes/Iron Golem Inserting The Gem/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "MovePoint_5", "MovePoint_5" };
			ePath.LookPathNodeNames = new string[] { "LookPoint_5", "LookPoint_5" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n, 1f, 5f) );

			// Focus on the militia for shot 5.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorMilitia.cachedTransform, 10f } ));

			eq.Add(new CSEventSubtitles(n, LocalizationManager.Get("CUTSCENE_INSERTINGTHEGEM_03"), actorBernard, NGUI_CutScene.PortraitLayout.Right));
			eq.Add(new CSEventSubtitles(n + 2.5f, LocalizationManager.Get("CUTSCENE_INSERTINGTHEGEM_04"), actorMilitia, NGUI_CutScene.PortraitLayout.Right));



			// 24 6s excuse us we are told // 1 before transition
			n += 6f;

			// n is 19 (13 + 6). The advisor speaks at 19 and Bernard at 22.8.
			ePath = new CSEventCameraPath(n, "CutScenes/Iron Golem Inserting The Gem/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "MovePoint_6", "MovePoint_6" };
			ePath.LookPathNodeNames = new string[] { "LookPoint_6", "LookPoint_6" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n, 1f, 5f) );

			// Focus on Bernard for shot 6.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 10f } ));

			eq.Add(new CSEventSubtitles(n, LocalizationManager.Get("CUTSCENE_INSERTINGTHEGEM_05"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));
			eq.Add(new CSEventSubtitles(n + 3.8f, LocalizationManager.Get("CUTSCENE_INSERTINGTHEGEM_06"), actorBernard, NGUI_CutScene.PortraitLayout.Right));





			// transition to constable
			n += 4.5f;

			
			// n is 23.5 (19 + 4.5). Fade out at 23.5 and in at 24.5.
			eq.Add(new CSEventFadeFromBlack(n, 1f, 0f, 1f, camControllerCutScene));
			eq.Add(new CSEventFadeFromBlack(n + 1f, 1f, 1f, 0f, camControllerCutScene));

			// Path from node 7 to 8 at 24.5, with a 4-unit slide.
			ePath = new CSEventCameraPath(n + 1f, "CutScenes/Iron Golem Inserting The Gem/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "MovePoint_7", "MovePoint_8" };
			ePath.LookPathNodeNames = new string[] { "LookPoint_7", "LookPoint_8" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 1f, 1f, 4f) );
			// Focus on a stone button found by name now. A missing object makes .transform throw
			// while the queue is built.
			eq.Add(new CSEventCameraComponent(n + 1f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, GameObject.Find("Lava_Stone_Button_Prefab_Cutscene").transform, 2f } ));




			// end scene and set normal camera mode ----------------------------------------------------
			// 30
			n = 30f;


			// blank sub to give vo time to finish
			eq.Add(new CSEventSubtitles(n, string.Empty, null, NGUI_CutScene.PortraitLayout.Left));

			// The iron golem is found by name separately for each event. This placement keeps the
			// x, z and rotation of the golem placement above, with y raised by 1000 and the last
			// flag false.
			eq.Add(new CSEventActorPosition(n, UnityEngine.GameObject.Find("The Iron Golem").GetComponent<Character>(), new Vector3(391.62f, 1017.43f, 1383.72f), new Vector3(0f, -135f, 0f), false));
			// golem_shutdown with PlayNow, StopAll and false, and 110 as the final argument where
			// most other calls pass -1.
			eq.Add(new CSEventActorAnimation(n, UnityEngine.GameObject.Find("The Iron Golem").GetComponent<Character>(), "golem_shutdown", true, 0.01f, QueueMode.PlayNow, PlayMode.StopAll, false, 110));

			// fade over
			eq.Add(new CSEventFadeFromBlack(n, 1f, 0f, 1f, camControllerCutScene) );

			// real end
			eq.Add(new CSEventEndScene(n + 1f) );
			// The end events run at 31 (n + 1), not n + 2 as in most branches.
			eq.Add(new CSEventUIShutters(n + 1f, true) );
			eq.Add(new CSEventCameraActivation(n + 1f, camControllerCutScene.gameObject, false, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventCameraActivation(n + 1f, camControllerMain.gameObject, true, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventGUIToggle(n + 1f, true) );
			// Actors are released at 31.
			eq.Add(new CSEventActorTogglePauseAll(n + 1f, false, true));


			// The main camera fades from 1 to 0 at 31.
			eq.Add(new CSEventFadeFromBlack(n + 1f, 1f, 1f, 0f, camControllerMain) );

			// Clip removals run at 31.1, one tenth after the end events.
			eq.Add(new CSEventActorAnimationRemove(n + 1.1f, actorBernard, "cutscene_irongolemgem_peasant"));
			eq.Add(new CSEventActorAnimationRemove(n + 1.1f, actorMilitia, "cutscene_irongolemgem_militia"));
			// The golem's shutdown clip from the start of this scene is removed.
			eq.Add(new CSEventActorAnimationRemove(n + 1.1f, actorGolem, "cutscene_irongolemgem_shutdown"));

			// Records a deactivated statistic for the golem guardian at 31.1.
			eq.Add(new CSEventStatistic(n + 1.1f, ClassificationManager.ClassificationType.CharacterGolemGuardian, StatisticsManager.GameEvent.ObjectDeactivated, string.Empty, 1, true));



			// end scene and set normal camera mode ----------------------------------------------------
			// 0 play eq on timer
			if(mAudioSource.clip != null) mAudioSource.Play();



		} else if(cutsceneName == "Story: Iron Golem Frankenstein") {
			
			// folder for subtitles
			mFolder = "en/cut scenes/iron golem frankenstein/";

			// audio
			eq.Add(new CSEventSoundtrackVolume(n, 0f));


			// fade out from controls cinematic
			eq.Add(new CSEventFadeFromBlack(0f, 0f, 0f, 1f, camControllerMain));

			// GUI off at 0, then shutters and pause at 0.5, before the effect setup. Only the time
			// values decide when each one runs.
			eq.Add(new CSEventGUIToggle(0f, false) );

			eq.Add(new CSEventUIShutters(0.5f, true) );
			// Actors are paused at 0.5 and released at 29.
			eq.Add(new CSEventActorTogglePauseAll(0.5f, true, true));
			
			
			n = 0f;

			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BleachBypass, false, new System.Object[] { 0.4f }));
			// Lava-section gamma and five-value bloom from time 0.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 0.5f, 0.5f, 0.5f, 0f, 0f, 0f } ));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BloomAndFlares, true, new System.Object[] { 1.72f, 0.46f, 4f, 0.8f, 0.51f } ));

			// The golem's shutdown clip starts at 0, before the camera swap.
			eq.Add(new CSEventActorAnimation(n, actorGolem, "cutscene_irongolemfrankenstein_shutdown", true, 0f));


			eq.Add(new CSEventCameraActivation(0.5f, camControllerMain.gameObject, false, NormalizedViewportMode.Undefined) );
			eq.Add(new CSEventCameraActivation(0.5f, camControllerCutScene.gameObject, true, NormalizedViewportMode.Undefined) );
			// The cutscene camera fades in over 4 from 0.5.
			eq.Add(new CSEventFadeFromBlack(0.5f, 4f, 1f, 0f, camControllerCutScene) );
			
			
			// set-up scene ----------------------------------------------------------------------------
			eq.Add(new CSEventActorResetAll(0.5f));

			// Five actors are enabled at 0.5.
			eq.Add(new CSEventActorSetActive(0.5f, actorAdvisor, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorBernard, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorKnight1, true));	// message received
			eq.Add(new CSEventActorSetActive(0.5f, actorKnight2, true));	// message received
			eq.Add(new CSEventActorSetActive(0.5f, actorGolem, true));		// iron golem

			
			
			
			// start cutscene --------------------------------------------------------------------------
			// 0 west sea-facing tower
			ePath = new CSEventCameraPath(0f, "CutScenes/Tesla Coil Array/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// This branch reuses the Tesla Coil Array folder and node names. Its path starts at 0
			// while its slide starts at 0.5.
			ePath.MovePathNodeNames = new string[] { "TeslaCoilArray_MovePoint_1", "TeslaCoilArray_MovePoint_1" };
			ePath.LookPathNodeNames = new string[] { "TeslaCoilArray_LookPoint_1", "TeslaCoilArray_LookPoint_1" };
			eq.Add(ePath);
			// 20-unit slide from 0.5.
			eq.Add(new CSEventCameraSlide(0.5f, 1f, 20f) );

			
			// audio
			eq.Add(new CSEventAmbienceManager(n + 0.5f, true));

			// The golem is placed at 0.5 and starts its power-pulse clip at the same time value.
			eq.Add(new CSEventActorPosition(0.5f, actorGolem, new Vector3(386.3537f, 17.37736f, 1377.349f), new Vector3(0f, -143.5194f, 0f), true));
			// Power-pulse clip at 0.5; the power-on clip follows at 3.
			eq.Add(new CSEventActorAnimation(0.5f, actorGolem, "cutscene_irongolemfrankenstein_powerpulse", true, 0.01f));



			// The four coils are found by name at build time, switched on at 0.5 and off at 12. A
			// missing coil throws on GetComponent.
			eq.Add(new CSEventWorldRectorToggle(0.5f, GameObject.Find("Tesla Coil 1").GetComponent<WorldReactorTeslaCoil>(), null, true));
			eq.Add(new CSEventWorldRectorToggle(0.5f, GameObject.Find("Tesla Coil 2").GetComponent<WorldReactorTeslaCoil>(), null, true));
			eq.Add(new CSEventWorldRectorToggle(0.5f, GameObject.Find("Tesla Coil 3").GetComponent<WorldReactorTeslaCoil>(), null, true));
			eq.Add(new CSEventWorldRectorToggle(0.5f, GameObject.Find("Tesla Coil 4").GetComponent<WorldReactorTeslaCoil>(), null, true));

			// 0.11
			// power pulse
			eq.Add(new CSEventActorAnimation(n + 3f, actorGolem, "cutscene_irongolemfrankenstein_poweron", true, 0.01f));



			// transition
			eq.Add(new CSEventFadeFromBlack(n + 4.5f, 0.5f, 0f, 1f, camControllerCutScene));
			// Fade out at 4.5 and in at 5. The node-3 path starts at 5.
			eq.Add(new CSEventFadeFromBlack(n + 5f, 0.5f, 1f, 0f, camControllerCutScene));

			ePath = new CSEventCameraPath(n + 5f, "CutScenes/Tesla Coil Array/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "TeslaCoilArray_MovePoint_3", "TeslaCoilArray_MovePoint_3" };
			ePath.LookPathNodeNames = new string[] { "TeslaCoilArray_LookPoint_3", "TeslaCoilArray_LookPoint_3" };
			eq.Add(ePath);

			// Focus on the golem at 5.
			eq.Add(new CSEventCameraComponent(n + 5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorGolem.cachedTransform, 10f } ));

			// ambience
			eq.Add(new CSEventAmbienceDayNight(0.5f, true) );
			

			// world event over countdown
			eq.Add(new CSEventWorldRectorToggle(n + 12f, GameObject.Find("Tesla Coil 1").GetComponent<WorldReactorTeslaCoil>(), null, false));
			// The coils are switched off at 12, one unit before the golem returns to idle at 13.
			eq.Add(new CSEventWorldRectorToggle(n + 12f, GameObject.Find("Tesla Coil 2").GetComponent<WorldReactorTeslaCoil>(), null, false));
			eq.Add(new CSEventWorldRectorToggle(n + 12f, GameObject.Find("Tesla Coil 3").GetComponent<WorldReactorTeslaCoil>(), null, false));
			eq.Add(new CSEventWorldRectorToggle(n + 12f, GameObject.Find("Tesla Coil 4").GetComponent<WorldReactorTeslaCoil>(), null, false));

			// 15.15
			eq.Add(new CSEventActorAnimation(n + 13f, actorGolem, "golem_idle_1", true, 0.3f));




			// end scene and set normal camera mode ----------------------------------------------------
			// 15.3
			// blank sub to give vo time to finish
			n += 15.5f;
			// The cursor is 15.5. Lines at 15.5, 17.5, 18.5 and 22.5.
			eq.Add(new CSEventSubtitles(n, LocalizationManager.Get("CUTSCENE_FRANKENGOLEM_00"), actorBernard, NGUI_CutScene.PortraitLayout.Right));
			eq.Add(new CSEventSubtitles(n + 2f, LocalizationManager.Get("CUTSCENE_FRANKENGOLEM_01"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));
			eq.Add(new CSEventSubtitles(n + 3f, LocalizationManager.Get("CUTSCENE_FRANKENGOLEM_02"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));
			eq.Add(new CSEventSubtitles(n + 7f, LocalizationManager.Get("CUTSCENE_FRANKENGOLEM_03"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));

		

			// At 24 the iron golem, found by name, is set to the ORDER allegiance with the Human
			// faction.
			eq.Add(new CSEventActorAllegience(n + 8.5f, GameObject.Find("The Iron Golem").GetComponent<Character>(), CharacterBase.Allegience.ORDER, AIFactionBias.Faction.Human));





			// The cursor is set to 27, so the end events run at 29.
			n = 27f;
			eq.Add(new CSEventSubtitles(n, string.Empty, null, NGUI_CutScene.PortraitLayout.Left));

			// fade over
			eq.Add(new CSEventFadeFromBlack(n, 2f, 0f, 1f, camControllerCutScene) );

			// real end
			eq.Add(new CSEventEndScene(n + 2f) );
			// End events at 29.
			eq.Add(new CSEventUIShutters(n + 2f, true) );
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerCutScene.gameObject, false, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerMain.gameObject, true, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventGUIToggle(n + 2f, true) );
			// Actors are released at 29.
			eq.Add(new CSEventActorTogglePauseAll(n + 2f, false, true));

			// The main camera fades from 1 to 0 at 29.
			eq.Add(new CSEventFadeFromBlack(n + 2f, 1f, 1f, 0f, camControllerMain) );
			
			
			// Records an activated statistic for the golem guardian at 29.
			eq.Add(new CSEventStatistic(n + 2f, ClassificationManager.ClassificationType.CharacterGolemGuardian, StatisticsManager.GameEvent.ObjectActivated, string.Empty, 1, true));
			
			
			// The three golem clips of this scene are removed at 29.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorGolem, "cutscene_irongolemfrankenstein_shutdown"));
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorGolem, "cutscene_irongolemfrankenstein_powerpulse"));
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorGolem, "cutscene_irongolemfrankenstein_poweron"));



			// end scene and set normal camera mode ----------------------------------------------------
			// 0 play eq on timer
			if(mAudioSource.clip != null) mAudioSource.Play();




		} else if(cutsceneName == "Tesla Coil Array") {

			// This branch never assigns mFolder, so the subtitle folder keeps its value from the
			// previous call. n starts at 0 for the effect setup.
			n = 0f;


			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BleachBypass, false, new System.Object[] { 0.4f }));
			// Lava-style gamma, but with the four-value bloom.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 0.5f, 0.5f, 0.5f, 0f, 0f, 0f } ));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BloomAndFlares, true, new System.Object[] { 1f, 0.4f, 14.7f, 0.31f } ));

			
			// audio
			eq.Add(new CSEventSoundtrackVolume(n, 0f));


			// fade out from controls cinematic
			eq.Add(new CSEventFadeFromBlack(0f, 0f, 0f, 1f, camControllerMain) );


			// Ambience manager event at 0.
			eq.Add(new CSEventAmbienceManager(n, true));

			eq.Add(new CSEventGUIToggle(0f, false) );

			eq.Add(new CSEventUIShutters(0.5f, true) );
			// Actors are paused at 0.5 and released at 7.
			eq.Add(new CSEventActorTogglePauseAll(0.5f, true, true));

			eq.Add(new CSEventCameraActivation(0.5f, camControllerMain.gameObject, false, NormalizedViewportMode.Undefined) );
			eq.Add(new CSEventCameraActivation(0.5f, camControllerCutScene.gameObject, true, NormalizedViewportMode.Undefined) );
			// The opening fade lasts only 0.5 here.
			eq.Add(new CSEventFadeFromBlack(0.5f, 0.5f, 1f, 0f, camControllerCutScene) );



			// 1
			n = 0.5f;


			// n is 0.5, so this path and its half-unit slide start with the camera swap.
			ePath = new CSEventCameraPath(n, "CutScenes/Tesla Coil Array/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "TeslaCoilArray_MovePoint_1", "TeslaCoilArray_MovePoint_1" };
			ePath.LookPathNodeNames = new string[] { "TeslaCoilArray_LookPoint_1", "TeslaCoilArray_LookPoint_1" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n, 1f, 0.5f) );




			// set fixed characters in position
			// 0.1
			eq.Add(new CSEventActorResetAll(n));

			// Only the golem is enabled, at 0.5.
			eq.Add(new CSEventActorSetActive(n, actorGolem, true));
			
			// The shutdown and power-pulse clips are both started at 0.5 with StopAll, shutdown
			// first.
			eq.Add(new CSEventActorAnimation(n, actorGolem, "cutscene_teslacoilarray_shutdown", true, 0f, QueueMode.PlayNow, PlayMode.StopAll, false, -1));

			// The golem is placed at y 17.4 here.
			eq.Add(new CSEventActorPosition(n, actorGolem, new Vector3(386.3537f, 17.4f, 1377.349f), new Vector3(0f, -143.5194f, 0f), true));


			// Power-pulse clip at 0.5; it is started again at 3.5.
			eq.Add(new CSEventActorAnimation(n, actorGolem, "cutscene_teslacoilarray_powerpulse", true, 0.01f, QueueMode.PlayNow, PlayMode.StopAll, false, -1));
			
			
			// fog & dof
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorGolem.cachedTransform, 10f } ));



			// live action
			eq.Add(new CSEventFadeFromBlack(n + 2f, 0.5f, 0f, 1f, camControllerCutScene));

			// The fade-out above started at 2.5 (n + 2 with n = 0.5) with 0.5, so the fade back in
			// starts at 3.
			n = 3f;

			// Fade in at 3, with the node-2 path.
			eq.Add(new CSEventFadeFromBlack(n, 0.5f, 1f, 0f, camControllerCutScene));



			// POWER PULSE SHOT
			ePath = new CSEventCameraPath(n, "CutScenes/Tesla Coil Array/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "TeslaCoilArray_MovePoint_2", "TeslaCoilArray_MovePoint_2" };
			ePath.LookPathNodeNames = new string[] { "TeslaCoilArray_LookPoint_2", "TeslaCoilArray_LookPoint_2" };
			// Fixed shot on node 2.
			eq.Add(ePath);

			// 3
			eq.Add(new CSEventCameraSlide(n, 1f, 0.5f) );


			// 3.5
			eq.Add(new CSEventActorAnimation(n + 0.5f, actorGolem, "cutscene_teslacoilarray_powerpulse", true, 0.01f, QueueMode.PlayNow, PlayMode.StopAll, false, -1));



			// end scene and set normal camera mode ----------------------------------------------------
			// 5
			n = 5f;

			// blank sub to give vo time to finish
			eq.Add(new CSEventSubtitles(n, string.Empty, null, NGUI_CutScene.PortraitLayout.Left));

			// fade over
			eq.Add(new CSEventFadeFromBlack(n, 2f, 0f, 1f, camControllerCutScene) );

			// real end
			eq.Add(new CSEventEndScene(n + 2f) );
			// The cursor is 5, so these end events run at 7.
			eq.Add(new CSEventUIShutters(n + 2f, true) );
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerCutScene.gameObject, false, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerMain.gameObject, true, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventGUIToggle(n + 2f, true) );
			// Actors are released at 7.
			eq.Add(new CSEventActorTogglePauseAll(n + 2f, false, true));

			// The main camera fades from 1 to 0 at 7.
			eq.Add(new CSEventFadeFromBlack(n + 2f, 1f, 1f, 0f, camControllerMain) );


			// Both golem clips of this scene are removed at 7.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorGolem, "cutscene_teslacoilarray_powerpulse"));
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorGolem, "cutscene_teslacoilarray_shutdown"));



			// establish the golem again
			eq.Add(new CSEventActorAnimation(n + 2f, GameObject.Find("The Iron Golem").GetComponent<Character>(), "golem_shutdown", true, 0.01f, QueueMode.PlayNow, PlayMode.StopAll, false, 110));



			// end scene and set normal camera mode ----------------------------------------------------
			if(mAudioSource.clip != null) mAudioSource.Play();




		} else if(cutsceneName == "Story: Breaching The Barbican") {
			// folder for subtitles
			mFolder = "en/cut scenes/breaching the barbican/";

			// The three door meshes are looked up under the barbican rig at build time and hidden
			// at 35.23. A renamed mesh throws on .gameObject here.
			GameObject goLeftDoor	= goRigBarbican.transform.FindChild("grp_ST_Barbican_Meshes/msh_ST_Barbican_LeftDoor").gameObject;
			GameObject goRightDoor	= goRigBarbican.transform.FindChild("grp_ST_Barbican_Meshes/msh_ST_Barbican_RightDoor").gameObject;
			GameObject goDoorBar	= goRigBarbican.transform.FindChild("grp_ST_Barbican_Meshes/msh_ST_Barbican_Gate_DoorBar").gameObject;

			// audio
			eq.Add(new CSEventSoundtrackVolume(n, 0f));


			// fade out from controls cinematic
			eq.Add(new CSEventFadeFromBlack(0f, 0f, 0f, 1f, camControllerMain) );

			
			// n starts at 0 for the effect setup.
			n = 0f;

			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BleachBypass, false, new System.Object[] { 0.4f }));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.75f, 0.5f, 0f, 0f, 0f } ));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BloomAndFlares, true, new System.Object[] { 1f, 0.4f, 14.7f, 0.31f } ));


			eq.Add(new CSEventGUIToggle(0f, false) );

			// Garbage collection is queued at 0.5, together with shutters and the pause.
			eq.Add(new CSEventGarbageCollect(0.5f));
			eq.Add(new CSEventUIShutters(0.5f, true) );
			// Actors are paused at 0.5 and released at 50.9.
			eq.Add(new CSEventActorTogglePauseAll(0.5f, true, true));

			eq.Add(new CSEventCameraActivation(0.5f, camControllerMain.gameObject, false, NormalizedViewportMode.Undefined) );
			eq.Add(new CSEventCameraActivation(0.5f, camControllerCutScene.gameObject, true, NormalizedViewportMode.Undefined) );
			// The cutscene camera fades in over 4 from 0.5.
			eq.Add(new CSEventFadeFromBlack(0.5f, 4f, 1f, 0f, camControllerCutScene) );


			// set-up scene ----------------------------------------------------------------------------
			eq.Add(new CSEventActorResetAll(0.5f));

			// Five actors are enabled at 0.5.
			eq.Add(new CSEventActorSetActive(0.5f, actorBernard, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorCamphryMageflower, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorGolem, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorKnight1, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorKnight2, true));




			// start cutscene --------------------------------------------------------------------------
			// 1
			n = 0.5f;



			// big shot
			ePath = new CSEventCameraPath(n, "CutScenes/Breaching The Barbican/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Fixed wide shot on node 1 at 0.5.
			ePath.MovePathNodeNames = new string[] { "MovePoint_1", "MovePoint_1" };
			ePath.LookPathNodeNames = new string[] { "LookPoint_1", "LookPoint_1" };
			eq.Add(ePath);
			// One-unit slide from 0.5.
			eq.Add(new CSEventCameraSlide(n, 1f, 1f) );
			
			// audio
			eq.Add(new CSEventAmbienceManager(n, true));
			
			// fog & dof
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorCamphryMageflower.cachedTransform, 5f } ));



			// 0 start barbican anim
			eq.Add(new CSEventGameObjectActivate(n, goRigBarbican, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "Explode"));


			// The wizard, Bernard and the golem are placed at 0.5. Bernard and the golem then move
			// toward the wizard's side at 5.5.
			eq.Add(new CSEventActorPosition(n, actorCamphryMageflower, new Vector3(968.4f, 5.249f, 1291.656f), new Vector3(0f, 227.1f, 0f), true));
			eq.Add(new CSEventActorPosition(n, actorBernard, new Vector3(879.2706f, 5.2432833f, 1268.391f), new Vector3(0f, 77f, 0f), true));
			eq.Add(new CSEventActorPosition(n, actorGolem, new Vector3(879.4077f, 5.652321f, 1257.609f), new Vector3(0f, 64f, 0f), true));


			// The wizard's part-one clip starts at 0.5 with blend 0.
			eq.Add(new CSEventActorAnimation(n, actorCamphryMageflower, "cutscene_breachingthebarbican_camphry_part1", true, 0f));


			// 0
			eq.Add(new CSEventGameObjectActivate(n + 0.1f, goRigBarbican, true, CSEventGameObjectActivate.AnimationMode.Stop, null, "Explode"));


			// 0.2s come now we don't need to try to be discreet
			eq.Add(new CSEventSubtitles(n + 1.33f, LocalizationManager.Get("CUTSCENE_BREACHINGTHEBARBICAN_00"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Left));


			// Bernard runs and the golem walks at 5.5, each at its own speed.
			eq.Add(new CSEventActorMove(n + 5f, actorBernard, new Vector3(963.2945f, 5.2432833f, 1288.921f), actorBernard.runningSpeed) );
			eq.Add(new CSEventActorMove(n + 5f, actorGolem, new Vector3(961.393f, 5.105902f, 1260.904f), actorGolem.walkingSpeed) );


			// The cursor is set to 8.6 for Bernard's medium shot.
			n = 8.6f;


			// bernard medium shot
			ePath = new CSEventCameraPath(n + 0f, "CutScenes/Breaching The Barbican/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "MovePoint_2", "MovePoint_2" };
			ePath.LookPathNodeNames = new string[] { "LookPoint_2", "LookPoint_2" };
			eq.Add(ePath);
			// One-unit slide from 8.6.
			eq.Add(new CSEventCameraSlide(n + 0f, 1f, 1f) );

			// Focus on Bernard with last value 1.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 1f } ));





			// 1.2s was so hard too it's a scam all of it
			eq.Add(new CSEventSubtitles(n + 0.33f, LocalizationManager.Get("CUTSCENE_BREACHINGTHEBARBICAN_01"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Left));

			// 5.9s
			eq.Add(new CSEventActorAnimation(n + 6.06f, actorBernard, "cutscene_breachingthebarbican_bernard_bitoftrouble", true, 0f));

			// 6s
			ePath = new CSEventCameraPath(n + 6.06f, "CutScenes/Breaching The Barbican/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Shot 3 at 14.66 (n + 6.06), the same time value as Bernard's clip. His line follows
			// at 15.16.
			ePath.MovePathNodeNames = new string[] { "MovePoint_3", "MovePoint_3" };
			ePath.LookPathNodeNames = new string[] { "LookPoint_3", "LookPoint_3" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 6.06f, 1f, 1f) );

			// 7
			eq.Add(new CSEventSubtitles(n + 6.56f, LocalizationManager.Get("CUTSCENE_BREACHINGTHEBARBICAN_02"), actorBernard, NGUI_CutScene.PortraitLayout.Right));



			// refocus
			n = 17f;

			// 15
			ePath = new CSEventCameraPath(n + 0f, "CutScenes/Breaching The Barbican/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// The cursor is set to 17, the time of this fixed shot and the wizard's line.
			ePath.MovePathNodeNames = new string[] { "MovePoint_4", "MovePoint_4" };
			ePath.LookPathNodeNames = new string[] { "LookPoint_4", "LookPoint_4" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 0f, 1f, 1f) );

			// Focus stays on Bernard at 17.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 1f } ));




			// 0.7s breaching the barbican
			eq.Add(new CSEventSubtitles(n, LocalizationManager.Get("CUTSCENE_BREACHINGTHEBARBICAN_03"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Left));




			
			// transition to bluptastic
			n += 5f;

			// The cursor is 22 (17 + 5). This fade-out lasts one unit, and the changes below
			// happen at 23 under it.
			eq.Add(new CSEventFadeFromBlack(n, 1f, 0f, 1f, camControllerCutScene));



			// 19
			eq.Add(new CSEventActorPosition(n + 1f, actorGolem, new Vector3(961.393f, 5.105902f, 1260.904f), new Vector3(0f, 39.29037f, 0f), true));

			// trigger after shot out
			eq.Add(new CSEventGameObjectActivate(n + 1f, goRigBarbican, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "Explode"));
			// At 23 the barbican explode clip is rewound and played again, and the golem's
			// gate-crasher clip starts. The explode clip was started at 0.5 and stopped at 0.6.
			eq.Add(new CSEventActorAnimation(n + 1f, actorGolem, "cutscene_breachingthebarbican_golem_gatecrasher", true, 0f));

			
			
			// 19
			eq.Add(new CSEventSubtitles(n + 1f, string.Empty, null, NGUI_CutScene.PortraitLayout.Left));

			
			// At 23.5 the camera is attached to the exterior door locator of the barbican rig.
			eq.Add(new CSEventCameraPath(n + 1.5f, string.Empty, camControllerCutScene, goRigBarbican.transform.FindChild("grp_ST_Barbican_Locators/loc_Barbican_ExteriorDoorCamera_Attach/CameraPos").transform, CutSceneCameraController.CameraMode.Smooth));
			// Focus on the golem at 23.5.
			eq.Add(new CSEventCameraComponent(n + 1.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorGolem.cachedTransform, 1f } ));

			// Fade in over 2 from 24.5.
			eq.Add(new CSEventFadeFromBlack(n + 2.5f, 2f, 1f, 0f, camControllerCutScene) );

			// 20.2
			eq.Add(new CSEventSubtitles(n + 4f, LocalizationManager.Get("CUTSCENE_BREACHINGTHEBARBICAN_04"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));

			// 25
			eq.Add(new CSEventSubtitles(n + 9f, string.Empty, null, NGUI_CutScene.PortraitLayout.Left));


			// The cursor is 34.9 (22 + 12.9) for the interior door shot.
			n += 12.9f;


			// Camera on the interior door locator at 34.9.
			eq.Add(new CSEventCameraPath(n, string.Empty, camControllerCutScene, goRigBarbican.transform.FindChild("grp_ST_Barbican_Locators/loc_Barbican_InteriorDoorCamera_Attach/CameraPos").transform, CutSceneCameraController.CameraMode.Smooth));

			// 0.3s door switch
			eq.Add(new CSEventGameObjectActivate(n + 0.33f, goLeftDoor, false, CSEventGameObjectActivate.AnimationMode.NotImportant));
			// The three door meshes found at build time are switched off at 35.23.
			eq.Add(new CSEventGameObjectActivate(n + 0.33f, goRightDoor, false, CSEventGameObjectActivate.AnimationMode.NotImportant));
			eq.Add(new CSEventGameObjectActivate(n + 0.33f, goDoorBar, false, CSEventGameObjectActivate.AnimationMode.NotImportant));

			// 2.4s lucky pembry brick in the door
			eq.Add(new CSEventSubtitles(n + 2.3f, LocalizationManager.Get("CUTSCENE_BREACHINGTHEBARBICAN_05"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));

			// 6s
			eq.Add(new CSEventActorAnimation(n + 5.43f, actorCamphryMageflower, "cutscene_breachingthebarbican_camphry_part2", true, 0f));

			// 8s barbican broken
			ePath = new CSEventCameraPath(n + 8f, "CutScenes/Breaching The Barbican/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Path from node 5 to 6 at 42.9, with a 9-unit slide.
			ePath.MovePathNodeNames = new string[] { "MovePoint_5", "MovePoint_6" };
			ePath.LookPathNodeNames = new string[] { "LookPoint_5", "LookPoint_6" };
			eq.Add(ePath);
			// The slide starts with the path and the wizard's line at 42.9.
			eq.Add(new CSEventCameraSlide(n + 8f, 1f, 9f) );

			// Last wizard line at 42.9.
			eq.Add(new CSEventSubtitles(n + 8f, LocalizationManager.Get("CUTSCENE_BREACHINGTHEBARBICAN_06"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));




			// The cursor is 48.9 (34.9 + 14). The blank subtitle and fade start here, and the end
			// events run at 50.9.
			n += 14f;

			// blank sub to give vo time to finish
			eq.Add(new CSEventSubtitles(n, string.Empty, null, NGUI_CutScene.PortraitLayout.Left));

			// fade over
			eq.Add(new CSEventFadeFromBlack(n, 2f, 0f, 1f, camControllerCutScene) );

			// real end
			eq.Add(new CSEventEndScene(n + 2f) );
			// End events at 50.9.
			eq.Add(new CSEventUIShutters(n + 2f, true) );
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerCutScene.gameObject, false, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerMain.gameObject, true, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventGUIToggle(n + 2f, true) );
			// Actors are released at 50.9.
			eq.Add(new CSEventActorTogglePauseAll(n + 2f, false, true));

			// The main camera fades from 1 to 0 at 50.9.
			eq.Add(new CSEventFadeFromBlack(n + 2f, 1f, 1f, 0f, camControllerMain) );



			// leave enough time to complete anim, it's acting as a dependancy blocker

			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorCamphryMageflower, "cutscene_breachingthebarbican_part1"));
			// Clip removals at 50.9.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorCamphryMageflower, "cutscene_breachingthebarbican_part2"));
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorGolem, "cutscene_breachingthebarbican_golemgatecrasher"));


			// At 50.9 the iron golem, found by name for each event, is set to NEUTRAL with the
			// Neutral faction, placed, and given golem_shutdown with 110.
			eq.Add(new CSEventActorAllegience(n + 2f, GameObject.Find("The Iron Golem").GetComponent<Character>(), CharacterBase.Allegience.NEUTRAL, AIFactionBias.Faction.Neutral));
			// New golem placement at 50.9, with a 39.22-degree rotation.
			eq.Add(new CSEventActorPosition(n + 2f, GameObject.Find("The Iron Golem").GetComponent<Character>(), new Vector3(1005.39f, 5.167f, 1314.93f), new Vector3(0f, 39.22f, 0f), true));
			// Same shutdown call and final argument 110 as at the end of the gem scene.
			eq.Add(new CSEventActorAnimation(n + 2f, GameObject.Find("The Iron Golem").GetComponent<Character>(), "golem_shutdown", true, 0.01f, QueueMode.PlayNow, PlayMode.StopAll, false, 110));



			// end scene and set normal camera mode ----------------------------------------------------
			// 0 play eq on timer
			if(mAudioSource.clip != null) mAudioSource.Play();


			// Runs immediately at build time, not through the queue, so the wizard takes the
			// player's allegiance as soon as SetScene returns. If the lookup finds no character,
			// the call on its result throws after the audio has started.
			CharacterManager.FindCharacterByFullName("Camphry", "Mageflower", ClassificationManager.ClassificationType.CharacterHumanWizard).SetAllegience(PlayerManager.allegience);

		} else if(cutsceneName == "Story: Slavemaster Urzal") {
			
			// folder for subtitles
			mFolder = "en/cut scenes/slavemaster urzal/";

			// audio



			n = 0f;


			// Bleach bypass off at 0.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BleachBypass, false, new System.Object[] { 0.4f }));
			// BrightnessContrastGamma with a fifth value of -0.5; the reunion and victory branches
			// use the same array.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.75f, 0.5f, 10f, -0.5f, 0f } ));
			// Four-value bloom from 0.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BloomAndFlares, true, new System.Object[] { 1f, 0.4f, 14.7f, 0.31f } ));

			// Soundtrack volume is set here after the effects; its time value is 0 either way.
			eq.Add(new CSEventSoundtrackVolume(n, 0f));


			// fade out from controls cinematic
			eq.Add(new CSEventFadeFromBlack(0f, 0f, 0f, 1f, camControllerMain) );





			// pan to show leader flank, not quite seeing him yet
			ePath = new CSEventCameraPath(0f, "CutScenes/Slavemaster Urzal/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Path from node 1 to 2 at 0, with a 13-unit slide.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_1", "Intro_MovePoint_2" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_1", "Intro_LookPoint_2" };
			eq.Add(ePath);
			// The slide starts at 0, before the camera swap at 0.5.
			eq.Add(new CSEventCameraSlide(0f, 1f, 13f) );

			// audio
			eq.Add(new CSEventAmbienceManager(n, true));


			// swamp 2 temple door
			eq.Add(new CSEventGameObjectActivate(n, GameObject.Find("Swamp_Temple2_Doors"), true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "Urzals Temple Doors Close"));


			// LOD settings for five actors are queued at 0, half a unit before those actors are
			// enabled at 0.5.
			eq.Add(new CSEventGameObjectLODGroup(n, actorBernard.lodGroup, Vector3.zero, 0));
			eq.Add(new CSEventGameObjectLODGroup(n, actorCamphryMageflower.lodGroup, Vector3.zero, 0));
			eq.Add(new CSEventGameObjectLODGroup(n, actorSlavemasterUrzal.lodGroup, Vector3.zero, 0));
			eq.Add(new CSEventGameObjectLODGroup(n, actorOgreBodyguard1.lodGroup, Vector3.zero, 0));
			eq.Add(new CSEventGameObjectLODGroup(n, actorOgreBodyguard2.lodGroup, Vector3.zero, 0));



			// GUI off at 0, then shutters and pause at 0.5.
			eq.Add(new CSEventGUIToggle(0f, false) );
			eq.Add(new CSEventUIShutters(0.5f, true) );
			// Actors are paused at 0.5 and released at 71.6.
			eq.Add(new CSEventActorTogglePauseAll(0.5f, true, true));

			eq.Add(new CSEventCameraActivation(0.5f, camControllerMain.gameObject, false, NormalizedViewportMode.Undefined) );
			eq.Add(new CSEventCameraActivation(0.5f, camControllerCutScene.gameObject, true, NormalizedViewportMode.Undefined) );
			// The cutscene camera fades in over 4 from 0.5.
			eq.Add(new CSEventFadeFromBlack(0.5f, 4f, 1f, 0f, camControllerCutScene) );





			// start cutscene --------------------------------------------------------------------------
			// 1
			eq.Add(new CSEventActorResetAll(0.5f));

			// Six actors are enabled at 0.5.
			eq.Add(new CSEventActorSetActive(0.5f, actorAdvisor, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorBernard, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorCamphryMageflower, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorSlavemasterUrzal, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorOgreBodyguard1, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorOgreBodyguard2, true));



			// Bernard and the wizard stand about 7 units apart near z 1035, facing 221 and 177
			// degrees about Y.
			eq.Add(new CSEventActorPosition(0.5f, actorBernard, new Vector3(1497.9f, 14.12f, 1035.6f), new Vector3(0f, 221f, 0f), true));
			eq.Add(new CSEventActorPosition(0.5f, actorCamphryMageflower, new Vector3(1490.6f, 14.2f, 1035.5f), new Vector3(0f, 177f, 0f), true));

			// The slavemaster is placed between the two bodyguards, who stand at equal z.
			eq.Add(new CSEventActorPosition(0.5f, actorSlavemasterUrzal, new Vector3(1492.4f, 14.6f, 1012.3f), new Vector3(0f, 0f, 0f), true));

			// The bodyguards face -45.5 and 35.3 degrees about Y.
			eq.Add(new CSEventActorPosition(0.5f, actorOgreBodyguard1, new Vector3(1514.7f, 14.2f, 1017.7f), new Vector3(0f, -45.5f, 0f), true));
			eq.Add(new CSEventActorPosition(0.5f, actorOgreBodyguard2, new Vector3(1475.5f, 14.2f, 1017.7f), new Vector3(0f, 35.3f, 0f), true));



			// 1
			eq.Add(new CSEventActorAnimation(0.5f, actorSlavemasterUrzal, "cutscene_slavemasterurzal_urzal", true, 0f, QueueMode.PlayNow, PlayMode.StopAll, false, -1));


			// Focus on a focal-point object found by name at build time.
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, GameObject.Find("Focal Point Urzal 1").transform, 10f } ));

			// 1.5
			// 0.5
			eq.Add(new CSEventSubtitles(n + 1f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_00"), actorAdvisor, NGUI_CutScene.PortraitLayout.Right));

			// 11.9
			ePath = new CSEventCameraPath(n + 9.4f, "CutScenes/Slavemaster Urzal/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Path from node 3 to 4 at 9.4, with a 5-unit slide.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_3", "Intro_MovePoint_4" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_3", "Intro_LookPoint_4" };
			eq.Add(ePath);
			// The slide runs from 9.4, with the slavemaster's line and facemask focus at the same
			// time value.
			eq.Add(new CSEventCameraSlide(n + 9.4f, 1f, 5f) );

			// 9
			// 7.9
			eq.Add(new CSEventCameraComponent(n + 9.4f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, ((UnityEngine.Component)((object)actorSlavemasterUrzal as CharacterGoblinWitchdoctor).facemask).transform, 1f } ));
			// Slavemaster line at 9.4.
			eq.Add(new CSEventSubtitles(n + 9.4f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_01"), actorSlavemasterUrzal, NGUI_CutScene.PortraitLayout.Right));







			// The cursor is set to 10.4, the time the temple doors open. They were closed at 0.
			n = 10.4f;

			// Opens the temple doors that the close clip at 0 shut.
			eq.Add(new CSEventGameObjectActivate(n, GameObject.Find("Swamp_Temple2_Doors"), true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "Urzals Temple Doors Open"));

			// 11 start doors
			// 13.1s slavemaster is nothing short of a magnificent brute of an ogre
			eq.Add(new CSEventSubtitles(n + 2.7f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_02"), actorSlavemasterUrzal, NGUI_CutScene.PortraitLayout.Right));

			// 16.8s i never thought i would see one up close
			eq.Add(new CSEventSubtitles(n + 6.4f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_03"), actorSlavemasterUrzal, NGUI_CutScene.PortraitLayout.Right));





			// 23 shots
			n = 22.6f;


			// left
			ePath = new CSEventCameraPath(n, "CutScenes/Slavemaster Urzal/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// The cursor is 22.6, the time of this fixed shot on node 5, with a 10-unit slide.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_5", "Intro_MovePoint_5" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_5", "Intro_LookPoint_5" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n, 1f, 10f) );

			// Focus on the facemask at 22.6, using the same cast as above.
			eq.Add(new CSEventCameraComponent(n + 0f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, ((UnityEngine.Component)((object)actorSlavemasterUrzal as CharacterGoblinWitchdoctor).facemask).transform, 1f } ));
			// Slavemaster line at 22.6.
			eq.Add(new CSEventSubtitles(n + 0f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_04"), actorSlavemasterUrzal, NGUI_CutScene.PortraitLayout.Right));

			// 26.8s
			ePath = new CSEventCameraPath(n + 4.8f, "CutScenes/Slavemaster Urzal/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Shot on node 7 at 27.4. Lines at 27.7 and 31.2.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_7", "Intro_MovePoint_7" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_7", "Intro_LookPoint_7" };
			eq.Add(ePath);
			// 10-unit slide from 27.4.
			eq.Add(new CSEventCameraSlide(n + 4.8f, 1f, 10f) );

			// 27.1s
			eq.Add(new CSEventSubtitles(n + 5.1f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_05"), actorSlavemasterUrzal, NGUI_CutScene.PortraitLayout.Right));

			// 30.6s
			eq.Add(new CSEventSubtitles(n + 8.6f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_06"), actorSlavemasterUrzal, NGUI_CutScene.PortraitLayout.Right));





			// adjust near to bernard
			n += 12f;

			// 37.2
			eq.Add(new CSEventSubtitles(n + 0f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_07"), actorSlavemasterUrzal, NGUI_CutScene.PortraitLayout.Right));





			// 38 move bernard into action
			// 38.3
			eq.Add(new CSEventSubtitles(n + 1f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_08"), actorBernard, NGUI_CutScene.PortraitLayout.Left));

			// 41.6 activate new anims for patsy
			eq.Add(new CSEventGameObjectActivate(n + 3.3f, actorBernard.aiAnimation.animationRootObject.gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_slavemasterurzal_bernard") );
			// The cursor is 34.6 here, so Bernard's and the wizard's clips start at 37.9 on their
			// animation roots.
			eq.Add(new CSEventGameObjectActivate(n + 3.3f, actorCamphryMageflower.aiAnimation.animationRootObject.gameObject, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_slavemasterurzal_camphry") );


			// 42.5s whatever misfortune befell miggs



			n += 0.9f;

			// The cursor moves to 35.5. This fixed shot on node 8 starts there, before the two
			// animation roots start at 37.9.
			ePath = new CSEventCameraPath(n, "CutScenes/Slavemaster Urzal/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_8", "Intro_MovePoint_8" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_8", "Intro_LookPoint_8" };
			eq.Add(ePath);
			// 10-unit slide from 35.5.
			eq.Add(new CSEventCameraSlide(n, 1f, 10f) );

			// 48 do not let his passing be for naught
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 5f } ));

			// 42.2s
			eq.Add(new CSEventSubtitles(n + 2.1f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_09"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));
			// 48.7s
			eq.Add(new CSEventSubtitles(n + 4.1f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_10"), actorBernard, NGUI_CutScene.PortraitLayout.Left));
			// 48.9s
			eq.Add(new CSEventSubtitles(n + 7f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_11"), actorBernard, NGUI_CutScene.PortraitLayout.Left));
			// 48.9s
			eq.Add(new CSEventSubtitles(n + 9.3f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_12"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));
			// 48.9s
			eq.Add(new CSEventSubtitles(n + 11.8f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_13"), actorBernard, NGUI_CutScene.PortraitLayout.Left));
			// 48.9s
			eq.Add(new CSEventSubtitles(n + 13.3f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_14"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Right));
			// 48.9s
			eq.Add(new CSEventSubtitles(n + 16.6f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_15"), actorBernard, NGUI_CutScene.PortraitLayout.Left));





			// 62.9
			n += 22.5f;

			// The cursor is 58 (35.5 + 22.5) for the node-9 shot and the slavemaster's lines at 58
			// and 67.1.
			ePath = new CSEventCameraPath(n, "CutScenes/Slavemaster Urzal/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_9", "Intro_MovePoint_9" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_9", "Intro_LookPoint_9" };
			eq.Add(ePath);
			// 10-unit slide from 58.
			eq.Add(new CSEventCameraSlide(n, 1f, 10f) );

			// Focus returns to the facemask at 58.
			eq.Add(new CSEventCameraComponent(n + 0f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, ((UnityEngine.Component)((object)actorSlavemasterUrzal as CharacterGoblinWitchdoctor).facemask).transform, 1f } ));
			// 48.9s
			eq.Add(new CSEventSubtitles(n + 0f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_16"), actorSlavemasterUrzal, NGUI_CutScene.PortraitLayout.Right));
			// 48.9s
			eq.Add(new CSEventSubtitles(n + 9.1f, LocalizationManager.Get("CUTSCENE_SLAVEMASTERURZAL_17"), actorSlavemasterUrzal, NGUI_CutScene.PortraitLayout.Right));





			// blank sub to give vo time to finish
			n += 11.6f;
			// 30.3
			eq.Add(new CSEventSubtitles(n + 0f, string.Empty, null, NGUI_CutScene.PortraitLayout.Left));




			// fade in from black
			eq.Add(new CSEventFadeFromBlack(n + 0, 2f, 0f, 1f, camControllerCutScene) );



			// real end
			eq.Add(new CSEventEndScene(n + 2f) );
			// The cursor is 69.6 (58 + 11.6), so the end events run at 71.6.
			eq.Add(new CSEventUIShutters(n + 2f, true) );
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerCutScene.gameObject, false, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerMain.gameObject, true, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventGUIToggle(n + 2f, true) );
			// Actors are released at 71.6.
			eq.Add(new CSEventActorTogglePauseAll(n + 2f, false, true));

			// The main camera fades from 1 to 0 at 71.6.
			eq.Add(new CSEventFadeFromBlack(n + 2f, 1f, 1f, 0f, camControllerMain) );


			// The spawn point is looked up by name at build time and triggered at 71.6.
			eq.Add(new CSEventSpawnPoint(n + 2f, GameObject.Find("Prefab SpawnPoint Goblin Slavemaster Urzal").GetComponent<SpawnPoint>()));


			// The clips of Bernard, the wizard and the slavemaster are removed at 71.6.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorBernard, "cutscene_slavemasterurzal_bernard"));
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorCamphryMageflower, "cutscene_slavemasterurzal_camphry"));

			// The slavemaster's clip, started at 0.5, is removed at 71.6.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorSlavemasterUrzal, "cutscene_slavemasterurzal_urzal"));





			// end scene and set normal camera mode ----------------------------------------------------
			// 0 play eq on timer
			if(mAudioSource.clip != null) mAudioSource.Play();





		} else if(cutsceneName == "Story: Reunion") {

			// folder for subtitles
			mFolder = "en/cut scenes/reunion/";

			// audio



			n = 0f;


			// Bleach bypass is on at 0 with 0.2 and switched off at 42.3 with the same value.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BleachBypass, true, new System.Object[] { 0.2f }));
			// Gamma matches the slavemaster branch, with a fifth value of -0.5.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.75f, 0.5f, 10f, -0.5f, 0f } ));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BloomAndFlares, true, new System.Object[] { 1f, 0.4f, 14.7f, 0.31f } ));


			// Soundtrack volume 0 at 0.
			eq.Add(new CSEventSoundtrackVolume(n, 0f));


			// fade out from controls cinematic
			eq.Add(new CSEventFadeFromBlack(0f, 0f, 0f, 1f, camControllerMain) );





			// pan to show leader flank, not quite seeing him yet
			ePath = new CSEventCameraPath(0f, "CutScenes/Reunion/", null, null, CutSceneCameraController.CameraMode.Smooth);
			// Fixed shot on node 1 at 0.
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_1", "Intro_MovePoint_1" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_1", "Intro_LookPoint_1" };
			eq.Add(ePath);
			// 13-unit slide from 0.
			eq.Add(new CSEventCameraSlide(0f, 1f, 13f) );

			// audio
			eq.Add(new CSEventAmbienceManager(n, true));


			// LOD settings for three actors at 0, including the slavemaster, who is not among the
			// actors enabled below.
			eq.Add(new CSEventGameObjectLODGroup(n, actorBernard.lodGroup, Vector3.zero, 0));
			eq.Add(new CSEventGameObjectLODGroup(n, actorCamphryMageflower.lodGroup, Vector3.zero, 0));
			eq.Add(new CSEventGameObjectLODGroup(n, actorSlavemasterUrzal.lodGroup, Vector3.zero, 0));



			// GUI off at 0, then shutters, pause and camera swap at 0.5.
			eq.Add(new CSEventGUIToggle(0f, false) );
			eq.Add(new CSEventUIShutters(0.5f, true) );
			// Actors are paused at 0.5 and released at 81.15.
			eq.Add(new CSEventActorTogglePauseAll(0.5f, true, true));

			eq.Add(new CSEventCameraActivation(0.5f, camControllerMain.gameObject, false, NormalizedViewportMode.Undefined) );
			eq.Add(new CSEventCameraActivation(0.5f, camControllerCutScene.gameObject, true, NormalizedViewportMode.Undefined) );
			// This opening fade lasts 2, half the 4 used in most branches.
			eq.Add(new CSEventFadeFromBlack(0.5f, 2f, 1f, 0f, camControllerCutScene) );





			// start cutscene --------------------------------------------------------------------------
			// 1
			eq.Add(new CSEventActorResetAll(0.5f));

			// Six actors are enabled at 0.5.
			eq.Add(new CSEventActorSetActive(0.5f, actorAdvisor, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorBernard, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorCamphryMageflower, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorHobbles, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorPeasantFemale1, true));
			eq.Add(new CSEventActorSetActive(0.5f, actorMilitia, true));



			// Bernard starts at the same position and rotation as in the slavemaster scene.
			eq.Add(new CSEventActorPosition(0.5f, actorBernard, new Vector3(1497.9f, 14.12f, 1035.6f), new Vector3(0f, 221f, 0f), true));
			// The wizard and Hobbles are placed about 4.4 apart on x and z, facing 130.4 and
			// 310.44 degrees, which are exactly 180 apart.
			eq.Add(new CSEventActorPosition(0.5f, actorCamphryMageflower, new Vector3(1509.9f, 14.02f, 1018.33f), new Vector3(0f, 130.4f, 0f), true));
			eq.Add(new CSEventActorPosition(0.5f, actorHobbles, new Vector3(1513.26f, 14.02f, 1015.47f), new Vector3(0f, 310.44f, 0f), true));
			// The militia stands near Bernard.
			eq.Add(new CSEventActorPosition(0.5f, actorMilitia, new Vector3(1494.3f, 14.12f, 1032.45f), new Vector3(0f, 35.2f, 0f), true));





			// 1
			eq.Add(new CSEventCameraComponent(n + 0.5f, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorBernard.cachedTransform, 2f } ));

			// listen
			eq.Add(new CSEventActorAnimation(n+ 0.5f, actorPeasantFemale1, "caged_look", true, 0f));




			// narbery "free the prisoners, this heavy duty, therere like sacks of beans"
			n = 0.5f + 1.5f;
			// n is 2 (0.5 + 1.5), the time of Bernard's free-the-prisoners clip and his line.
			eq.Add(new CSEventActorAnimation(n, actorBernard, "cutscene_reunion_bernard_freetheprisoners", true, 0.3f));

			// 2
			eq.Add(new CSEventSubtitles(n, LocalizationManager.Get("CUTSCENE_REUNION_00"), actorBernard, NGUI_CutScene.PortraitLayout.Left));
			
			// The cursor moves to 4.08, the start of the fade-out.
			n += 2.08f;



			// Fade out over 1 from 4.08.
			eq.Add(new CSEventFadeFromBlack(n, 1f, 0f, 1f, camControllerCutScene));
			// The post-increment adds exactly 1, so the fade back in and the new shot start at
			// 5.08, where the fade-out ends.
			n++;
			// Fade in from 5.08.
			eq.Add(new CSEventFadeFromBlack(n, 1f, 1f, 0f, camControllerCutScene));


			// Depth of field with 0 and 402 as its first values and 118 as its last, unlike the 0,
			// 1 pattern used elsewhere.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 402f, actorBernard.cachedTransform, 118f } ));




			// new wider shot, overwrite position & goblin's anims
			eq.Add(new CSEventActorPosition(n, actorBernard, new Vector3(1526.474f, 14.612f, 1030.154f), new Vector3(0f, 177.18f, 0f), true));
			// The wife's placement shares its time value with Bernard's.
			eq.Add(new CSEventActorPosition(n, actorPeasantFemale1, new Vector3(1526.72f, 14.612f, 1025.16f), new Vector3(0f, 357.18f, 0f), true));

			// Both start their ear-bashing clips at 5.08 with blend 0.
			eq.Add(new CSEventActorAnimation(n, actorBernard, "cutscene_reunion_bernard_earbashing", true, 0f));
			// The wife's clip is removed at 81.15.
			eq.Add(new CSEventActorAnimation(n, actorPeasantFemale1, "cutscene_reunion_wife_earbashing", true, 0f));


			// narbery "i bet you are askin for it but its only half six in the mornin, m'love"
			eq.Add(new CSEventGameObjectActivate(n, goRigSlaveCage, true, CSEventGameObjectActivate.AnimationMode.RewindAndPlay, null, "cutscene_reunion_cage_open") );





			// Fixed ear-bashing shot 1 at 5.08, the same time value as the cage opening.
			ePath = new CSEventCameraPath(n, "CutScenes/Reunion/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_EarBashing_1", "Intro_MovePoint_EarBashing_1" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_EarBashing_1", "Intro_LookPoint_EarBashing_1" };
			eq.Add(ePath);

			// 10
			eq.Add(new CSEventCameraSlide(n, 1f, 1f) );



			// The cursor moves to 8.98 for the second ear-bashing shot and Bernard's line.
			n += 3.9f;



			ePath = new CSEventCameraPath(n, "CutScenes/Reunion/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_EarBashing_2", "Intro_MovePoint_EarBashing_2" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_EarBashing_2", "Intro_LookPoint_EarBashing_2" };
			eq.Add(ePath);

			eq.Add(new CSEventCameraSlide(n, 1f, 1f) );
			// Bernard line at 8.98.
			eq.Add(new CSEventSubtitles(n, LocalizationManager.Get("CUTSCENE_REUNION_01"), actorBernard, NGUI_CutScene.PortraitLayout.Left));


			// Shot 3 at 11.28. The wife's lines follow from 11.28 to 33.48.
			ePath = new CSEventCameraPath(n + 2.3f, "CutScenes/Reunion/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_EarBashing_3", "Intro_MovePoint_EarBashing_3" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_EarBashing_3", "Intro_LookPoint_EarBashing_3" };
			eq.Add(ePath);

			// One-unit slide from 11.28.
			eq.Add(new CSEventCameraSlide(n + 2.3f, 1f, 1f) );
			// Wife line at 11.28.
			eq.Add(new CSEventSubtitles(n + 2.3f, LocalizationManager.Get("CUTSCENE_REUNION_02"), actorPeasantFemale1, NGUI_CutScene.PortraitLayout.Right));
			eq.Add(new CSEventSubtitles(n + 7.7f, LocalizationManager.Get("CUTSCENE_REUNION_03"), actorPeasantFemale1, NGUI_CutScene.PortraitLayout.Right));
			// The REUNION_04 key is reused for four of Bernard's lines, at 20.48, 29.88, 35.68 and
			// 40.78, so they all show the same localized text.
			eq.Add(new CSEventSubtitles(n + 11.5f, LocalizationManager.Get("CUTSCENE_REUNION_04"), actorBernard, NGUI_CutScene.PortraitLayout.Left));
			eq.Add(new CSEventSubtitles(n + 12.1f, LocalizationManager.Get("CUTSCENE_REUNION_05"), actorPeasantFemale1, NGUI_CutScene.PortraitLayout.Right));
			eq.Add(new CSEventSubtitles(n + 16f, LocalizationManager.Get("CUTSCENE_REUNION_06"), actorPeasantFemale1, NGUI_CutScene.PortraitLayout.Right));
			eq.Add(new CSEventSubtitles(n + 18.3f, LocalizationManager.Get("CUTSCENE_REUNION_07"), actorPeasantFemale1, NGUI_CutScene.PortraitLayout.Right));
			eq.Add(new CSEventSubtitles(n + 20.9f, LocalizationManager.Get("CUTSCENE_REUNION_04"), actorBernard, NGUI_CutScene.PortraitLayout.Left));
			eq.Add(new CSEventSubtitles(n + 21.9f, LocalizationManager.Get("CUTSCENE_REUNION_08"), actorPeasantFemale1, NGUI_CutScene.PortraitLayout.Right));
			// Wife line at 33.48, the time value of the next path.
			eq.Add(new CSEventSubtitles(n + 24.5f, LocalizationManager.Get("CUTSCENE_REUNION_09"), actorPeasantFemale1, NGUI_CutScene.PortraitLayout.Right));




			// Two move nodes with three look nodes at 33.48, over a 9-unit slide.
			ePath = new CSEventCameraPath(n + 24.5f, "CutScenes/Reunion/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_EarBashing_3", "Intro_MovePoint_EarBashing_4" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_EarBashing_3", "Intro_LookPoint_EarBashing_4", "Intro_LookPoint_EarBashing_5" };
			eq.Add(ePath);

			// 44
			eq.Add(new CSEventCameraSlide(n + 24.5f, 1f, 9f) );


			// Bernard's reused line at 35.68 and the wife's last line at 36.78.
			eq.Add(new CSEventSubtitles(n + 26.7f, LocalizationManager.Get("CUTSCENE_REUNION_04"), actorBernard, NGUI_CutScene.PortraitLayout.Left));
			eq.Add(new CSEventSubtitles(n + 27.8f, LocalizationManager.Get("CUTSCENE_REUNION_10"), actorPeasantFemale1, NGUI_CutScene.PortraitLayout.Right));




			// deflect goblin flank
			eq.Add(new CSEventFadeFromBlack(n + 27.8f, 6f, 0f, 1f, camControllerCutScene) );


			// 61.6
			// blank sub to give vo time to finish
			eq.Add(new CSEventSubtitles(n + 31.8f, LocalizationManager.Get("CUTSCENE_REUNION_04"), actorBernard, NGUI_CutScene.PortraitLayout.Left));

			// The cursor is 42.3 (8.98 + 33.32). The 6-unit fade-out started at 36.78, so the fade
			// back in begins here before that fade's length has fully elapsed.
			n += 33.32f;



			// transition
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BleachBypass, false, new System.Object[] { 0.2f }));

			// The wizard's staff is hidden and focus moves to him at 42.3.
			eq.Add(new CSEventActorPropChange(n, actorCamphryMageflower, "staff", false));
			// Focus on the wizard with last value 2.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 0f, 1f, actorCamphryMageflower.cachedTransform, 2f } ));
			// The wizard and Hobbles start their reunion clips at 42.3 with blend 0.3.
			eq.Add(new CSEventActorAnimation(n, actorCamphryMageflower, "cutscene_reunion_camphry", true, 0.3f));
			// Hobbles' clip is removed at 81.15.
			eq.Add(new CSEventActorAnimation(n, actorHobbles, "cutscene_reunion_hobbles", true, 0.3f));

			// Fixed shot on the first CamphryHobbles node at 42.3.
			ePath = new CSEventCameraPath(n, "CutScenes/Reunion/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_CamphryHobbles_1", "Intro_MovePoint_CamphryHobbles_1" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_CamphryHobbles_1", "Intro_LookPoint_CamphryHobbles_1" };
			eq.Add(ePath);
			// One-unit slide from 42.3.
			eq.Add(new CSEventCameraSlide(n + 0f, 1f, 1f) );

			// Fade in at 42.3, with the wizard's first line at the same time value.
			eq.Add(new CSEventFadeFromBlack(n + 0f, 1f, 1f, 0f, camControllerCutScene));
			// Wizard line at 42.3.
			eq.Add(new CSEventSubtitles(n + 0f, LocalizationManager.Get("CUTSCENE_REUNION_11"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Left));


			// Shot 2 at 48.0. The wizard speaks at 48.0 and Hobbles at 51.4.
			ePath = new CSEventCameraPath(n + 5.7f, "CutScenes/Reunion/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_CamphryHobbles_2", "Intro_MovePoint_CamphryHobbles_2" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_CamphryHobbles_2", "Intro_LookPoint_CamphryHobbles_2" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 5.7f, 1f, 1f) );
			// Wizard line at 48.0.
			eq.Add(new CSEventSubtitles(n + 5.7f, LocalizationManager.Get("CUTSCENE_REUNION_12"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Left));
			eq.Add(new CSEventSubtitles(n + 9.1f, LocalizationManager.Get("CUTSCENE_REUNION_13"), actorHobbles, NGUI_CutScene.PortraitLayout.Right));


			// Shot 3 at 55.7. Lines at 55.7 and 59.7.
			ePath = new CSEventCameraPath(n + 13.4f, "CutScenes/Reunion/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_CamphryHobbles_3", "Intro_MovePoint_CamphryHobbles_3" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_CamphryHobbles_3", "Intro_LookPoint_CamphryHobbles_3" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 13.4f, 1f, 1f) );
			// Wizard line at 55.7.
			eq.Add(new CSEventSubtitles(n + 13.4f, LocalizationManager.Get("CUTSCENE_REUNION_14"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Left));
			eq.Add(new CSEventSubtitles(n + 17.4f, LocalizationManager.Get("CUTSCENE_REUNION_15"), actorHobbles, NGUI_CutScene.PortraitLayout.Right));


			// Shot 4 at 61.6, with the wizard's closing line.
			ePath = new CSEventCameraPath(n + 19.3f, "CutScenes/Reunion/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_CamphryHobbles_4", "Intro_MovePoint_CamphryHobbles_4" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_CamphryHobbles_4", "Intro_LookPoint_CamphryHobbles_4" };
			eq.Add(ePath);
			eq.Add(new CSEventCameraSlide(n + 19.3f, 1f, 1f) );
			// Wizard line at 61.6.
			eq.Add(new CSEventSubtitles(n + 19.3f, LocalizationManager.Get("CUTSCENE_REUNION_16"), actorCamphryMageflower, NGUI_CutScene.PortraitLayout.Left));



			// The cursor moves to 67.55 (42.3 + 25.25). The fade-out below starts one unit
			// earlier, at 66.55.
			n += 25.25f;






			// fade transition
			eq.Add(new CSEventFadeFromBlack(n - 1f, 1f, 0f, 1f, camControllerCutScene));
			// Fade in at 67.55.
			eq.Add(new CSEventFadeFromBlack(n + 0f, 1f, 1f, 0f, camControllerCutScene));
			


			// These five effect calls repeat the intro climax arrays and flags exactly.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.HueSaturationValue, true, new System.Object[] { 0.0f, 6.0f, 0.0f } ));
			eq.Add(new CSEventCameraComponent(n + 0f, CSEventCameraComponent.ComponentType.PhotoFilter, false, new System.Object[] { Helpers.GetColorFromRGBA(24, 65, 120, 255), 0.777f } ));
			eq.Add(new CSEventCameraComponent(n + 0f, CSEventCameraComponent.ComponentType.GlobalFog, false, new System.Object[] { GlobalFog.FogMode.ExponentialSquared, 31.1f, 0.01f, 20f, 12.8f, Helpers.GetColorFromRGBA(24, 28, 40, 255) } ));
			eq.Add(new CSEventCameraComponent(n + 0f, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 0.5f, 0.5f, 0.5f, 0f, 0f, 0f } ));
			eq.Add(new CSEventCameraComponent(n + 0f, CSEventCameraComponent.ComponentType.BloomAndFlares, false, new System.Object[] { 1f, 0.4f, 14.7f, 0.31f } ));

			// Ambience manager event at 67.55.
			eq.Add(new CSEventAmbienceManager(n, true));

			// Depth of field with 5000 first and 200 last, a different setting from the other
			// close-ups.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.DepthOfField, true, new System.Object[] { 5000f, 1f, actorBernard.cachedTransform, 200f } ));

			// move away to hide any frames after camera switch, good on pc and ps3
			ePath = new CSEventCameraPath(n, "CutScenes/Reunion/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_FadeOut_1", "Intro_MovePoint_FadeOut_2" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_FadeOut_1", "Intro_LookPoint_FadeOut_2" };
			// Two-node fade-out path at 67.55.
			eq.Add(ePath);
			// 15-unit slide from 67.55.
			eq.Add(new CSEventCameraSlide(n + 0f, 1f, 15f) );

			// The advisor's closing lines land at 67.55, 72.45 and 78.05.
			eq.Add(new CSEventSubtitles(n, LocalizationManager.Get("CUTSCENE_REUNION_17"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));
			eq.Add(new CSEventSubtitles(n + 4.9f, LocalizationManager.Get("CUTSCENE_REUNION_18"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));
			eq.Add(new CSEventSubtitles(n + 10.5f, LocalizationManager.Get("CUTSCENE_REUNION_19"), actorAdvisor, NGUI_CutScene.PortraitLayout.Left));



			// The cursor is 79.15, so the blank subtitle and fade start here and the end events
			// run at 81.15.
			n += 11.6f;

			// Blank subtitle at 79.15.
			eq.Add(new CSEventSubtitles(n, string.Empty, null, NGUI_CutScene.PortraitLayout.Left));


			// fade out from controls cinematic
			eq.Add(new CSEventFadeFromBlack(n, 2f, 0f, 1f, camControllerCutScene) );

			// real end
			eq.Add(new CSEventEndScene(n + 2f) );
			// End events at 81.15.
			eq.Add(new CSEventUIShutters(n + 2f, true) );
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerCutScene.gameObject, false, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerMain.gameObject, true, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventGUIToggle(n + 2f, true) );
			// Actors are released at 81.15.
			eq.Add(new CSEventActorTogglePauseAll(n + 2f, false, true));


			// The main camera fades from 1 to 0 at 81.15.
			eq.Add(new CSEventFadeFromBlack(n + 2f, 1f, 1f, 0f, camControllerMain) );




			// The wizard's and Hobbles' reunion clips are removed at 81.15.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorCamphryMageflower, "cutscene_reunion_camphry"));
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorHobbles, "cutscene_reunion_hobbles"));
			
			// Both of Bernard's reunion clips are removed.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorBernard, "cutscene_reunion_bernard_earbashing"));
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorBernard, "cutscene_reunion_bernard_freetheprisoners"));
			
			// The wife's ear-bashing clip is removed at 81.15.
			eq.Add(new CSEventActorAnimationRemove(n + 2f, actorPeasantFemale1, "cutscene_reunion_wife_earbashing"));





			// end scene and set normal camera mode ----------------------------------------------------
			// 0 play eq on timer
			if(mAudioSource.clip != null) mAudioSource.Play();





		} else if(cutsceneName == "Story: Victory") {
			
			// folder for subtitles
			mFolder = "en/cut scenes/victory/";

			// audio


			n = 0f;


			// Same opening effects as the reunion branch, with bleach bypass on at 0.2.
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BleachBypass, true, new System.Object[] { 0.2f }));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BrightnessContrastGamma, true, new System.Object[] { 1f, 0.75f, 0.5f, 10f, -0.5f, 0f } ));
			eq.Add(new CSEventCameraComponent(n, CSEventCameraComponent.ComponentType.BloomAndFlares, true, new System.Object[] { 1f, 0.4f, 14.7f, 0.31f } ));
			

			// Soundtrack volume 0 at 0.
			eq.Add(new CSEventSoundtrackVolume(n, 0f));

			// The main camera fades with 0 duration at 0.
			eq.Add(new CSEventFadeFromBlack(0f, 0f, 0f, 1f, camControllerMain) );

		

			// Fixed shot taken from the Credits folder at 0.
			ePath = new CSEventCameraPath(0f, "CutScenes/Credits/", null, null, CutSceneCameraController.CameraMode.Smooth);
			ePath.MovePathNodeNames = new string[] { "Intro_MovePoint_1", "Intro_MovePoint_1" };
			ePath.LookPathNodeNames = new string[] { "Intro_LookPoint_1", "Intro_LookPoint_1" };
			eq.Add(ePath);
			// 13-unit slide from 0.
			eq.Add(new CSEventCameraSlide(0f, 1f, 13f) );

			// audio
			eq.Add(new CSEventAmbienceManager(n, true));

			// LOD settings for three actors at 0. This branch enables no actors after its reset at
			// 0.5.
			eq.Add(new CSEventGameObjectLODGroup(n, actorBernard.lodGroup, Vector3.zero, 0));
			eq.Add(new CSEventGameObjectLODGroup(n, actorCamphryMageflower.lodGroup, Vector3.zero, 0));
			eq.Add(new CSEventGameObjectLODGroup(n, actorSlavemasterUrzal.lodGroup, Vector3.zero, 0));


			// GUI off at 0, then shutters, pause and camera swap at 0.5.
			eq.Add(new CSEventGUIToggle(0f, false) );
			eq.Add(new CSEventUIShutters(0.5f, true) );
			// Actors are paused at 0.5 and released at 13.6.
			eq.Add(new CSEventActorTogglePauseAll(0.5f, true, true));

			eq.Add(new CSEventCameraActivation(0.5f, camControllerMain.gameObject, false, NormalizedViewportMode.Undefined) );
			eq.Add(new CSEventCameraActivation(0.5f, camControllerCutScene.gameObject, true, NormalizedViewportMode.Undefined) );
			// The cutscene camera fades in over 2 from 0.5.
			eq.Add(new CSEventFadeFromBlack(0.5f, 2f, 1f, 0f, camControllerCutScene) );


			// set-up scene ----------------------------------------------------------------------------
			eq.Add(new CSEventActorResetAll(0.5f));




			// 60.8
			n += 11.6f;


			// blank sub to give vo time to finish
			eq.Add(new CSEventSubtitles(n, string.Empty, null, NGUI_CutScene.PortraitLayout.Left));


			// fade out from controls cinematic
			eq.Add(new CSEventFadeFromBlack(n, 2f, 0f, 1f, camControllerCutScene) );

			// real end
			eq.Add(new CSEventEndScene(n + 2f) );
			// The cursor is 11.6 (0 + 11.6), so the end events run at 13.6.
			eq.Add(new CSEventUIShutters(n + 2f, true) );
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerCutScene.gameObject, false, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventCameraActivation(n + 2f, camControllerMain.gameObject, true, NormalizedViewportMode.Undefined));
			eq.Add(new CSEventGUIToggle(n + 2f, true) );
			// Actors are released at 13.6.
			eq.Add(new CSEventActorTogglePauseAll(n + 2f, false, true));


			// The main camera fades from 1 to 0 at 13.6.
			eq.Add(new CSEventFadeFromBlack(n + 2f, 1f, 1f, 0f, camControllerMain) );



			// end scene and set normal camera mode ----------------------------------------------------
			// 0 play eq on timer
			if(mAudioSource.clip != null) mAudioSource.Play();

		}
	}

	#endregion
}
