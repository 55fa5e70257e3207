// Stands in for two Unity plug-ins: Malee's ReorderableList (whose ReorderableArray only adds an
// editor drawer to a list) and the audio toolkit's AudioController (which prints what it plays).
namespace Malee
{
    public class ReorderableArray<T> : List<T> { }
}

public static class AudioController
{
    public static void Play(string audioID) => UnityEngine.Debug.Log("[Audio] " + audioID);
}
