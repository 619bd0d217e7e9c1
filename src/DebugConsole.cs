using UnityEngine;

/// <summary>
/// DebugConsole
/// The on-screen console of the SDK glue; here it prints to the log.
/// </summary>
public static class DebugConsole
{
	public static void log(object o, Color c = default(Color), bool clear = false)
	{
		Debug.Log(o);
	}
}
