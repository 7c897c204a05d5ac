/*
 * UpdatePortrait binds the slot to a character. It moves the AttributeChanged subscription from
 * the old character to the new one, shows or hides the slot, and sets the portrait sprite and
 * name. It then calls Refresh, which rewrites the level label and both bar fills from the
 * character's attributes. Refresh runs again on every AttributeChanged the bound character raises.
 * OnDestroy drops that subscription.
 */
using UnityEngine;

// One of the four small party portraits (UserInterfaceManager.partyMiniPortraits): the member's portrait, name,
// level and health and power bars, kept up to date while the member is shown. An empty slot is hidden.
public class NGUI_PortraitMini : ObjectBase
{
	#region Child objects (paths below the portrait)
	public const string CHILD_SPRITE_PORTRAIT	= "Sprite_Portrait";
	public const string CHILD_LABEL_NAME		= "Label_Name";
	public const string CHILD_LABEL_LEVEL		= "Label_Level";
	public const string CHILD_SPRITE_HEALTH		= "Sprite_Health";
	public const string CHILD_SPRITE_POWER		= "Sprite_Power";
	#endregion

	#region Public members
	[HideInInspector] public UISprite spritePortrait;
	[HideInInspector] public UILabel labelName;
	[HideInInspector] public UILabel labelLevel;
	[HideInInspector] public UIFilledSprite healthbar;
	[HideInInspector] public UIFilledSprite powerbar;
	#endregion

	#region Private members
	private bool mIsInitialized;

	private Character mCharacter;
	#endregion

	#region Accessors
	public Character character
	{
		get { return mCharacter; }
	}
	#endregion

	#region Mono
	public override void Awake()
	{
		useGUILayout = false;

		base.Awake();
	}

	// An empty slot is hidden from the start.
	private void Start()
	{
		if (mCharacter == null)
		{
			UpdatePortrait(null);
		}
	}
	#endregion

	#region Initialize
	public override void Initialize()
	{
		if (mIsInitialized) return;
		if (!mIsAwake) Awake();

		base.Initialize();

		spritePortrait	= cachedTransform.Find(CHILD_SPRITE_PORTRAIT).GetComponent<UISprite>();
		labelName		= cachedTransform.Find(CHILD_LABEL_NAME).GetComponent<UILabel>();
		labelLevel		= cachedTransform.Find(CHILD_LABEL_LEVEL).GetComponent<UILabel>();
		healthbar		= cachedTransform.Find(CHILD_SPRITE_HEALTH).GetComponent<UIFilledSprite>();
		powerbar		= cachedTransform.Find(CHILD_SPRITE_POWER).GetComponent<UIFilledSprite>();

		mIsInitialized = true;
	}
	#endregion

	#region Public methods
	// Shows the party member c in this slot, or hides the slot when c is null.
	public void UpdatePortrait(Character c)
	{
		// Initialize returns at once after its first run, and it wakes the object itself if
		// needed. So UpdatePortrait can be called before Start, even while the slot is inactive.
		Initialize();

		// Only a change of character moves the handler. Calling again with the same character
		// keeps exactly one subscription but still redraws the name, portrait and bars.
		if (mCharacter != c)
		{
			if (mCharacter != null)
			{
				mCharacter.AttributeChanged -= OnAttributeChanged;
			}

			mCharacter = c;

			if (mCharacter != null)
			{
				mCharacter.AttributeChanged += OnAttributeChanged;
			}
		}

		if (mCharacter == null)
		{
			cachedGameObject.SetActive(false);
			return;
		}

		cachedGameObject.SetActive(true);

		spritePortrait.spriteName = mCharacter.portraitSpriteName;
		// A character with no portrait sprite name has its portrait sprite disabled.
		spritePortrait.enabled = !string.IsNullOrEmpty(mCharacter.portraitSpriteName);
		labelName.text = mCharacter.characterName;

		Refresh();
	}

	public void Refresh()
	{
		// Refresh is public, so it may be called on an empty slot; it does nothing then.
		if (mCharacter == null) return;

		labelLevel.text = mCharacter.attributes.level.ToStringLookup();
		healthbar.fillAmount = Helpers.GetPercent(mCharacter.attributes.health, mCharacter.attributes.healthMax);
		powerbar.fillAmount = Helpers.GetPercent(mCharacter.attributes.power, mCharacter.attributes.powerMax);
	}
	#endregion

	#region Events
	/// <summary>
	/// The changed attribute is not looked at: every change redraws the level and both bars.
	/// </summary>
	private void OnAttributeChanged(Character c, ClassificationManager.Attribute attribute)
	{
		Refresh();
	}
	#endregion

	#region Cleanup
	public override void OnDestroy()
	{
		if (mCharacter != null)
		{
			mCharacter.AttributeChanged -= OnAttributeChanged;
			mCharacter = null;
		}

		base.OnDestroy();
	}
	#endregion
}
