using UnityEngine;

/// <summary>
/// The project's log: every line goes to the Unity console.
/// </summary>
public static class HhhLogger
{
    public static void Log(string msg)
    {
        Debug.Log(msg);
    }

    public static void Warning(string msg)
    {
        Debug.LogWarning(msg);
    }

    public static void Error(string msg)
    {
        Debug.LogError(msg);
    }
}
