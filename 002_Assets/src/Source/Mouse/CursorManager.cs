using UnityEngine;

/// <summary>
/// Cursor modes. Holds the cursor the game shows over what lies under the mouse (MouseManager reads it to ignore
/// clicks while looting) and the name of the sprite attached to the cursor while an inventory item is dragged.
/// There is no OS cursor to change here: the mode and the sprite name are the state.
/// </summary>
public class CursorManager : MonoBehaviour
{
	public enum CursorType
	{
		Default,
		Select,
		Construct,
		Loot,
		Dowse,
		Train,
		Repair,
		Attack
	}

	private static CursorManager mInstance;
	private static bool mIsInitialized;
	private static CursorType mCursor = CursorType.Default;
	private static string mAttachedSpriteName = string.Empty;

	public static CursorManager instance
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(CursorManager)) as CursorManager;

				if(mInstance == null)
				{
					GameObject managers = GameObject.Find("/Managers");

					if(managers == null)
					{
						managers = new GameObject("Managers");
					}

					GameObject go = new GameObject("CursorManager");
					mInstance = go.AddComponent<CursorManager>();
					go.transform.parent = managers.transform;
					DontDestroyOnLoad(go);
				}
			}
			return mInstance;
		}
	}

	// The cursor currently shown.
	public static CursorType cursor
	{
		get { return mCursor; }
	}

	// The sprite carried by the cursor (the dragged inventory item), empty when nothing is attached.
	public static string attachedSpriteName
	{
		get { return mAttachedSpriteName; }
	}

	void Awake()
	{
		useGUILayout = false;
	}

	public void Initialize()
	{
		if(mIsInitialized) return;

		mCursor = CursorType.Default;
		mAttachedSpriteName = string.Empty;

		mIsInitialized = true;
	}

	public void SetCursor(CursorType type)
	{
		if(mCursor == type) return;

		mCursor = type;
		DebugManager.Log(DebugManager.DebugMode.High, "CursorManager->SetCursor({0})", type.ToString());
	}

	public static void SetAttachedSprite(string spriteName)
	{
		mAttachedSpriteName = spriteName == null ? string.Empty : spriteName;
	}
}
