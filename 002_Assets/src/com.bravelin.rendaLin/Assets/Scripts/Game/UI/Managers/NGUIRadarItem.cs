/*
 * Acts as a pooled minimap blip: Initialize places it under the radar's blip container on layer 29
 * with its texture hidden, and the radar then shows, hides and positions it. It can be tied to a
 * character whose Collapsed event hides it. Setting isMarkedForReset makes LateUpdate run Reset,
 * which drops that character and hides the blip before the base reset.
 */
using UnityEngine;

public class NGUIRadarItem : ObjectBase
{
    public bool isVisible;

    /// <summary>
    /// Requests a reset that runs in the next LateUpdate instead of immediately.
    /// </summary>
    public bool isMarkedForReset;

    private Character mCharacter;

    private bool mIsInitialized;

    private UITexture mUITexture;

    /// <summary>
    /// Setup runs once per object; later calls skip it.
    /// </summary>
    public override void Initialize()
    {
        if (!mIsInitialized)
        {
            base.Awake();
            base.Initialize();

            Helpers.SetLayerRecursively(cachedGameObject, 29);
            cachedTransform.parent = UserInterfaceManager.instance.radar.blipContainer;
            cachedTransform.localPosition = Vector3.zero;
            cachedTransform.localScale = Vector3.one;

            parentingMode = ObjectPoolManager.ParentingMode.Never;

            mUITexture = cachedTransform.FindChild("Texture").GetComponent<UITexture>();
            mUITexture.MakePixelPerfect();

            // The texture stays off until SetVisibility(true), which the radar calls when the blip
            // comes into range.
            mUITexture.enabled = false;

            isVisible = false;
        }

        mIsInitialized = true;
    }

    public void Refresh()
    {
        if (!isVisible) return;
    }

    /// <summary>
    /// A non-null character is stored and its Collapsed event hooked; null unhooks and clears the
    /// current one.
    /// </summary>
    public void SetCharacter(Character character)
    {
        if (character != null)
        {
            mCharacter = character;
            mCharacter.Collapsed += OnCollapsed;
        }
        else if (mCharacter != null)
        {
            mCharacter.Collapsed -= OnCollapsed;
            mCharacter = null;
        }

        Refresh();
    }

    public void SetVisibility(bool show)
    {
        isVisible = show;

        // mUITexture is null before Initialize, so visibility can be stored earlier without
        // touching the texture.
        if (mUITexture != null) mUITexture.enabled = isVisible;

        Refresh();
    }

    void LateUpdate()
    {
        if (isMarkedForReset)
        {
            isMarkedForReset = false;
            Reset();
        }
    }

    private void OnCollapsed()
    {
        SetVisibility(false);
    }

    void OnDestroy()
    {
        if (mCharacter != null)
        {
            mCharacter.Collapsed -= OnCollapsed;
            mCharacter = null;
        }
    }

    public override void Reset()
    {
        SetCharacter(null);
        SetVisibility(false);

        base.Reset();
    }
}
