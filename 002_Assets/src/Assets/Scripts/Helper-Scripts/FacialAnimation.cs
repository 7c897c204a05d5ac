/*
 * Plays facial expression clips through a Character's animation component, loading each clip on
 * first use. Initialize must bind the character before SetExpression is called. SetExpression
 * loads the named clip from "Humans/Facial Animation/" if it is missing, sets it to layer 2 and
 * plays it with a 0.3 blend.
 */
using UnityEngine;

public class FacialAnimation : MonoBehaviour {
    public enum Expression : byte {
        None,
        AngryMumble,
        SoSad
    }

    private Expression mExpression;

    private Character mCharacter;

    public void Initialize(Character character)
    {
        mCharacter = character;
        SetExpression(Expression.None);
    }

    public void SetExpression(Expression expression) {
        mExpression = expression;
        switch(mExpression) {
            // None only records the value and plays nothing, so an expression that is already
            // running is not stopped.
            case Expression.None:
                break;
        case Expression.AngryMumble:
            if (HasExpressionAnimation("face_angrymumble") == false) {
                AddExpressionAnimation("face_angrymumble", "Humans/Facial Animation/");
            }
            PlayExpression("face_angrymumble");
            break;
        case Expression.SoSad:
            if (HasExpressionAnimation("face_sosad") == false) {
                AddExpressionAnimation("face_sosad", "Humans/Facial Animation/");
            }
            PlayExpression("face_sosad");
            break;
        }
    }
    
    private bool HasExpressionAnimation(string animationName)
    {
        // A clip counts as present when the cached animation returns a state for its name.
        return (mCharacter.aiAnimation.cachedAnimation[animationName] != null) ? true : false;
    }

    private void AddExpressionAnimation(string animationName, string filepath)
    {
        if (mCharacter.aiAnimation.cachedAnimation[animationName] == null) {
            CharacterManager.instance.AddAnimation(mCharacter, filepath + animationName);
        }
        // The layer is set on every call, whether or not the clip was just loaded.
        mCharacter.aiAnimation.cachedAnimation[animationName].layer = 2;
    }

    private void PlayExpression(string animationName)
    {
        mCharacter.aiAnimation.SetAnimation(animationName, 0.3f, PlayMode.StopSameLayer);
    }
}
