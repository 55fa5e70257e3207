/*
 * Draws log lines on screen with Unity's immediate-mode GUI, colored white, yellow or red by type.
 * Static Log methods reach a single instance, found in the scene or created on first use, which
 * splits multi-line messages into one entry per line. On each OnGUI pass the line height and the
 * number of lines that fit are measured once, the oldest entries beyond that number are dropped,
 * and the rest are drawn from the top down.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugConsole : MonoBehaviour
{
    public class DebugLogEntry
    {
        public string message;
        public LogTypes logType;

        public DebugLogEntry(string _message, LogTypes _logType)
        {
            message = _message;
            logType = _logType;
        }
    }

    public enum LogTypes
    {
        Regular,    // White Text
        Warning,    // Yellow Text
        Error       // Red Text
    }

    /// <summary>
    /// Kept oldest first, so Prune trims from the front.
    /// </summary>
    List<DebugLogEntry> m_entries = new List<DebugLogEntry>();
    const float PaddingX = 10.0f;
    const float PaddingY = 10.0f;
    const float SpacingY = 0.0f;
    /// <summary>
    /// Covers the screen minus padding, using the screen size at the moment this component awakes.
    /// </summary>
    Rect m_rect;
    /// <summary>
    /// Number of lines that fit on screen; 0 until the first OnGUI with entries computes it.
    /// </summary>
    int m_maxCount = 0;
    /// <summary>
    /// Measured once from the first entry's text; 0 means not yet measured.
    /// </summary>
    float m_lineHeight = 0;

    static DebugConsole s_instance;
    static DebugConsole instance
    {
        get
        {
            EnsureInstance();
            return s_instance;
        }
    }

    /// <summary>
    /// AddComponent runs the new component's Awake right away, which sets s_instance, so the
    /// instance getter can return it immediately.
    /// </summary>
    public static void EnsureInstance()
    {
        if (s_instance == null)
        {
            s_instance = FindObjectOfType(typeof(DebugConsole)) as DebugConsole;
            if (s_instance == null)
            {
                GameObject console = new GameObject();
                console.name = "DebugConsole";
                console.AddComponent<DebugConsole>();
            }

        }
    }

    void Prune()
    {
        if (m_entries.Count > m_maxCount)
        {
            // E.g. 60 entries with a limit of 53 removes the first 7.
            m_entries.RemoveRange(0, m_entries.Count - m_maxCount);
        }
    }

    void ClearEntries()
    {
        m_entries.Clear();
    }

    void AddEntry(DebugLogEntry entry)
    {
        // Each line becomes its own entry with the same type, so every entry takes exactly one
        // line height when drawn.
        if (entry.message.Contains("\n"))
        {
            string[] lines = entry.message.Split('\n');
            for (int i = 0; i < lines.Length; ++i)
            {
                DebugLogEntry newEntry = new DebugLogEntry(lines[i], entry.logType);
                m_entries.Add(newEntry);
            }
        }
        else
        {
            m_entries.Add(entry);
        }
    }

    static void Log(DebugLogEntry entry)
    {
        instance.AddEntry(entry);
    }

    public static void Log(string message, LogTypes logType = LogTypes.Regular)
    {
        Log(new DebugLogEntry(message, logType));
    }

    public static void LogWarning(string message)
    {
        Log(message, LogTypes.Warning);
    }

    public static void LogError(string message)
    {
        Log(message, LogTypes.Error);
    }

    public static void Clear()
    {
        instance.ClearEntries();
    }

    public static void DontDestroyOnLoad()
    {
        // Calls Unity's DontDestroyOnLoad on the instance's GameObject so the console survives
        // scene loads.
        DontDestroyOnLoad(instance.gameObject);
    }

    void Awake()
    {
        // A second console removes only its own component, leaving the first one as the target of
        // Log.
        if( s_instance != null)
        {
            Destroy(this);
            return;
        }

        s_instance = this;
        // E.g. a 1920x1080 screen gives a 1900x1060 area starting at (10, 10).
        m_rect = new Rect(PaddingX, PaddingY, Screen.width - (PaddingX * 2.0f), Screen.height - (PaddingY * 2.0f));
    }

    void OnGUI()
    {
        if (m_entries.Count == 0)
        {
            return;
        }

        if (m_lineHeight == 0.0f)
        {
            m_lineHeight = GUI.skin.label.CalcHeight(new GUIContent(m_entries[0].message), m_rect.width);
        }

        if (m_maxCount == 0)
        {
            // E.g. a screen 1080 pixels high with 20-pixel lines fits (1080 - 20) / 20 = 53 lines.
            m_maxCount = (int)((Screen.height - (PaddingY * 2.0f)) / m_lineHeight);
        }

        Prune();

        // y is reset on each pass because the loop below advances it by one line per entry.
        m_rect.y = PaddingY;
        for (int i = 0; i < m_entries.Count; ++i)
        {
            DebugLogEntry entry = m_entries[i];
            switch (entry.logType)
            {
                case LogTypes.Regular: GUI.color = Color.white; break;
                case LogTypes.Warning: GUI.color = Color.yellow; break;
                case LogTypes.Error: GUI.color = Color.red; break;
            }
            GUI.Label(m_rect, entry.message);
            m_rect.y += m_lineHeight;
        }
    }
}
