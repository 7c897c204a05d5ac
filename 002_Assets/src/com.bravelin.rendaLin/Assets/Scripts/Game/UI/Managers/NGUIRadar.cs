/*
 * Draws a minimap: a map texture is shifted under a fixed panel so the camera's ground position
 * sits at its center, a pointer sprite turns with the camera's yaw, and blips for active
 * characters and active quest parts are placed or hidden each frame while the radar is visible.
 * World X/Z positions map to radar units by a scale factor plus 128. The same factor is inverted
 * to turn a click on the panel into a world point for the camera. Initialize must run before
 * Update does any work, since it applies the zoomed ratio and hooks the click listener. Hiding the
 * panel is deferred to LateUpdate, while showing it happens at once.
 */
using System;
using UnityEngine;

public class NGUIRadar : ObjectBase, IDialog
{
    /// <summary>
    /// Each value selects both the world-to-radar factor and the map texture scale in SetRatio.
    /// </summary>
    public enum MapRatio : byte
    {
        Zoomed,
        Wide
    }

    /// <summary>
    /// Set in Awake, so it refers to the instance that woke last.
    /// </summary>
    public static NGUIRadar instance;

    /// <summary>
    /// Static, so once any instance has run Initialize, later calls on every instance return at
    /// once.
    /// </summary>
    private static bool mIsInitialized;

    public bool isVisible;

    public UITexture mapTexture;

    public UIPanel panel;

    public Transform blipContainer;

    public Transform pointerSprite;

    [HideInInspector]
    public Vector2 panelScreenPosition;

    // Temp Vector Variables
    private Vector2 v1, v2;
    private Vector3 v3;

    private GUIStyle labelStyle;

    private float mAngle;

    /// <summary>
    /// World units to radar units: 0.384 when zoomed and 0.096 when wide, a factor of four apart,
    /// like the texture scales 1024 and 256.
    /// </summary>
    private float mRatio;

    /// <summary>
    /// Set when the radar is hidden so that LateUpdate performs the panel toggle.
    /// </summary>
    private bool mIsMarkedForUpdate;

    private float mOffsetCenter;

    private float mOffsetMap;

    private float mRadarRadius;
    private int mRadarDiameter;

    private Transform camTransform;

    private CharacterBase cb;
    private Character actor;

    /// <summary>
    /// The camera's radar position in zoomed mode, or the fixed point (128, 128) in wide mode; the
    /// map texture is moved by its negative and every blip is placed relative to it.
    /// </summary>
    private Vector3 mOffset;

    private Rect clipRect;

    private UITexture uiTexture;

    private MapRatio mMapRatio;

    private Vector2 mClickOffset;

    private Vector3 mTextureScaleZoomed;
    private Vector3 mTextureScaleWide;

    /// <summary>
    /// Reused for two square tests in each Refresh: 700 units wide for characters, then 600 for
    /// quest parts, both centered on the camera's X/Z.
    /// </summary>
    private Rect mZoomBounds;

    private Vector2 mZoomBoundsTestPoint;

    public static bool isInitialized
    {
        get { return mIsInitialized; }
    }

    public override void Awake()
    {
        base.Awake();

        instance = this;
        uiTexture = GetComponent<UITexture>();
        mMapRatio = MapRatio.Zoomed;

        mTextureScaleZoomed = new Vector3(1024f, 1024f, 1f);
        mTextureScaleWide = new Vector3(256f, 256f, 1f);

        panel = GetComponent<UIPanel>();
    }

    public void Initialize()
    {
        if (mIsInitialized) return;

        // Runs Awake first if it has not run yet, since Awake fills in the texture scales and the
        // panel used below.
        if (!mIsAwake) Awake();

        cachedTransform.localPosition = new Vector3(-25f, -180f, 0f);
        
        mRadarDiameter = 184;
        // 184 / 2 gives a radius of 92.
        mRadarRadius = mRadarDiameter / 2f;
        mOffsetCenter = 128f;
        mOffsetMap = 36f;

        mZoomBounds = new Rect();

        // Applies the zoomed factor and texture scale before any Refresh converts positions.
        SetRatio(MapRatio.Zoomed);

        cachedTransform.FindChild("Panel_Minimap").GetComponent<UIEventListener>().onClick += OnClick;
        LocalizationManager.Localize += OnLocalize;
        isVisible = false;
        mOffset = new Vector3();
        mIsInitialized = true;
    }

    public void SetWindowTitle(string title) { }

