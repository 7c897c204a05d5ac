using System;
using UnityEngine;

/// <summary>
/// A event wrapper class for the cutscene editor, storing all data at editor runtime, 
/// enabling rapid editing of various aspects such as animations, camera position, time read-outs, 
/// sound, and even process flow, enabling storytelling in single player by using command 
/// sequences. 
/// </summary>
public class CSEvent
{
    /// <summary>
    /// Enumeration of commands.
    /// </summary>
    [Serializable]
    public enum Type : int
    {
        /// <summary>
        /// Each value is an explicit integer. Keep existing numbers fixed and add new commands at
        /// the end, because anything holding the numeric value would otherwise map to a different
        /// command.
        /// </summary>
        AMBIENCEDAYNIGHT            = 0,
        AMBIENCEMANAGER             = 1,
        ASSETBUNDLEREMOVE           = 2,
        ATTACHCONTROLLER            = 3,
        FADEFROMBLACK               = 4,
        VOICEOVER                   = 5,
        VOICEOVERSTREAMED           = 6,
        SUBTITLES                   = 7,
        CAMERAACTIVATION            = 8,
        CAMERAPAUSE                 = 9,
        CAMERARESUME                = 10,
        CAMERASETPATH               = 11,
        CAMERASLIDE                 = 12,
        CAMERASHAKE                 = 13,
        CAMERADEPTHOFFIELD          = 14,
        CAMERACOMPONENT             = 15,
        LIGHTINGSET                 = 16,
        GARBAGECOLLECT              = 17,
        ACTORTOGGLEACTIVEALL        = 18,
        ACTORTOGGLEPAUSEALL         = 19,
        ACTORMOVE                   = 20,
        ACTORANIMATION              = 21,
        ACTORANIMATIONREMOVE        = 22,
        ACTORFACIALANIMATION        = 23,
        ACTORHIDEALLTOOLS           = 24,
        ACTORMORPH                  = 25,
        ACTORPOSITION               = 26,
        ACTORINVOKE                 = 27,
        ACTORPROPCHANGE             = 28,
        ACTORALLEGIENCE             = 29,
        ACTORRESETALL               = 30,
        ACTORSETACTIVE              = 31,
        GAMEOBJECTACTIVATE          = 32,
        GAMEOBJECTANIMATION         = 33,
        GAMEOBJECTANIMATIONREMOVE   = 34,
        GAMEOBJECTLODGROUP          = 35,
        WORLDEVENT                  = 36,
        QUEST                       = 37,
        OBJECTSETPARENT             = 38,
        PORTAL                      = 39,
        PREFERENCETOGGLE            = 40,
        SOUNDEFFECT                 = 41,
        SOUNDTRACKVOLUME            = 42,
        SOUNDTRACKCHANGETRACK       = 43,
        SPAWNPOINT                  = 44,
        SHUTTERS                    = 45,
        STATISTIC                   = 46,
        ENDSCENE                    = 47,
        GUITOGGLE                   = 48,
        VIDEO                       = 49,
        WORLDREACTORTOGGLE          = 50,
        MATERIALPROPERTY            = 51,
    };
    //-----------------------------------------------------------------------

    //-----------------------------------------------------------------------
    public float TimeStamp;
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    public Type EventType;
    //-----------------------------------------------------------------------

    /// <summary>
    /// Called when we are removed from the event queue.
    /// </summary>
    public virtual void OnDestroy()
    {
        
    }
    
    //-----------------------------------------------------------------------
    /// <summary>
    /// Generic processing method, overriden in derived classes when needed.
    /// </summary>
    public virtual void Process()
    {
    }
    //-----------------------------------------------------------------------
}

/// <summary>
/// Cutscene event for the character allegience change command.
/// </summary>
public class CSEventActorAllegience : CSEvent
{
    /// <summary>
    /// Captured at construction and applied only when Process runs, so the event can sit in the
    /// queue until its timestamp.
    /// </summary>
    private Character                   mActor;
    private CharacterBase.Allegience    mAllegience;
    private AIFactionBias.Faction       mFaction;

    //-----------------------------------------------------------------------
    /// <summary>
    /// Construction-happy.
    /// </summary>
    /// <param name="timestamp">The timestamp for execution.</param>
    /// <param name="character">The character being interacted with.</param>
    /// <param name="allegience">The new allegience.</param>
    /// <param name="faction">The character's faction.</param>
    public CSEventActorAllegience(float timestamp, Character character, CharacterBase.Allegience allegience, AIFactionBias.Faction faction)
    {
        TimeStamp       = timestamp;
        EventType       = Type.ACTORALLEGIENCE;
        mActor          = character;
        mAllegience     = allegience;
        mFaction        = faction;

    }
    //-----------------------------------------------------------------------

