/*
 * A clickable plot where a building can be placed. The plot shows its blueprint sign only while it
 * is unpopulated. A left-mouse release outside modal mode opens the construction options and
 * records this plot as the selected one. The tooltip and hover handlers show localized text and
 * the construct cursor, and Reset returns the plot to an empty, visible state.
 */
using UnityEngine;

public class BuildPlot : ObjectBase
{

    private bool mIsPopulated = false;
    public bool isPopulated
    {
        get
        {
            return mIsPopulated;
        }
        set
        {
            mIsPopulated = value;
            // The sign shows only on empty plots, so setting true hides it and setting false shows
            // it.
            ToggleSign(!mIsPopulated);
        }
    }
    public Transform questPointer;
    public Transform blueprintSign;

    public override void Awake()
    {
        base.Awake();
        tooltipTitle = "UI_TOOLTIP_TITLE_BUILDPLOT";
        tooltipText = "UI_TOOLTIP_DESC_BUILDPLOT";
    }

    public void ToggleSign(bool active)
    {
        blueprintSign.gameObject.SetActive(active);
    }

    public void Activate()
    {
        // Clicks made while a modal overlay is open do nothing.
        if (MouseManager.instance.currentGameMode == MouseManager.GameMode.GUIOVERLAYMODAL)
        {
            return;
        }
        if (Input.GetMouseButtonUp(0))
        {
            UserInterfaceManager.instance.ClosePopups();
            MouseManager.instance.ChangeGameMode(MouseManager.GameMode.GUIOVERLAYMODAL);
            UserInterfaceManager.instance.constructionOptions.SetVisibility(true, false);
            ConstructionManager.instance.selectedBuildingPlot = cachedTransform;
            SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/event_select"] as AudioClip, Vector3.zero);
        }
    }

    public void OnTooltip(bool show)
    {
        if (!show)
        {
			TooltipManager.Hide();
            return;
        }
        TooltipManager.ShowText("[ffe8a1]" + LocalizationManager.Get(tooltipTitle) + "\n[777777]" + LocalizationManager.Get(tooltipText), TooltipManager.TooltipType.Default);
    }

    public void OnHover(bool isOver)
    {
        CursorManager.instance.SetCursor(isOver ? CursorManager.CursorType.Construct : CursorManager.CursorType.Default);
    }

    public void Reset()
    {
        // Runs Awake first if it has not run yet, so base setup is done before the plot state
        // changes.
        if (!mIsAwake)
            Awake();

        isPopulated = false;
        cachedGameObject.SetActive(true);
        if (questPointer != null)
            questPointer.gameObject.SetActive(false);
    }
}
