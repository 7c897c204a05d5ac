/*
 * Places a clickable body object where a character fell, and lets the player open the loot window
 * on that character. Awake caches the capsule collider and particle system. Initialize must run
 * after Awake, because it resizes the cached collider.
 */
using UnityEngine;

public class Corpse : ObjectBase
{
	private CapsuleCollider mCapsuleCollider;
	private Character mCharacter;
	private ParticleSystem mParticleSystem;

	/// <summary>
	/// Used by Initialize: z moves the corpse 4.5 units backwards along the character's forward,
	/// and y lifts it 0.8 units.
	/// </summary>
	private static Vector3 mCorpseOffset = new Vector3(0.0f, 0.8f, -4.5f);

	public Character character
	{
		get{ return mCharacter; }
	}
	
	public override void Awake ()
	{
		base.Awake();

		mCapsuleCollider = GetComponent<CapsuleCollider>();
		mParticleSystem = GetComponent<ParticleSystem>();
	}
	
	public void Initialize (Character character)
	{
		this.mCharacter = character;

		cachedTransform.localRotation = character.cachedTransform.rotation;
		cachedTransform.position = character.cachedTransform.position;
		// The first Translate is in world space along the character's facing. The second uses the
		// default Space.Self, so the 0.8 lift follows the corpse's own up axis after the rotation
		// is copied.
		cachedTransform.Translate(character.cachedTransform.forward * mCorpseOffset.z, Space.World);
		cachedTransform.Translate(Vector3.up * mCorpseOffset.y);

		// Set collider size according to the character's body size
		mCapsuleCollider.radius = 3.0f + ((int)mCharacter.bodySize * 2);

		// Layer 2 is Unity's built-in Ignore Raycast layer. The collider radius set above grows by
		// 2 per body size step, so a body size of value 2 gives 3 + 4 = 7.
		if (cachedGameObject.layer != 2)
		{ 
			Helpers.SetLayerRecursively(cachedGameObject, 2);
		}
	}

	/// <summary>
	/// Does nothing before Initialize has set a character. The loot window opens only while that
	/// character is collapsed.
	/// </summary>
	public void OnDoubleClick ()
	{
		if(mCharacter == null)
		{
			return;
		}

		if (mCharacter.currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			UserInterfaceManager.instance.lootInventory.SetLootableObject(mCharacter);
			UserInterfaceManager.instance.lootInventory.SetVisibility(true, false);
		}
	}

	void OnHover (bool over)
	{	
		CursorManager.instance.SetCursor(over ? CursorManager.CursorType.Loot : CursorManager.CursorType.Default);
	}
}