    public void SetVisibility(bool show, bool silent = false)
    {
        // The open or close sound plays only after the game has started, when not silent, outside
        // cutscenes, and only when the state actually changes.
        if (GameManager.isGameStarted && !silent && MouseManager.instance.currentGameMode != MouseManager.GameMode.CUTSCENE)
        {
            if (isVisible && !show) SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_dialog_close"] as AudioClip, Vector3.zero, 1f);
            else if (!isVisible && show) SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_dialog_open"] as AudioClip, Vector3.zero, 1f);
        }

        isVisible = show; 

        // Hiding waits for LateUpdate to toggle the panel off, while showing toggles it on right
        // away.
        if (!isVisible) mIsMarkedForUpdate = true;
        else UserInterfaceManager.instance.TogglePanel(panel, isVisible);

        Refresh();
    }

    void LateUpdate()
    {
        if (mIsMarkedForUpdate)
        {
            mIsMarkedForUpdate = false;
            UserInterfaceManager.instance.TogglePanel(panel, isVisible);
        }
    }

    public void SetRatio(MapRatio mapRatio)
    {
        // Both cases also rescale the map texture, so mRatio and the texture scale stay in step.
        switch (mapRatio)
        {
            case MapRatio.Zoomed:
                mRatio = 0.384f;
                mapTexture.cachedTransform.localScale = mTextureScaleZoomed;
                break;

            case MapRatio.Wide:
                mRatio = 0.096f;
                mapTexture.cachedTransform.localScale = mTextureScaleWide;
                break;
        }

        mMapRatio = mapRatio;
    }

    public void OnClick(GameObject go)
    {
        // Clicks are ignored while a modal overlay is up.
        if (MouseManager.instance.currentGameMode == MouseManager.GameMode.GUIOVERLAYMODAL) return;

        // Example: on a 1920x1080 screen the panel origin is (1629, 996), and a touch at (1700,
        // 950) gives an offset of (71, -46); X is then forced non-negative and Y non-positive.
        panelScreenPosition = new Vector2((float)(Screen.width - 291), (float)(Screen.height - 84));
        mClickOffset = UICamera.currentTouch.pos - panelScreenPosition;
        mClickOffset.x = Mathf.Abs(mClickOffset.x);
        mClickOffset.y = -Mathf.Abs(mClickOffset.y);

        Debug.Log(mClickOffset);
        Debug.Log(ScreenCoordsToRadar(mClickOffset));

        // The click offset becomes radar units, then world X/Z at the camera's current height, and
        // the camera moves there.
        v3 = RadarCoordsToWorldCoords(ScreenCoordsToRadar(mClickOffset));
        CameraManager.instance.SetCameraPosition(v3);
    }

    void Update()
    {
        if (!mIsInitialized) return;

        if (isVisible)
            Refresh();
    }

