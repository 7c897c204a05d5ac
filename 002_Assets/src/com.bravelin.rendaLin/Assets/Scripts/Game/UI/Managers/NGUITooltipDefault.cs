/*
 * Shows a tooltip at the mouse: SetData writes the text, sizes the background sprite to the label
 * plus border padding, and places the tooltip so it stays on screen. When there is no label or no
 * text, it sets the target to 0 instead. With a UI camera the position is clamped in viewport
 * units and snapped to whole pixels; without one it is clamped in screen pixels and shifted so the
 * screen center is the origin.
 */
using UnityEngine;

public class NGUITooltipDefault : NGUITooltip
{
    public UILabel labelText;

    public UISlicedSprite spriteBackground;

    /// <summary>
    /// Called lazily from SetData; it turns off the GUILayout pass for this component.
    /// </summary>
    private void Initialize()
    {
        useGUILayout = false;

        mIsInitialized = true;
    }

    public void SetData(string tooltipText)
    {
        if (!mIsInitialized) Initialize();

        if (labelText != null && !string.IsNullOrEmpty(tooltipText))
        {
            // mTarget is 1 while text is shown and 0 otherwise.
            mTarget = 1f;

            if (labelText != null) labelText.text = tooltipText;

            mPos = Input.mousePosition;

            if (spriteBackground != null) {
                Transform trans = spriteBackground.transform;
                Transform transform = labelText.transform;

                Vector3 localPosition = transform.localPosition;
                Vector3 localScale = transform.localScale;

                mSize = labelText.relativeSize;
                mSize.x *= localScale.x;
                mSize.y *= localScale.y;
                // Example: a label size of (10, 2) at scale 12 gives (120, 24); with every border
                // at 8 and the label at (10, -10), each axis adds 8 + 8 + (10 - 8) * 2 = 20, so
                // the background becomes 140 by 44.
                mSize.x += ( spriteBackground.border.x + (spriteBackground.border.z + (localPosition.x - spriteBackground.border.x) * 2f)); //Padding
                mSize.y += ( spriteBackground.border.y + (spriteBackground.border.w + (-localPosition.y - spriteBackground.border.y) * 2f));
                mSize.z = 1f;

                trans.localScale = mSize;
            }

            if (uiCamera != null)
            {
                mPos.x = Mathf.Clamp01(mPos.x / (float)Screen.width);
                mPos.y = Mathf.Clamp01(mPos.y / (float)Screen.height);
                // distance is the camera's orthographic half-height in the parent's units, so num2
                // is pixels per local unit and vector is the tooltip's size as a fraction of the
                // screen.
                float distance = uiCamera.orthographicSize / cachedTransform.parent.lossyScale.y;
                float num2 = (((float)Screen.height * 0.5f) / distance);
                Vector2 vector = new Vector2((num2 * mSize.x) / ((float)Screen.width), (num2 * mSize.y) / ((float)Screen.height));
                // Keeps the right edge inside the screen and, since the tooltip hangs below the
                // cursor, keeps its bottom edge above zero.
                mPos.x = Mathf.Min(mPos.x, 1f - vector.x);
                mPos.y = Mathf.Max( mPos.y, vector.y);
                cachedTransform.position = uiCamera.ViewportToWorldPoint(mPos);
                mPos = cachedTransform.localPosition;
                // Rounding the local position snaps the tooltip to whole pixels.
                mPos.x = Mathf.Round(mPos.x);
                mPos.y = Mathf.Round(mPos.y);
                cachedTransform.localPosition = mPos;
            }
            else
            {
                // The same clamps in pixels, after which the position is shifted so the screen
                // center is the origin.
                if (mPos.x + mSize.x > (float)Screen.width) mPos.x = (float)Screen.width - mSize.x;
                if (mPos.y - mSize.y < 0f) mPos.y = mSize.y;

                mPos.x -= ((float)Screen.width * 0.5f);
                mPos.y -= ((float)Screen.height * 0.5f);
            }
        }
        else
        {
            mTarget = 0f;
        }
    }

    public void UpdateTransform() { }
}
