/*
 * Replaces UnityEngine.Debug for code in the global namespace, because C# name lookup prefers this
 * type over one imported by a using directive, so Debug calls in these scripts land here. Each
 * method forwards to the matching UnityEngine.Debug call only when IsEnable returns true. As
 * written, IsEnable returns false, so every method here does nothing.
 */
using UnityEngine;
using System.Xml.Serialization;

public static class Debug
{
    public static bool OutLogFlag = false;

    static Debug()
    {
    }

	/// <summary>
	/// Single switch gating every wrapper; changing its return value enables all of them at once.
	/// </summary>
	private static bool IsEnable()
	{
        return false;
	}

	public static void Break()
	{
		if (IsEnable())
		{
			UnityEngine.Debug.Break();
		}
	}


	/// <summary>
	/// Plain logs need both IsEnable and OutLogFlag; warnings, errors, exceptions and drawing need
	/// only IsEnable.
	/// </summary>
	public static void Log(object message)
	{
        if (IsEnable() && OutLogFlag)
        {
			UnityEngine.Debug.Log(message);
		}
	}

	public static void Log(object message, Object context)
	{
        if (IsEnable() && OutLogFlag)
        {
			UnityEngine.Debug.Log(message, context);
		}
	}

	public static void LogError(object message)
	{
		if (IsEnable())
		{
			UnityEngine.Debug.LogError(message);
		}
	}
	public static void LogError(object message, Object context)
	{
		if (IsEnable())
		{
			UnityEngine.Debug.LogError(message, context);
		}
	}
	public static void LogException(System.Exception exception)
	{
		if (IsEnable())
		{
			UnityEngine.Debug.LogException(exception);
		}
	}
	public static void LogException(System.Exception exception, Object context)
	{
		if (IsEnable())
		{
			UnityEngine.Debug.LogException(exception, context);
		}
	}
	public static void LogWarning(object message)
	{
		if (IsEnable())
		{
			UnityEngine.Debug.LogWarning(message);
		}
	}
	public static void LogWarning(object message, Object context)
	{
		if (IsEnable())
		{
			UnityEngine.Debug.LogWarning(message, context);
		}
	}


	public static void DrawLine(Vector3 start, Vector3 end, Color color)
	{
		if (IsEnable())
		{
			UnityEngine.Debug.DrawLine(start, end, color);
		}
	}
	public static void DrawRay(Vector3 start, Vector3 dir, Color color)
	{
		if (IsEnable())
		{
			UnityEngine.Debug.DrawRay(start, dir, color);
		}
	}
}