    public void Refresh()
    {
        // The camera transform is cached the first time it is found; until CameraManager has one,
        // Refresh does nothing.
        if (camTransform == null)
        {
            camTransform = CameraManager.camTransform;
            if (camTransform == null) 
            {
                return;
            }
        }

        mZoomBounds.x = (float)CameraManager.camTransform.position.x - 350f;
        mZoomBounds.y = (float)CameraManager.camTransform.position.z - 350f;
        mZoomBounds.width = (mZoomBounds.height = 700f);

        // Example: in zoomed mode a camera at world (100, y, 50) maps to radar (166.4, 147.2),
        // which becomes the offset.
        v1 = WorldCoordsToRadar(camTransform.position);
        
        if (mMapRatio == MapRatio.Zoomed)
        {
            mOffset.x = v1.x;
            mOffset.y = v1.y;
        }
        else
        {
            mOffset.x = 128f;
            mOffset.y = 128f;
        }

        if (mapTexture != null) mapTexture.cachedTransform.localPosition = -mOffset;

        v3 = Vector3.zero;
        // The pointer's Z rotation is the negative of the camera's yaw, so it turns with the view
        // on the flat panel.
        v3.z = -camTransform.eulerAngles.y;

        pointerSprite.localRotation = Quaternion.Euler(v3);

        // Inactive actors and actors without a blip are skipped; a blip outside the 700-unit
        // square is hidden and not moved.
        int count = CharacterManager.actors.Count;
        for (int i = 0; i < count; ++i)
        {
            actor = CharacterManager.actors[i];
            if (actor.cachedGameObject.activeInHierarchy)
            {
                if (actor.minimapBlip == null) continue;

                mZoomBoundsTestPoint.x = actor.cachedTransform.position.x;
                mZoomBoundsTestPoint.y = actor.cachedTransform.position.z;

                if (mZoomBounds.Contains(mZoomBoundsTestPoint))
                {
                    // SetVisibility is called only when the state changes.
                    if (!actor.minimapBlip.isVisible) actor.minimapBlip.SetVisibility(true);
                }
                else
                {
                    if (actor.minimapBlip.isVisible) actor.minimapBlip.SetVisibility(false);
                    continue;
                }

                if (actor.minimapBlip.isVisible)
                {
                    v2 = WorldCoordsToRadar(actor.cachedTransform.position);
                    v3.x = mOffset.x - v2.x;
                    v3.y = mOffset.y - v2.y;
                    v3.z = 2f;

                    // The blip lands at its radar position minus the offset, with Z at -2, so an
                    // actor at the camera's position sits at the panel center.
                    actor.minimapBlip.cachedTransform.localPosition = -v3;
                }
            }
        }

        mZoomBounds.x = CameraManager.camTransform.position.x - 300f;
        mZoomBounds.y = CameraManager.camTransform.position.z - 300f;
        mZoomBounds.width = 600f;
        mZoomBounds.height = 600f;

        int n = QuestManager.instance.activeQuests.Count;
        for (int i = 0; i < n; ++i)
        {
            int count2 = QuestManager.instance.activeQuests[i].questParts.Length;
            for (int j = 0; j < count2; ++j)
            {
                // Only active parts that have a blip are considered; a zero world location hides
                // the blip.
                if ((QuestManager.instance.activeQuests[i].questParts[j].state == Quest.State.ACTIVE) && (QuestManager.instance.activeQuests[i].questParts[j].minimapBlip != null))
                {
                    if (QuestManager.instance.activeQuests[i].questParts[j].worldLocation == Vector3.zero)
                    {
                        QuestManager.instance.activeQuests[i].questParts[j].minimapBlip.SetVisibility(false);
                    }
                    else
                    {
                        mZoomBoundsTestPoint.x = QuestManager.instance.activeQuests[i].questParts[j].worldLocation.x;
                        mZoomBoundsTestPoint.y = QuestManager.instance.activeQuests[i].questParts[j].worldLocation.z;

                        // Quest blips use the smaller 600-unit square and are shown and positioned
                        // whenever they fall inside it.
                        if (mZoomBounds.Contains(mZoomBoundsTestPoint))
                        {
                            v2 = WorldCoordsToRadar(QuestManager.instance.activeQuests[i].questParts[j].worldLocation);
                            v3.x = mOffset.x - v2.x;
                            v3.y = mOffset.y - v2.y;
                            v3.z = 0f;

                            QuestManager.instance.activeQuests[i].questParts[j].minimapBlip.SetVisibility(true);
                            QuestManager.instance.activeQuests[i].questParts[j].minimapBlip.cachedTransform.localPosition = -v3;
                        }
                        else QuestManager.instance.activeQuests[i].questParts[j].minimapBlip.SetVisibility(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps world X/Z to radar units; at the zoomed factor, world x = 100 gives 100 * 0.384 + 128 =
    /// 166.4. The result is written into the shared v2 field before it is returned.
    /// </summary>
    private Vector2 WorldCoordsToRadar(Vector3 pos)
    {
        v2.x = pos.x * mRatio + 128f;
        v2.y = pos.z * mRatio + 128f;
        return v2;
    }

    /// <summary>
    /// Turns a click offset from the panel origin into radar units relative to the current offset;
    /// in wide mode the click is scaled by four, matching the factor that is four times smaller.
    /// Any other ratio gives zero.
    /// </summary>
    private Vector2 ScreenCoordsToRadar(Vector2 pos)
    {
        switch (mMapRatio)
        {
            case MapRatio.Zoomed:
                v2.x = pos.x - 256f + mOffset.x;
                v2.y = pos.y + mOffset.y;
                return v2;

            case MapRatio.Wide:
                v2.x = pos.x * 4f + 128f + mOffset.x;
                v2.y = pos.y * 4f + 128f + mOffset.y;
                return v2;
        }

        return Vector2.zero;
    }

    /// <summary>
    /// Inverse of WorldCoordsToRadar for X/Z: (166.4 - 128) / 0.384 = 100. Y is taken from the
    /// camera so moving there keeps its height, and the result is written into the shared v3 field.
    /// </summary>
    private Vector3 RadarCoordsToWorldCoords(Vector2 pos)
    {
        v3.x = (pos.x - 128f) / mRatio;
        v3.z = (pos.y - 128f) / mRatio;
        v3.y = CameraManager.instance.cachedTransform.position.y;
        return v3;
    }

    public void OnLocalize() { }

    void OnDestroy()
    {
        // Unsubscribes the click handler only if the child panel still exists.
        if (cachedTransform.FindChild("Panel_Minimap") != null) cachedTransform.FindChild("Panel_Minimap").GetComponent<UIEventListener>().onClick -= OnClick;
    }
}
