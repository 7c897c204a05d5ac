/*
 * Tracks per-frame elapsed real time in a single scene-persistent component, which the `instance`
 * getter finds or creates under a "Managers" object. Update measures the gap between frames from
 * Time.realtimeSinceStartup, so Time.timeScale does not change it. The static deltaTime property
 * hands that value out, or zero while GameManager reports the game as paused.
 */
using UnityEngine;

// stores & manages the per-frame game time.
public class TimeManager : MonoBehaviour
{

#region Enums

#endregion

#region Events

#endregion

#region Structs & Classes

#endregion

#region Inspector Variables

    private static TimeManager mInstance;
	private static bool mIsInitialized;

	/// <summary>
	/// Starts at zero, so the first Update reports the whole time since startup as the delta, for
	/// example 3.2 seconds if the first frame runs 3.2 seconds after launch.
	/// </summary>
	private static float mPreviousTime;
	private static float mDeltaTime;

    public static TimeManager instance
    {
        get
        {
            if( mInstance == null )
            {
                // Reuses any TimeManager already in the scene before building one, so at most one
                // is created here.
                mInstance = FindObjectOfType( typeof(TimeManager) ) as TimeManager;

                if( mInstance == null )
                {
                    // A leading slash in GameObject.Find matches only a root-level object named
                    // "Managers".
                    GameObject root = GameObject.Find( "/Managers" );

                    if( root == null )
                    {
                        root = new GameObject( "Managers" );
                    }

                    GameObject obj = new GameObject( "TimeManager" );
                    mInstance = obj.AddComponent<TimeManager>();

                    obj.transform.parent = root.transform;

                    DontDestroyOnLoad( obj );
                }
            }

			if( !mIsInitialized )
			{
			}

            return mInstance;
        }
    }

	////////////////////////////////////////
	// cached public variables
	////////////////////////////////////////
	public static float deltaTime { get { return ( GameManager.isGamePaused ) ? 0.0f : mDeltaTime; } }
#endregion

#region Core Methods
	////////////////////////////////////////
	// Awake
	////////////////////////////////////////
	private void Awake()
	{
        useGUILayout = false;
	}

	////////////////////////////////////////
	// Update
	////////////////////////////////////////
	private void Update()
	{
		// Subtracts the previous frame's timestamp, so two frames at 10.00s and 10.02s give a
		// delta of 0.02s.
		mDeltaTime = Time.realtimeSinceStartup - mPreviousTime;
		mPreviousTime = Time.realtimeSinceStartup;
	}
#endregion

#region Public Methods
	public void Initialize ()
	{
		if( mIsInitialized ) return;

		mIsInitialized = true;
	}
#endregion

#region Callbacks and Signal Handlers
	////////////////////////////////////////
	// OnApplicationQuit
	////////////////////////////////////////
	private void OnApplicationQuit()
	{
		// Destroys the component's object right away when the application quits.
		DestroyImmediate( gameObject );
	}
#endregion
}
