/*
 * Gives its parent Character awareness of nearby hostiles through a trigger sphere. Characters of
 * a different, non-neutral allegiance that enter while neither collapsed nor surrendered are added
 * to the owner's enemiesWithinRange, get their Dead event hooked, and trigger a scan. On exit they
 * leave range and aggressors, their combat vector is released, and the current target is cleared
 * if it was them. A collapsed or surrendered owner ignores both events, and Initialize must run
 * first to find the owner.
 */
using UnityEngine;
using Pathfinding;

[RequireComponent(typeof(SphereCollider))]
public class AIRadar : MonoBehaviour
{
	public float radius = 20f;
	public float radiusSqr = 400f;
	Character mCharacter;
	SphereCollider sphereCollider;
	Character c;
	
	public void Initialize() 
	{
		if(sphereCollider == null)
		{
			sphereCollider = GetComponent<SphereCollider>();
			sphereCollider.radius = radius;
			sphereCollider.isTrigger = true;
			sphereCollider.transform.localPosition = Vector3.zero;
		}
		if(mCharacter == null) mCharacter = transform.parent.GetComponent<Character>();
		// radiusSqr is kept in step with radius; a radius of 20 gives 400.
		radiusSqr = radius * radius;
	}
	
	public void OnTriggerEnter(Collider collider)
	{
		if(mCharacter == null) return;
		if(mCharacter.currentState == CharacterBase.State.STATE_COLLAPSED) return;
		if(mCharacter.currentState == CharacterBase.State.STATE_SURRENDED) return;
		// Inactive objects are skipped on entry only.
		if(!collider.gameObject.activeInHierarchy) return;
		
		c = collider.GetComponent<Character>();
		if(c != null)
		{
			if(c.allegience != mCharacter.allegience && c.allegience != CharacterBase.Allegience.NEUTRAL)
			{
				if(c.currentState == CharacterBase.State.STATE_COLLAPSED) return;
				if(c.currentState == CharacterBase.State.STATE_SURRENDED) return;
				mCharacter.enemiesWithinRange.Add(c);
				c.Dead += mCharacter.OnEnemyDead;
				mCharacter.ScanForEnemies();
			}
		}
	}
	
	public void OnTriggerExit(Collider collider)
	{
		if(mCharacter == null) return;
		if(mCharacter.currentState == CharacterBase.State.STATE_COLLAPSED) return;
		if(mCharacter.currentState == CharacterBase.State.STATE_SURRENDED) return;
		
		c = collider.GetComponent<Character>();
		if(c != null)
		{
			if(c.allegience != mCharacter.allegience && c.allegience != CharacterBase.Allegience.NEUTRAL)
			{
				mCharacter.RemoveEnemyFromRange(c);
				c.Dead -= mCharacter.OnEnemyDead;
				AIAggressor.RemoveFromList(mCharacter.aggressors, c.cachedGameObject.GetInstanceID());
				CharacterManager.ReleaseCombatVector(mCharacter, c);
				// Instance IDs decide whether the leaving character is the current enemy.
				if(mCharacter.currentEnemy != null && mCharacter.currentEnemy.cachedGameObject.GetInstanceID() == c.cachedGameObject.GetInstanceID())
				{	
					mCharacter.SetCurrentEnemy(null);
					mCharacter.EndOfFightCheck();
				}
			}
		}
	}
	
	public void DetectAllegienceLayer()
	{
		if(mCharacter != null)
		{
			if(mCharacter.allegience == CharacterBase.Allegience.ORDER)
			{
				// Layer 16 marks ORDER and 17 marks CHAOS; other allegiances keep their current
				// layer.
				gameObject.layer = 16;
			}
			else if(mCharacter.allegience == CharacterBase.Allegience.CHAOS)
			{
				gameObject.layer = 17;
			}
		}
	}
}
