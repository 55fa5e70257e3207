/*
 * Routes messages by a mode chosen at construction: None drops them, Console sends them to Unity's
 * Debug log, and OnScreen sends them to DebugConsole with the matching color type. The three
 * methods differ only in severity.
 */
using UnityEngine;

public class DebugLogging
{
    public enum DebugTypes
    {
        None,
        Console,
        OnScreen
    };

    /// <summary>
    /// Fixed after construction, so the routing cannot be changed per message.
    /// </summary>
    private DebugTypes DebugType;
    public DebugLogging(DebugTypes debugType)
    {
        DebugType = debugType;
    }

    public void Log(string message)
    {
        switch (DebugType)
        {
            case DebugTypes.None:

                break;
            case DebugTypes.OnScreen:
                DebugConsole.Log(message, DebugConsole.LogTypes.Regular);
                break;
            case DebugTypes.Console:
                Debug.Log(message);
                break;
        }

    }
    public void LogWarning(string message)
    {
        switch (DebugType)
        {
            case DebugTypes.None:

                break;
            case DebugTypes.OnScreen:
                DebugConsole.Log(message, DebugConsole.LogTypes.Warning);
                break;
            case DebugTypes.Console:
                Debug.LogWarning(message);
                break;
        }

    }
    
    public void LogError(string message)
    {
        switch (DebugType)
        {
            case DebugTypes.None:

                break;
            case DebugTypes.OnScreen:
                DebugConsole.Log(message, DebugConsole.LogTypes.Error);
                break;
            case DebugTypes.Console:
                Debug.LogError(message);
                break;
        }

    }
}
