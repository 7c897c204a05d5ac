/*
 * Plays an open or grip pose animation on one hand of a character, loading the clip the first time
 * it is needed. SetHand builds a clip name from the hand and style and checks the character's
 * cached animations for it. If the clip is missing, it is added through CharacterManager and given
 * a per-hand layer before being played. Initialize must run first, because every path reads
 * mCharacter.
 */
using UnityEngine;

public class Hands : MonoBehaviour {
    public enum Hand : byte {
        Left,
        Right
    }

    public enum HandStyle : byte {
        None,
        Open,
        Grip
    }
    
    private HandStyle mLeftHand;

    private HandStyle mRightHand;

    private Character mCharacter;
    
    public void Initialize(Character character)
    {
        mCharacter = character;
    }
    
    public void SetHand(Hand hand, HandStyle handStyle)
    {
        string hand_string = (hand == Hand.Left) ? "left" : "right";
        string handStyle_string = string.Empty;

        switch(handStyle) {
            // None returns early, so nothing is loaded or played and the current pose stays.
            case HandStyle.None: return;
            case HandStyle.Open:
            handStyle_string = "open";
            break;
            case HandStyle.Grip:
            handStyle_string = "grip";
            break;
        }

        // For example, Right with Grip gives "hands_right_grip", loaded from "Humans/Hand
        // Animation/hands_right_grip".
        string animationName = string.Format("hands_{0}_{1}", hand_string, handStyle_string);
        if (HasHandStyleAnimation(animationName) == false)
        {
            // The layer is 3 for Left and 4 for Right, from the byte values 0 and 1, so the two
            // hands get separate layers.
            AddHandStyleAnimation(animationName, "Humans/Hand Animation/", 3 + (int)hand);
        }
        PlayHandStyle(animationName);
    }
    
    private bool HasHandStyleAnimation(string animationName)
    {
        return (mCharacter.aiAnimation.cachedAnimation[animationName] != null) ? true : false;
    }

    private void AddHandStyleAnimation(string animationName, string filepath, int layer)
    {
        if (mCharacter.aiAnimation.cachedAnimation[animationName] == null) {
            CharacterManager.instance.AddAnimation(mCharacter, filepath + animationName);
        }
        mCharacter.aiAnimation.cachedAnimation[animationName].layer = layer;
    }

    private void PlayHandStyle(string animationName)
    {
        mCharacter.aiAnimation.SetAnimation(animationName, 0.3f, PlayMode.StopSameLayer);
    }
}
