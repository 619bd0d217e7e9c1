using UnityEngine;

/// <summary>
/// DebugConsole
/// The debug console Aux_UnityAndroid and Common_Expand write to; it prints to the log.
/// </summary>
public static class DebugConsole
{
	public static void log(object o, Color c = default(Color), bool clear = false)
	{
		Debug.Log(o);
	}
}
