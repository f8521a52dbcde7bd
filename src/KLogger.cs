/*
 * Static logger that filters messages by level, prefixes each with its level, passes it to the
 * matching Unity console call and keeps the latest ones in a bounded shared list. Every public
 * Log, LogWarning and LogError overload turns its input into a string and ends in LogMessage. The
 * static constructor routes unhandled AppDomain exceptions to LogError. It also resets
 * IsLogEnabled from the build type, so the true initializer holds only until the class is first
 * used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class KLogger
{
    public static bool IsLogEnabled = true;
    public static TypeOfLog LogLevel = TypeOfLog.Debug;
    public static int MaxMessagesCount = 32;
    /// <summary>
    /// On-screen display code reads this list. Its starting capacity comes from MaxMessagesCount
    /// once; later changes to that field only affect trimming.
    /// </summary>
    public static readonly List<string> Messages = new List<string>(MaxMessagesCount);

    static KLogger()
    {
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        // Logging stays on only in development builds or while Unity's developer console is
        // visible.
        IsLogEnabled = Debug.isDebugBuild || Debug.developerConsoleVisible;
    }

    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        var message = sender + " : " + e.ExceptionObject;
        LogError(message);
    }

    public static void Log(string message)
    {
        Log(message, TypeOfLog.Debug);
    }

    public static void Log(string message, TypeOfLog logType)
    {
        LogMessage(message, logType);
    }

    public static void Log(object obj)
    {
        Log(ObjectToString(obj));
    }

    public static void Log(string message, params object[] args)
    {
        Log(string.Format(message, args));
    }

    public static void LogFormat(string message, params object[] args)
    {
        Log(string.Format(message, args));
    }

    public static void LogWarning(string message)
    {
        LogMessage(message, TypeOfLog.Warning);
    }

    public static void LogWarning(object obj)
    {
        LogWarning(ObjectToString(obj));
    }

    public static void LogWarning(string message, params object[] args)
    {
        LogWarning(string.Format(message, args));
    }

    public static void LogWarningFormat(string message, params object[] args)
    {
        LogWarning(string.Format(message, args));
    }

    public static void LogError(string message)
    {
        if (message == null)
        {
            message = "null";
        }
        LogMessage(message, TypeOfLog.Error);
    }

    public static void LogError(object obj)
    {
        LogError(ObjectToString(obj));
    }

    public static void LogError(string message, params object[] args)
    {
        LogError(string.Format(message, args));
    }

    public static void LogErrorFormat(string message, params object[] args)
    {
        LogError(string.Format(message, args));
    }

    private static void LogMessage(string message, TypeOfLog logType)
    {
        if (!IsLogEnabled)
        {
            return;
        }
        int currentLevel = (int)LogLevel;
        int messageLevel = (int)logType;
        // The enum values rise with severity, so with LogLevel Warning (1) a Debug message (0) is
        // dropped, while Warning and Error messages pass.
        if (messageLevel < currentLevel)
        {
            return;
        }

        string prefix;
        switch(logType)
        {
            case TypeOfLog.Debug:
                prefix = "D/";
                break;
            case TypeOfLog.Warning:
                prefix = "W/";
                break;
            case TypeOfLog.Error:
                prefix = "E/";
                break;
            default:
                prefix = "I/";
                break;
        }

        // The stored form begins with the prefix, so an error reads E/ followed by the fixed tag
        // and the text.
        message = prefix + " ALTEVEL: " + message;

        switch(logType)
        {
            case TypeOfLog.Debug:
                Debug.Log(message);
                break;
            case TypeOfLog.Warning:
                Debug.LogWarning(message);
                break;
            case TypeOfLog.Error:
                Debug.LogError(message);
                break;
            default:
                Debug.Log(message);
                break;
        }

        Messages.Add(message);

        // Trimming drops the oldest entries from the front. With a limit of 32, the 33rd message
        // removes index 0. If the limit was lowered to 10 while 32 were held, the next add removes
        // 23. With a limit of 0, each message is removed right after it is added.
        if (Messages.Count <= MaxMessagesCount)
        {
            return;
        }

        int extraCount = Messages.Count - MaxMessagesCount;
        Messages.RemoveRange(0, extraCount);
    }

    public static void Clear()
    {
        Messages.Clear();
    }

    private static string ObjectToString(object obj)
    {
        // The invariant culture makes formatting independent of the device locale, so 1.5 is
        // written with a dot.
        return obj == null ? "null" : Convert.ToString(obj, CultureInfo.InvariantCulture);
    }

    public enum TypeOfLog
    {
        Debug = 0,
        Warning,
        Error
    }
}