    //-----------------------------------------------------------------------
    /// <summary>
    /// Handles the command execution
    /// </summary>
    public override void Process()
    {
        // Allegiance and faction are both changed first. Only then is the actor idled and its
        // patrol points recycled, so it drops orders given under its old side.
        mActor.SetAllegience(mAllegience);
        
        // Change faction too!
        mActor.faction = mFaction;

        mActor.Idle(true);
        mActor.RecyclePatrolPoints();
        
        // Only actors moved off the player's allegiance leave their squad and groups. Actors moved
        // onto it keep their current membership.
        if (mAllegience != PlayerManager.allegience)
        {
            if (mActor.squad != null)
            {
                mActor.squad.RemoveMember(mActor);
                // The squad field is cleared after RemoveMember so the actor no longer points at a
                // squad it has left. A null squad skips this step.
                mActor.squad = null;
            }

            // remove from cinema actor list
            AISquadManager.instance.RemoveMemberFromGroups(mActor);
        }
    }
    //-----------------------------------------------------------------------

    //-----------------------------------------------------------------------
    /// <summary>
    /// Called when we are removed from the event queue.
    /// </summary>
    public override void OnDestroy()
    {
        // Drops the character reference once the event leaves the queue. A Process call after this
        // would fail on the null actor.
        mActor = null;
    }
    //-----------------------------------------------------------------------
}

/// <summary>
/// Character module "Play" command for cutscene actors.
/// </summary>
public class CSEventActorAnimation : CSEvent
{
    /// <summary>
    /// Storage of actor.
    /// </summary>
    public Character        actor;
    public string           animationName;
    public bool             play;
    public float            fadeDuration;
    public PlayMode         playMode;
    public QueueMode        queueMode;
    private bool            mRewind = false;
    /// <summary>
    /// -1 means no seek; any value from 0 upward is a frame to jump to before queuing.
    /// </summary>
    private int             mFrameNumber = -1;

    //-----------------------------------------------------------------------
    /// <summary>
    /// Construction-happy!
    /// </summary>
    public CSEventActorAnimation(float timestamp, Character pCharacter, string pAnimationName, bool pPlay = true, float pFadeDuration = 0.3f, QueueMode pQueueMode = QueueMode.PlayNow, PlayMode pPlayMode = PlayMode.StopSameLayer, bool rewind = false, int frameNumber = -1)
    {
        TimeStamp       = timestamp;
        EventType       = Type.ACTORANIMATION;
        actor           = pCharacter;
        animationName   = pAnimationName;
        play            = pPlay;
        fadeDuration    = pFadeDuration;
        playMode        = pPlayMode;
        queueMode       = pQueueMode;
        mRewind         = rewind;
        mFrameNumber    = frameNumber;
    }
    //-----------------------------------------------------------------------

    //-----------------------------------------------------------------------
    /// <summary>
    /// Process the command.
    /// </summary>
    public override void Process()
    {
        // Play actual animation.
        if (play)
        {
            // Rewind stops every animation on the actor first, so the queued clip does not stack
            // onto what was playing.
            if (mRewind)
            {
                actor.aiAnimation.Stop();
            }
            if (mFrameNumber > -1)
            {
                // Frames are converted to seconds at 30 per second; for example, frame 45 seeks to
                // 1.5 s. The fade is then zeroed so the jump is not blended, and this overwrites
                // the stored fadeDuration for any later Process call.
                actor.aiAnimation.animationRootObject.animation[animationName].time = mFrameNumber / 30f;
                fadeDuration = 0f;
            }
            actor.aiAnimation.QueueAnimation(animationName, fadeDuration, queueMode, playMode);
        }
        else
        {
            // With play false, only the named clip is stopped, fading out over fadeDuration.
            actor.aiAnimation.StopAnimation(animationName, fadeDuration);
        }
    }
    //-----------------------------------------------------------------------

    //-----------------------------------------------------------------------
    /// <summary>
    /// Called when we are removed from the event queue.
    /// </summary>
    public override void OnDestroy()
    {
        actor = null;
    }
    //-----------------------------------------------------------------------
}
