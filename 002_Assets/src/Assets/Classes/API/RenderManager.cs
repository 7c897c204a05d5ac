/*
 * Keeps a single persistent component that owns a screen-sized render texture and rebuilds it
 * whenever the window size changes. Initialize runs once and hooks the static resize handler onto
 * UserInterfaceManager.WindowSizeChanged. Each resize destroys all three held textures and creates
 * only the main one at the new size.
 */
using UnityEngine;

public class RenderManager : MonoBehaviour
{
    #region Variables.Static

    private static RenderManager mInstance;
    private static bool mIsInitialized;
    private static RenderTexture mRenderTexture;
    private static RenderTexture mRenderTextureA;
    private static RenderTexture mRenderTextureB;

    #endregion

    #region Variables.Public

    public Camera cameraGameStart;
    public Camera cameraUI;
    public Camera cameraUICutscene;
    public Camera cameraUITooltip;

    #endregion

    #region Class.Singleton

    /// <summary>
    /// Same find-or-create pattern as the other managers: it reuses an instance from the scene or
    /// builds one under Managers that survives scene loads.
    /// </summary>
    public static RenderManager instance
    {
        get
        {
            if (RenderManager.mInstance == null)
            {
                RenderManager.mInstance = FindObjectOfType(typeof(RenderManager)) as RenderManager;

                if (RenderManager.mInstance == null)
                {
                    GameObject managers = GameObject.Find("/Managers");
                    if(managers == null) managers = new GameObject("Managers");

                    GameObject singleton = new GameObject("RenderManager");
                    RenderManager.mInstance = singleton.AddComponent<RenderManager>();
                    singleton.transform.parent = managers.transform;

                    DontDestroyOnLoad(singleton);
                }
            }

            return RenderManager.mInstance;
        }
    }


    #endregion


    #region Functions.Public

    public void Initialize()
    {
        if (mIsInitialized) return; 

        // The handler is static, so one subscription serves whichever instance exists; the flag
        // prevents adding it twice.
        UserInterfaceManager.WindowSizeChanged += OnWindowSizeChanged;

        mIsInitialized = true;
    }
    #endregion

    public static void OnWindowSizeChanged(int width, int height)
    {
        if (mRenderTexture) { Destroy(mRenderTexture); mRenderTexture = null; }
        if (mRenderTextureA) { Destroy(mRenderTextureA); mRenderTextureA = null; }
        if (mRenderTextureB) { Destroy(mRenderTextureB); mRenderTextureB = null; }

        // Created with a 32-bit depth buffer; mRenderTextureA and mRenderTextureB remain null
        // after a resize.
        mRenderTexture = new RenderTexture(width,height,32);
    }
}
