using UnityEngine;

/// <summary>
/// The game's logging front end, written to the Unity console.
/// Each call is kept only in the files that #define its level (DEBUG_LEVEL_LOG, DEBUG_LEVEL_WARN, DEBUG_LEVEL_ERROR,
/// DEBUG_LEVEL_INFO; DEBUG_LEVEL_ALL keeps them all); elsewhere the compiler drops the call with its arguments.
/// At run time Log and the info calls are further filtered by debugMode, the verbosity chosen for the session:
/// None (called Off by some callers: one value under two names) turns the debug tools off; Low/Medium/High log more and more.
/// </summary>
public static class DebugManager
{
	public enum DebugMode
	{
		None,
		Off = None,
		Low,
		Medium,
		High
	}

	public static DebugMode debugMode = DebugMode.Low;

	#region Log
	[System.Diagnostics.Conditional("DEBUG_LEVEL_LOG"), System.Diagnostics.Conditional("DEBUG_LEVEL_ALL")]
	public static void Log(DebugMode mode, string message)
	{
		if (IsLogged(mode))
		{
			Debug.Log(message);
		}
	}

	[System.Diagnostics.Conditional("DEBUG_LEVEL_LOG"), System.Diagnostics.Conditional("DEBUG_LEVEL_ALL")]
	public static void Log(DebugMode mode, string format, params object[] args)
	{
		if (IsLogged(mode))
		{
			Debug.Log(string.Format(format, args));
		}
	}
	#endregion

	#region Warn
	[System.Diagnostics.Conditional("DEBUG_LEVEL_WARN"), System.Diagnostics.Conditional("DEBUG_LEVEL_ALL")]
	public static void Warn(string message)
	{
		Debug.LogWarning(message, null);
	}

	[System.Diagnostics.Conditional("DEBUG_LEVEL_WARN"), System.Diagnostics.Conditional("DEBUG_LEVEL_ALL")]
	public static void Warn(string format, params object[] args)
	{
		Debug.LogWarning(string.Format(format, args), null);
	}

	// A code path that is not written yet was reached.
	[System.Diagnostics.Conditional("DEBUG_LEVEL_WARN"), System.Diagnostics.Conditional("DEBUG_LEVEL_ALL")]
	public static void MissingCode(string message)
	{
		Debug.LogWarning("Missing code: " + message, null);
	}
	#endregion

	#region Error
	[System.Diagnostics.Conditional("DEBUG_LEVEL_ERROR"), System.Diagnostics.Conditional("DEBUG_LEVEL_ALL")]
	public static void Error(string message)
	{
		Debug.LogError(message);
	}

	[System.Diagnostics.Conditional("DEBUG_LEVEL_ERROR"), System.Diagnostics.Conditional("DEBUG_LEVEL_ALL")]
	public static void Error(string format, params object[] args)
	{
		Debug.LogError(string.Format(format, args));
	}
	#endregion

	#region Info
	// Information worth a line whenever logging is on (Low and above).
	[System.Diagnostics.Conditional("DEBUG_LEVEL_INFO"), System.Diagnostics.Conditional("DEBUG_LEVEL_ALL")]
	public static void Info(object message)
	{
		if (IsLogged(DebugMode.Low))
		{
			Debug.Log(message);
		}
	}

	// Routine information, logged from Medium verbosity up.
	[System.Diagnostics.Conditional("DEBUG_LEVEL_INFO"), System.Diagnostics.Conditional("DEBUG_LEVEL_ALL")]
	public static void NormalInfo(object message)
	{
		if (IsLogged(DebugMode.Medium))
		{
			Debug.Log(message);
		}
	}
	#endregion

	// A message of the given level is shown when the session's verbosity reaches it.
	private static bool IsLogged(DebugMode mode)
	{
		return mode >= DebugMode.Low && debugMode >= mode;
	}
}
