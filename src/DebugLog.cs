/*
 * Only LogAny reaches the Unity console, with a fixed tag in front of the message; every Log,
 * LogError, LogWarning and LogTime overload has an empty body, so calls to them print nothing.
 */
using UnityEngine;

public class DebugLog
{
    private static float time = 0;

    public static void LogAny(string _message)
    {
        UnityEngine.Debug.Log("debug====>" + _message);
    }

    public static void Log(object message)
    {
    }

    public static void Log(object message, Object context)
    {
    }

    public static void LogError(object message)
    {
    }

    public static void LogError(object message, Object context)
    {
    }

    public static void LogWarning(object message)
    {
    }

    public static void LogWarning(object message, Object context)
    {
    }

    public static void LogTime(object message)
    {
    }
}
